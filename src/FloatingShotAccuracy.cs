/*
 * Shows a short accuracy saying with a pop-in animation. It hides the saying three seconds after
 * the most recent call, and the class is reached through a static instance that is looked up
 * lazily.
 */
using UnityEngine;
using System.Collections;

public class FloatingShotAccuracy : UIScreen {
	private static FloatingShotAccuracy s_Instance = null;
	public static FloatingShotAccuracy i {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(FloatingShotAccuracy)) as FloatingShotAccuracy;
				if (s_Instance == null)
					Debug.Log("Error: There needs to be exactly one FloatingShotAccuracy in the scene.");
			}
			
			return s_Instance;
		}
	}
	
	public CCText text;
	private Player shootingPlayer;
	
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
			StartCoroutine("HideHelper");
	}
	
	IEnumerator HideHelper() {
		base.Hide();
		yield return null;
	}


	public void ShowText(string saying) {
		text.Text = saying;
		
		base.Show();
		
		BerpIn.BerpInTransform(text.transform, 0.4f, 0.02f);
		

		// Stopping the pending hide and timer coroutines by name means each new saying restarts
		// the three-second countdown, so an earlier timer cannot hide it.
		StopCoroutine("HideHelper");
		
		StopCoroutine("ShowHelper");
		StartCoroutine("ShowHelper");
	}

	IEnumerator ShowHelper() {
		yield return new WaitForSeconds(3f);

		Hide(false);
	}
	
}
