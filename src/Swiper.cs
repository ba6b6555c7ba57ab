/*
 * Moves a black panel for screen transitions: SwipeToBlack slides it from its start position to
 * the midpoint toward the end marker, and SwipeFromBlack slides it from that midpoint to the end
 * marker. Each returns its coroutine so callers can yield until the 0.28 second slide completes.
 */
using UnityEngine;
using System.Collections;

public class Swiper : SingletonScript<Swiper> {
	public Transform blackTransform;
	public Transform endTransform;

	Vector3 startPosition;
	Vector3 endPosition;
	Vector3 middlePosition;
	
	void Awake() {
		startPosition = blackTransform.position;
		endPosition = endTransform.position;
		
		blackTransform.renderer.enabled = false;
		endTransform.renderer.enabled = false;
		
		middlePosition = Vector3.Lerp(startPosition, endPosition, 0.5f);
	}
	public Coroutine SwipeToBlack() {
		SingletonScript<UIManager>.i.PlaySound(UISound.Swipe);
		return StartCoroutine(SwipeHelper(startPosition, middlePosition));
	}
	
	public Coroutine SwipeFromBlack() {
		SingletonScript<UIManager>.i.PlaySound(UISound.SwipeAlt);
		return StartCoroutine(SwipeHelper(middlePosition, endPosition));
	}
	
	IEnumerator SwipeHelper(Vector3 a, Vector3 b) {
		float timer = 0;
		float length = 0.28f;
		
		blackTransform.renderer.enabled = true;
		while (timer < length) {
			blackTransform.position = Vector3.Lerp(a, b, timer / length);
			timer += Time.deltaTime;
			yield return null;
		}
		blackTransform.renderer.enabled = false;
	}
}
