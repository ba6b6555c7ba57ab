/*
 * Makes a CCText tappable for editing. HandleInput raycasts on the object's own layer through the
 * UICamera-tagged camera, and a press on the object opens a touch-screen keyboard filled with the
 * current text. While the keyboard is active, InputTextHelper copies its text into the CCText
 * every 0.05 seconds, cut to 15 characters. When the keyboard closes, it sends the final text to
 * target. inputtingText keeps a second keyboard from opening while one is up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIEditableText : MonoBehaviour
{
	public GameObject target;
	public string messageName;
	
	private bool inputtingText = false;
	private CCText textMesh;
	private bool editable = true;
	
	private Camera raycastCamera;
	
	public bool Editable
	{
		get { return editable; }
		set {
			editable = value;
			if(editable) {
				StartCoroutine("HandleInput");
				collider.enabled = true;
			} else {
				StopAllCoroutines();		
				// This also ends an open keyboard's helper, which would have cleared the flag.
				inputtingText = false;
				collider.enabled = false;
			}
		}
	}

	public Camera RaycastCamera
	{
		get { return raycastCamera; }
		set { raycastCamera = value; }
	}

	void Awake()
	{
		raycastCamera = GameObject.FindWithTag("UICamera").camera;
		textMesh = this.GetComponent<CCText>();
	}

	IEnumerator HandleInput()
	{
		yield return new WaitForSeconds(0.3f);

		for(;;) {
			// wait for input
			while (!Inputx.InputDown() || !editable)
				yield return null;

			if (Inputx.InputDown()) {
				Ray touchRay = raycastCamera.ScreenPointToRay(Inputx.InputPosition(0));
				LayerMask layerMask = 1 << this.gameObject.layer;
				RaycastHit hitDetails;
				if (Physics.Raycast(touchRay, out hitDetails, Mathf.Infinity, layerMask)) {
					if(hitDetails.transform.gameObject == this.gameObject) {
						// The keyboard opens on the frame the press lands, not on release.
						InputUp(true);
					}
				}
				yield return null;
			}
			// wait for end of press
			while (Inputx.InputDown())
				yield return null;
		}
	}

	public virtual void Show()
	{
		StartCoroutine("HandleInput");
		Screenx.SetVisibility(this.transform, true);
		collider.enabled = true;
	}

	public virtual void Hide()
	{
		StopCoroutine("HandleInput");
		Screenx.SetVisibility(this.transform, false);
		collider.enabled = false;
	}

	private void InputUp(bool finished)
	{
		if(!inputtingText) {
			StartCoroutine(InputTextHelper());
		}
	}
	
	private IEnumerator InputTextHelper()
	{
		TouchScreenKeyboard keyboard = TouchScreenKeyboard.Open(textMesh.Text, TouchScreenKeyboardType.ASCIICapable);
		inputtingText = true;
		
		while(keyboard.active) {
			
			// A 20-character entry is cut to its first 15 characters, both while typing and in the
			// text finally sent.
			if(keyboard.text.Length <= 15) {
				textMesh.Text = keyboard.text;
			} else {
				textMesh.Text = keyboard.text.Substring(0, 15);
			}
			
			yield return new WaitForSeconds(0.05f);
		}
		
		if (target != null) {
			// RequireReceiver makes Unity report an error if target has no method named
			// messageName.
			target.SendMessage(messageName, textMesh.Text, SendMessageOptions.RequireReceiver);
		}
		
		inputtingText = false;
	}
}
