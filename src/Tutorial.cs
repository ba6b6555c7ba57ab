/*
 * Tutorial dialog screen with a single scene instance. ShowWithAutoHide shows the dialog with a
 * scale-in effect and sets WaitingOnAction. ContinuePressed clears that flag and, if auto-hide was
 * chosen, hides the dialog.
 */
using UnityEngine;

public class Tutorial : UIScreen
{
	public CCText bodyText;
	public Transform dialogTransform;
	public AnimationCurve slideInCurve;

	bool waitingOnAction = false;
	bool autoHide = false;
	
	// Singleton Stuff.
	private static Tutorial s_Instance = null;
	
	public static Tutorial i {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof (Tutorial)) as Tutorial;
				if (s_Instance == null)
					Debug.Log("Error: There needs to be exactly one Tutorial in the scene.");
			}
			return s_Instance;
		}
	}
	
	void OnDisable()
	{
		s_Instance = null;
	}
	
	void OnEnable()
	{
		s_Instance = this;
	}

	public bool WaitingOnAction
	{
		get { return waitingOnAction; }
	}

	public void ShowWithAutoHide(bool autoHide = true)
	{
		Show();
		SingletonScript<UIManager>.i.showDialog.Play();

		// Adds a fresh BerpIn component every time the dialog is shown.
		BerpIn berp = dialogTransform.gameObject.AddComponent<BerpIn>(); 

		berp.startScale = 1.25f;
		berp.length = 0.4f;
		
		this.autoHide = autoHide;

		// Stays true until ContinuePressed runs, so callers can poll WaitingOnAction to wait for
		// the player.
		waitingOnAction = true;
	}

	public void SetText(string text)
	{
		bodyText.Text = text;
	}

	void ContinuePressed()
	{
		waitingOnAction = false;
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);

		// With autoHide false the dialog stays open after Continue.
		if (autoHide)
			Hide();
	}
}
