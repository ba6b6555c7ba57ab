// Stands in for the Prime31 Play Game Services plug-in: sign-in (always succeeds) and leaderboards kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The signed-in player as Play Game Services describes them.</summary>
public class GPGPlayerInfo
{
	public string name;
	public string playerId;
}

/// <summary>
/// Sign-in succeeds on the first authenticate and stays for the life of the process. The
/// leaderboards keep, per board, the best score submitted by the local player, and hand them
/// back from loadScoresForLeaderboard through GPGManager.loadScoresSucceededEvent.
/// The player's name comes from the environment variable GPG_PLAYER_NAME (default "Player");
/// the player id is made at random once per process.
/// </summary>
public static class PlayGameServices
{
	static bool signedIn;
	static GPGPlayerInfo localPlayer;
	static readonly Dictionary<string, List<GPGScore>> leaderboards = new Dictionary<string, List<GPGScore>>();

	static GPGPlayerInfo LocalPlayer
	{
		get
		{
			if (localPlayer == null)
			{
				string name = Environment.GetEnvironmentVariable("GPG_PLAYER_NAME");
				localPlayer = new GPGPlayerInfo();
				localPlayer.name = string.IsNullOrEmpty(name) ? "Player" : name;
				localPlayer.playerId = "g" + Guid.NewGuid().ToString("N").Substring(0, 16);
			}
			return localPlayer;
		}
	}

	/// <summary>Signs in; authenticationSucceededEvent follows on the next frame.</summary>
	public static void authenticate()
	{
		signedIn = true;
		string id = LocalPlayer.playerId;
		PluginLoop.After(1, () => GPGManager.RaiseAuthenticationSucceeded(id));
	}

	public static bool isSignedIn()
	{
		return signedIn;
	}

	/// <summary>The local player once signed in, else null.</summary>
	public static GPGPlayerInfo getLocalPlayerInfo()
	{
		return signedIn ? LocalPlayer : null;
	}

	/// <summary>Keeps the score if it beats the local player's best on that board.</summary>
	public static void submitScore(string leaderboardId, long score)
	{
		if (leaderboardId == null)
			return;

		List<GPGScore> board;
		if (!leaderboards.TryGetValue(leaderboardId, out board))
		{
			board = new List<GPGScore>();
			leaderboards[leaderboardId] = board;
		}

		GPGPlayerInfo player = LocalPlayer;
		GPGScore mine = board.Find(s => s.playerId == player.playerId);
		if (mine == null)
		{
			mine = new GPGScore();
			mine.leaderboardId = leaderboardId;
			mine.playerId = player.playerId;
			mine.displayName = player.name;
			mine.value = score;
			board.Add(mine);
		}
		else if (score > mine.value)
		{
			mine.value = score;
		}
	}

	/// <summary>
	/// Answers on the next frame with loadScoresSucceededEvent and the board's kept scores, best
	/// first (an empty list when nothing was submitted to it); loadScoresFailedEvent when not signed in.
	/// </summary>
	public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalWindow)
	{
		if (!signedIn)
		{
			PluginLoop.After(1, () => GPGManager.RaiseLoadScoresFailed(leaderboardId, "not signed in"));
			return;
		}

		List<GPGScore> scores = new List<GPGScore>();
		List<GPGScore> board;
		if (leaderboardId != null && leaderboards.TryGetValue(leaderboardId, out board))
		{
			foreach (GPGScore s in board)
				scores.Add(s.Copy());
		}
		scores.Sort((a, b) => b.value.CompareTo(a.value));

		PluginLoop.After(1, () => GPGManager.RaiseLoadScoresSucceeded(scores));
	}
}
