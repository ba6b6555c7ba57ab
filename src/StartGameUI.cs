/*
 * A start banner that names the game mode, pops in, and hides itself about 2.3 seconds later
 * through AutoHideHelper. It uses the same lazily found static instance as the other screens.
 */
using UnityEngine;
using System.Collections;

public class StartGameUI : UIScreen {
	public CCText textMesh;

	private static StartGameUI s_Instance = null;
	
	public static StartGameUI i {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(StartGameUI)) as StartGameUI;
				
				if (s_Instance == null) Debug.Log ("Error: There needs to be exactly one StartGameUI in the scene.");
			}
			
			return s_Instance;
		}
	}
	
	void OnDisable() {
		s_Instance = null;
	}
	
	void OnEnable () {
		s_Instance = this;
	}
	
	public override void Show() {
		base.Show();
		
		if (SingletonScript<GameManager>.i.ArcadeGame) {
			textMesh.Text = "Arcade".ToUpper();
		} else if (SingletonScript<GameManager>.i.GameType == GameType.Hotspots) {
			// Every other non-arcade type, multiplayer ones included, falls to "Practice Gym".
			textMesh.Text = "Shootout".ToUpper();
		} else {
			textMesh.Text = "Practice Gym".ToUpper();
		}

		BerpIn.BerpInChildren(transform, 0.3f, 0.02f, 0.2f);
		
		StartCoroutine(AutoHideHelper());
	}
	

	IEnumerator AutoHideHelper() {
		yield return new WaitForSeconds(2f);
		
		FadeOut.FadeOutChildren(transform, 0.3f, 0.2f);
		
		// Hides only after the 0.3-second fade has had time to run.
		yield return new WaitForSeconds(0.3f);
		Hide();
	}
	
	public override void Hide () {
		base.Hide();
	}
}
