/*
 * Round label screen reached through a static instance that is looked up lazily, set on enable and
 * cleared on disable. Hiding is either instant or a 0.4-second fade followed by the base hide.
 */
using UnityEngine;
using System.Collections;

public class FloatingRound : UIScreen {
	public CCText text;
	private Player shootingPlayer;
	
	private static FloatingRound s_Instance = null;
	public static FloatingRound i {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(FloatingRound)) as FloatingRound;
				if (s_Instance == null)
					Debug.Log("Error: There needs to be exactly one FloatingRound in the scene.");
			}
			
			return s_Instance;
		}
	}
	
	void OnDisable() {
		s_Instance = null;
	}
	
	void OnEnable() {
		s_Instance = this;
	}
	
	public void Hide(bool immediately) {
		if (immediately)
			base.Hide();
		else
			StartCoroutine(HideHelper());
	}
	
	IEnumerator HideHelper() {
		FadeOut.FadeOutChildren(transform, 0.4f, 0f);
		// Waits a little less than the 0.4-second fade before the base hide.
		yield return new WaitForSeconds(0.38f);
		
		base.Hide();
	}
}
