/*
 * Records the current local time under a name the caller chooses and later reports how many
 * seconds have passed since that record. Each of the six date and time parts is stored as a
 * separate integer preference. Its key is a fixed prefix followed by the name.
 */
using UnityEngine;
using System;

public class TimestampManager : SingletonScript<TimestampManager> {

	public void StampTime(string name) {
		DateTime d = DateTime.Now;
		
		PlayerPrefsx.SetInt("LastYear" + name, d.Year);
		PlayerPrefsx.SetInt("LastMonth" + name, d.Month);
		PlayerPrefsx.SetInt("LastDay" + name, d.Day);
		PlayerPrefsx.SetInt("LastHour" + name, d.Hour);
		PlayerPrefsx.SetInt("LastMinute" + name, d.Minute);
		PlayerPrefsx.SetInt("LastSecond" + name, d.Second);
	}
	
	public int SecondsSinceStamp(string name) {
		// first check for an existing prefs
		if(!PlayerPrefs.HasKey("LastYear" + name)) {
			// then resave the timestamp if it doesn't exist
			StampTime(name);
			
			// return -1 to allow you to show a custom message
			return -1;
		}
		
		
		DateTime d = DateTime.Now;
		int year = PlayerPrefsx.GetInt("LastYear" + name, d.Year);
		int month = PlayerPrefsx.GetInt("LastMonth" + name, d.Month);
		int day = PlayerPrefsx.GetInt("LastDay" + name, d.Day);
		int hour = PlayerPrefsx.GetInt("LastHour" + name, d.Hour);
		int minute = PlayerPrefsx.GetInt("LastMinute" + name, d.Minute);
		int second = PlayerPrefsx.GetInt("LastSecond" + name, d.Second);
		
		DateTime other = new DateTime(year, month, day, hour, minute, second);
		
		// Rounds to the nearest second, so a stamp at 10:00:00 read at 10:01:30 gives 90.
		return Convert.ToInt32((d - other).TotalSeconds);
		
	}
}
