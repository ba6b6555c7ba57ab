/*
 * Tracks completion of configured achievements: flags load from PlayerPrefs at startup, and each
 * report calls OpenKitManager's unlock and passes the progress to PlayerPrefsx.
 */
using UnityEngine;

public class AchievementManager : SingletonScript<AchievementManager> {

	public Achievement[] achievements;

	void Awake () {
		foreach (Achievement a in achievements) {
			// A stored 1 marks completion; a missing key reads as 0.
			a.completed = PlayerPrefs.GetInt (a.name, 0) == 1;
		}
	}
	
	public static void ReportAchievement (string name, float completion) {
		Achievement a = AchievementManager.i.GetAchievement(name);
		if (a == null) {
			return;
		}
		// Without a signed-in user, reports are dropped unsaved.
		if (OpenKit.OKManager.GetCurrentUser () == null) {
			return;
		}
		if (a.completed) {
			return;
		}
		OpenKitManager.i.UnlockAchievement (a.OKName);
		PlayerPrefsx.SetString ("Achievement-"+name, completion.ToString ("n0"));
		// Only 100 or more sets the flag, both now and for Awake on the next startup.
		if (completion >= 100) {
			a.completed = true;
			PlayerPrefs.SetInt (name, 1);
		}
	}

	public static void ShowAchievements () {
	}

	/// <summary>
	/// Returns the first name match, or logs and returns null.
	/// </summary>
	public Achievement GetAchievement (string name) {
		foreach (Achievement a in achievements) {
			if (a.name == name) {
				return a;
			}
		}
		Debug.Log ("Achievement not found: "+name);
		return null;
	}
}
