/*
 * Lets the player pick how to start a challenge of a remembered game type, and slides itself in
 * when shown. The static accessor finds the screen lazily and caches it, while OnEnable and
 * OnDisable keep that cache matched to the active instance. Show(GameType) must run before the
 * local button for the right level to load.
 */
using UnityEngine;

public class ChallengeScreen : UIScreen {
	static ChallengeScreen s_Instance = null;
	public static ChallengeScreen i
	{
	  get
	  {
		if (s_Instance == null)
		{
		  // Searched only on a cache miss; a missing screen is logged and null is returned.
		  s_Instance = GameObject.FindObjectOfType(typeof(ChallengeScreen)) as ChallengeScreen;
		  if (s_Instance == null) {
			Debug.Log("Error: There needs to be exactly one ChallengeScreen in the scene.");
		  }
		}
		return s_Instance;
	  }
	}
	
	
	
	private GameType targetGameType;
	
	
	
	// ---- Init 
	public override void Awake() {
		base.Awake();
	}
	
	
	
	// ---- Visiblity
	void OnEnable(){
		s_Instance = this;
	}
	
	void OnDisable() {
		s_Instance = null;
	}
	
	
	public void Show(GameType gt){
		// LocalGamePressed reads this later; the plain Show() leaves it unchanged.
		targetGameType = gt;
		Show();
	}
	
	public override void Show() {
		base.Show();
		// On the title scene the screen enters from +0.6 on x, elsewhere from -0.6, both over 0.4
		// seconds.
		if (GameObject.FindObjectOfType(typeof(TitleManager))){
			SlideInScreen slider = gameObject.ReplaceComponent<SlideInScreen>();
			slider.length = 0.4f;
			slider.startOffset = Vector3.right * 0.6f;
		} else {
			SlideInScreen slider = gameObject.ReplaceComponent<SlideInScreen>();
			slider.length = 0.4f;
			slider.startOffset = Vector3.right * -0.6f;
		}
	}
	
	public override void Hide() {
		base.Hide();
	}
	
	
	void LocalGamePressed(){
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		// Calls UIScreen.Hide directly, not this class's override.
		base.Hide();
		SingletonScript<TitleManager>.i.LoadGameLevel(targetGameType);
	}
	
	void FacebookPressed(){
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		base.Hide();
	}
	
	void GameCenterPressed(){
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		base.Hide();
	}
	
	void RandomPressed(){
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		GameCenterPressed();
	}
}
