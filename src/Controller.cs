/*
 * Runs the on-screen touch controller: a joystick plus a left and a right context button that
 * slide in and out as one group. While the game is on, the controller is active and the main
 * player is human-controlled, Update retextures and enables the buttons each frame. With the ball
 * on the player's team, the left button passes and the right one shoots or dunks. On defence, the
 * left button steals or taunts and the right one blocks in some modes. The On... handlers turn
 * button presses into player actions using the same rules. Show and Hide toggle isActive and move
 * the group by yOffset, either at once or over 0.4 second coroutines.
 */
using UnityEngine;
using System.Collections;

public class Controller : SingletonScript<Controller> {
	
	public Texture2D shootTexture;
	public Texture2D dunkTexture;
	public Texture2D blockTexture;
	public Texture2D passTexture;
	public Texture2D stealTexture;
	public Texture2D tauntTexture;
	
	public Joystick joystick;
	public UIControllerButton leftButton;
	public UIControllerButton rightButton;
	/// <summary>
	/// Spans the right button's scene scale up to 1.17 times that scale; it is captured in Awake,
	/// before Update starts resizing the button.
	/// </summary>
	private Rangef rightButtonScaleRange;
	
	public Player MainPlayer {
		get { return mainPlayer; }
		set { mainPlayer = value; }
	}
	public string LastShotSaying {
		get { return lastShotSaying; }
		set { lastShotSaying = value; }
	}
	public bool Visible { get { return isActive; } }
	
	public Player mainPlayer;
	private Vector3 startPos;
	/// <summary>
	/// Distance below startPos at which the group rests while hidden.
	/// </summary>
	private float yOffset = 1.12f;
	private bool isActive = false;
	private string lastShotSaying;
	private Material leftButtonMat;
	private Material rightButtonMat;
	
	/// <summary>
	/// Seconds since the shoot press: zeroed in OnPlayerShootJump, grown in Update and read in
	/// OnPlayerShootRelease. Update returns early while inactive or while the game is off, so those
	/// frames are not counted.
	/// </summary>
	public float timeBetweenHitAndRelease = 0;
	
	void Awake() {
		isActive = false;
		Utilityx.SetVisibility(transform, false);
		
		rightButtonScaleRange = new Rangef(rightButton.transform.localScale.x, rightButton.transform.localScale.x*1.17f);
		
		// Reading renderer.material gives each button its own material instance, so the texture
		// swaps in Update change only that button.
		leftButtonMat = leftButton.renderer.material;
		rightButtonMat = rightButton.renderer.material;
	}
	
	/// <summary>
	/// Runs after Awake, so startPos is the scene position, which Show, Hide and both helpers use
	/// as the shown position. The group then drops by yOffset to begin in its hidden spot.
	/// </summary>
	void Start() {
		startPos = transform.position;
		transform.position = new Vector3(transform.position.x, startPos.y-yOffset, transform.position.z);
	}
	
	void Update() {
		if (!CourtManager.i.GameOn) {
			return;
		}
		
		if (mainPlayer == null || !isActive) {
			return;
		}
		if (mainPlayer.computerControlled) {
			return;
		}
		
		// In taunt-only modes this branch leaves the left texture as it is, and it only ever
		// disables the button there, never enables it.
		if (mainPlayer.HoldingBall != null || PlayerManager.i.TeamHasBall()) {
			if (leftButton.Visible) {
				if (!GameManager.i.ModeUsesTauntOnly()) {
					leftButtonMat.mainTexture = passTexture;
					// Enabled if either the main player or the teammate can pass, matching
					// OnPlayerPass, which passes from whichever of them holds the ball.
					if (mainPlayer.CanPass() || (mainPlayer.Teammate != null && mainPlayer.Teammate.CanPass())) {
						leftButton.Enable();
					}
					else {
						leftButton.Disable();
					}
				}
				else {
					if (!mainPlayer.CanPass()) {
						leftButton.Disable();
					}
				}
			}
			if (rightButton.Visible) {
				bool dunk = mainPlayer.CanDunk(false);
				// The goal is the range value at 1 when a dunk is possible and at 0 otherwise.
				// MoveTowards moves the scale at most Time.deltaTime in vector length per frame,
				// about 0.017 at 60 fps, so the button grows smoothly.
				Vector3 rightButtonGoalScale = rightButtonScaleRange.Lerp(dunk ? 1f : 0f) * Vector3.one;
				if (dunk) {
					rightButtonMat.mainTexture = dunkTexture;
					rightButton.transform.localScale = Vector3.MoveTowards(rightButton.transform.localScale, rightButtonGoalScale, Time.deltaTime);
				}
				else {
					rightButtonMat.mainTexture = shootTexture;
					rightButton.transform.localScale = Vector3.MoveTowards(rightButton.transform.localScale, rightButtonGoalScale, Time.deltaTime);
				}
				
				if (mainPlayer.CanShoot() || mainPlayer.IsShooting()) {
					rightButton.Enable();
				}
				else {
					rightButton.Disable();
				}
			}
		}
		else {
			if (leftButton.Visible) {
				if (GameManager.i.ModeUsesSteal()) {
					leftButtonMat.mainTexture = stealTexture;
				}
				else {
					leftButtonMat.mainTexture = tauntTexture;
				}
				leftButton.Enable();
			}
			// When no block is offered, or the button is hidden, the right button is disabled.
			if (rightButton.Visible && ShouldShowBlockButton()) {
				rightButtonMat.mainTexture = blockTexture;
				rightButton.Enable();
			}
			else {
				rightButton.Disable();
			}
		}
		
		// A locked agent overrides all of the above: both buttons are disabled for this frame
		// after their textures were set.
		if (mainPlayer.PlayerAgent.Locked) {
			if (leftButton) {
				leftButton.Disable();
			}
			if (rightButton) {
				rightButton.Disable();
			}
		}
		
		timeBetweenHitAndRelease += Time.deltaTime;
	}
	
