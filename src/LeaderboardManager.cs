using UnityEngine;

/// <summary>
/// The online leaderboards. Each Leaderboard pairs the game's name for a board with its Google
/// Play Game Services id and its OpenKit id; scores go to both services.
/// </summary>
public class LeaderboardManager : SingletonScript<LeaderboardManager> {

	#region Serialized Variables

	/// <summary>
	/// The boards. An empty androidID or an OKName of -1 leaves that service out.
	/// </summary>
	public Leaderboard[] leaderboards = new Leaderboard[] {
		new Leaderboard("HOTSPOTS_SCORE", string.Empty, string.Empty, -1)
	};

	#endregion

	#region Public Methods

	/// <summary>
	/// The board with this name, or null.
	/// </summary>
	public Leaderboard GetLeaderboard(string name) {
		foreach (Leaderboard leaderboard in leaderboards) {
			if (leaderboard.name == name) {
				return leaderboard;
			}
		}
		Debug.Log("Leaderboard not found: " + name);
		return null;
	}

	/// <summary>
	/// Submits a score to the named board: to Play Game Services when signed in, and to OpenKit
	/// through OpenKitManager when one is in the scene. The context is not used by either service.
	/// </summary>
	public void ReportScore(long score, long context, string leaderboardName) {
		Leaderboard leaderboard = GetLeaderboard(leaderboardName);
		if (leaderboard == null) {
			return;
		}

		if (!string.IsNullOrEmpty(leaderboard.androidID) && PlayGameServices.isSignedIn()) {
			PlayGameServices.submitScore(leaderboard.androidID, score);
		}

		// OpenKitManager skips an id of -1.
		if (FindObjectOfType(typeof(OpenKitManager)) != null) {
			SingletonScript<OpenKitManager>.i.SubmitScore(leaderboard.OKName, (int)score);
		}
	}

	#endregion
}
