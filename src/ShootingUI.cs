/*
 * Shows a short message that hides itself: Show sets the text, fades and slides the children in,
 * and starts a coroutine that waits three seconds, fades the children out and calls Hide. A static
 * instance follows whichever screen was last enabled.
 */
using UnityEngine;
using System.Collections;

public class ShootingUI : UIScreen {
	private static ShootingUI s_Instance = null;
	public static ShootingUI i {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(ShootingUI)) as ShootingUI;
				if (s_Instance == null)
					Debug.Log("Error: There needs to be exactly one ShootingUI in the scene.");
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
	
	public CCText bodyText;
	public Renderer coinRenderer;
	public override void Awake() {
		base.Awake();
		coinRenderer.gameObject.SetActive(false);
	}
	public void Show(string text) {
		base.Show();
		bodyText.Text = text;
		FadeIn.FadeInChildren(transform, 0.4f, 0);
		SlideIn.SlideInTransform(transform, 0.5f, Vector3.up * -0.7f);
		
		// Stopping before starting gives each new message a full three seconds instead of what was
		// left of the previous countdown.
		StopCoroutine("HideHelper");
		StartCoroutine("HideHelper");
	}
	public override void Hide() {
		base.Hide();
		StopCoroutine("HideHelper");
	}
	IEnumerator HideHelper() {
		yield return new WaitForSeconds(3);
		FadeColor.FadeChildren(transform, 0.4f, Color.white, Colorx.transparentWhite, 0);
		// Waiting slightly longer than the 0.4 second fade lets it finish before Hide runs.
		yield return new WaitForSeconds(0.42f);
		Hide();
	}
}
