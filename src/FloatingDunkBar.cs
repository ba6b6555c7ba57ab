/*
 * Runs a timing bar for the main player's dunk. While enabled, the object listens to
 * CourtManager.shootEvent, and a dunk by the main player calls Show. Show picks a bar speed for
 * the mode, places the widget under the player's hips and starts two coroutines: MoveHelper sweeps
 * the bar between the bottom and top markers, and ControlHelper waits for a tap or Space. Release
 * sets whether the ball's shot scores, sends the result in multiplayer games and hides the bar.
 * shootingPlayer serves as a busy flag: Show sets it and only the end of HideHelper clears it, so
 * a dunk while the bar is up or fading is ignored.
 */
using UnityEngine;
using System.Collections;

public class FloatingDunkBar : SingletonScript<FloatingDunkBar> {
	
	public Transform barTransform;
	public Transform bottomTransform;
	public Transform topTransform;
	public Transform targetBarTransform;
	public Rangef barMovementSpeedRange = new Rangef(2f, 3.2f);
	public AudioClip[] stopClips;
	
	private float shotTime;
	private bool visible = false;
	private Player shootingPlayer;
	private float barMovementSpeed;
	
	void OnDisable() {
		CourtManager.shootEvent -= shootEvent;
	}
	void OnEnable() {
		CourtManager.shootEvent += shootEvent;
	}
	
	void Awake() {
		Utilityx.SetVisibility(transform, false);
	}
	
	/// <summary>
	/// Keeps the widget 5.7 units below the shooter's hips, updated after the frame's animation and
	/// movement.
	/// </summary>
	void LateUpdate() {
		if (shootingPlayer == null) {
			return;
		}
		transform.position = shootingPlayer.HipsPosition() + Camera.main.transform.right*0f + Vector3.up*-5.7f;
	}
	
	public void Show(Player player) {
		if (shootingPlayer != null) { return; }
		shootingPlayer = player;
		
		// By default the speed is a random value in the range. Tutorials use the minimum. Hotspots
		// uses the fraction round/12, so round 6 gives 0.5 of the way up and round 12 or later
		// gives the top. Around the World and Shootout draw from the upper half.
		barMovementSpeed = barMovementSpeedRange.random;
		if (GameManager.i.TutorialGame) {
			barMovementSpeed = barMovementSpeedRange.min;
		}
		else if (GameManager.i.HotspotsGame) {
			barMovementSpeed = barMovementSpeedRange.Lerp(Mathf.Clamp01(HotspotsGameManager.i.RoundNumber / 12f));
		}
		else if (GameManager.i.AroundTheWorldGame || GameManager.i.ShootoutGame) {
			barMovementSpeed = Random.Range(barMovementSpeedRange.center, barMovementSpeedRange.max);
		}
		
		transform.position = shootingPlayer.HipsPosition() + Camera.main.transform.right*0f + Vector3.up*-5.7f;
		barTransform.position = bottomTransform.position;
		Utilityx.SetVisibility(transform, true);
		
		// Started by name so Release can stop them. MoveHelper is restarted so its timer begins at
		// zero with the bar at the bottom.
		StartCoroutine("ControlHelper");
		StopCoroutine("MoveHelper");
		StartCoroutine("MoveHelper");
		
		visible = true;
		
	}
	
	IEnumerator ControlHelper() {
		// Waits out any press still down from the frame that began the dunk, so that press is not
		// taken as the stop. Touches inside the rect at the screen origin covering 40% of the
		// width and height are ignored here and below.
		while (Input.GetKeyDown(KeyCode.Space) || (Inputx.InputDownCount() > 0 && Inputx.InputDownNotInRect(new Rect(0f, 0f, Screen.width*.4f, Screen.height*.4f)))) {
			yield return null;
		}
		
		float timer = 0f;
		float length = 2.6f;
		
		// The player has 2.6 seconds to stop the bar; otherwise Release(true) forces a miss.
		while (timer < length) {
			if ((Inputx.InputDownCount() >= 1 && Inputx.InputDownNotInRect(new Rect(0f, 0f, Screen.width*.4f, Screen.height*.4f))) || Input.GetKeyDown(KeyCode.Space)) {
				Release(false);
				StopCoroutine("MoveHelper");
				yield break;
			}
			
			timer += Utilityx.DeltaTime();
			yield return null;
		}
		Debug.Log("done2");
		Release(true);
	}
	
	IEnumerator MoveHelper() {
		float timer = 0f;
		
		while (true) {
			// The timer, scaled by barMovementSpeed, sets the bar's place between the bottom and
			// top markers.
			barTransform.position = Vector3.Lerp(bottomTransform.position, topTransform.position, Mathfx.PingPong(0f, 1f, timer));
			
			timer += Utilityx.DeltaTime()*barMovementSpeed;
			
			yield return null;
		}
	}
	
	void Release(bool forceLose) {
		if (shootingPlayer == null || shootingPlayer.HoldingBall == null) {
			Debug.Log("FloatingDunkBar Release Error: we're not shooting!");
			return;
		}
		
		AudioManager.PlayClipAtPosition(stopClips[Random.Range(0, stopClips.Length)], transform.position, 1f, Random.Range(0.9f, 1f));
		
		if (forceLose) {
			shootingPlayer.HoldingBall.SetShotWillScore(false);
		}
		else {
			// Only horizontal distance counts. For example, a bar at x 3.4 and a target at x 2.8
			// differ by 0.6, which scores; a gap of 1 or more misses.
			bool willScore = Mathf.Abs(barTransform.position.x - targetBarTransform.position.x)  < 1f;
			shootingPlayer.HoldingBall.SetShotWillScore(willScore);
			
			if (MultiplayerGameManager.i.multiplayerGame && shootingPlayer.ManageNetworkPlayer()) {
				// Packet layout: packet type, network time, player number, then 1 or 0 for the
				// result.
				ByteStream byteStream = new ByteStream();
				byteStream.Serialize((int)PacketType.DUNK_RELEASE);
				byteStream.Serialize(NetworkTime.Time());
				byteStream.Serialize(shootingPlayer.PlayerNum);
				byteStream.Serialize(willScore ? 1 : 0);
				MultiplayerManager.SendPacket(byteStream.Bytes, true);
			}
		}
		
		StopCoroutine("ControlHelper");
		StopCoroutine("MoveHelper");
		
		Hide(false);
	}
	
	public void Hide(bool immediately = false) {
		if (immediately) {
			Utilityx.SetVisibility(transform, false);
		}
		else {
			StartCoroutine(HideHelper());
		}
	}
	/// <summary>
	/// Waits 0.42 s while the scale and fade effects play, then clears shootingPlayer, which lets
	/// Show run again.
	/// </summary>
	IEnumerator HideHelper() {
		BerpOut.BerpOutTransform(transform, 1.2f, 1.5f);
		FadeOut.FadeOutChildren(transform, 0.4f, 0f);
		float timer = 0f;
		float length = .42f;
		while (timer < length) {
			timer += Utilityx.DeltaTime();
			
			yield return null;
		}
		
		shootingPlayer = null;
		Utilityx.SetVisibility(transform, false);
		visible = false;
	}
	
	void shootEvent(Player player, Ball ball, ShotType shotType) {
		// Only dunks by PlayerManager's main player open the bar.
		if (shotType == ShotType.Dunk && player == PlayerManager.i.MainPlayer) {
			Show(player);
		}
	}
	
}