	/// <summary>
	/// The left button's handler takes the same route as Update's texture choice: pass when the
	/// team has the ball, otherwise steal or taunt by mode.
	/// </summary>
	public void OnPlayerPass() {
		if (!isActive) { return; }
		if (PlayerManager.i.TeamHasBall()) {
			if (mainPlayer.HoldingBall) {
				mainPlayer.Pass();
			}
			else {
				mainPlayer.Teammate.Pass();
			}
		}
		else {
			if (GameManager.i.ModeUsesSteal()) {
				mainPlayer.Steal(false);
			}
			else {
				mainPlayer.Taunt(-1, true);
			}
		}
	}
	
	/// <summary>
	/// Priority is dunk, then shot, then block. Only a jump shot restarts the release timer.
	/// </summary>
	public void OnPlayerShootJump() {
		if (!isActive) { return; }
		if (mainPlayer.CanDunk(false)) {
			mainPlayer.Dunk(-1);
		}
		else if (mainPlayer.CanShoot()) {
			mainPlayer.ShootJump(Vector3.zero);
			timeBetweenHitAndRelease = 0f;
		}
		else if (mainPlayer.CanBlock()) {
			mainPlayer.Block(false);
		}
	}
	
	public void OnPlayerShootRelease() {
		if (!isActive) { return; }
		if (mainPlayer.HoldingBall != null && mainPlayer.IsJumpShooting()) {
			// The score decision and its saying use the same elapsed time and court placement. The
			// last argument is the signed offset from the perfect release time: positive means
			// late, negative means early.
			bool willScore = mainPlayer.CalculateWillScore(timeBetweenHitAndRelease, Court.GetPlacement(mainPlayer));
			lastShotSaying = mainPlayer.CalculateWillScoreStr(timeBetweenHitAndRelease, Court.GetPlacement(mainPlayer));
			mainPlayer.ShootRelease(willScore, timeBetweenHitAndRelease - AnimationManager.i.perfectShotTime);
		}
	}
	
	public void OnPlayerDunk() {
		if (!isActive) { return; }
		if (mainPlayer.CanDunk(false)) {
			mainPlayer.Dunk(-1);
		}
	}
	
	public void Show(bool immediately = false) {
		// A slide-down still running would hide the joystick and buttons once it ends.
		StopCoroutine("HideHelper");
		isActive = true;
		
		if (immediately) {
			transform.position = new Vector3(startPos.x, startPos.y, startPos.z);
			Utilityx.SetVisibility(joystick.transform, true);
			
			if (ShouldShowLeftButton()) {
				leftButton.Show();
			}
			rightButton.Show();
			
			joystick.Show();
		}
		else {
			StartCoroutine(ShowHelper());
		}
	}
	
	/// <summary>
	/// Sets active and snaps the group into place but shows only the joystick; the buttons keep
	/// their current state.
	/// </summary>
	public void ShowJoystick() {
		isActive = true;
		transform.position = new Vector3(startPos.x, startPos.y, startPos.z);
		joystick.Show();
	}
	
	/// <summary>
	/// Leaves isActive unchanged, so Update does not drive this button until Show or ShowJoystick
	/// runs.
	/// </summary>
	public void ShowRightButton() {
		rightButton.Show();
		DunkBarUI.i.Show();
	}
	
	public void Hide(bool immediately = false) {
		// An inactive controller is not hidden again, so repeated calls do not restart the slide.
		if (!isActive) { return; }
		isActive = false;
		if (immediately) {
			transform.position = new Vector3(startPos.x, startPos.y-yOffset, startPos.z);
			
			Utilityx.SetVisibility(joystick.transform, false);
			if (joystick) {
				joystick.Hide();
			}
			leftButton.Hide();
			rightButton.Hide();
		}
		else {
			// Started by name so that Show can stop it with StopCoroutine("HideHelper").
			StartCoroutine("HideHelper");
		}
	}
	
	/// <summary>
	/// The buttons and joystick appear at once, then the group eases up from hidden to startPos
	/// over 0.4 s using the fraction timer/length. The final assignment covers the last frame,
	/// where that fraction stays below 1.
	/// </summary>
	IEnumerator ShowHelper() {
		float timer = 0;
		float length = .4f;
		
		if (ShouldShowLeftButton()) {
			leftButton.Show();
		}
		rightButton.Show();
		
		joystick.Show();
		
		while (timer < length) {
			transform.position = new Vector3(transform.position.x, Mathfx.Berp(startPos.y-yOffset, startPos.y, timer/length), transform.position.z);
			
			timer += Time.deltaTime;
			
			yield return null;
		}
		transform.position = startPos;
	}
	
	/// <summary>
	/// The joystick and buttons are hidden only after the 0.4 s slide down ends.
	/// </summary>
	IEnumerator HideHelper() {
		float timer = 0;
		float length = .4f;
		
		while (timer < length) {
			transform.position = new Vector3(transform.position.x, Mathfx.Berp(startPos.y, startPos.y-yOffset, timer/length), transform.position.z);
			
			timer += Time.deltaTime;
			
			yield return null;
		}
		transform.position = new Vector3(startPos.x, startPos.y-yOffset, startPos.z);
		Utilityx.SetVisibility(joystick.transform, false);
		leftButton.Hide();
		rightButton.Hide();
		joystick.Hide();
	}
	
	bool ShouldShowLeftButton() {
		return true;
	}
	bool ShouldShowBlockButton() {
		// Blocking is offered only in arcade and practice games.
		return GameManager.i.ArcadeGame || GameManager.i.PracticeGame;
	}
	
}
