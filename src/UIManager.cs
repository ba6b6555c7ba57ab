using UnityEngine;
using System.Collections;

/// <summary>
/// The interface sounds, and the in-game HUD as a whole: the header (score, clock, dunk bar and
/// the rest) and the on-screen controls. Each HUD piece is used only when it is in the scene.
/// </summary>
public class UIManager : SingletonScript<UIManager> {
	#region Serialized Variables
	
	// Sounds played through PlaySound.
	public AudioCrumb mainButtonCrumb = new AudioCrumb();
	public AudioCrumb altButtonCrumb = new AudioCrumb();
	public AudioCrumb swipeCrumb = new AudioCrumb();
	public AudioCrumb swipeAltCrumb = new AudioCrumb();
	
	// Sounds that scripts play directly.
	public AudioCrumb storeShowInfo = new AudioCrumb();
	public AudioCrumb backButtonCrumb = new AudioCrumb();
	public AudioCrumb showDialogSliding = new AudioCrumb();
	public AudioCrumb storeSelectDunk = new AudioCrumb();
	public AudioCrumb buyCrumb = new AudioCrumb();
	public AudioCrumb showDialog = new AudioCrumb();
	public AudioCrumb showHUD = new AudioCrumb();
	public AudioCrumb storeSelectTeam = new AudioCrumb();
	public AudioCrumb storeSwitchTeammate = new AudioCrumb();
	public AudioCrumb startGame = new AudioCrumb();
	public AudioCrumb showShop = new AudioCrumb();
	public AudioCrumb showMainMenu = new AudioCrumb();
	public AudioCrumb showArcadeMenu = new AudioCrumb();
	
	#endregion
	
	#region Public Methods
	
	public void PlaySound(UISound sound) {
		switch (sound) {
		case UISound.MainButton:
			mainButtonCrumb.Play();
			break;
		case UISound.AltButton:
			altButtonCrumb.Play();
			break;
		case UISound.Swipe:
			swipeCrumb.Play();
			break;
		case UISound.SwipeAlt:
			swipeAltCrumb.Play();
			break;
		}
	}
	
	/// <summary>
	/// Clears the HUD for a new game: everything hidden, the header's widgets reset. Single-player
	/// games other than the tutorial also get the start banner.
	/// </summary>
	public void NewGame(bool firstGame) {
		HideAll();
		
		if (SingletonScript<HeaderUI>.Exists()) {
			SingletonScript<HeaderUI>.i.Reset();
		}
		
		if (SingletonScript<GameManager>.Exists() &&
		    SingletonScript<GameManager>.i.SingleplayerGame &&
		    !SingletonScript<GameManager>.i.TutorialGame &&
		    FindObjectOfType(typeof(StartGameUI)) != null) {
			StartGameUI.i.Show();
		}
	}
	
	/// <summary>
	/// Shows the header and the controls.
	/// </summary>
	public void ShowControls() {
		ShowHeader();
		
		if (SingletonScript<Controller>.Exists()) {
			SingletonScript<Controller>.i.Show();
		}
	}
	
	/// <summary>
	/// Shows the header only (the multiplayer HUD).
	/// </summary>
	public void ShowHeader() {
		if (SingletonScript<HeaderUI>.Exists()) {
			SingletonScript<HeaderUI>.i.Show();
		}
	}
	
	/// <summary>
	/// Hides the whole HUD at once: header, controls and pause button.
	/// </summary>
	public void HideAll() {
		if (SingletonScript<HeaderUI>.Exists()) {
			SingletonScript<HeaderUI>.i.Hide(true);
		}
		if (SingletonScript<Controller>.Exists()) {
			SingletonScript<Controller>.i.Hide(true);
		}
		if (FindObjectOfType(typeof(PauseButton)) != null) {
			PauseButton.i.Hide();
		}
	}
	
	/// <summary>
	/// The end of a game: the HUD goes, then the leveling screen fills by the game's score, and the
	/// returned Coroutine ends once the player has continued, so the caller can bring on the end
	/// screens.
	/// </summary>
	public Coroutine EndGame() {
		return StartCoroutine(EndGameHelper());
	}
	
	#endregion
	
	#region Private Methods
	
	IEnumerator EndGameHelper() {
		HideAll();
		// The header's slide-out takes 0.5 s.
		yield return new WaitForSeconds(0.5f);
		
		if (SingletonScript<LevelingScreen>.Exists() && !SingletonScript<GameManager>.i.TutorialGame) {
			yield return LevelingScreen.i.Show(SingletonScript<GameManager>.i.LevelForScore(CourtManager.i.OurScore()));
		}
	}
	
	#endregion
}
