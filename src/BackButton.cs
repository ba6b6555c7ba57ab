/*
 * Back button that polls the title manager every frame and shows or hides itself to match. When
 * pressed it plays a sound, leaves any connected multiplayer match, plays the breadcrumb animation
 * and returns to the main menu. A static instance is set on enable and cleared on disable.
 */
using UnityEngine;

public class BackButton : UIButton {

	// Singleton Stuff.
	private static BackButton s_Instance = null;
	
	public static BackButton i {
		get {
			if (s_Instance == null) {
				// Once a disabled instance has cleared the cache, the next access searches the
				// scene again.
				s_Instance = FindObjectOfType(typeof (BackButton)) as BackButton;
				if (s_Instance == null)
					Debug.Log("Error: There needs to be exactly one BackButton in the scene.");
			}
			return s_Instance;
		}
	}
	
	void OnDisable()
	{
		s_Instance = null;
	}
	
	void OnEnable()
	{
		s_Instance = this;
	}

	// Use this for initialization
	void Start () {
		raycastCamera = GameObject.FindWithTag("UICamera").camera;
	}
	
	// Update is called once per frame
	void Update () {
		// The Visible checks keep Show and Hide from being called again on every frame while the
		// state is unchanged.
		if (SingletonScript<TitleManager>.i.ShouldShowBackButton() && Visible == false)
			Show();

		if (SingletonScript<TitleManager>.i.ShouldShowBackButton() == false && Visible == true)
			Hide();
	}

	void Back()
	{
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);

		if (SingletonScript<MultiplayerManager>.i.connected)
			SingletonScript<MultiplayerManager>.i.LeaveMatch();

		SingletonScript<UIManager>.i.backButtonCrumb.Play();
		SingletonScript<TitleManager>.i.ShowMainMenu();
	}
}
