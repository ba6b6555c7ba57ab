using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static main points to the enabled instance and is cleared on disable.
/// </summary>
public class XBoxController : MonoBehaviour {	
	public static XBoxController main;
	
	private Dictionary<string, string> buttonDict;
	
	void OnEnable() {
		main = this;
		
		// Only A and B are mapped, to joystick buttons 16 and 17; other names log and return
		// false.
		buttonDict = new Dictionary<string, string>();
		buttonDict["A"] = "joystick button 16";
		buttonDict["B"] = "joystick button 17";
	}
	
	void OnDisable() {
		main = null;
	}
	
	/// <summary>
	/// True on every frame the mapped button is held.
	/// </summary>
	public bool GetButton(string name) {
		if(buttonDict.ContainsKey(name)) {
			return Input.GetKey(buttonDict[name]);
		}
		else {
			Debug.Log("Didn't find XBox Controller Button named: " + name);
		}

		return false; // if its not set up right im returning false
	}
	
	/// <summary>
	/// True only on the frame the button goes down.
	/// </summary>
	public bool GetButtonDown(string name) {
		if(buttonDict.ContainsKey(name)) {
			return Input.GetKeyDown(buttonDict[name]);
		}
		else {
			Debug.Log("Didn't find XBox Controller Button named: " + name);
		}

		return false; // if its not set up right im returning false

	}
	
	/// <summary>
	/// True only on the frame the button is released.
	/// </summary>
	public bool GetButtonUp(string name) {
		if(buttonDict.ContainsKey(name)) {
			return Input.GetKeyUp(buttonDict[name]);
		}
		else {
			Debug.Log("Didn't find XBox Controller Button named: " + name);
		}

		return false; // if its not set up right im returning false

		
	}
	
	/// <summary>
	/// Passes straight to Input axes, so the name must match an axis defined in the Input settings.
	/// </summary>
	public float GetAxis(string name) {
		return Input.GetAxis(name);
	}
}
