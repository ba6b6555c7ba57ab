/*
 * Provides a virtual thumbstick drawn through a separate controller camera. Show starts
 * HandleTouchInput, which claims a new touch in the lower-left quarter of the screen and hands it
 * to HandleSingleInput. That coroutine turns the touch into a stick position and inputValue, which
 * GetInput returns, until no qualifying touch remains; BobbleHelper then eases the stick back to
 * centre. In floating mode, saved in PlayerPrefs, the base moves to where a touch begins and the
 * graphics show only while pressed. Hide stops every coroutine and resets input and position.
 */
using UnityEngine;
using System.Collections;

public class Joystick : SingletonScript<Joystick> {

	public float maxRadius = .1f; // In world space
	
	public Transform stick;
	public Transform background;
	
	private Camera controllerCamera;
	
	private Vector3 startPos;
	private Vector3 startLocalPos;
	private Vector2 inputValue = Vector2.zero; // (x,y) from (-1,-1) to (1,1), magnitude representing percentage of max
	
	private bool inputDown;
	public bool active = false;
	
	public bool floatJoystick = false;
	
	void Awake() {
		floatJoystick = PlayerPrefs.GetInt("FloatJoystick", 0) == 1;
		
		controllerCamera = GameObject.FindWithTag("ControllerCamera").camera;
		
		// Quality levels 0 and 1 switch the background to an unlit texture shader.
		if (QualitySettings.GetQualityLevel() <= 1) {
			background.renderer.material.shader = Shader.Find("Unlit/Texture");
		}
		
		// startPos is the stick's world centre, which all input offsets are measured from.
		startPos = stick.position;
		startLocalPos = stick.localPosition;
		inputValue = Vector2.zero;
	}
	
	public void Show() {
		StartCoroutine("HandleTouchInput");
		
		background.renderer.enabled = true;
		stick.renderer.enabled = true;
		stick.collider.enabled = true;
		active = true;
		
		stick.localPosition = startLocalPos;
		background.localPosition = startLocalPos + new Vector3(0, 0, .2f);
		
	}
	
	public void Hide() {
		StopCoroutine("HandleTouchInput");
		// The touch being tracked runs in its own coroutine, which stopping its caller leaves on.
		StopCoroutine("HandleSingleInput");
		StopCoroutine("HandleKeyInput");
		StopCoroutine("BobbleHelper");
		
		stick.collider.enabled = false;
		background.renderer.enabled = false;
		stick.renderer.enabled = false;
		
		active = false;
		inputDown = false;
		
		stick.position = startPos;
		inputValue = Vector2.zero;
	}
	
	public void Update() {
		// In floating mode the graphics follow the press state that HandleSingleInput keeps.
		if (active) {
			if (floatJoystick) {
				stick.renderer.enabled = inputDown;
				background.renderer.enabled = inputDown;
			}
		}
	}
	
	IEnumerator HandleTouchInput() {
		while (true) {
			while (Tutorial.i.Visible) {
				yield return null;
			}
			
			int inputCount = Inputx.InputCount();
			for (int i = 0; i < inputCount; i++) {
				if (Inputx.InputDownStart(i)) {
					if (Inputx.InputPosition(i).x < Screen.width*.5f && Inputx.InputPosition(i).y < Screen.height*.5f) {
						// This waits until the touch ends; the break keeps other new touches from
						// being taken in the same frame. Started by name so that Hide can stop it.
						yield return StartCoroutine("HandleSingleInput", i);
						break;
					}
				}
			}
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Each frame the tracked touch is the first touch in the left 60% of the screen. The loop ends
	/// when input is released or no such touch exists.
	/// </summary>
	IEnumerator HandleSingleInput(int index) {
		inputValue = Vector2.zero;
		
		bool foundTouch = true;
		while (Inputx.InputDown() && foundTouch) {
			foundTouch = false;
			
			// Loop through each touch, looking for a touch on the left side (only one active joystick at a time)
			foreach (Touch touch in Input.touches) {
				if (touch.position.x < Screen.width*.6f) {
					Vector3 inputPos = controllerCamera.ScreenToWorldPoint(touch.position);
					inputPos.z = startPos.z;
					// The stick moves along the touch direction, capped at maxRadius. With
					// maxRadius 0.1, a touch 0.25 right of centre puts the stick 0.1 right and
					// gives x = 0.1 × 10 = 1. Because x and y are clamped separately, a far
					// diagonal gives (1, 1), with magnitude about 1.41.
					float distance = Mathf.Clamp(Vector3.Distance(inputPos, startPos), 0, maxRadius);
					Vector3 direction = inputPos - startPos;
					direction.Normalize();
					
					// On the first frame of a floating press the centre jumps to the touch, so
					// input starts at zero. The new centre is kept, so BobbleHelper returns the
					// stick there.
					if (!inputDown && floatJoystick) {
						startPos = inputPos;
					}
					
					stick.position = startPos + direction*distance;
					background.position = startPos + new Vector3(0, 0, .2f);
					
					float xValue = Mathf.Clamp(inputPos.x - startPos.x, -maxRadius, maxRadius) * (1/maxRadius);
					float yValue = Mathf.Clamp(inputPos.y - startPos.y, -maxRadius, maxRadius) * (1/maxRadius);
					inputValue = new Vector2(xValue, yValue);
					
					foundTouch = true;
					inputDown = true;
					break;
				}
			}
			
			yield return null;
		}
		inputValue = Vector2.zero;
		inputDown = false;
		StopCoroutine("BobbleHelper");
		StartCoroutine("BobbleHelper");
	}
	
	IEnumerator HandleKeyInput() {
		yield return null;
	}
	
	/// <summary>
	/// Eases the stick from where the touch left it back to startPos over 0.2 s.
	/// </summary>
	IEnumerator BobbleHelper() {
		float timer = 0f;
		float length = .2f;
		
		Vector3 stickPos = stick.position;
		
		while (timer < length) {
			stick.position = Vector3x.Berp(stickPos, startPos, timer/length);
			
			timer += Time.deltaTime;
			yield return null;
		}
		stick.position = startPos;
	}
	
	public Vector2 GetInput() {
		return inputValue;
	}
	
	/// <summary>
	/// Turning floating off recentres the stick at local zero and recaptures both start positions.
	/// Turning it on leaves them as they are. Either way the choice is saved for the next Awake.
	/// </summary>
	public void SetFloating(bool value) {
		floatJoystick = value;
		if (!floatJoystick) {
			stick.localPosition = Vector3.zero;
			background.localPosition = new Vector3(0, 0, .2f);
			startPos = stick.position;
			startLocalPos = stick.localPosition;
		}
		
		PlayerPrefs.SetInt("FloatJoystick", floatJoystick ? 1 : 0);
	}
	
}
