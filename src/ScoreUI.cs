/*
 * Shows the score text. NewGame writes it quietly, while UpdateScores writes it, plays the update
 * clip at the main camera and pops the text. Arcade games and the three multiplayer types show
 * "team0-team1", and every other type shows team 0 alone.
 */
using UnityEngine;

public class ScoreUI : SingletonScript<ScoreUI> {
	public CCText textMesh;
	public AudioClip updateClip;
	
	public void Show() {
		Utilityx.SetVisibility(transform, true);
	}
	
	public void Hide() {
		Utilityx.SetVisibility(transform, false);
	}
	
	public void NewGame() {
		if (SingletonScript<GameManager>.i.ArcadeGame) {
			// "n0" gives whole numbers with group separators. Example: 12345 becomes "12,345"
			// under an English culture.
			textMesh.Text = SingletonScript<CourtManager>.i.ScoreForTeam(0).ToString("n0") +
					"-" + SingletonScript<CourtManager>.i.ScoreForTeam(1).ToString("n0");
		} else if (SingletonScript<GameManager>.i.GameType == GameType.HotspotsMP ||
				   SingletonScript<GameManager>.i.GameType == GameType.AroundTheWorldMP ||
				   SingletonScript<GameManager>.i.GameType == GameType.ShootoutMP) {
			textMesh.Text = SingletonScript<CourtManager>.i.ScoreForTeam(0).ToString("n0") +
					"-" + SingletonScript<CourtManager>.i.ScoreForTeam(1).ToString("n0");
		} else {
			textMesh.Text = SingletonScript<CourtManager>.i.ScoreForTeam(0).ToString("n0");
		}
	}
	
	public void UpdateScores() {
		if (SingletonScript<GameManager>.i.ArcadeGame) {
			textMesh.Text = SingletonScript<CourtManager>.i.ScoreForTeam(0).ToString("n0") +
					"-" + SingletonScript<CourtManager>.i.ScoreForTeam(1).ToString("n0");
		} else if (SingletonScript<GameManager>.i.GameType == GameType.HotspotsMP ||
				   SingletonScript<GameManager>.i.GameType == GameType.AroundTheWorldMP ||
				   SingletonScript<GameManager>.i.GameType == GameType.ShootoutMP) {
			textMesh.Text = SingletonScript<CourtManager>.i.ScoreForTeam(0).ToString("n0") +
					"-" + SingletonScript<CourtManager>.i.ScoreForTeam(1).ToString("n0");
		} else {
			textMesh.Text = SingletonScript<CourtManager>.i.ScoreForTeam(0).ToString("n0");
		}
		
		// Played at the main camera's position, so it is heard at full level there.
		AudioManager.PlayClipAtPosition(updateClip, Camera.main.transform.position, 1, 1);
		BerpIn.BerpInTransform(textMesh.transform, 0.45f, 1.4f);
	}
}
