using UnityEngine;

/// <summary>
/// The game's wrapper around the SessionM rewards SDK: logs the player's actions, shows the
/// achievement banners SessionM has waiting, and opens the SessionM portal. Nothing is sent
/// unless the SDK session is ready.
/// </summary>
public class SessionMManager : SingletonScript<SessionMManager> {

	#region Public Methods

	/// <summary>
	/// Logs an action (such as "Play_Game") that SessionM achievements count.
	/// </summary>
	public void LogAction(string action) {
		ISessionM sessionM = ReadySession();
		if (sessionM == null) {
			return;
		}
		sessionM.LogAction(action);
	}

	/// <summary>
	/// Shows the banner of an achievement earned but not yet claimed.
	/// </summary>
	public void ShowAnyBanners() {
		ISessionM sessionM = ReadySession();
		if (sessionM == null || sessionM.GetUnclaimedAchievementCount() <= 0) {
			return;
		}
		sessionM.PresentActivity(ActivityType.Achievement);
	}

	/// <summary>
	/// Takes any banner off the screen, as a game starts.
	/// </summary>
	public void DismissAnyBanners() {
		ISessionM sessionM = ReadySession();
		if (sessionM == null) {
			return;
		}
		sessionM.DismissActivity();
	}

	/// <summary>
	/// Opens the SessionM portal.
	/// </summary>
	public void PortalButtonPressed() {
		ISessionM sessionM = ReadySession();
		if (sessionM == null) {
			return;
		}
		sessionM.PresentActivity(ActivityType.Portal);
	}

	#endregion

	#region Private Methods

	/// <summary>
	/// The SDK instance when its session is ready, otherwise null.
	/// </summary>
	private ISessionM ReadySession() {
		ISessionM sessionM = SessionM.GetInstance();
		if (sessionM == null || sessionM.GetSessionState() != SessionState.Ready) {
			return null;
		}
		return sessionM;
	}

	#endregion
}
