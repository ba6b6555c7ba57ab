using UnityEngine;

/// <summary>
/// The Hotspots high-score board, shown on the Hotspots menu and after a Hotspots game. It is
/// HighScoresScreen under the name the menus use: Show fills in the local best HOTSPOTS_SCORE
/// and slides the board in, Hide stops that, and Visible comes from UIScreen.
/// </summary>
public class Scoreboard : HighScoresScreen {

	#region Singleton

	private static Scoreboard s_Instance = null;
	public static new Scoreboard i {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(Scoreboard)) as Scoreboard;
				if (s_Instance == null)
					Debug.Log("Error: There needs to be exactly one Scoreboard in the scene.");
			}
			return s_Instance;
		}
	}

	void OnDisable() {
		s_Instance = null;
	}

	void OnEnable() {
		s_Instance = this;
	}

	#endregion
}
