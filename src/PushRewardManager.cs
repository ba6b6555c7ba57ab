using UnityEngine;

/// <summary>
/// The come-back reward. At the end of every game a reward is scheduled a set time ahead; when
/// the title opens after that time, the reward screen is shown and the reward is used up. The
/// schedule is the key kept under "ScheduledNotification", timed by TimestampManager's stamp of
/// that key.
/// </summary>
public class PushRewardManager : SingletonScript<PushRewardManager> {

	#region Serialized Variables

	/// <summary>
	/// Seconds from scheduling until the reward is due.
	/// </summary>
	public int secondsUntilReward = 86400;

	#endregion

	#region Private Variables

	private const string ScheduleKey = "ScheduledNotification";

	#endregion

	#region Public Methods

	/// <summary>
	/// Shows the reward screen at once when a scheduled reward is due, so the caller can wait
	/// while it is visible.
	/// </summary>
	public void CheckForLocalNotifications() {
		string key = PlayerPrefs.GetString(ScheduleKey, string.Empty);
		if (key == string.Empty) {
			return;
		}
		int seconds = SingletonScript<TimestampManager>.i.SecondsSinceStamp(key);
		if (seconds < secondsUntilReward) {
			return;
		}
		CancelLocalNotifications();
		SingletonScript<RewardScreen>.i.Show();
	}

	/// <summary>
	/// Drops the scheduled reward.
	/// </summary>
	public void CancelLocalNotifications() {
		PlayerPrefs.SetString(ScheduleKey, string.Empty);
	}

	/// <summary>
	/// Schedules the reward under this key, due secondsUntilReward from now.
	/// </summary>
	public void ScheduleLocalNotifications(string key) {
		SingletonScript<TimestampManager>.i.StampTime(key);
		PlayerPrefs.SetString(ScheduleKey, key);
	}

	#endregion
}
