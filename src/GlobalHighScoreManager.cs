/*
 * Plain data holders for scores and leaderboard identifiers, plus a singleton that exposes a
 * parameterless scoresUpdated event.
 */
using System;

using UnityEngine;

public class FacebookScore {
    public string id;
    public int score;
    public Texture2D icon;

    /// <summary>
    /// The parameterless constructor leaves id null, score 0 and icon null.
    /// </summary>
    public FacebookScore() { }

    public FacebookScore(string i, int s) { id = i; score = s; }
    public FacebookScore(string i, int s, Texture2D t) { id = i; score = s; icon = t; }
}

public class GlobalHighScoreManager : SingletonScript<GlobalHighScoreManager>
{

	/// <summary>
	/// Static, so subscribers attach without needing the singleton instance.
	/// </summary>
	public static event Action scoresUpdated;
}

#region serializables
[Serializable]
public class Leaderboard {
	public string name;
	public string androidID;
	public string macName;
	public int OKName;

	/// <summary>
	/// Assigns the four arguments to the fields in declaration order.
	/// </summary>
	public Leaderboard(string n, string a, string m, int o) {
		name = n; androidID = a; macName = m; OKName = o;
	}
}

public class LocalScore{
	public string name;
	public int score;
	public string metadata;

	public LocalScore(){ }
	
	public LocalScore(string n, int s, string md){
		name = n; score = s; metadata = md;
	}
}

#endregion
