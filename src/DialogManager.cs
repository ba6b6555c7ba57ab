using UnityEngine;

/// <summary>
/// Makes the pop-up dialogs: a copy of the matching template, placed under this object where the
/// template sits, with its texts filled in and shown.
/// </summary>
public class DialogManager : SingletonScript<DialogManager> {
	#region Serialized Variables
	
	/// <summary>
	/// Template with a "Button 1".
	/// </summary>
	public Dialog oneButtonDialog;
	
	/// <summary>
	/// Template with a "Button 1" (confirm) and a "Cancel Button".
	/// </summary>
	public Dialog twoButtonDialog;
	
	#endregion
	
	#region Public Methods
	
	public Dialog ShowOneButtonDialog(string title, string body, string button1Text) {
		Dialog dialog = Make(oneButtonDialog, title, body);
		if (dialog == null) return null;
		dialog.SetButtonText("Button 1", button1Text);
		dialog.Show();
		return dialog;
	}
	
	public Dialog ShowTwoButtonDialog(string title, string body, string button1Text, string button2Text) {
		Dialog dialog = Make(twoButtonDialog, title, body);
		if (dialog == null) return null;
		dialog.SetButtonText("Button 1", button1Text);
		dialog.SetButtonText("Cancel Button", button2Text);
		dialog.Show();
		return dialog;
	}
	
	#endregion
	
	#region Private Methods
	
	Dialog Make(Dialog template, string title, string body) {
		if (template == null) {
			Debug.Log("Error: DialogManager has no dialog template.");
			return null;
		}
		GameObject go = (GameObject)Instantiate(template.gameObject);
		go.name = template.gameObject.name;
		go.transform.parent = transform;
		go.transform.localPosition = template.transform.localPosition;
		go.transform.localRotation = template.transform.localRotation;
		go.transform.localScale = template.transform.localScale;
		go.SetActive(true);
		
		Dialog dialog = go.GetComponent<Dialog>();
		dialog.SetText(title, body);
		return dialog;
	}
	
	#endregion
}
