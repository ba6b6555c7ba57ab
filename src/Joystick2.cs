/*
 * A touch joystick that, while shown, keeps a Finger record for each touch and lets one finger at
 * a time engage it by landing in the lower-right quarter of the screen. Update sends each touch
 * phase to FingerDown, FingerMoved or FingerUp. The engaged finger drags the stick within
 * maxRadius of its centre. The first time it gets more than 0.2 world units from where it landed,
 * the larger axis picks a swipe that passes, steals, shoots, dunks or blocks. Releasing after a
 * shot grades the time since that swipe against the perfect-shot window, and FinishHelper then
 * frees the joystick and fades it out.
 */
using UnityEngine;
using System.Collections;

public class Joystick2 : SingletonScript<Joystick2> {
	public float maxRadius = 0.1f;
	public Transform stick;
	public Transform background;
	public Transform[] ringPieces;

	/// <summary>
	/// Holds one Finger per active touch, added on Began and removed on Ended or Canceled. Order is
	/// not kept, because removal moves the last entry into the freed slot.
	/// </summary>
	ArrayList fingers = new ArrayList();
	Vector3 startPos;
	Vector3 startLocalPos;
	Camera uiCamera;
	
	/// <summary>
	/// -1 means no finger owns the joystick. Only the owning finger's moves and release are acted
	/// on.
	/// </summary>
	int engagedFingerID = -1;
	bool visible;
	/// <summary>
	/// Seconds since the last swipe fired, scaled by Time.timeScale. FingerMoved resets it and
	/// FingerUp reads it to grade a shot release.
	/// </summary>
	float timeBetweenHitAndRelease;
	
	
	void Start () {
		uiCamera = GameObject.FindWithTag("UICamera").camera;
		startPos = stick.position;
		startLocalPos = stick.localPosition;
	}
	
