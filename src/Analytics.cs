using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Game analytics. There is no analytics service, so every event and screen is written to the log.
/// </summary>
public static class Analytics
{
	public static void TrackEvent(string name)
	{
		Debug.Log("Analytics event: " + name);
	}
	
	/// <summary>
	/// Logs the name and each value, e.g. "Analytics event: Level Up {Level: 3}".
	/// </summary>
	public static void TrackEvent(string name, Dictionary<string, string> values)
	{
		if (values == null || values.Count == 0) {
			TrackEvent(name);
			return;
		}
		StringBuilder sb = new StringBuilder();
		foreach (KeyValuePair<string, string> pair in values) {
			if (sb.Length > 0) sb.Append(", ");
			sb.Append(pair.Key).Append(": ").Append(pair.Value);
		}
		Debug.Log("Analytics event: " + name + " {" + sb.ToString() + "}");
	}
	
	public static void TrackScreen(string name)
	{
		Debug.Log("Analytics screen: " + name);
	}
}
