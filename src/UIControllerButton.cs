/*
 * An on-screen controller button that raycasts touches from the controller camera against layer 28
 * and sends its down and up event messages. Show starts the HandleInput loop and Hide stops it.
 * Enable and Disable decide whether presses are taken and dim the material. A press starts only
 * from a Began touch on this button, and ends when no touch is over it or every finger lifts.
 */
using UnityEngine;
using System.Collections;

public class UIControllerButton : MonoBehaviour {
	public UIEventTarget downEvent;
	public UIEventTarget upEvent;

	bool clicking;
	bool visible;
	bool acceptsInput;
	/// <summary>
	/// Read in Awake and tinted by presses, releases, Enable and Disable.
	/// </summary>
	Material mat;
	
	
	public bool Visible { get { return visible; } }
	public bool AcceptsInput { get { return acceptsInput; } }
	
	
	void Awake () {
		mat = renderer.material;
	}
	
	public void Show() {
		renderer.enabled = true;
		StartCoroutine("HandleInput");
		visible = true;
	}
	
	public void Hide() {
		// Ends a press in progress, which the stopped input loop could no longer release.
		OnUp();
		renderer.enabled = false;
		StopCoroutine("HandleInput");
		visible = false;
	}
	
	IEnumerator HandleInput () {
		Camera controllerCamera = GameObject.FindWithTag("ControllerCamera").camera;
		
		while (true) {
			while (Input.touchCount == 0) yield return null;
			
			// Runs once per frame while any finger is down.
			while (Input.touchCount > 0) {
				bool isTouchingButton = false;
				Touch touchingButton = new Touch();
				
				// The first touch over this button is the one used.
				foreach(Touch touch in Input.touches) {
					if (TouchingButton(touch, controllerCamera)) {
						touchingButton = touch;
						isTouchingButton = true;
						break;
					}
				}
			
				// The touch must begin on the button, so sliding onto it does not press it.
				if (!clicking && isTouchingButton && touchingButton.phase == TouchPhase.Began) {
					OnDown();
				} else if (clicking && !isTouchingButton) {
					OnUp();
					break;
				}
				
				yield return null;
			}
			
			// Every finger lifted while the button was pressed, so the press ends here.
			if (clicking) {
				OnUp();
			}
			
			yield return null;
		}
	}
	
	bool TouchingButton(Touch touch, Camera controllerCamera) {
		Ray ray = controllerCamera.ScreenPointToRay(touch.position);
		RaycastHit hit;
		// Bit 28 limits hits to colliders on layer 28.
		LayerMask mask = 1 << 28;
		
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask)) {
			UIControllerButton uib = hit.collider.transform.GetComponent <UIControllerButton> ();
			
			// A hit on another controller button does not count for this one.
			if (uib != null && uib.gameObject.GetInstanceID() == gameObject.GetInstanceID())
				return true;
		}
		
		return false;
	}

	public void OnDown () {
		// While disabled, presses are ignored.
		if (!acceptsInput) return;
		if (clicking) return;
		
		mat.color = downEvent.color;
		clicking = true;
		
		if (downEvent.target) 
			downEvent.target.SendMessage(downEvent.message,SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnUp () {
		// A press taken before a Disable still ends here, so it is not left held.
		if (!clicking) return;
		
		mat.color = upEvent.color;
		clicking = false;
		
		if (upEvent.target) 
			upEvent.target.SendMessage(upEvent.message,SendMessageOptions.DontRequireReceiver);
	}
	
	public void Enable () {
		if (acceptsInput) return;
		acceptsInput = true;
		
		// mat.color writes this same _Color property, so a press or release color replaces this
		// tint. The early returns make repeated calls do nothing.
		mat.SetColor("_Color", Color.white);
	}
	
	public void Disable () {
		if (!acceptsInput) return;
		acceptsInput = false;
		
		mat.SetColor("_Color", new Color(1,1,1,0.5f));
	}
	
	public bool Clicking () {
		return clicking;
	}
}
