/*
 * A pause-menu button whose handlers each play the main button sound. Each then sends the
 * same-named message to the GameManager object when one is in the scene. A static accessor finds
 * the instance on demand, and OnEnable and OnDisable set and clear it. Start aims an unset target
 * at the GameManager and raycasts from the controller camera.
 */
using UnityEngine;

public class PauseButton : UIButton {
	private static PauseButton s_Instance = null;
	
	/// <summary>
	/// Returns the cached instance, or else searches the scene. It logs and returns null when none
	/// is found.
	/// </summary>
	public static PauseButton i {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(PauseButton)) as PauseButton;
				
				if (s_Instance == null) Debug.Log ("Error: There needs to be exactly one PauseButton in the scene.");
			}
			
			return s_Instance;
		}
	}
	
	void OnDisable() {
		// Cleared so the accessor searches again rather than returning a disabled button.
		s_Instance = null;
	}
	
	void OnEnable () {
		s_Instance = this;
	}
	
	// Use this for initialization
	void Start () {
		if (target == null && SingletonScript<GameManager>.Exists()) 
			target = SingletonScript<GameManager>.i.gameObject;
		
		raycastCamera = GameObject.FindWithTag("ControllerCamera").camera;
	}
	
	void Pause () {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		// Checks the scene before going through the singleton.
		if (FindObjectOfType(typeof(GameManager)) != null)
			SingletonScript<GameManager>.i.gameObject.SendMessage("Pause");
	}
	
	void ResumeButtonPressed () {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		if (FindObjectOfType(typeof(GameManager)) != null)
			SingletonScript<GameManager>.i.gameObject.SendMessage("ResumeButtonPressed");
	}
	
	void RetryButtonPressed () {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		if (FindObjectOfType(typeof(GameManager)) != null)
			SingletonScript<GameManager>.i.gameObject.SendMessage("RetryButtonPressed");
	}
	
	void ReplayButtonPressed () {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		if (FindObjectOfType(typeof(GameManager)) != null)
			SingletonScript<GameManager>.i.gameObject.SendMessage("ReplayButtonPressed");
	}
	
	void StatsButtonPressed () {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		if (FindObjectOfType(typeof(GameManager)) != null)
			SingletonScript<GameManager>.i.gameObject.SendMessage("StatsButtonPressed");
	}
	
	void QuitButtonPressed () {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		if (FindObjectOfType(typeof(GameManager)) != null)
			SingletonScript<GameManager>.i.gameObject.SendMessage("QuitButtonPressed");
	}
}
