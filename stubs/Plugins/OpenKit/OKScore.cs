// Stands in for the OpenKit plug-in: a leaderboard score, kept in memory when submitted.
using System;

namespace OpenKit
{
	public class OKScore
	{
		public long scoreValue;
		public int leaderboardID;
		public string displayString;
		public OKUser user;

		public OKScore()
		{
		}

		public OKScore(long scoreValue, int leaderboardID)
		{
			this.scoreValue = scoreValue;
			this.leaderboardID = leaderboardID;
		}

		/// <summary>Keeps the score (as the logged-in player's, if any) and answers success at once.</summary>
		public void SubmitScoreNatively(Action<bool, string> callback)
		{
			user = OKManager.GetCurrentUser();
			OKManager.Keep(this);
			if (callback != null)
				callback(true, string.Empty);
		}

		internal OKScore Copy()
		{
			return (OKScore)MemberwiseClone();
		}
	}
}
