/*
 * Slides the in-game header in and out and shows or hides the HUD widgets that belong to it. The
 * header rests at its scene local position when shown and 0.75 units above it when hidden. Show
 * turns on the score, clock and dunk bar according to the game mode, plus the POW widget and, when
 * allowed, the pause button. A hide with immediately set turns the widgets off at once. A hide
 * without it only slides the header up and leaves the widgets as they are.
 */
using UnityEngine;
using System.Collections;

public class HeaderUI : SingletonScript<HeaderUI> {
	
	public bool Visible { get { return visible; } }
	
	private Vector3 startLocalPos;
	private bool visible = false;

	/// <summary>
	/// The resting position must be captured before the first Hide, which runs here with
	/// immediately set.
	/// </summary>
	void Start () {
		startLocalPos = transform.localPosition;
		Hide(true);
	}
	
	public void Show(bool immediately = false) {
		UIManager.i.showHUD.Play();
		
		if (GameManager.i.ModeUsesScore()) {
			ScoreUI.i.Show();
		}
		if (GameManager.i.ModeUsesClock()) {
			ClockUI.i.Show();
		}
		
		BallsLeftUI.i.Hide();
		
		if (GameManager.i.ModeUsesDunkBar()) {
			DunkBarUI.i.Show();
		}
		
		POWManager.i.Show();
		
		// In the tutorial, the pause button appears only after the tutorial is finished.
		if (!GameManager.i.TutorialGame || TutorialManager.i.FinishedTutorial) {
			PauseButton.i.Show();
		}
		
		if (!immediately) {
			StartCoroutine(ShowHelper());
		}
		else {
			transform.localPosition = startLocalPos;
		}
		visible = true;
	}
	
	public void Reset() {
		Hide(true);
		DunkBarUI.i.Reset();
		ScoreUI.i.NewGame();
		POWManager.i.Reset();
		
		BallsLeftUI.i.Reset();
	}
	
	public void Hide(bool immediately = false) {
		if (immediately) {
			ScoreUI.i.Hide();
			ClockUI.i.Hide();
			PowerupUI.i.Hide(true);
			ChainUI.i.Hide(true);
			DunkBarUI.i.Hide();
			BallsLeftUI.i.Hide();
			POWManager.i.Hide();
		}
		else {
			StartCoroutine(HideHelper());
		}
		visible = false;
	}
	
	/// <summary>
	/// The same widget set as an immediate Hide minus the dunk bar; it neither moves the header nor
	/// changes the visible flag.
	/// </summary>
	public void HideExceptDunkBar() {
		ScoreUI.i.Hide();
		ClockUI.i.Hide();
		PowerupUI.i.Hide(true);
		ChainUI.i.Hide(true);
		BallsLeftUI.i.Hide();
		POWManager.i.Hide();
	}
	
	/// <summary>
	/// Eases the header from 0.75 units above rest down to rest over 0.5 s; HideHelper runs the
	/// same path in reverse.
	/// </summary>
	IEnumerator ShowHelper() {
		float timer = 0;
		float length = .5f;
		
		while (timer < length) {
			transform.localPosition = startLocalPos + new Vector3(0, Mathfx.Berp(.75f, 0f, timer/length), 0f);
			
			timer += Time.deltaTime;
			yield return null;
		}
		transform.localPosition = startLocalPos;
	}
	
	IEnumerator HideHelper() {
		float timer = 0;
		float length = .5f;
		
		while (timer < length) {
			transform.localPosition = startLocalPos + new Vector3(0, Mathfx.Berp(0f, .75f, timer/length), 0f);
			
			timer += Time.deltaTime;
			yield return null;
		}
		transform.localPosition = startLocalPos + new Vector3(0, .75f, 0f);
	}
}
