using UnityEngine;

/// <summary>
/// Scales its transform from the rest scale to endScale times it with the Mathfx.Hermite ease and
/// removes itself, leaving the end scale: it is used on objects that are destroyed as it ends.
/// Runs on unscaled time.
/// </summary>
public class ScaleOut : MonoBehaviour {
	public float length = 0.4f;
	public float endScale = 2f;
	
	private Vector3 restScale;
	private float timer;
	private bool started;
	private bool finished;
	
	public static ScaleOut ScaleOutTransform(Transform t, float length, float endScale) {
		ScaleOut scale = t.gameObject.AddComponent<ScaleOut>();
		scale.length = length;
		scale.endScale = endScale;
		scale.Begin();
		return scale;
	}
	
	void Start() {
		Begin();
	}
	
	void Update() {
		if (!started || finished) return;
		
		timer += Utilityx.DeltaTime();
		if (timer >= length) {
			finished = true;
			transform.localScale = restScale * endScale;
			Destroy(this);
			return;
		}
		transform.localScale = restScale * Mathfx.Hermite(1f, endScale, timer / length);
	}
	
	void Begin() {
		if (started) return;
		started = true;
		restScale = transform.localScale;
	}
}
