using System.Collections;
using UnityEngine;

/// <summary>
/// Camera zooms (field of view of Camera.main) and pans (position and rotation of the camera rig:
/// the GameCamera's transform when one exists, else Camera.main's). A new zoom or pan replaces
/// the running one, and setting zooming or panning to false stops it where it is.
/// </summary>
public static class CameraUtilities
{
	#region Public State
	
	/// <summary>
	/// True while a pan runs; set it false to stop the pan.
	/// </summary>
	public static bool panning = false;
	
	/// <summary>
	/// True while a zoom runs; set it false to stop the zoom.
	/// </summary>
	public static bool zooming = false;
	
	#endregion
	
	#region Private Variables
	
	static Runner runner;
	// Each new zoom or pan takes the next id, so an older one sees it was replaced and stops.
	static int zoomId;
	static int panId;
	
	#endregion
	
	#region Public Methods
	
	/// <summary>
	/// Animates Camera.main's field of view from fromFov to toFov over length seconds.
	/// </summary>
	public static void ZoomCamera(float fromFov, float toFov, float length, InterpolationFunction f = InterpolationFunction.Lerp)
	{
		zoomId++;
		zooming = true;
		Run().StartCoroutine(ZoomHelper(zoomId, fromFov, toFov, length, f));
	}
	
	/// <summary>
	/// Moves the camera rig from the pose of from to the pose of to over length seconds. from's
	/// pose is read once at the start, so from may be the rig itself. With followTarget the pose of
	/// to is read every frame, for a target that moves; otherwise it is read once.
	/// </summary>
	public static void PanCamera(Transform from, Transform to, float length, bool followTarget, Vector3InterpolationFunction f = Vector3InterpolationFunction.Lerp)
	{
		panId++;
		panning = true;
		Run().StartCoroutine(PanHelper(panId, from, to, length, followTarget, f));
	}
	
	#endregion
	
	#region Private Methods
	
	static Runner Run()
	{
		if (runner == null) {
			GameObject go = new GameObject("CameraUtilities");
			runner = go.AddComponent<Runner>();
		}
		return runner;
	}
	
	static Transform RigTransform()
	{
		if (SingletonScript<GameCamera>.Exists()) return SingletonScript<GameCamera>.i.transform;
		return Camera.main != null ? Camera.main.transform : null;
	}
	
	static IEnumerator ZoomHelper(int id, float fromFov, float toFov, float length, InterpolationFunction f)
	{
		float timer = 0f;
		while (timer < length) {
			if (id != zoomId || !zooming) yield break;
			float t = timer / length;
			float fov = (f == InterpolationFunction.Hermite) ? Mathfx.Hermite(fromFov, toFov, t) : Mathf.Lerp(fromFov, toFov, t);
			if (Camera.main != null) Camera.main.fieldOfView = fov;
			timer += Time.deltaTime;
			yield return null;
		}
		if (id != zoomId || !zooming) yield break;
		if (Camera.main != null) Camera.main.fieldOfView = toFov;
		zooming = false;
	}
	
	static IEnumerator PanHelper(int id, Transform from, Transform to, float length, bool followTarget, Vector3InterpolationFunction f)
	{
		Transform rig = RigTransform();
		if (rig == null || from == null || to == null) {
			if (id == panId) panning = false;
			yield break;
		}
		
		Vector3 startPos = from.position;
		Quaternion startRot = from.rotation;
		Vector3 endPos = to.position;
		Quaternion endRot = to.rotation;
		
		float timer = 0f;
		while (timer < length) {
			if (id != panId || !panning) yield break;
			if (followTarget && to != null) {
				endPos = to.position;
				endRot = to.rotation;
			}
			float t = timer / length;
			if (f == Vector3InterpolationFunction.Hermite) {
				rig.position = Vector3x.Hermite(startPos, endPos, t);
				rig.rotation = Quaternion.Slerp(startRot, endRot, Mathfx.Hermite(0f, 1f, t));
			} else {
				rig.position = Vector3.Lerp(startPos, endPos, t);
				rig.rotation = Quaternion.Slerp(startRot, endRot, t);
			}
			timer += Time.deltaTime;
			yield return null;
			if (rig == null) yield break;
		}
		if (id != panId || !panning) yield break;
		if (followTarget && to != null) {
			endPos = to.position;
			endRot = to.rotation;
		}
		rig.position = endPos;
		rig.rotation = endRot;
		panning = false;
	}
	
	#endregion
	
	/// <summary>
	/// Runs the zoom and pan coroutines, on an object made the first time one is needed (again
	/// after a scene load destroys it).
	/// </summary>
	class Runner : MonoBehaviour
	{
	}
}
