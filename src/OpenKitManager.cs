using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using OpenKit;

public class OpenKitManager : SingletonScript<OpenKitManager>
{
	private Dictionary<int, List<OKScore>> friendScores = new Dictionary<int, List<OKScore>>();
	private Dictionary<int, OKScore> ourScoreDict = new Dictionary<int, OKScore>();

	private bool showingLogin;
	public bool ShowingLogin{ get{ return showingLogin; } }

	private bool scoresDidUpdate;
	public static event System.Action scoresUpdated;

	void Awake()
	{
	}

	// Use this for initialization
	void Start () 
	{
		StartCoroutine(ScoresDidUpdateHelper());
	}

	// There is no instance where I can find where OpenKit can call us back in the main thread,
	// this sucks!
	IEnumerator ScoresDidUpdateHelper()
	{
		while (true)
		{		
			// Callbacks only raise this flag, and the coroutine raises the event here so listeners
			// run on the main thread. Several updates within one 0.1 second tick give a single
			// event.
			if (scoresDidUpdate)
			{
				if (scoresUpdated != null)
					scoresUpdated();
				scoresDidUpdate = false;
			}
			yield return new WaitForSeconds(.1f);
		}
	}


	//called when we're authenticated
	private void playerAuthenticated()
	{
		Debug.Log("Player authenticated");
	}
	
	//called if authentication fails
	private void playerFailedToAuthenticate(string err)
	{
		Debug.Log("Player not authenticated: " + err);
	} 

	public void LoginIfNecessary()
	{
		//login if we are not logged in for the user
		if( !OKManager.IsCurrentUserAuthenticated() )
		{
			// This stays true until the login dialog is dismissed.
			showingLogin = true;
			OKManager.ShowLoginToOpenKitWithDismissCallback(closedDialogCallback);
		}
	}

	void closedDialogCallback()
	{
		showingLogin = false;
	}

	public void ShowLeaderboard(int id)
	{
		OKManager.ShowLeaderboard(id);
	}

	public void ShowLeaderboards()
	{
		OKManager.ShowLeaderboardsLandscapeOnly();
	}

	public void GetHighScores()
	{
		// Without a signed-in user nothing is requested, and stored scores stay as they were.
		if (OKManager.GetCurrentUser() == null)
			return;

		foreach (Leaderboard lb in LeaderboardManager.i.leaderboards)
		{
			GetSocialScores(lb.OKName);
			GetMyBestScore(lb.OKName);
		}
	}

	public void SubmitScore(int leaderboardID, int amount)
	{
		// An id of -1 is ignored, here and in both fetches.
		if (leaderboardID == -1)
			return;

		OKScore score = new OKScore(amount, leaderboardID);
		score.displayString = amount.ToString() + " Points";
		score.SubmitScoreNatively((bool success, string errorMessage) =>{
			if (success)
			{
				// The score is kept only on success, and only when it beats the stored best, so the
				// merged list shows the best the server accepted.
				if (!ourScoreDict.ContainsKey(leaderboardID) || ourScoreDict[leaderboardID].scoreValue < score.scoreValue)
					ourScoreDict[leaderboardID] = score;
				scoresDidUpdate = true;
			}
		});
	}

	void GetSocialScores(int leaderboardID)
	{
		if (leaderboardID == -1)
			return;

		OKLeaderboard leaderboard = new OKLeaderboard(leaderboardID);
		leaderboard.GetFacebookFriendsScores(delegate(List<OKScore> scores, OKException exception) {
			if (exception != null) {
				Debug.Log("social scores exception: " + exception);
			}
			else
			{
				// This replaces the previous friend list for this board.
				friendScores[leaderboardID] = scores;
				scoresDidUpdate = true;
			}
		});
	}

	void GetMyBestScore(int leaderboardID)
	{
		if (leaderboardID == -1)
			return;

		OKLeaderboard lb = new OKLeaderboard();
		lb.LeaderboardID = leaderboardID;
		lb.GetUsersTopScore((OKScore score, OKException err) => {
			if( err == null ) 
			{
				ourScoreDict[leaderboardID] = score;
			} 
			else 
			{
				Debug.Log("Error getting best score: " + err.Message);
			}
			
			// This is set even on error, so listeners still refresh once the request ends.
			scoresDidUpdate = true;
		});
	}

	//Combines all the sorted lists of scores from our friends and attached our own score
	public List<OKScore> GetLeaderboardScores(int leaderboardID)
	{
		// The result is empty when neither friend scores nor our own score are stored yet.
		List<OKScore> scores = new List<OKScore>();
		if (friendScores.ContainsKey(leaderboardID))
		{
			foreach(OKScore score in friendScores[leaderboardID])
			{
				scores.Add(score);
			}
		}

		if (ourScoreDict.ContainsKey(leaderboardID))
			scores.Add(ourScoreDict[leaderboardID]);

		// Highest first: 50, 120 and 80 come back as 120, 80, 50.
		scores.Sort(delegate(OKScore a, OKScore b) {
			return b.scoreValue.CompareTo(a.scoreValue);
		});

		return scores;
	}

	public void UnlockAchievement (int achievementID)
	{
		//submit an achievement with a progress of 1 (completed)
		OKAchievementScore achScore = new OKAchievementScore(1, achievementID);
		achScore.submitAchievementScore((bool success, string errorMessage) => 
		{
			if (success)
				Debug.Log("Achievement score/progress submitted successfully!");
			else
				Debug.Log("Achievement score/progress did not submit. Error: " + errorMessage);
		});
	}
}
