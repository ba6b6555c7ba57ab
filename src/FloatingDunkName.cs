/*
 * Floats the name of the main player's dunk near that player's hips while the dunk plays. Enabling
 * subscribes to CourtManager's shoot event, whose handler records the player, sets the text and
 * shows the screen. LateUpdate keeps the label following the player. A coroutine later fades the
 * label, hides the dunk bar and clears the player so the next dunk can show.
 */
using UnityEngine;
using System.Collections;
public class FloatingDunkName : UIScreen {
	private static FloatingDunkName s_Instance = null;
	public static FloatingDunkName i {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(FloatingDunkName)) as FloatingDunkName;
				if (s_Instance == null)
					Debug.Log("Error: There needs to be exactly one FloatingDunkName in the scene.");
			}
			
			return s_Instance;
		}
	}
	
	public CCText text;
	private Player shootingPlayer;
	
	void OnDisable() {
		s_Instance = null;
		CourtManager.shootEvent -= shootEvent;
	}
	
	void OnEnable() {
		s_Instance = this;
		CourtManager.shootEvent += shootEvent;
	}
	
	public override void Show() {
		base.Show();
		
		// Show reads shootingPlayer, so it must be set before this is called.
		transform.position = shootingPlayer.HipsPosition() + Vector3.up * -3.5f + Vector3.forward*2;
		BerpIn.BerpInTransform(text.transform, 0.4f, 0.02f);
		
		StartCoroutine(HideHelper());
	}

	
	IEnumerator HideHelper() {
		float timer = 0;
		float length = 8f;
		while (timer < length) {
			// Time is scaled by DunkSpeed: with DunkSpeed 2, the 8 units take 16 seconds.
			timer += Time.deltaTime / shootingPlayer.DunkSpeed;
			yield return null;
		}
		
		FadeOut.FadeOutChildren(transform, 0.4f, 0f);
		SingletonScript<FloatingDunkBar>.i.Hide(false);
		
		timer = 0;
		length = 0.42f;
		while (timer < length) {
			timer += Utilityx.DeltaTime();
			yield return null;
		}
		
		shootingPlayer = null;
		
		base.Hide();
	}
	
	void LateUpdate() {
		if (shootingPlayer == null)
			return;
		transform.position = shootingPlayer.HipsPosition() + Vector3.up * -3.5f + Vector3.forward*2;
	}
	
	void shootEvent(Player player, Ball ball, ShotType shotType) {
		// A dunk name already on screen blocks a new one until HideHelper clears the player.
		if (shootingPlayer != null)
			return;
		
		if (shotType == ShotType.Dunk && player == SingletonScript<PlayerManager>.i.MainPlayer) {
			shootingPlayer = player;
			
			text.Text = SingletonScript<CharacterManager>.i.DunkForID( shootingPlayer.CurrentDunkNumber ).name;
			Show();
		}
	}
	
}
