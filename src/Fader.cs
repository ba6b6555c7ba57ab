using UnityEngine;
using System.Collections;

/// <summary>
/// A black full-screen overlay (the renderer on this object). Show and Hide cover and uncover the
/// screen at once; FadeToBlack fades to covered. A scene can start covered by leaving the renderer
/// on with an opaque colour.
/// </summary>
public class Fader : SingletonScript<Fader> {
	
	private float opacity = 0f;
	
	/// <summary>
	/// How much the overlay covers the screen, from 0 (clear) to 1 (black).
	/// </summary>
	public float BlackOverlay {
		get { return opacity; }
	}
	
	void Awake() {
		opacity = (renderer != null && renderer.enabled) ? renderer.material.color.a : 0f;
	}
	
	/// <summary>
	/// Covers the screen in black at once, stopping any fade.
	/// </summary>
	public void Show() {
		StopAllCoroutines();
		SetOpacity(1f);
	}
	
	/// <summary>
	/// Uncovers the screen at once, stopping any fade.
	/// </summary>
	public void Hide() {
		StopAllCoroutines();
		SetOpacity(0f);
	}
	
	/// <summary>
	/// Fades from the current cover to black over length seconds (unscaled). Yield on the result to
	/// wait for it.
	/// </summary>
	public Coroutine FadeToBlack(float length) {
		StopAllCoroutines();
		return StartCoroutine(FadeHelper(opacity, 1f, length));
	}
	
	IEnumerator FadeHelper(float startOpacity, float targetOpacity, float length) {
		float timer = 0f;
		while (timer < length) {
			SetOpacity(Mathfx.Hermite(startOpacity, targetOpacity, timer / length));
			timer += Utilityx.DeltaTime();
			yield return null;
		}
		SetOpacity(targetOpacity);
	}
	
	/// <summary>
	/// The renderer is on only while the overlay shows at all.
	/// </summary>
	void SetOpacity(float value) {
		opacity = Mathf.Clamp01(value);
		if (renderer != null) {
			renderer.material.color = new Color(0f, 0f, 0f, opacity);
			renderer.enabled = opacity > 0f;
		}
	}
}
