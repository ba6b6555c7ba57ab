/*
 * Keeps running integer statistics by name, stored as strings in a dictionary that is read from
 * one PlayerPrefs key and written back by Save.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatsManager : SingletonScript<StatsManager> {
	private Dictionary<string, string> trackerDict;
		
	void Awake() {
		trackerDict = new Dictionary<string, string>();
		trackerDict = DictionaryToString.Parse(PlayerPrefs.GetString("StatsDict"));
	}
	
	public void LogEvent(string name, int score) {
		if(trackerDict.ContainsKey(name)) {
			// Adds to the stored total, so a stored "5" plus a score of 3 stores "8".
			trackerDict[name] = (int.Parse(trackerDict[name]) + score).ToString();
		}
		else {
			trackerDict[name] = score.ToString();
		}
	}
	
	public int GetScore(string name) {
		if(trackerDict.ContainsKey(name)) {
			return int.Parse(trackerDict[name]);
		}
		else {
			return 0;
		}
	}
	
	/// <summary>
	/// Logged changes stay in memory until this runs.
	/// </summary>
	public void Save() {
		PlayerPrefs.SetString("StatsDict", DictionaryToString.ToString(trackerDict));
	}
}
