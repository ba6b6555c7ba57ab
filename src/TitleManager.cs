/*
 * Runs the title screen and its menus. Start either loads the tutorial level, when the tutorial is
 * unfinished, or calls Launch. Launch runs LaunchHelper, which waits out any interstitial ad,
 * raises titleLaunchedEvent, resets the court and game managers, places the camera and the title
 * character, and then enters a menu state. SetState is the hub: each state sets the camera target,
 * vignette, coin and widget UI, then calls ShowScreen. ShowScreen hides every screen, waits a
 * per-state delay and shows one screen by path. The fields state, currentScreen and
 * panningBetweenScreens are shared across these calls. LoadGameLevel leaves the title for a game.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The manager of the Title.
/// </summary>
public class TitleManager : SingletonScript<TitleManager> {
	#region Events
	
	/// <summary>
	/// Raised by LaunchHelper once any ad has closed and before the court is reset; TutorialManager
	/// listens to it to abort a running tutorial.
	/// </summary>
	public static event System.Action titleLaunchedEvent;
	
	#endregion
	
	#region Serialized Variables
	
	// The starting menu state
	public MenuState state;
	
	/// <summary>
	/// The game manager object.
	/// </summary>
	public GameObject gameManager;
	
	/// <summary>
	/// The rack for balls on title.
	/// </summary>
	public BallRack titleRack;
	
	/// <summary>
	/// The audio crumb for the click sound.
	/// </summary>
	public AudioCrumb clickCrumb;
	
	/// <summary>
	/// The client's Boombox.
	/// </summary>
	public Boombox boombox;
	
	/// <summary>
	/// The back button.
	/// </summary>
	public GameObject backButton;
	#endregion
	
	#region Private Variables
	
	/// <summary>
	/// The player in the background on the title screen
	/// </summary>
	private Player titlePlayer;
	
	/// <summary>
	/// Whether the menu is panning between screens
	/// </summary>
	private bool panningBetweenScreens = false;
	
	/// <summary>
	/// Shoe id last applied to the title player's texture. It starts at -1, so the first
	/// SetTitleCharacter call applies a shoe unless that shoe's id is itself -1.
	/// </summary>
	private int titlePlayerShoes = -1;
	
	/// <summary>
	/// Cleared the first time ShowScreen shows the main menu.
	/// </summary>
	private bool firstMainMenuShow = true;
	/// <summary>
	/// Path of the screen last shown by ShowScreen(string). Empty means none, so the next
	/// ShowScreen call always proceeds. Launch empties it so a relaunch shows the main menu again
	/// even if it was the last screen shown.
	/// </summary>
	private string currentScreen = string.Empty;
	
	#endregion
	
	#region Properties
	/// <summary>
	/// Null until SetTitleCharacter first runs inside LaunchHelper.
	/// </summary>
	public Player TitlePlayer {
		get {return titlePlayer;}
	}
	
	/// <summary>
	/// True while the stored key is 0 or absent, since GetInt defaults to 0. LoadLevelHelper writes
	/// 1 when any game starts.
	/// </summary>
	public bool FirstRunOfSession {
		get {return PlayerPrefs.GetInt("FirstRunOfSession") == 0;}
	}
	
	#endregion
	
	#region MonoBehaviour Methods
	
	/// <summary>
	/// Sets up the manager.
	/// </summary>
	void Start() {
		// Set the time scale to 1
		Time.timeScale = 1.0f;
		
		// FinishedTutorial comes from PlayerPrefs in TutorialManager.Awake, which Unity runs
		// before any Start for objects present at load. The return keeps Launch from running while
		// the tutorial level loads.
		if(!SingletonScript<TutorialManager>.i.FinishedTutorial) {
			StartCoroutine(LoadTutorialHelper());
			return;
		}
		else {
			// The fader covers the screen while LaunchHelper waits for ads and resets the scene;
			// LaunchHelper hides it before the camera moves.
			SingletonScript<Fader>.i.Show();
			Launch(true);
		}
	}
	
	/// <summary>
	/// Launches the Tutorial instead of a normal game.
	/// </summary>
	/// 
	/// <returns>The helper coroutine</returns>
	IEnumerator LoadTutorialHelper() {
		//Hiding the boombox
		boombox.gameObject.SetActive(false);
		// The fader is shown before LoadGameLevel swipes to black and loads the tutorial level.
		SingletonScript<Fader>.i.Show();
		LoadGameLevel(GameType.Tutorial);
		yield return null;
	}
	
	/// <summary>
	/// Launch the Menus.
	/// </summary>
	public void Launch(bool initialLaunch = false) {
		// One-shot flags that default to 0. LaunchHelper writes them back to 0 at its end, so only
		// the next launch jumps to the challenge or store view.
		bool jumpToChallenge = PlayerPrefs.GetInt("ForceChallenge", 0) == 1;
		bool jumpToStore = PlayerPrefs.GetInt("ForceStore", 0) == 1;
		// LoadLevelHelper deactivates the back button when a game starts, so each launch turns it
		// back on.
		backButton.SetActive(true);
		currentScreen = string.Empty;
		StartCoroutine(LaunchHelper(initialLaunch, jumpToChallenge, jumpToStore));
	}
	
	IEnumerator LaunchHelper(bool initialLaunch, bool jumpToChallenge, bool jumpToStore) {
		// Have a dumb hack to stop the ad beginning to show
		if((PackManager.HasBoughtSomething() || Utilityx.FirstLaunch() || FirstRunOfSession) && !DeviceManager.i.IsJailbroken() && !(DeviceManager.i.IsCracked() && !jumpToStore && !jumpToChallenge)) {}
		else {
			// Reached when none of the three exemptions holds, when the device is jailbroken, or
			// when the device is cracked and no store or challenge jump is pending. For example, a
			// player who has bought nothing, on a later launch and after a game this session, sees
			// the ad.
			SingletonScript<AdManager>.i.ShowInterstitial();
		}
		// The fixed wait comes before polling, so an interstitial requested just above has time to
		// count as showing when the loop checks it.
		yield return new WaitForSeconds(0.7f);
	
		// Polls each frame until neither the interstitial nor a video ad is on screen, so the
		// music and scene reset begin after the ad closes.
		while(SingletonScript<AdManager>.i.ShowingInterstitial() || SingletonScript<AdManager>.i.ShowingVideo()) {yield return null;}
		
		SingletonScript<MusicManager>.i.PlayMusic();
		Analytics.TrackScreen("Title");
		// The event field is null when nothing has subscribed, and invoking it then would throw.
		if(titleLaunchedEvent != null) {
			titleLaunchedEvent();
		}
		// Clears what a previous game left behind (balls, players, game modes, UI) before the
		// title is set up. Launch is public, so it can also run with initialLaunch false.
		SingletonScript<BallRacks>.i.ShowTitle();
		SingletonScript<CourtManager>.i.Reset();
		SingletonScript<BallManager>.i.DespawnBalls();
		SingletonScript<PlayerManager>.i.ClearPlayers();
		SingletonScript<HotspotsGameManager>.i.Reset();
		SingletonScript<ShootoutGameManager>.i.Reset();
		boombox.gameObject.SetActive(true);
		SingletonScript<UIManager>.i.HideAll();
		SingletonScript<Vignette>.i.Hide();
		SingletonScript<DunkRunway>.i.Hide();
		// Load all of the models for players
		SetTitleCharacter(SingletonScript<CharacterManager>.i.SelectedCharacterID);
		StopCoroutine("ShowPlayersHelper");
		
		// Setup the title scene object states
		SingletonScript<StoreManager>.i.SetCharacterVisibility(false);
		
		// This branch only places the camera at the missions view with the title field of view and
		// calls no SetState, so state keeps its previous value.
		if(jumpToChallenge) {
			SingletonScript<Fader>.i.Hide();
			SingletonScript<Swiper>.i.SwipeFromBlack();
			Camera.main.fieldOfView = SingletonScript<GameCamera>.i.titleFOV;
			SingletonScript<GameCamera>.i.gameObject.transform.position = Court.current.CameraView("Missions View").position;
			SingletonScript<GameCamera>.i.gameObject.transform.rotation = Court.current.CameraView("Missions View").rotation;
		}
		else if(jumpToStore) {
			SingletonScript<Fader>.i.Hide();
			SingletonScript<Swiper>.i.SwipeFromBlack();
			Camera.main.fieldOfView = SingletonScript<GameCamera>.i.titleFOV;
			// SetState(Store) handles the store camera, music and screen.
			SetState(MenuState.Store);
		}
		else {
			// The first launch holds the fader for a second, then starts from one of three
			// randomly chosen title views and pans; later launches jump straight to the fixed
			// title view.
			if(initialLaunch) {
				SingletonScript<Fader>.i.Show();
				yield return new WaitForSeconds(1.0f);
				SingletonScript<Fader>.i.Hide();
				SingletonScript<Swiper>.i.SwipeFromBlack();
				
				//Repeating title screen
				string[] titleViews = {"Start Title View", "Start Title 2 View", "Start Title 3 View"};
				// Random.Range with int arguments excludes its maximum, so indexes 0 to 2 are
				// drawn and all three views can appear.
				Transform startTransform = Court.current.CameraView(titleViews[UnityEngine.Random.Range(0, titleViews.Length)]);
				SingletonScript<GameCamera>.i.SetFOV(50.0f);
				SingletonScript<GameCamera>.i.gameObject.transform.position = startTransform.position;
				SingletonScript<GameCamera>.i.gameObject.transform.rotation = startTransform.rotation;
				
				SingletonScript<PushRewardManager>.i.CheckForLocalNotifications();
				// Waits while a reward screen is visible, so the title pan doesn't start beneath
				// it.
				while(SingletonScript<RewardScreen>.i.Visible) {yield return null;}

				SingletonScript<GameCamera>.i.PanForTitle();
				// The camera reports State.Action while the pan runs; the main menu is entered
				// only after it ends.
				while(SingletonScript<GameCamera>.i.GetState() == GameCamera.State.Action) {yield return null;}
			}
			else {
				SingletonScript<Fader>.i.Show();
				yield return new WaitForSeconds(1.0f);
				SingletonScript<Fader>.i.Hide();
				SingletonScript<Swiper>.i.SwipeFromBlack();
				
				SingletonScript<GameCamera>.i.SetState(GameCamera.State.Idle, true);
				Camera.main.fieldOfView = SingletonScript<GameCamera>.i.titleFOV;
				SingletonScript<GameCamera>.i.gameObject.transform.position = Court.current.CameraView("Title View").position;
				SingletonScript<GameCamera>.i.gameObject.transform.rotation = Court.current.CameraView("Title View").rotation;
				
				SingletonScript<PushRewardManager>.i.CheckForLocalNotifications();
				while(SingletonScript<RewardScreen>.i.Visible) {yield return null;}
			}
			// Both launch paths end in the main menu state.
			SetState(MenuState.Main);
		}

		SingletonScript<SessionMManager>.i.ShowAnyBanners();
		
		// The update notice appears only when this is not a first launch and VersionNumber is
		// still unset (0). After it is dismissed VersionNumber becomes 110, so it is shown once. A
		// first launch writes the same value at once, so new players never see it.
		if(!Utilityx.FirstLaunch() && PlayerPrefsx.GetInt("VersionNumber", 0) == 0) {
			Dialog updateDialog = SingletonScript<DialogManager>.i.ShowOneButtonDialog("Shooting Update", "In this update release the shoot button slightly sooner for perfect shots!", "Okay");
			SingletonScript<UIManager>.i.showDialogSliding.Play();
			// Binds the dialog's only button by method name to CloseDialogEvent on this object.
			updateDialog.SetEvent("Button 1", this.gameObject, "CloseDialogEvent");
			yield return new WaitForSeconds(0.1f);
			// The short waits around this loop let the dialog's visibility settle before and after
			// the loop polls it closed.
			while(updateDialog.Visible) {yield return null;}
			yield return new WaitForSeconds(0.1f);
			PlayerPrefsx.SetInt("VersionNumber", 110);
		}
		else if(Utilityx.FirstLaunch()) {
			PlayerPrefsx.SetInt("VersionNumber", 110);
			PlayerPrefs.SetInt("FirstLaunch", 1);
		}
		
		// Resets the force flags so the next Launch takes the normal path.
		PlayerPrefs.SetInt("ForceMultiplayer", 0);
		PlayerPrefs.SetInt("ForceStore", 0);
		PlayerPrefs.SetInt("ForceChallenge", 0);
	}
	
	/// <summary>
	/// Closes the dialog generically.
	/// </summary>
	/// 
	/// <param name="dialog">The dialog to close</param>
	void CloseDialogEvent(Dialog dialog) {
		// Target of the update dialog's button set in LaunchHelper; it plays the click sound
		// before closing the dialog.
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		dialog.Close();
	}
	
	/// <summary>
	/// Sets the title player model.
	/// </summary>
	/// 
	/// <param name="charID">The character ID</param>
	private void SetTitleCharacter(int charID) {
		// Add the character
		if(titlePlayer == null || titlePlayer.id != SingletonScript<CharacterManager>.i.SelectedCharacterID) {
			// The old model is removed from PlayerManager before being destroyed, so no destroyed
			// player stays registered.
			if(titlePlayer != null) {
				SingletonScript<PlayerManager>.i.RemoveBot(titlePlayer);
				GameObject.Destroy(titlePlayer.gameObject);
			}
			// Spawns the title figure through PlayerManager as a bot at the court's title
			// location. Every caller in this class passes SelectedCharacterID, so charID matches
			// the id compared above.
			titlePlayer = SingletonScript<PlayerManager>.i.AddBot(Court.current.Location("Title Character Transform").position, 0, charID).Player;
			// Disables the Bot component so bot logic doesn't drive the figure on the title
			// screen.
			titlePlayer.GetComponent<Bot>().enabled = false;
			titlePlayer.name = titlePlayer.name + " (Bot 1)";
			titlePlayer.transform.rotation = Court.current.Location("Title Character Transform").rotation;
			titlePlayer.TargetBasket = SingletonScript<CourtManager>.i.RightBasket;
			titlePlayer.TeamNum = 0;
			
			// Makes the title figure the main player while the menus are up.
			SingletonScript<PlayerManager>.i.MainPlayer = titlePlayer;
			
			TitlePlayer turnScript = titlePlayer.gameObject.AddComponent<TitlePlayer>();
			titlePlayer.gameObject.AddComponent<Spinnable>();
			turnScript.Player.playerAnimator.SetIdle(210);
		}

		// Change the shoes texture.
		int shoesID = SingletonScript<CharacterManager>.i.ShoesOnCharacter(SingletonScript<CharacterManager>.i.SelectedCharacterID).id;
		// Reapplies the shoe texture when the selected shoe differs from the one last applied, or
		// when the model belongs to another character.
		if(shoesID != titlePlayerShoes || titlePlayer.id != SingletonScript<CharacterManager>.i.SelectedCharacterID) {
			SingletonScript<CharacterManager>.i.GetShoesTexture(titlePlayer,
		                                                titlePlayer.mainRenderer.material.mainTexture as Texture2D, //base texture
		                                                shoesID);
			// Remembers the applied shoe so later calls skip the texture work until the shoe
			// changes.
			titlePlayerShoes = shoesID;
		}
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update() {
		// On Android the back button arrives as KeyCode.Escape. It quits from the main menu and
		// returns to the main menu from any other state.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(state == MenuState.Main) {
				Application.Quit();
			}
			else {
				SetState(MenuState.Main);
			}
		}
	}
	
	/// <summary>
	/// Loads the game level.
	/// </summary>
	/// 
	/// <param name="type">Type.</param>
	public void LoadGameLevel(GameType type) {
		// Runs as a coroutine because the tutorial path waits for the swipe to black.
		StartCoroutine(LoadLevelHelper(type));
	}
	
	IEnumerator LoadLevelHelper(GameType type) {
		SingletonScript<UIManager>.i.startGame.Play();
		// Stores the game type as an int in PlayerPrefs under "GameType".
		PlayerPrefs.SetInt("GameType", (int) type);
		// After this, FirstRunOfSession reads false, which removes that exemption from the
		// interstitial check in LaunchHelper.
		PlayerPrefs.SetInt("FirstRunOfSession", 1);
		backButton.SetActive(false);
		SingletonScript<StoreManager>.i.SetCharacterVisibility(false);
		// Non-tutorial games run in this scene: the GameManager object is activated and launched,
		// then the title object is deactivated. Only the tutorial loads the "Streets" scene.
		if(type != GameType.Tutorial) {
			gameManager.SetActive(true);
			gameManager.GetComponent<GameManager>().Launch();
			this.gameObject.SetActive(false);
		}
		else {
			// Yields on the swipe to black, then shows the fader before the scene load.
			yield return SingletonScript<Swiper>.i.SwipeToBlack();
			SingletonScript<Fader>.i.Show();
			Application.LoadLevel("Streets");
		}
		boombox.gameObject.SetActive(false);
		yield return null;
	}
	
	/// <summary>
	/// Sets the state of the menu object.
	/// </summary>
	/// 
	/// <param name="st">The state of the menu</param>
	private void SetState(MenuState st) {
		// Special title stuff
		if(st == MenuState.Store) {
			// The store camera follows with smoothing 1 instead of 4 or 3, and tilt is disabled
			// only in the store.
			SingletonScript<GameCamera>.i.smoothing = 1.0f;
			SingletonScript<GameCamera>.i.SetState(GameCamera.State.FollowTransform, false);
			SingletonScript<GameCamera>.i.acceleratedTilt.enabled = false;
		}
		else {
			SingletonScript<GameCamera>.i.acceleratedTilt.enabled = true;
		}
		
		// Exit the zoom state and stop fov animations
		if(!(st == MenuState.Multiplayer || st == MenuState.Arcade)) {
			if(Camera.main.fieldOfView != SingletonScript<GameCamera>.i.titleFOV) {
				CameraUtilities.ZoomCamera(Camera.main.fieldOfView, SingletonScript<GameCamera>.i.titleFOV, 0.8f);
			}
			SingletonScript<Vignette>.i.Hide();
		}
		
		// Screen-specific fixes
		switch(st) {
		case (MenuState.Main):
			// The second argument is the delay before the screen appears, from 0 s for Settings to
			// 1 s for the Store. The back button stays hidden for that time.
			ShowScreen("3D Menus/Main", 0.25f);
			SingletonScript<GameCamera>.i.smoothing = 4.0f;
			SingletonScript<GameCamera>.i.FollowTransform = Court.current.CameraView("Title View");
			SingletonScript<SessionMManager>.i.ShowAnyBanners();
			// Rebuilds or reskins the title figure on return, so a character or shoes chosen in
			// the store show up on the main menu.
			SetTitleCharacter(SingletonScript<CharacterManager>.i.SelectedCharacterID);
			break;
		case (MenuState.Arcade):
			ShowScreen("Menus/Arcade", 0.1f);
			SingletonScript<GameCamera>.i.smoothing = 4.0f;
			SingletonScript<GameCamera>.i.FollowTransform = Court.current.CameraView("Missions View");
			SingletonScript<GameCamera>.i.SetState(GameCamera.State.FollowTransform, false);
			SingletonScript<Vignette>.i.Show(1);
			SingletonScript<Vignette>.i.Fade(0.0f, 0.6f, 0.6f);
			break;
		case (MenuState.Multiplayer):
			ShowScreen("Menus/Multiplayer", 0.4f);
			SingletonScript<GameCamera>.i.smoothing = 4.0f;
			SingletonScript<GameCamera>.i.FollowTransform = Court.current.CameraView("Arcade View");
			SingletonScript<GameCamera>.i.SetState(GameCamera.State.FollowTransform, false);
			SingletonScript<Vignette>.i.Show(1);
			SingletonScript<Vignette>.i.Fade(0.0f, 0.6f, 0.6f);
			break;
		case (MenuState.Store):
			ShowScreen("Menus/Store", 1f);
			SingletonScript<GameCamera>.i.smoothing = 3.0f;
			SingletonScript<GameCamera>.i.FollowTransform = Court.current.CameraView("Customize View");
			// Opens the store on the teams roster by default; ShowStoreScreen overrides this after
			// SetState returns.
			Playerboard.i.showRosterState = RosterState.Teams;
			// Music
			SingletonScript<MusicManager>.i.PlayTrack(Playerboard.i.storeClip);
			SingletonScript<UIManager>.i.showShop.Play();
			SingletonScript<Vignette>.i.Show(1);
			SingletonScript<Vignette>.i.Fade(0.0f, 0.6f, 0.8f);
			// The store character is hidden again by ShowScreen when the store is left.
			SingletonScript<StoreManager>.i.SetCharacterVisibility(true);
			break;
		case (MenuState.Scores):
			ShowScreen("Menus/Stats", 0.1f);
			break;
		case (MenuState.Settings):
			ShowScreen("Menus/Settings", 0.0f);
			break;
		case (MenuState.MoreGames):
			ShowScreen("Menus/More Games", 0.1f);
			break;
		case (MenuState.Hotspots):
			ShowScreen("Menus/Hotspots", 0.1f);
			break;
		case (MenuState.TeamMatch):
			ShowScreen("Menus/Team Match", 0.1f);
			break;
		}
		
		// CoinUI Management
		if(st != MenuState.Store && st != MenuState.Main)
			CoinUI.i.Hide();
		
		// Widgets
		UIScreen widgets = UIScreen.Show("Widgets");
		// UIScreen.Show("Widgets") runs for every state; the widgets stay visible only on Main and
		// are hidden for every other state.
		if(st == MenuState.Main) {
			if(!widgets.Visible)
				widgets.Show();
			// FindObjectOfType makes sure such an object exists in the scene before
			// SessionMButtonUI.i is used.
			if(GameObject.FindObjectOfType(typeof(SessionMButtonUI)) != null)
				SessionMButtonUI.i.Show();
			CoinUI.i.Show();
		}
		else {
			if(widgets.Visible) {
				widgets.Hide();
			}
		}
		// The state is assigned last, so the state checks above refer to the requested state, not
		// the stored one.
		state = st;
	}
	
	/// <summary>
	/// Shows a screen.
	/// </summary>
	/// 
	/// <param name="screenPath">Screen path</param>
	/// <param name="time">Time to wait</param>
	void ShowScreen(string screenPath, float time) {
		// Screens are hidden at once; the new one appears only after the delay.
		HideAllScreens();
		StartCoroutine(ShowScreenAfterHelper(screenPath, time));
	}
	
	/// <summary>
	/// panningBetweenScreens is true during the delay, and ShouldShowBackButton returns false for
	/// that time.
	/// </summary>
	IEnumerator ShowScreenAfterHelper(string screenPath, float time) {
		panningBetweenScreens = true;
		yield return new WaitForSeconds(time);
		ShowScreen(screenPath);
		panningBetweenScreens = false;
	}
	
	/// <summary>
	/// Shows a screen.
	/// </summary>
	/// <param name="screenPath">Screen path</param>
	private void ShowScreen(string screenPath) {
		// Every screen path this manager shows. The loop shows the one matching screenPath and
		// hides the rest that have a UIScreen.
		string[] screenPaths = {"3D Menus/Main", "Menus/Arcade", "Menus/Multiplayer", "Menus/Store", "Menus/Stats", "Menus/Settings", "Menus/Missions", "Menus/More Games", "Menus/Hotspots", "Menus/Team Match"};
		// Don't do anything if the path is the same
		if(screenPath == currentScreen) {
			return;
		}
		for(int i = 0; i < screenPaths.Length; i++) {
			UIScreen uiScreen = null;
			// The Store, Missions and Stats paths get no UIScreen lookup, so uiScreen stays null
			// for them. They are shown through Playerboard, MissionsScreen and StatsScreen
			// instead.
			if(screenPaths[i] != "Menus/Store" && screenPaths[i] != "Menus/Missions" && screenPaths[i] != "Menus/Stats") {
				uiScreen = UIScreen.Find(screenPaths[i]);
			}
			if(screenPaths[i] == screenPath) {
				if(uiScreen) {
					uiScreen.Show();
				}
				// The entry animations below use uiScreen.transform, so they depend on
				// UIScreen.Find having found the screen.
				if(screenPath == "3D Menus/Main") {
					// Show animation
					BerpIn.BerpInChildren(uiScreen.transform, 0.4f, 0.02f, 0.2f);
					RotateIn.RotateInChildren(uiScreen.transform, 0.5f, new Vector3(0, 0, -30), 0.12f);
					CoinUI.i.Show();
					if(firstMainMenuShow) {
						firstMainMenuShow = false;
					}
					SingletonScript<UIManager>.i.showMainMenu.Play();
				}
				if(screenPath == "Menus/Arcade") {
					// Show arcade screen
					BerpIn.ReverseBerpInChildren(uiScreen.transform, 0.3f, 0.02f, 0.2f);
					SingletonScript<UIManager>.i.showArcadeMenu.Play();
				}
				if(screenPath == "Menus/Multiplayer") {
					// Show multiplayer screen
					BerpIn.ReverseBerpInChildren(uiScreen.transform, 0.3f, 0.02f, 0.2f);
					SingletonScript<UIManager>.i.showArcadeMenu.Play();
				}
				if(screenPath == "Menus/Stats") {
					// Show stats screen
					StatsScreen.i.Show();
				}
				if(screenPath == "Menus/Missions") {
					// Show Missions
					MissionsScreen.i.ShowFull();
				}
				if(screenPath == "Menus/Hotspots") {
					// Show Hotspots
					Scoreboard.i.Show();
					BerpIn.BerpInChildren(uiScreen.transform, 0.4f, 0.02f, 0.2f);
				}
				if(screenPath == "Menus/Team Match") {
					// Show Team Match
					TeamMatchScreen.i.Show();
					BerpIn.BerpInChildren(uiScreen.transform, 0.4f, 0.02f, 0.2f);
				}
				// currentScreen still holds the previous path here. For example, going from the
				// Store to Main takes the else branch, which hides the store character and
				// basketball and reverts the items on display.
				if(screenPath == "Menus/Store") {
					// Show store
					Playerboard.i.Show();
					//Make sure the coins are showing
					CoinUI.i.Show();
				}
				else if(currentScreen == "Menus/Store") {
					// Just left the store
					SingletonScript<StoreManager>.i.SetCharacterVisibility(false);
					SingletonScript<StoreManager>.i.SetBasketballVisibility(false);
					SingletonScript<StoreManager>.i.RevertVisibleItems();
				}
				if(screenPath == "Menus/Settings") {
					// Show settings screen
					BerpIn.BerpInTransform(uiScreen.transform, 0.3f, 1.2f);
				}
				if(screenPath == "Menus/More Games") {
					// Show more games screen
					BerpIn.ReverseBerpInChildren(uiScreen.transform, 0.3f, 0.02f, 0.2f);
					SingletonScript<UIManager>.i.showArcadeMenu.Play();
				}
			}
			else if(uiScreen != null) {
				// Screens other than the requested one are hidden; Store, Missions and Stats are
				// skipped here because uiScreen is null for them.
				uiScreen.Hide();
			}
		}
		
		// This is only for the main menu
		if(screenPath == "3D Menus/Main") {
			// The first UIButton under the right basket is visible only while the main menu is
			// shown.
			Utilityx.GetComponentsInChildrenFrom<UIButton>(SingletonScript<CourtManager>.i.RightBasket.gameObject)[0].Show();
		}
		else {
			Utilityx.GetComponentsInChildrenFrom<UIButton>(SingletonScript<CourtManager>.i.RightBasket.gameObject)[0].Hide();
		}
		
		// Set last so the leaving-store check above compares against the previous screen.
		currentScreen = screenPath;
	}
	
	/// <summary>
	/// Each of these press handlers plays the button sound and moves to its menu state.
	/// </summary>
	private void SingleplayerPressed() {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		SetState(MenuState.Arcade);
	}
	
	private void MultiplayerPressed() {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		SetState(MenuState.Multiplayer);
	}
	
	private void SessionMPressed() {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		SingletonScript<SessionMManager>.i.PortalButtonPressed();
	}
	
	/// <summary>
	/// Removes all of the screens that the title manager shows/hides.
	/// </summary>
	private void HideAllScreens() {
		// Settings and Stats are not hidden here; DonePressed hides Settings itself.
		UIScreen.Hide("3D Menus/Main");
		UIScreen.Hide("Menus/Arcade");
		UIScreen.Hide("Menus/Multiplayer");
		UIScreen.Hide("Menus/More Games");
		UIScreen.Hide("Menus/Hotspots");
		UIScreen.Hide("Menus/Team Match");
		Scoreboard.i.Hide();
		Playerboard.i.Hide();
		TeamMatchScreen.i.Hide();
		MissionsScreen.i.Hide();
	}
	
	/// <summary>
	/// Rosters the pressed.
	/// </summary>
	private void RosterPressed() {
		// A press while already in the store is ignored, with no sound.
		if(state != MenuState.Store) {
			SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
			SetState(MenuState.Store);
		}
	}
	
	/// <summary>
	/// Shows the store screen.
	/// </summary>
	/// 
	/// <param name="rs">Rostering state</param>
	public void ShowStoreScreen(RosterState rs) {
		// When entering the store, rs is assigned after SetState, because SetState resets the
		// roster to Teams. When the store is already open, the roster view is switched in place.
		if(state != MenuState.Store) {
			SetState(MenuState.Store);
			Playerboard.i.showRosterState = rs;
		}
		else {
			Playerboard.i.ShowRosterUI(rs);
		}
	}
	
	/// <summary>
	/// Scoreses the pressed.
	/// </summary>
	private void ScoresPressed() {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		SetState(MenuState.Scores);
	}
	
	private void TeamMatchPressed() {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		SetState(MenuState.TeamMatch);
	}
	
	private void HotspotsPressed() {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		SetState(MenuState.Hotspots);
	}
	
	/// <summary>
	/// HideAllScreens clears the menus before the game starts in this scene.
	/// </summary>
	private void PlayTeamMatchPressed() {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		HideAllScreens();
		LoadGameLevel(GameType.Arcade);
	}
	
	private void PlayHotspotsPressed() {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		HideAllScreens();
		LoadGameLevel(GameType.Hotspots);
	}
	
	private void ShootoutPressed() {
		// When the player is not signed in, this press only starts authentication; the matchmaker
		// opens on a later press once signed in.
		if (!PlayGameServices.isSignedIn ()) {
			Debug.Log ("authing");
			PlayGameServices.authenticate();
		}
		else{		
			SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
			HideAllScreens();
			SingletonScript<MultiplayerManager>.i.ShowMatchmaker(GameType.ShootoutMP);
		}
	}
	
	private void PracticePressed() {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		// Hides only the arcade screen, which is the menu this button appears on, before loading
		// practice.
		UIScreen.Hide("Menus/Arcade");
		LoadGameLevel(GameType.Practice);
	}
	
	private void SettingsPressed() {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		SetState(MenuState.Settings);
	}
	
	private void MoreInfoPressed() {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		SingletonScript<SessionMManager>.i.LogAction("more_games");
		Analytics.TrackScreen("More Games");
		SetState(MenuState.MoreGames);
	}
	
	private void DonePressed() {
		// HideAllScreens doesn't cover Settings, so it is hidden here before returning to Main.
		UIScreen.Hide("Menus/Settings");
		SetState(MenuState.Main);
	}
	
	private void MutePressed() {
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
	}
	
	/// <summary>
	/// Whether the back button should show
	/// </summary>
	/// <returns>Bool</returns>
	public bool ShouldShowBackButton() {
		// Main, Scores and Settings never show the back button, and no state shows it while a
		// screen change is pending.
		return (state == MenuState.Store || state == MenuState.Arcade || state == MenuState.Multiplayer || state == MenuState.MoreGames || state == MenuState.Hotspots || state == MenuState.TeamMatch) && !panningBetweenScreens;
	}
	
	/// <summary>
	/// Resets the menu.
	/// </summary>
	public void ResetMenu() {
		Debug.Log ("reset menu");
		// Delegates to ShowMainMenu.
		ShowMainMenu();
	}
	
	/// <summary>
	/// Shows the main menu.
	/// </summary>
	public void ShowMainMenu() {
		// Skipped when already on Main, since SetState would restart the main screen's transition
		// and rebuild its camera setup.
		if(state == MenuState.Main)
			return;
		SetState(MenuState.Main);
	}
	
	/// <summary>
	/// Entry point for starting a multiplayer game: clears the menus, then loads the given game
	/// type.
	/// </summary>
	public void MultiplayerGameStart (GameType gt) {
		HideAllScreens ();
		Debug.Log ("TM Multiplayer game start");
		
		LoadGameLevel (gt);
	}
	
	#endregion
}
