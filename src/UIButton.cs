/*
 * Makes a pressable on-screen button. It starts hidden, and when shown it runs HandleInput, which
 * polls Inputx every frame and raycasts only against the button's own layer. A press that starts
 * on the button calls InputDown each frame the pointer stays on it. Sliding off calls
 * InputUp(false), and releasing while still pressed calls InputUp(true), which sends messageName
 * to target. The textures and colors entries are used by index: 0 for normal, 1 for pressed and 2
 * for not accepting input. Show, Hide and AcceptsInput start or stop the polling coroutine, and
 * AcceptsInput acts on it only while the button is visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public Texture2D[] textures;
	public Color[] colors;
	public GameObject target;
	public string messageName;
	public bool saveColors;
	public AudioCrumb buttonCrumb;

	protected bool clicking;
	protected Camera raycastCamera;
	protected bool visible;
	private List<Color> savedColors = new List<Color>();
	private bool acceptsInput = true;

	public Camera RaycastCamera
	{
		get { return raycastCamera; }
		set { raycastCamera = value; }
	}

	public bool AcceptsInput
	{
		get { return acceptsInput; }
		set {
			acceptsInput = value;
			if (this.visible) {
				if (value) {
					StopAllCoroutines();
					StartCoroutine("HandleInput");
				} else if (!value) {
					StopAllCoroutines ();
				}
			}
		}
	}

	public bool Visible
	{
		get { return visible; }
	}

	void Awake()
	{
		// Renderers and colliders across the whole hierarchy start off, so the button can be
		// neither seen nor hit until Show is called.
		Screenx.SetVisibility(this.transform, false);
		Utilityx.SetCollider(this.transform, false);
		acceptsInput = true;
		visible = false;
	}

	void Start()
	{
		if (raycastCamera == null) {
			// A button on layer 30 is raycast through the MainCamera-tagged camera, and any other
			// layer through the UICamera-tagged one.
			if(this.gameObject.layer == 30) {
				raycastCamera = GameObject.FindWithTag("MainCamera").camera;
			} else {
				raycastCamera = GameObject.FindWithTag("UICamera").camera;
			}
		}
	}

	public virtual IEnumerator HandleInput()
	{
		GameObject startedOnButton = null;

		// WaitForSeconds counts scaled time, so at timeScale 0.5 this waits 0.1 scaled seconds,
		// which is still about 0.2 real seconds.
		yield return new WaitForSeconds(0.2f * Time.timeScale);

		for(;;) {
			// wait for input
			while (!Inputx.InputDown())
				yield return null;

			do {
				Ray touchRay = raycastCamera.ScreenPointToRay(Inputx.InputPosition(0));
				// For layer 30 the mask is 1 << 30, so colliders on every other layer are ignored
				// by the raycast.
				LayerMask layerMask = 1 << this.gameObject.layer;
				RaycastHit hitDetails;
				if (Physics.Raycast(touchRay, out hitDetails, Mathf.Infinity, layerMask)) {
					// The object under the pointer is recorded only on the frame Inputx reports as
					// the start of the press.
					if (Inputx.InputDownStart(0))
						startedOnButton = hitDetails.transform.gameObject;
					
					if (startedOnButton != null) {
						// Both the current hit and the press's starting object must be this
						// button, so a drag that began on another button never presses this one.
						if(hitDetails.transform.gameObject == this.gameObject && startedOnButton == this.gameObject) {
							InputDown();
						} else if(clicking) {
							InputUp(false);
						}
					}
				} else if (clicking) {
					InputUp(false);
				}
				yield return null;
			} while (Inputx.InputDown() && startedOnButton == this.gameObject);
			// wait for end of press
			while (Inputx.InputDown())
				yield return null;

			// Reached after release, or after a press that began elsewhere; only a press still
			// held on the button counts as finished.
			if (clicking) {
				InputUp(true);
			}
			startedOnButton = null;

			yield return null;
		}
	}

	public virtual void InputDown(RaycastHit hitDetails)
	{
		InputDown();
	}

	public virtual void InputDown()
	{
		// Colours are restored by renderer index in InputUp. If the child renderer count changes
		// in between, nothing is restored and a message is logged. A press calls this every frame
		// it is held, so only its first frame saves them, before the pressed colour is set.
		if (saveColors && !clicking) {
			Renderer[] renderers = GetComponentsInChildren<Renderer>();
			savedColors.Clear();
			for(int i = 0 ; i < renderers.Length; i++) {
				savedColors.Add(renderers[i].material.color);
			}
		}

		// The texture swap needs at least two entries and a renderer on this object itself, while
		// the colour from Utilityx.SetColor tints every child renderer.
		if (textures.Length >= 2 && renderer) {
			renderer.material.mainTexture = textures[1];
		}
		if (colors.Length >= 2) {
			Utilityx.SetColor(this.transform, colors[1]);
		}
		clicking = true;
	}

	public virtual void InputUp(bool finished)
	{	
		if (textures.Length >= 1 && renderer) {
			renderer.material.mainTexture = textures[0];
		}

		if (colors.Length >= 1) {
			// With saveColors set, each renderer gets its own saved colour back and colors[0] is
			// not used, though colors must still be non-empty.
			if (saveColors) {
				Renderer[] renderers = GetComponentsInChildren<Renderer>();
				if (renderers.Length == savedColors.Count) {
					for(int i = 0 ; i < renderers.Length; i++) {
						renderers[i].material.color = savedColors[i];
					}
				} else {
					Debug.Log("Saved colors don't match on button " + this.gameObject.name);
				}
			} else {
				Utilityx.SetColor(this.transform, colors[0]);
			}
		}
		clicking = false;
		
		if (finished) {
			if (target) {
				// RequireReceiver makes Unity report an error when target has no method of that
				// name; the button itself is the argument.
				target.SendMessage(messageName, this, SendMessageOptions.RequireReceiver);
			}
			if(buttonCrumb != null)
				buttonCrumb.Play();
		}
		// This is broadcast on every release or slide-off, with finished telling the two apart.
		this.gameObject.BroadcastMessage("ClickedButton", finished, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void SetAcceptsInput(bool accept)
	{
		// With three or more textures, index 2 shows the disabled look and index 0 restores the
		// normal one.
		if (textures.Length >= 3 && renderer) {
			if(!accept) {
				renderer.material.mainTexture = textures[2];
			} else {
				renderer.material.mainTexture = textures[0];
			}
		}

		if (colors.Length >= 3) {
			if(!accept) {
				Utilityx.SetColor(this.transform, colors[2]);
			} else {
				Utilityx.SetColor(this.transform, colors[0]);
			}
		}

		AcceptsInput = accept;
	}

	public virtual void Show()
	{
		// The coroutine starts only when going from hidden to shown, so calling Show twice does
		// not run two polling loops.
		if(!visible && acceptsInput) {
			StartCoroutine("HandleInput");
		}
		Screenx.SetVisibility(this.transform, true);
		Utilityx.SetCollider(this.transform, true);
		visible = true;
		this.gameObject.BroadcastMessage("ShowButton", SendMessageOptions.DontRequireReceiver);
	}

	public virtual void Hide(bool immediately)
	{
		// This stops every coroutine on the component, including any a subclass started.
		StopAllCoroutines();
		Screenx.SetVisibility(this.transform, false);
		Utilityx.SetCollider(this.transform, false);
		visible = false;
		this.gameObject.BroadcastMessage("HideButton", SendMessageOptions.DontRequireReceiver);
	}

	public virtual void Hide()
	{
		Hide(false);
	}

	//If you can't reference the button object directly
	public static void Show(string name)
	{
		// GameObject.Find returns only active objects, so this logs instead when the button's
		// object is inactive.
		GameObject gameObj = GameObject.Find(name);
		if (gameObj != null) {
			UIButton button = gameObj.GetComponent<UIButton>();
			if (button) {
				button.Show();
			} else {
				Debug.Log ("Couldn't find button component on: " + name);
			}
		} else {
			Debug.Log ("Couldn't find button named: " + name);
		}
	}

	public static void Hide(string name)
	{
		GameObject gameObj = GameObject.Find(name);
		if (gameObj != null) {
			UIButton button = gameObj.GetComponent<UIButton>();
			if (button) {
				button.Hide();
			} else {
				Debug.Log ("Couldn't find button component on: " + name);
			}
		} else {
			Debug.Log ("Couldn't find button named: " + name);
		}
	}

	/// <summary>
	/// Returns null when there is no object with that name or it has no UIButton.
	/// </summary>
	public static UIButton Find(string name)
	{
		GameObject gameObj = GameObject.Find(name);
		return gameObj == null ?
			null : gameObj.GetComponent<UIButton>();
	}
}
