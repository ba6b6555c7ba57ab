using UnityEngine;

/// <summary>
/// The pause menu. Its buttons (PauseButtons under "Buttons", e.g. "Buttons/Retry") forward to
/// GameManager. It works at the paused time scale, as screens and buttons run on unscaled time.
/// </summary>
public class PauseScreen : UIScreen {
	private static PauseScreen s_Instance = null;
	
	/// <summary>
	/// The active PauseScreen, found on first use; logs and gives null when there is none.
	/// </summary>
	public static PauseScreen i {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(PauseScreen)) as PauseScreen;
				if (s_Instance == null)
					Debug.Log("Error: There needs to be exactly one PauseScreen in the scene.");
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
}
