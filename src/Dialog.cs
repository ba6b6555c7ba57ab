using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A pop-up with a title, a body and buttons, made by DialogManager. Its buttons are children
/// named "Button 1" and, on two-button dialogs, "Cancel Button". A click sends the message given
/// to SetEvent to its target with this dialog as the argument; a button with no event closes the
/// dialog.
/// </summary>
public class Dialog : UIScreen
{
	public CCText titleText;
	public CCText bodyText;
	
	/// <summary>
	/// The target and message for each button.
	/// </summary>
	private Dictionary<UIButton, KeyValuePair<GameObject, string>> events = new Dictionary<UIButton, KeyValuePair<GameObject, string>>();
	
	#region Public Methods
	
	/// <summary>
	/// Each copy starts with no events of its own, not the template's.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		events = new Dictionary<UIButton, KeyValuePair<GameObject, string>>();
	}
	
	public override void Show()
	{
		RouteButtons();
		base.Show();
	}
	
	public void SetText(string title, string body)
	{
		if (titleText) titleText.Text = title;
		if (bodyText) bodyText.Text = body;
	}
	
	/// <summary>
	/// Writes text on the label under the named button.
	/// </summary>
	public void SetButtonText(string buttonName, string text)
	{
		Transform button = transform.Find(buttonName);
		if (button == null) {
			Debug.Log("Dialog has no button named: " + buttonName);
			return;
		}
		CCText label = button.GetComponentInChildren<CCText>();
		if (label) label.Text = text;
	}
	
	/// <summary>
	/// A click on the named button will send message to target, passing this dialog.
	/// </summary>
	public void SetEvent(string buttonName, GameObject target, string message)
	{
		UIButton button = FindButton(buttonName);
		if (button == null) {
			Debug.Log("Dialog has no button named: " + buttonName);
			return;
		}
		RouteButtons();
		events[button] = new KeyValuePair<GameObject, string>(target, message);
	}
	
	/// <summary>
	/// Hides the dialog and destroys it. Visible reads false from here on.
	/// </summary>
	public void Close()
	{
		Hide();
		Destroy(gameObject);
	}
	
	#endregion
	
	#region Private Methods
	
	UIButton FindButton(string buttonName)
	{
		Transform t = transform.Find(buttonName);
		if (t == null) return null;
		UIButton button = t.GetComponent<UIButton>();
		return button ? button : t.GetComponentInChildren<UIButton>();
	}
	
	/// <summary>
	/// Points every button of the dialog at ButtonPressed here.
	/// </summary>
	void RouteButtons()
	{
		foreach (UIButton button in GetComponentsInChildren<UIButton>()) {
			button.target = gameObject;
			button.messageName = "ButtonPressed";
		}
	}
	
	/// <summary>
	/// A button sends itself; the receiver gets the dialog instead.
	/// </summary>
	void ButtonPressed(UIButton button)
	{
		KeyValuePair<GameObject, string> e;
		if (events.TryGetValue(button, out e) && e.Key) {
			e.Key.SendMessage(e.Value, this, SendMessageOptions.RequireReceiver);
		} else {
			Close();
		}
	}
	
	#endregion
}
