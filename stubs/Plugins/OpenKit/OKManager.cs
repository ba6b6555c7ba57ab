// Stands in for the OpenKit plug-in: login (always succeeds) and the leaderboard screens.
using System;
using System.Collections.Generic;

namespace OpenKit
{
	/// <summary>
	/// Nobody is logged in at start; the login dialog logs the player in at once and is dismissed
	/// on the next frame, calling the dismiss callback on the game's main loop. Scores and
	/// achievements go to an in-memory store (see OKScore, OKLeaderboard, OKAchievementScore).
	/// </summary>
	public static class OKManager
	{
		static OKUser currentUser;

		// In-memory store of the logged-in player's best score per leaderboard and achievement progress.
		internal static readonly Dictionary<int, OKScore> bestScores = new Dictionary<int, OKScore>();
		internal static readonly Dictionary<int, int> achievementProgress = new Dictionary<int, int>();

		public static OKUser GetCurrentUser()
		{
			return currentUser;
		}

		public static bool IsCurrentUserAuthenticated()
		{
			return currentUser != null;
		}

		/// <summary>Logs the player in; the dialog closes on the next frame and calls <paramref name="onDismiss"/>.</summary>
		public static void ShowLoginToOpenKitWithDismissCallback(Action onDismiss)
		{
			if (currentUser == null)
			{
				currentUser = new OKUser();
				currentUser.OKUserID = 1;
				currentUser.userNick = "Player";
			}
			UnityEngine.Debug.Log("OpenKit: logged in as " + currentUser.userNick);

			PluginLoop.After(1, () => {
				if (onDismiss != null)
					onDismiss();
			});
		}

		/// <summary>Nothing to show on this machine: the screen opens and closes at once.</summary>
		public static void ShowLeaderboard(int leaderboardID)
		{
			UnityEngine.Debug.Log("OpenKit: leaderboard " + leaderboardID);
		}

		public static void ShowLeaderboardsLandscapeOnly()
		{
			UnityEngine.Debug.Log("OpenKit: leaderboards");
		}

		/// <summary>Keeps the score if it beats the kept one of its board.</summary>
		internal static void Keep(OKScore score)
		{
			OKScore best;
			if (!bestScores.TryGetValue(score.leaderboardID, out best) || score.scoreValue > best.scoreValue)
				bestScores[score.leaderboardID] = score.Copy();
		}
	}

	/// <summary>The logged-in OpenKit player.</summary>
	public class OKUser
	{
		public int OKUserID;
		public string userNick;
	}
}
