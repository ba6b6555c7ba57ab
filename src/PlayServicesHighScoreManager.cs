/*
 * Caches Google Play Games leaderboard scores and ranks them for display. UpdateScores resets a
 * pending-request counter and restarts a coroutine, which waits for sign-in and then requests each
 * named board, counting one per request. Each success or failure reply files the local player's
 * score apart from the others, counts one down, and fires scoresUpdated once the count reaches
 * zero. AllScorers reads the cached list and player score for a board and ranks them through
 * SortedScores.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class GlobalScore
{
	public string alias;
	public string playerId;
	public int score;
	public string metadata;

	public GlobalScore( string n, string id, int s, string md)
	{
		alias = n;
		playerId = id;
		score = s;
		metadata = md;
	}
};

public class PlayServicesHighScoreManager : SingletonScript<PlayServicesHighScoreManager> {

	public static event Action scoresUpdated;

	Dictionary<string, List<GPGScore>> globalLeaderboardsDict;
	Dictionary<string, List<GPGScore>> friendlyLeaderboardsDict;
	Dictionary<string, GPGScore> playerScoreDict;
	/// <summary>
	/// Count of board replies still awaited; -1 until UpdateScores first runs.
	/// </summary>
	int  retrievingScoreboards = -1;

	void OnEnable()
	{
		GPGManager.loadScoresFailedEvent += loadScoresFailed;
		GPGManager.loadScoresSucceededEvent += loadScoresSucceededEvent;
	}
	
	void OnDisable()
	{
		GPGManager.loadScoresFailedEvent -= loadScoresFailed;
		GPGManager.loadScoresSucceededEvent -= loadScoresSucceededEvent;
	}



	void Awake()
	{
		globalLeaderboardsDict = new Dictionary<string, List<GPGScore>>();
		friendlyLeaderboardsDict = new Dictionary<string, List<GPGScore>>();
		playerScoreDict = new Dictionary<string, GPGScore>();
	}

	public string Alias()
	{
		if (PlayGameServices.getLocalPlayerInfo() == null) return string.Empty;
		return (PlayGameServices.getLocalPlayerInfo()).name;	
	}

	public string PlayerId()
	{
		if (PlayGameServices.getLocalPlayerInfo() == null) return string.Empty;
		return (PlayGameServices.getLocalPlayerInfo()).playerId;
	}


	public void UpdateScores(string[] leaderboardNames)
	{
		retrievingScoreboards = 0;
		// Starting by name lets this call stop an earlier request loop, so only one runs at a
		// time.
		StopCoroutine("UpdateScoresHelper");
		StartCoroutine("UpdateScoresHelper", leaderboardNames);
	}
	
	private IEnumerator UpdateScoresHelper(string[] leaderboardNames)
	{
		while(!PlayGameServices.isSignedIn() )
		{
			yield return null;
		}
		
		foreach( string leaderboardName in leaderboardNames)
		{
			PlayGameServices.loadScoresForLeaderboard(leaderboardName, GPGLeaderboardTimeScope.AllTime, true, false);
			retrievingScoreboards++;
		}
		
	}

	private void loadScoresSucceededEvent( List<GPGScore> scores )
	{
		// A reply replaces that board's friend scores. An empty reply carries no leaderboard id, so
		// it fills no cache, but it still counts down the pending requests.
		if(scores.Count > 0) 
			friendlyLeaderboardsDict[scores[0].leaderboardId] = new List<GPGScore>();
		
		string pId = PlayerId();
		foreach(GPGScore score in scores){

			string leaderboardId = score.leaderboardId;

			if(!globalLeaderboardsDict.ContainsKey(leaderboardId))
				globalLeaderboardsDict[leaderboardId] = new List<GPGScore>();

			if(!friendlyLeaderboardsDict.ContainsKey(leaderboardId))
				friendlyLeaderboardsDict[leaderboardId] = new List<GPGScore>();

			// The local player's entry is kept apart and is not added to the friend list.
			if(score.playerId == pId)
			{
				playerScoreDict[leaderboardId] = score;
			}
			else
			{
				friendlyLeaderboardsDict[leaderboardId].Add(score);
			}
		}

		retrievingScoreboards--;
		// Both the event and the counter reset happen only when a listener is attached.
		if(scoresUpdated != null && retrievingScoreboards <= 0 ) 
		{
			scoresUpdated();
			retrievingScoreboards = 0;
		}
	}
	
	private void loadScoresFailed( string leaderboardId, string error )
	{ 
		UnityEngine.Debug.Log("loadScoresFailed: " + leaderboardId + " " + error);
		// A failed board counts down the pending requests as an empty reply does.
		loadScoresSucceededEvent(new List<GPGScore>());
	}

	public List<GPGScore> AllScorers(string leaderboardName, int maxCount)
	{
		List<GPGScore> scores = new List<GPGScore>();
		GPGScore playerScore = null;

		// An unknown board gives an empty list.
		if(friendlyLeaderboardsDict.ContainsKey(leaderboardName))
			scores = friendlyLeaderboardsDict[leaderboardName];

		if(playerScoreDict.ContainsKey(leaderboardName))
			playerScore = playerScoreDict[leaderboardName];

		// includePlayer is true, so the player keeps a place within maxCount.
		List<GPGScore> allScorers = SortedScores(scores, playerScore, true, maxCount);

		return allScorers;
	}

	public List<GPGScore> SortedScores(List<GPGScore> friendScores, GPGScore playerScore, bool includePlayer, int maxCount)
	{
		// Drops the player's own entries and repeated players, keeping each one's first entry. The
		// player's score is then added, the list is sorted ascending and reversed to rank the
		// highest first, and a maxCount of -1 means no cap. With maxCount 3, friends 90, 80, 70
		// and player 50, the list becomes 90, 80, 70, 50, is cut to 90, 80, 70, and its last slot
		// is then given to the player: 90, 80, 50.
		string playerId = PlayerId();
		List<GPGScore> friendScoresWithoutPlayer = new List<GPGScore>();
		foreach(GPGScore friendScore in friendScores)
		{
			if(friendScore.playerId != playerId && friendScoresWithoutPlayer.Find( (a) => a.playerId == friendScore.playerId) == null )
				friendScoresWithoutPlayer.Add(friendScore);
		}
		
		
		
		if(playerScore != null)
			friendScoresWithoutPlayer.Add(playerScore);
		
		friendScoresWithoutPlayer.Sort(delegate(GPGScore a, GPGScore b) {return a.value.CompareTo(b.value);});
		friendScoresWithoutPlayer.Reverse();
		
		if(maxCount != -1)
		{
			if(friendScoresWithoutPlayer.Count > maxCount)
				friendScoresWithoutPlayer.RemoveRange(maxCount, friendScoresWithoutPlayer.Count - maxCount);
			if(playerScore != null && includePlayer && !friendScoresWithoutPlayer.Contains(playerScore))
				friendScoresWithoutPlayer[maxCount - 1] = playerScore; //Replace to guarantee that they are the most visible
		}
		
		return friendScoresWithoutPlayer;
	}	

}
