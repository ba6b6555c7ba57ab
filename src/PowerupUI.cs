using UnityEngine;
using System.Collections;

/// <summary>
/// HUD banner of the active power-up. Hidden at once or after a short fade, like ChainUI.
/// </summary>
public class PowerupUI : SingletonScript<PowerupUI> {
	
	public void Hide(bool immediately = false) {
		StopCoroutine("HideHelper");
		if (immediately) {
			Utilityx.SetVisibility(transform, false);
		} else {
			StartCoroutine("HideHelper");
		}
	}
	
	IEnumerator HideHelper() {
		FadeColor.FadeChildren(transform, 0.5f, Color.white, Colorx.transparentWhite, 0f);
		yield return new WaitForSeconds(0.5f);
		Utilityx.SetVisibility(transform, false);
	}
}
