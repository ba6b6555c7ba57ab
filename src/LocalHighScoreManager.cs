using UnityEngine;

/// <summary>
/// The best score on this device for each leaderboard name (such as "HOTSPOTS_SCORE"), kept as
/// a LocalScore through PlayerPrefsx: "LocalHighScore-" + board for the score, with "-Name" and
/// "-Metadata" for the rest.
/// </summary>
public class LocalHighScoreManager : SingletonScript<LocalHighScoreManager> {

	#region Serialized Variables

	/// <summary>
	/// The name stored with scores reported from this device.
	/// </summary>
	public string defaultName = "Player";

	#endregion

	#region Private Variables

	private const string KeyPrefix = "LocalHighScore-";

	#endregion

	#region Public Methods

	/// <summary>
	/// Records a score. It is kept only if it beats the stored best; a tie keeps the older one.
	/// </summary>
	public void ReportScore(string name, int score, string metadata, string leaderboardName) {
		LocalScore best = BestScore(leaderboardName);
		if (best != null && score <= best.score) {
			return;
		}

		PlayerPrefsx.SetInt(KeyPrefix + leaderboardName, score);
		PlayerPrefsx.SetString(KeyPrefix + leaderboardName + "-Name", name ?? string.Empty);
		PlayerPrefsx.SetString(KeyPrefix + leaderboardName + "-Metadata", metadata ?? string.Empty);
	}

	/// <summary>
	/// True for a score above 0 that reaches the stored best. A tie counts, because the end of
	/// a game reports the score before asking.
	/// </summary>
	public bool ScoreIsHighScore(int score, string leaderboardName) {
		return score > 0 && score >= GetScore(leaderboardName);
	}

	/// <summary>
	/// The best score for the board, 0 if there is none.
	/// </summary>
	public int GetScore(string leaderboardName) {
		LocalScore best = BestScore(leaderboardName);
		return best != null ? best.score : 0;
	}

	#endregion

	#region Private Methods

	/// <summary>
	/// The stored best for a board, or null when nothing was ever reported to it. It is read
	/// from the prefs each time, so the title and game scenes agree.
	/// </summary>
	private LocalScore BestScore(string leaderboardName) {
		string key = KeyPrefix + leaderboardName;
		if (!PlayerPrefs.HasKey(key)) {
			return null;
		}

		return new LocalScore(PlayerPrefsx.GetString(key + "-Name"), PlayerPrefsx.GetInt(key, 0), PlayerPrefsx.GetString(key + "-Metadata"));
	}

	#endregion
}
