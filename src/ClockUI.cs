/*
 * Each frame, writes the court game clock as text. From one minute up it shows minutes and
 * zero-padded seconds, from 10 to 59 it shows whole seconds, and below 10 it shows one decimal.
 */
using UnityEngine;

public class ClockUI : SingletonScript<ClockUI> {
	public CCText textMesh;
	
	void LateUpdate() {
		int totalSeconds = (int)SingletonScript<CourtManager>.i.GameClock;
		int minutes = 0;
		
		// For example, 125.7 truncates to 125, giving 2 minutes and 5 seconds, shown as "2:05".
		while (totalSeconds >= 60) {
			totalSeconds -= 60;
			minutes++;
		}
		
		if (minutes >= 1) {
			textMesh.Text = (minutes.ToString("n0") + ":" + totalSeconds.ToString("00"));	
		} else {
			if (SingletonScript<CourtManager>.i.GameClock >= 10f) {
				textMesh.Text = (totalSeconds.ToString() + "s");
			} else {
				textMesh.Text = (SingletonScript<CourtManager>.i.GameClock.ToString("0.0") + "s");
			}
		}
	}
	
	public void Show() {
		Utilityx.SetVisibility(transform, true);
	}
	
	public void Hide() {
		Utilityx.SetVisibility(transform, false);
	}
}
