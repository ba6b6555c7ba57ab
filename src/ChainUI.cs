/*
 * Shows a streak banner with particles and a sound, then hides itself three seconds later unless
 * hidden sooner. The visible flag blocks repeat shows until a hide has finished, including the
 * 1.2-second fade.
 */
using UnityEngine;
using System.Collections;

public class ChainUI : SingletonScript<ChainUI> {
	public CCText		textMesh;
	public ParticleSystem	particles;
	
	public AudioClip		burnClip;
	
	private bool visible;

	void Awake() {
		particles.Stop();
	}
	
	public void Show(Player p, int shots) {
		// Don't show the chain ui if we've already activated it.
		if (visible)
			return;
		
		// For shots = 5 the text reads "5 SHOTS IN A ROW!".
		textMesh.Text = shots.ToString() + " shots in a Row!".ToUpper();
		
		Utilityx.SetColor(transform, Color.white);
		Utilityx.SetVisibility(transform, true);
		visible = true;
		
		particles.Play();
		
		AudioManager.PlayClipAtPosition(burnClip, transform.position, 1f, Random.Range(0.9f, 1f));
		
		// Cancels any running fade-out and any pending auto-hide so the new three-second timer
		// starts fresh. Starting them by string name is what lets StopCoroutine find them.
		StopCoroutine("HideHelper");
		StopCoroutine("AutoHideHelper");
		StartCoroutine("AutoHideHelper");
	}
	
	IEnumerator AutoHideHelper() {
		yield return new WaitForSeconds(3f);
		
		Hide(false);
	}
	
	public void Hide(bool immediately = false) {
		if (immediately) {
			particles.Stop();
			Utilityx.SetVisibility(transform, false);
			visible = false;
		} else {
			StartCoroutine("HideHelper");
		}
	}
	
	IEnumerator HideHelper() {
		particles.Stop();
		
		FadeColor.FadeChildren(transform, 0.5f, Color.white, Colorx.transparentWhite, 0f);
		yield return new WaitForSeconds(1.2f);
		
		Utilityx.SetVisibility(transform, false);
		visible = false;
	}
}
