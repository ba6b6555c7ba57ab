/*
 * Runs the tutorial as one coroutine that takes the player through moving, grabbing a ball,
 * shooting until the dunk bar fills, and dunking. Between steps it waits on tutorial prompts and
 * player state. Court score and miss events update counters that the coroutine polls. Completion
 * is stored in PlayerPrefs and read in Awake, and TitleManager.Start checks it to decide whether
 * to load the tutorial. The title's launch event stops a tutorial that is still running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The tutorial manager.
/// </summary>
public class TutorialManager : SingletonScript<TutorialManager> {
	#region Private Variables
	/// <summary>
	/// Set by scoreEvent when a dunk scores; it ends the dunk loop in TutorialHelper.
	/// </summary>
	private bool hasDunked = false;
	private int shotsMade = 0;
	/// <summary>
	/// False until the dunk step, then true; read through CanDunk.
	/// </summary>
	private bool canDunk = false;
	private bool finishedTutorial = false;
	/// <summary>
	/// True from RunTutorial until the tutorial ends or is aborted by titleLaunchedEvent.
	/// </summary>
	private bool isActive;
	/// <summary>
	/// Count of consecutive misses. A score resets it to 0, and so does the shooting step each time
	/// it reaches 4.
	/// </summary>
	private int straightMisses;
	#endregion
	
	#region Properties
	public bool CanDunk {
		get {return canDunk;}
	}
	
	public bool FinishedTutorial {
		get {return finishedTutorial;}
	}
	
	public bool IsActive {
		get {return isActive;}
	}
	#endregion
	
	#region MonoBehaviour Methods
	/// <summary>
	/// Subscribe.
	/// </summary>
	void OnEnable() {
		// Subscribing in OnEnable and unsubscribing in OnDisable keeps a disabled manager from
		// receiving title or court events.
		TitleManager.titleLaunchedEvent += titleLaunchedEvent;
		CourtManager.scoreEvent += this.scoreEvent;
		CourtManager.missEvent += this.missEvent;
	}
	
	/// <summary>
	/// Unsubscribe.
	/// </summary>
	void OnDisable() {
		TitleManager.titleLaunchedEvent -= titleLaunchedEvent;
		CourtManager.scoreEvent -= this.scoreEvent;
		CourtManager.missEvent -= this.missEvent;
	}
	
	/// <summary>
	/// Sets up the Tutorial Manager.
	/// </summary>
	void Awake() {
		// Read once here; after that only TutorialHelper changes it, setting it to true at the
		// end.
		finishedTutorial = (PlayerPrefs.GetInt("FinishedTutorial", 0) == 1);
	}
	#endregion
	
	/// <summary>
	/// Runs the Tutorial.
	/// </summary>
	public void RunTutorial() {
		// Counters are reset per run; canDunk and straightMisses are reset inside the coroutine.
		hasDunked = false;
		shotsMade = 0;
		isActive = true;
		SingletonScript<MusicManager>.i.StopMusic();
		SingletonScript<GameCamera>.i.NewGame(false);
		SingletonScript<GameCamera>.i.FollowingPlayer = SingletonScript<PlayerManager>.i.MainPlayer;
		SingletonScript<GameCamera>.i.SetState(GameCamera.State.FollowingPlayer, true);
		StartCoroutine(TutorialHelper());
	}
	
	/// <summary>
	/// Helper so the Tutorial can be run.
	/// </summary>
	/// 
	/// <returns>StartCoroutine</returns>
	IEnumerator TutorialHelper() {
		SingletonScript<Fader>.i.Hide();
		yield return SingletonScript<Swiper>.i.SwipeFromBlack();
		
		canDunk = false;
		
		// Waits until the court reports the game as on before showing any controls.
		while(!SingletonScript<CourtManager>.i.GameOn) {yield return null;}
		
		yield return new WaitForSeconds(1);
		
		SingletonScript<Controller>.i.ShowJoystick();
		Dictionary<string,string> analyticsDict = new Dictionary<string, string>();
		analyticsDict["HasFinished"] = finishedTutorial.ToString();
		Analytics.TrackEvent ("Start Tutorial", analyticsDict);
		// The pause button appears only for players who have already finished the tutorial once.
		if(finishedTutorial) {
			PauseButton.i.Show();
		}
		yield return new WaitForSeconds(.5f);
		
		// Movement
		Tutorial.i.SetText("Use the analog stick to move your character around the gym.");
		Tutorial.i.ShowWithAutoHide(true);
		while(Tutorial.i.WaitingOnAction) {yield return null;}
		
		// Show shoot button a few seconds later
		yield return new WaitForSeconds(10);
		SingletonScript<BallRacks>.i.tutorialRack.Fill(-1);
		SingletonScript<Controller>.i.ShowRightButton();
		
		// Ball grabbing
		Tutorial.i.SetText("Grab a basketball from that ball rack.");
		Tutorial.i.ShowWithAutoHide(true);
		while(Tutorial.i.WaitingOnAction) {yield return null;}
		
		while(SingletonScript<PlayerManager>.i.MainPlayer.HoldingBall == null) {yield return null;}
		yield return new WaitForSeconds(.2f);
		
		// Power bar
		Tutorial.i.SetText("Shoot by holding and releasing the shoot button near the top of your jump.");
		Tutorial.i.ShowWithAutoHide(true);
		straightMisses = 0;
		// Loops each frame until the dunk bar is full. The rack is refilled whenever it runs out
		// of balls. After four misses in a row the shooting hint is shown again: miss, miss, miss,
		// miss gives 4, so the hint reappears and the count restarts at 0; any make in between
		// resets it to 0.
		while(SingletonScript<PlayerManager>.i.MainPlayer.DunkPower < 1.0f) {
			if(straightMisses == 4) {
				Tutorial.i.SetText("Shoot by holding and releasing the shoot button near the top of your jump.");
				Tutorial.i.ShowWithAutoHide(true);
				straightMisses = 0;
			}
			if(SingletonScript<BallRacks>.i.tutorialRack.VisibleBalls == 0) {
				SingletonScript<BallRacks>.i.tutorialRack.Fill(-1);
			}
			yield return null;
		}
		
		yield return new WaitForSeconds(1);
		
		// Dunk information
		Tutorial.i.SetText("Great! Now that the dunk bar is full, run towards the basket and press shoot!");
		Tutorial.i.ShowWithAutoHide(true);
		while(Tutorial.i.WaitingOnAction) {yield return null;}
		
		// Dunk
		canDunk = true;
		// Each pass waits for a dunk to start and end. scoreEvent sets hasDunked if it scored. A
		// failed dunk waits 3.2 s, refills the dunk bar and prompts again.
		while(!hasDunked) {
			SingletonScript<DunkRunway>.i.Show();
			while(!SingletonScript<PlayerManager>.i.MainPlayer.IsDunking()) {yield return null;}
			
			while(SingletonScript<PlayerManager>.i.MainPlayer.IsDunking()) {yield return null;}
			
			if(!hasDunked) {
				yield return new WaitForSeconds(3.2f);
				SingletonScript<PlayerManager>.i.MainPlayer.IncreaseDunkPower(1.0f);
				Tutorial.i.SetText("Try again.  Stop the dunk bar in the middle by tapping.");
				Tutorial.i.ShowWithAutoHide(true);
				while(Tutorial.i.WaitingOnAction) {yield return null;}
			}
			yield return null;
		}
		
		yield return new WaitForSeconds(5);
		
		// The reward screen and shoe messages appear only on the first completion.
		if(!SingletonScript<TutorialManager>.i.FinishedTutorial) {
			// Congrats
			Tutorial.i.SetText("Incredible.  You just might have what it takes.");
			Tutorial.i.ShowWithAutoHide(true);
			while(Tutorial.i.WaitingOnAction) {yield return null;}
			
			// Gift the shoes
			SingletonScript<UIManager>.i.HideAll();
			CoinUI.i.Show();
			yield return SingletonScript<RewardScreen>.i.Show();
			CoinUI.i.Hide();
			
			// Shoes information
			Tutorial.i.SetText("Nice shoes!  You can wear them to improve your skills.");
			Tutorial.i.ShowWithAutoHide(true);
			while(Tutorial.i.WaitingOnAction) {yield return null;}
		}
		
		// End tutorial
		Dictionary<string,string> analyticsDict2 = new Dictionary<string, string>();
		analyticsDict2["HasFinished"] = finishedTutorial.ToString();
		Analytics.TrackEvent ("Finish Tutorial", analyticsDict2);
		// Persists completion before quitting the game, so the next title start skips the
		// tutorial.
		PlayerPrefs.SetInt("FinishedTutorial", 1);
		finishedTutorial = true;
		isActive = false;
		SingletonScript<GameManager>.i.Quit();
	}
	
	/// <summary>
	/// Deals with successful shots.
	/// </summary>
	/// 
	/// <param name="player">Player</param>
	/// <param name="ball">Ball</param>
	/// <param name="points">Points</param>
	/// <param name="shotType">Shot type</param>
	void scoreEvent(Player player, Ball ball, int points, ShotType shotType) {
		straightMisses = 0;
		// Every make counts, and scoring with a dunk ends the dunk step.
		shotsMade++;
		if(shotType == ShotType.Dunk) {
			hasDunked = true;
		}
	}
	
	/// <summary>
	/// Deals with unsuccessful shots.
	/// </summary>
	/// 
	/// <param name="player">Player</param>
	/// <param name="ball">Ball</param>
	/// <param name="points">Points</param>
	/// <param name="shotType">Shot type</param>
	void missEvent(Player player, Ball ball, int points, ShotType shotType) {
		straightMisses++;
	}
	
	void titleLaunchedEvent() {
		if(isActive) {
			// Stops every coroutine on this manager, ending the tutorial without marking it
			// finished.
			StopAllCoroutines();
			isActive = false;
		}
	}
}
