/*
 * When pressed, plays the main button sound and shows the leaderboard found under the
 * HOTSPOTS_SCORE key.
 */
using UnityEngine;

public class ShowGameCenterButton : MonoBehaviour {
	private void ButtonPressed() {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		Leaderboard leaderboard = SingletonScript<LeaderboardManager>.i.GetLeaderboard("HOTSPOTS_SCORE");
		SingletonScript<OpenKitManager>.i.ShowLeaderboard(leaderboard.OKName);
	}
}
