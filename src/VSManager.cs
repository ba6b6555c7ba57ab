using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The VeeEssssss screen.
/// </summary>
public class VSManager : MonoBehaviour {
	#region Serialized Variables
	public Transform[] cameraTransforms;
	#endregion
	
	#region MonoBehaviour Methods
	/// <summary>
	/// Launches tyhe VS.
	/// </summary>
	void Start() {
		SingletonScript<GameCamera>.i.SetFOV(45);
		StartCoroutine(PanCameraHelper());
		StartCoroutine(InputHelper());
	}
	#endregion
	
	/// <summary>
	/// Pans the camera.
	/// </summary>
	/// 
	/// <returns>Helper</returns>
	IEnumerator PanCameraHelper() {
		SingletonScript<Fader>.i.Show();
		// The pan and the wait both last 3 s, so the game scene loads just as the pan ends.
		CameraUtilities.PanCamera(cameraTransforms[0], cameraTransforms[1], 3.0f, false, Vector3InterpolationFunction.Lerp);
		yield return new WaitForSeconds(3.0f);
		Application.LoadLevel("Game");
	}
	
	/// <summary>
	/// Handles player input for time speedup.
	/// </summary>
	/// 
	/// <returns>Helper</returns>
	IEnumerator InputHelper() {
		while(true) {
			// Any input skips the pan and loads the game scene at once.
			if(Inputx.InputDown() || Input.anyKeyDown) {
				Application.LoadLevel("Game");
			}
			yield return null;
		}
	}
	
	public static void ShowScene() {
	}
}
