// Stands in for the OpenKit plug-in: a leaderboard answering from the in-memory score store.
using System;
using System.Collections.Generic;

namespace OpenKit
{
	public class OKLeaderboard
	{
		public int LeaderboardID { get; set; }

		public OKLeaderboard()
		{
		}

		public OKLeaderboard(int leaderboardID)
		{
			LeaderboardID = leaderboardID;
		}

		/// <summary>No Facebook friends on this machine: an empty list, no error.</summary>
		public void GetFacebookFriendsScores(Action<List<OKScore>, OKException> callback)
		{
			if (callback != null)
				callback(new List<OKScore>(), null);
		}

		/// <summary>The kept best score of this board, or an error when none was submitted.</summary>
		public void GetUsersTopScore(Action<OKScore, OKException> callback)
		{
			if (callback == null)
				return;

			OKScore best;
			if (OKManager.bestScores.TryGetValue(LeaderboardID, out best))
				callback(best.Copy(), null);
			else
				callback(null, new OKException("No score submitted to leaderboard " + LeaderboardID));
		}
	}
}
