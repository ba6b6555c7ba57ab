using UnityEngine;

/// <summary>
/// Slides a screen in from rest + startOffset (local space) to rest over length seconds, with the
/// Mathfx.Hermite ease, on unscaled time. Screens swap it in with ReplaceComponent on each show and
/// then set the fields, which are read on Start.
/// </summary>
public class SlideInScreen : MonoBehaviour
{
	public float length = 0.4f;
	public Vector3 startOffset = Vector3.zero;
	
	private Vector3 restPosition;
	private float timer;
	private bool started;
	private bool finished;
	
	/// <summary>
	/// Takes the rest position, or the one of a slide still running here (the one being replaced),
	/// so a show during a slide never takes a half-way position as rest.
	/// </summary>
	void Start()
	{
		started = true;
		restPosition = transform.localPosition;
		foreach (SlideInScreen other in GetComponents<SlideInScreen>()) {
			if (other != this && other.started && !other.finished) {
				restPosition = other.restPosition;
				other.finished = true;
			}
		}
		transform.localPosition = restPosition + startOffset;
	}
	
	void Update()
	{
		if (!started || finished) return;
		
		timer += Utilityx.DeltaTime();
		if (timer >= length) {
			finished = true;
			transform.localPosition = restPosition;
			return;
		}
		transform.localPosition = Vector3x.Hermite(restPosition + startOffset, restPosition, timer / length);
	}
	
	/// <summary>
	/// Removed mid-slide with no newer slide taking over, the screen goes back to rest.
	/// </summary>
	void OnDestroy()
	{
		if (started && !finished) {
			finished = true;
			transform.localPosition = restPosition;
		}
	}
}
