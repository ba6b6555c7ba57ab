using System;

/// <summary>
/// One achievement of AchievementManager's inspector list. <c>name</c> is the key callers report
/// (for example "WIN_TEAM_MATCH") and the PlayerPrefs key of the completed flag; <c>OKName</c> is
/// the OpenKit achievement id.
/// </summary>
[Serializable]
public class Achievement {
	public string name = string.Empty;
	public bool completed;
	public int OKName = -1;
}
