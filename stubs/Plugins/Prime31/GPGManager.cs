// Stands in for the Prime31 Play Game Services plug-in: its sign-in and leaderboard events.
using System;
using System.Collections.Generic;

/// <summary>The events PlayGameServices answers with, raised on the game's main loop.</summary>
public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<List<GPGScore>> loadScoresSucceededEvent;
	public static event Action<string, string> loadScoresFailedEvent;

	internal static void RaiseAuthenticationSucceeded(string playerId)
	{
		if (authenticationSucceededEvent != null)
			authenticationSucceededEvent(playerId);
	}

	internal static void RaiseLoadScoresSucceeded(List<GPGScore> scores)
	{
		if (loadScoresSucceededEvent != null)
			loadScoresSucceededEvent(scores);
	}

	internal static void RaiseLoadScoresFailed(string leaderboardId, string error)
	{
		if (loadScoresFailedEvent != null)
			loadScoresFailedEvent(leaderboardId, error);
	}
}