	void Update () {
		// While hidden, no touches are recorded and the swipe timer does not advance.
		if (!visible) return;
		
		foreach(Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Began) {
				Finger finger = new Finger();
				finger.fingerId = touch.fingerId;
				finger.startPos = touch.position;
				finger.position = touch.position;
				finger.timer = 0;
				finger.hitFiringDistance = false;
				
				FingerDown(finger);
				fingers.Add(finger);
			} else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) {
				for(int i = 0; i < fingers.Count; i++) {
					Finger finger = (Finger)fingers[i];
					
					if (finger.fingerId != touch.fingerId) continue;
					
					finger.position = touch.position;
					finger.timer += Time.deltaTime;
					
					FingerMoved(finger);
				}
			} else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
				// i advances only past entries that don't match, because a removed slot is
				// refilled by the last entry, which must be checked too. Example: with [A,B,C],
				// removing A leaves [C,B] and C is checked next.
				for(int i = 0; i < fingers.Count; ) {
					Finger finger = (Finger)fingers[i];
					
					if (finger.fingerId != touch.fingerId) {
						i++;
						continue;
					}
					
					finger.position = touch.position;
					finger.timer += Time.deltaTime;
					
					FingerUp(finger);
					
					fingers[i] = fingers[fingers.Count - 1];
					fingers.RemoveAt(fingers.Count - 1);
				}
			}
		}
		
		// Runs every visible frame whether or not a finger is down.
		timeBetweenHitAndRelease += Time.deltaTime * Time.timeScale;
	}
	

	public void Show() {
		visible = true;
		
		// The graphics start hidden. FingerDown shows them at the finger once one engages.
		Utilityx.SetVisibility(transform, false);
		stick.localPosition = startLocalPos;
	}

	public void Hide() {
		StopCoroutine("HandleMainInput");
		StopCoroutine("HandleKeyInput");
		
		stick.position = startPos;
		visible = false;
		// Update reads no touches while hidden, so a finger lifted then would stay engaged.
		engagedFingerID = -1;
		fingers.Clear();
	}

	void FingerDown (Finger finger) {
		if (engagedFingerID != -1) return;

		// Touch coordinates start at the bottom-left, so only the lower-right quarter engages.
		// Example: on a 1000x600 screen, (700,200) engages and (700,400) does not.
		if (finger.position.x > Screen.width*0.5f && finger.position.y < Screen.height*0.5f) {
			engagedFingerID = finger.fingerId;
		
		
			// Centres the joystick under the finger and keeps its own depth.
			transform.position = uiCamera.ScreenToWorldPoint(new Vector3(finger.position.x, finger.position.y, transform.position.z));
			Utilityx.SetVisibility(transform, true);
		
			// Cancels the delayed fade from an earlier release so it cannot hide the joystick that
			// was just placed.
			StopCoroutine("FinishHelper");
		
			// Taken after the move, so the stick is clamped around the new centre.
			startPos = stick.parent.position;
			stick.position = startPos;
		}
	}
	
	void FingerMoved (Finger finger) {
		if (engagedFingerID != finger.fingerId) return;
		
		Vector3 pos = uiCamera.ScreenToWorldPoint(finger.position);
		// Keeps the stick in its own plane whatever depth the conversion returned.
		pos.z = startPos.z;
		
		// Example: with maxRadius 0.1, a finger 0.25 away puts the stick 0.1 from the centre along
		// the finger's direction.
		var dist = Mathf.Clamp(Vector3.Distance(pos, startPos), 0, maxRadius);
		var dir = pos - startPos;
		
		dir.Normalize();
		
		stick.position = startPos + dir * dist;




		// A swipe fires at most once per finger.
		if (!finger.hitFiringDistance) {
			float xDistance = uiCamera.ScreenToWorldPoint(finger.position).x - 
							  uiCamera.ScreenToWorldPoint(finger.startPos).x;
			float yDistance = uiCamera.ScreenToWorldPoint(finger.position).y - 
							  uiCamera.ScreenToWorldPoint(finger.startPos).y;
			float firingDistance = 0.2f;
			
			
			if (Mathf.Abs(xDistance) > firingDistance || Mathf.Abs(yDistance) > firingDistance) {
				Player mainPlayer = SingletonScript<PlayerManager>.i.MainPlayer;
				// The flag is set before the player checks, so a swipe made while no action is
				// possible is still used up.
				finger.hitFiringDistance = true;
			
				if (mainPlayer == null) return;
				if (mainPlayer.IsDunking()) return;
				
				
				SwipeDirection swipeDir = SwipeDirection.Left;
				// Horizontal is checked first and wins whenever it passes the threshold. Example:
				// x 0.3 and y 0.5 gives Right.
				if (Mathf.Abs(xDistance) > firingDistance) {
					if (xDistance > 0) swipeDir = SwipeDirection.Right;
					else swipeDir = SwipeDirection.Left;
				} else {
					if (yDistance > 0) swipeDir = SwipeDirection.Up;
					else swipeDir = SwipeDirection.Down;
				}
			


				// Left or right passes when the team has the ball, by the holder if it can pass
				// and otherwise by the teammate, and tries a steal when it does not. Up shoots, or
				// blocks if it can't shoot. Down dunks.
				if (swipeDir == SwipeDirection.Left || swipeDir == SwipeDirection.Right) {
					if (SingletonScript<PlayerManager>.i.TeamHasBall()) {
						if (mainPlayer.HoldingBall && mainPlayer.CanPass())
							mainPlayer.Pass();
						else if (mainPlayer.Teammate != null)
							mainPlayer.Teammate.Pass();
						
					} else {
						if (mainPlayer.CanSteal()) mainPlayer.Steal(false);
					}
				} else if (swipeDir == SwipeDirection.Up && mainPlayer.CanShoot()) {
					mainPlayer.ShootJump(Vector3.zero);
					
				} else if (swipeDir == SwipeDirection.Down && mainPlayer.CanDunk(false)) {
					mainPlayer.Dunk(-1);
					
				} else if (swipeDir == SwipeDirection.Up && mainPlayer.CanBlock()) {
					mainPlayer.Block(false);
				}
			
				
				// The enum's integer is used as a ringPieces index. While shooting, FinishHelper
				// is not started, so the finger stays engaged until FingerUp grades the release.
				if (!mainPlayer.IsShooting()) StartCoroutine("FinishHelper", (int)swipeDir);
				StartCoroutine("FadeOutRing", (int)swipeDir);
				timeBetweenHitAndRelease = 0;
			}
		}
	}
	
	void FingerUp (Finger finger) {
		if (engagedFingerID != finger.fingerId) return;
		
		if (finger.hitFiringDistance) {		
			Player mainPlayer = SingletonScript<PlayerManager>.i.MainPlayer;
			
				
			if (mainPlayer != null && mainPlayer.IsShooting()) {
				float perfectTime = SingletonScript<AnimationManager>.i.perfectShotTime;
				float maxOffset = SingletonScript<AnimationManager>.i.maxShotOffset;
				
				// Example: with perfectShotTime 0.5 and maxShotOffset 0.1, a release at 0.55 is
				// perfect, 0.65 reads "Slightly Late" and 0.75, past 0.7, reads "Late Release".
				bool perfect = Mathf.Abs(timeBetweenHitAndRelease - perfectTime) < maxOffset;
				
				if (SingletonScript<GameManager>.i.GameType == GameType.Practice) {
					string move = "IMPOSSIBLE";
					
					
					if (Mathf.Abs(timeBetweenHitAndRelease - perfectTime) < maxOffset)
						move = "Perfect!";
					else if (timeBetweenHitAndRelease > (perfectTime + maxOffset + maxOffset))
						move = "Late Release";
					else if (timeBetweenHitAndRelease > perfectTime)
						move = "Slightly Late";
					else if (timeBetweenHitAndRelease < (perfectTime - maxOffset - maxOffset))
						move = "Early Release";
					else if (timeBetweenHitAndRelease < perfectTime)
						move = "Slightly Early";
					
					ShootingUI.i.Show(move);
				}
				
				mainPlayer.ShootRelease(perfect, Mathf.Abs(timeBetweenHitAndRelease - perfectTime));
			}
		}
		
		// -1 matches no index, so every ring piece fades and no single piece is singled out.
		StartCoroutine("FadeOutRing", -1);
		StartCoroutine("FinishHelper", -1);
	}

	IEnumerator FadeOutRing(int exceptSwipeDir) {
		// Expects at least four ring pieces.
		for(int i = 0; i < 4; i++) {
			if (i == exceptSwipeDir) continue;
			
			FadeOut.FadeOutTransform(ringPieces[i], 0.3f);
		}
		
		yield return null;
	}

	IEnumerator FinishHelper(int swipeDir) {
		// Cleared before the wait, so a new finger can engage during the delay. FingerDown stops
		// this coroutine, which also cancels the fade.
		engagedFingerID = -1;
		
		yield return new WaitForSeconds(0.6f);
		FadeOut.FadeOutChildren(transform, 0.4f, 0);
		if (swipeDir != -1) FadeOut.FadeOutTransform(ringPieces[swipeDir], 0.2f);
	}
}
