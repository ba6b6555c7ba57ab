/*
 * Runs the Hotspots shooting mode on top of the court's score, miss, stun and clock events, which
 * are subscribed only while this component is enabled. NewGame clears the court and starts a
 * coroutine that waits for the court to go live; it then resets the round count, and the
 * single-player or server side opens the first round. Shared fields roundActive and roundNumber
 * link the flow: StartRound and EndRound each check roundActive so a round opens or closes once,
 * and roundNumber sets the difficulty and, in multiplayer, which side shoots. A round ends when
 * its hotspots are all removed, a shot misses, the shooter is stunned or the clock runs out. In
 * multiplayer, EndRound sends a packet, walks both players to swap ends and starts the next round,
 * or ends the game after round seven.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class HORSEGameManager : SingletonScript<HORSEGameManager>
{
	public Hotspot hotspotPrefab;
	public AudioCrumb newRoundCrumb;
	
	private bool roundActive = false;
	
	/// <summary>
	/// Loaded from PlayerPrefs in Awake and set by TutorialHelper once all three messages have been
	/// dismissed, so the tutorial is shown at most once per device.
	/// </summary>
	private bool finishedTutorial;
	
	public float gameTimeMP = 30;
	public float gameTime = 30;
	
	private List<Hotspot> hotspots = new List<Hotspot>();
	private List<GameObject> hotspotObstacles = new List<GameObject>();
	
	/// <summary>
	/// Reset to 0 by NewGameHelper and raised by StartRound, so the first round played is 1; its
	/// parity selects the shooter in CurrentActivePlayer and OtherPlayer.
	/// </summary>
	private int roundNumber = 1;
	

	public List<Vector3> obstaclesList = new List<Vector3>();
	public List<Vector3> hotspotsList = new List<Vector3>();
	
	/// <summary>
	/// Raised with 0 whenever the local player misses or scores without touching a hotspot during a
	/// HORSE game.
	/// </summary>
	public static event Action<int> challengeShotMissedEvent;
	
	public bool FinishedTutorial {
		get { return finishedTutorial; }
	}
	
	private void OnEnable()
	{
		CourtManager.scoreEvent += scoreEvent;
		CourtManager.missEvent += missEvent;
		CourtManager.stunEvent += stunEvent;
		CourtManager.gameClockExpiredEvent += gameClockExpiredEvent;
	}
	
	private void OnDisable()
	{
		CourtManager.scoreEvent -= scoreEvent;
		CourtManager.missEvent -= missEvent;
		CourtManager.stunEvent -= stunEvent;
		CourtManager.gameClockExpiredEvent -= gameClockExpiredEvent;
	}

	private void Awake()
	{
		finishedTutorial = PlayerPrefs.GetInt("FinishedTutorialHorse", 0) == 1;
	}
	
	public Coroutine RunTutorial()
	{
		return StartCoroutine(TutorialHelper());
	}
	
	/// <summary>
	/// Each message blocks until the player dismisses it; the flag is only saved after the last one
	/// plus a half-second pause, so stopping the coroutine early means the tutorial is shown again
	/// next time.
	/// </summary>
	private IEnumerator TutorialHelper()
	{
		if (finishedTutorial) yield break;
		
		Tutorial.i.SetText("In Hotspots, score by shooting ON or OVER a hotspot.");
		Tutorial.i.Show();
		
		while (Tutorial.i.Visible) yield return null;
		
		Tutorial.i.SetText("Score each before time or balls run out!");
		Tutorial.i.Show();
		
		while (Tutorial.i.Visible) yield return null;
		
		Tutorial.i.SetText("Avoid cones, they will make you lose a ball!");
		Tutorial.i.Show();
		
		while (Tutorial.i.Visible) yield return null;
		
		yield return new WaitForSeconds(0.5f);
		
		
		PlayerPrefs.SetInt("FinishedTutorialHorse", 1); 
		finishedTutorial = true;		
	}
	
	public void NewGame(GameType gameType)
	{
		ClearCourt();
		SingletonScript<CourtManager>.i.ResetGameClock();
		
		if (SingletonScript<GameManager>.i.HorseGame)
			StartCoroutine(NewGameHelper());	
	}
	
	private IEnumerator NewGameHelper()
	{
		// The game clock and court state are not ready until the court reports GameOn, so the
		// round start is deferred until then.
		while (!SingletonScript<CourtManager>.i.GameOn)
			yield return null;
		
		roundNumber = 0;
		roundActive = false;
		
		// In multiplayer only the server opens round 1, which keeps both machines from starting it
		// at once.
		if (!SingletonScript<MultiplayerGameManager>.i.multiplayerGame || SingletonScript<MultiplayerManager>.i.isServer)
			StartRound();
	}
	
	public void StartRound()
	{
		// Guards against duplicate start requests, for example a local call arriving alongside a
		// networked one.
		if (roundActive)
		{
			Debug.Log("Got a new round event while round is active");
			return;
		}
		roundActive = true;
		roundNumber++;
		
		Debug.Log("start round: " + roundNumber + " " + (CurrentActivePlayer() == SingletonScript<PlayerManager>.i.MainPlayer));
		
		SingletonScript<CourtManager>.i.ResetGameClock();
		
		
		// Refills the rack for the new round, so balls left over from the previous round do not
		// carry over.
		SingletonScript<BallRacks>.i.hotspotRack.Fill(BallsPerRound());
		
		SingletonScript<GameCamera>.i.FollowingPlayer = CurrentActivePlayer();
		
		if (SingletonScript<GameManager>.i.GameType == GameType.HotspotsMP)
			UpdateControls();
		
		// Round 1 opens silently; every later round plays the new-round cue.
		if (roundNumber != 1)
			newRoundCrumb.Play();
	}
	
	
	
	public void EndRound()
	{
		StartCoroutine(EndRoundHelper());
	}
	
	private IEnumerator EndRoundHelper()
	{
		// Clearing roundActive right away makes a second EndRound call within the same round
		// return immediately, even though this coroutine still yields later.
		if (!roundActive) yield break;
		roundActive = false;
		
		Debug.Log("end round " + (CurrentActivePlayer() == SingletonScript<PlayerManager>.i.MainPlayer));
		
		ClearCourt();
		
		if (SingletonScript<GameManager>.i.GameType == GameType.HotspotsMP)
		{
			if (SingletonScript<Controller>.i.Visible)
				SingletonScript<Controller>.i.Hide(false);
			
			
			// Only the machine that shot this round tells its peer that the round ended, so the
			// message is sent once.
			if (SingletonScript<MultiplayerGameManager>.i.multiplayerGame && CurrentActivePlayer() == SingletonScript<PlayerManager>.i.MainPlayer)
			{
				ByteStream packet = new ByteStream();
				packet.Serialize((int)PacketType.END_ROUND);
				MultiplayerManager.SendPacket(packet.Bytes, true);
			}
			
			SwapPlayers();	
			SingletonScript<GameCamera>.i.FollowingPlayer = OtherPlayer();
			
			// Waits until neither player is Locked; playerAtPointCallback2 sets them to Free when
			// each one reaches its spot, so the next round starts only after both walks finish.
			while (SingletonScript<PlayerManager>.i.Players[0].PlayerAgent.Locked || SingletonScript<PlayerManager>.i.Players[1].PlayerAgent.Locked)
				yield return null;
		}
		
		
		if (SingletonScript<MultiplayerGameManager>.i.multiplayerGame)
		{
			// roundNumber has not advanced yet, so this test is true on the machine that will
			// shoot next, and that machine starts the round. Example: after round 3 (server shot)
			// the client starts round 4; after round 7 the game ends instead.
			if (CurrentActivePlayer() != SingletonScript<PlayerManager>.i.MainPlayer)
			{
				Debug.Log("auto starting round");
				if (roundNumber >= 7)
				{
					SingletonScript<GameManager>.i.EndGame(EndGameType.FinishedHotspots, SingletonScript<PlayerManager>.i.MainPlayer);
					ByteStream packet = new ByteStream();
					packet.Serialize((int)PacketType.GAME_END);
					packet.Serialize((int)EndGameType.FinishedHotspots);
					MultiplayerManager.SendPacket(packet.Bytes, true);
				}
				else
					StartRound();
			}
		}
		else
			StartRound();
		
		yield return null;
	}
	
	private void SwapPlayers()
	{
		// True when the local player just shot, which sends Players[0] to the bottom spot and
		// Players[1] to the top; otherwise they go the other way.
		bool startingAtTop = CurrentActivePlayer() == SingletonScript<PlayerManager>.i.MainPlayer;
		
		Vector3 topPosition = Court.current.Location("Title Character Transform").position;
		// The bottom spot is measured from the free-throw marker, 13 units right and 33 forward.
		Vector3 bottomPosition = Court.current.Location("Free Throw Transform").position + Vector3.right * 13 + Vector3.forward * 33;
		
		
		Vector3 firstPlayerPosition = startingAtTop ? bottomPosition : topPosition;
		
		SingletonScript<PlayerManager>.i.Players[0].playerAnimator.SetIdle(0);
		SingletonScript<PlayerManager>.i.Players[0].SetControlState(PlayerAgent.MovementType.Locked);
		SingletonScript<PlayerManager>.i.Players[0].SetTarget(null, firstPlayerPosition, playerAtPointCallback2);
		// Players walk at 1.2 times base speed while swapping; the arrival callback restores the
		// normal speed.
		SingletonScript<PlayerManager>.i.Players[0].SetMovementSpeed(SingletonScript<PlayerManager>.i.Players[0].BaseSpeed * 1.2f);
		
		Vector3 secondPlayerPosition = startingAtTop ? topPosition : bottomPosition;
		
		
		SingletonScript<PlayerManager>.i.Players[1].playerAnimator.SetIdle(0);
		SingletonScript<PlayerManager>.i.Players[1].SetControlState(PlayerAgent.MovementType.Locked);
		SingletonScript<PlayerManager>.i.Players[1].SetTarget(null, secondPlayerPosition, playerAtPointCallback2);
		SingletonScript<PlayerManager>.i.Players[1].SetMovementSpeed(SingletonScript<PlayerManager>.i.Players[1].BaseSpeed * 1.2f);
	}
	
	/// <summary>
	/// In single player the local player always shoots. In multiplayer odd rounds give the server
	/// player and even rounds the client player, so round 0 before the first StartRound returns the
	/// client.
	/// </summary>
	public Player CurrentActivePlayer()
	{
		if (SingletonScript<GameManager>.i.SingleplayerGame)
			return SingletonScript<PlayerManager>.i.MainPlayer;
		else if (roundNumber == -1 || roundNumber % 2 == 1)
			return SingletonScript<MultiplayerManager>.i.serverPlayer;
		else
			return SingletonScript<MultiplayerManager>.i.clientPlayer;
	}
	
	/// <summary>
	/// Mirror of CurrentActivePlayer: in multiplayer it returns whichever side is not shooting this
	/// round.
	/// </summary>
	public Player OtherPlayer()
	{
		if (SingletonScript<GameManager>.i.SingleplayerGame)
			return SingletonScript<PlayerManager>.i.MainPlayer;
		else if (roundNumber == -1 || roundNumber % 2 == 1)
			return SingletonScript<MultiplayerManager>.i.clientPlayer;
		else
			return SingletonScript<MultiplayerManager>.i.serverPlayer;
	}
	
	private void UpdateControls()
	{
		bool active = (CurrentActivePlayer() == SingletonScript<PlayerManager>.i.MainPlayer);
		
		if (active)
		{
			SingletonScript<Controller>.i.Show(false);
		}
		else
		{
			SingletonScript<Controller>.i.Hide(false);
		}
	}
	

	private void playerAtPointCallback2(Player player)
	{
		// Players 1 and 3 get idle pose 2 on arrival and the rest get pose 0.
		if (player.PlayerNum == 1 || player.PlayerNum == 3)
			player.playerAnimator.SetIdle(2);
		else
			player.playerAnimator.SetIdle(0);
		
		player.SetMovementSpeed(player.BaseSpeed);
		player.SetControlState(PlayerAgent.MovementType.Free);
	}
	
	/// <summary>
	/// Destroys every spawned hotspot and cone and empties both lists, then asks the court to clear
	/// its used spots.
	/// </summary>
	private void ClearCourt()
	{
		foreach (Hotspot spot in hotspots)
			Destroy(spot.gameObject);
		hotspots.Clear();
		
		foreach (GameObject coneObject in hotspotObstacles)
			Destroy(coneObject);
		hotspotObstacles.Clear();
		
		SingletonScript<CourtManager>.i.ClearSpotsUsed();
	}
	
	public void Reset()
	{
		StopAllCoroutines();
		ClearCourt();
	}

	/// <summary>
	/// Only the shooting side ends the round when the last hotspot goes, so in multiplayer the end
	/// is started once and then sent to the peer.
	/// </summary>
	public void RemoveHotspot(Hotspot spot)
	{
		hotspots.Remove(spot);
		
		if (hotspots.Count == 0 && CurrentActivePlayer() == SingletonScript<PlayerManager>.i.MainPlayer)
			EndRound();
	}
	
	public void EndGame()
	{
		if (SingletonScript<GameManager>.i.HorseGame)
		{
			// The local high score always gets the left-side score; the online leaderboard is only
			// updated in the single-player Hotspots type.
			SingletonScript<LocalHighScoreManager>.i.ReportScore(SingletonScript<LocalHighScoreManager>.i.defaultName, SingletonScript<CourtManager>.i.LeftScore, string.Empty, "HOTSPOTS_SCORE");
				
			if (SingletonScript<GameManager>.i.GameType == GameType.Hotspots)
				SingletonScript<LeaderboardManager>.i.ReportScore(SingletonScript<CourtManager>.i.OurScore(), 0, "HOTSPOTS_SCORE");
		}

		SingletonScript<MissionManager>.i.Save();
		
		Reset();
	}
	
	private void scoreEvent(Player player, Ball ball, int points, ShotType shotType)
	{
		if (player != SingletonScript<PlayerManager>.i.MainPlayer)
			return;
		
		if (SingletonScript<GameManager>.i.HorseGame)
		{
			ShootoutBall shootoutBall = ball.shootoutBall;
			
			// A score that touched no hotspot counts as a miss, but only for shots of type Free.
			if (shootoutBall.HotspotsHit() == 0 && shotType == ShotType.Free)
			{
				MissedShot();
				
				if (challengeShotMissedEvent != null)
					challengeShotMissedEvent(0);
			}
		}
	}

	private void MissedShot()
	{
		// Only the shooter's machine acts. A miss ends the round in multiplayer and ends the whole
		// game as out of balls in single player.
		if (CurrentActivePlayer() == SingletonScript<PlayerManager>.i.MainPlayer)
		{
			if (SingletonScript<MultiplayerGameManager>.i.multiplayerGame)
				EndRound();
			else
				SingletonScript<GameManager>.i.EndGame(EndGameType.OutOfBalls, CurrentActivePlayer());
		}
	}
	
	private void missEvent(Player player, Ball ball, int points, ShotType shotType)
	{
		if (player != SingletonScript<PlayerManager>.i.MainPlayer)
			return;
		
		if (SingletonScript<GameManager>.i.HorseGame)
		{
			MissedShot();
			
			if (challengeShotMissedEvent != null)
				challengeShotMissedEvent(0);
		}
	}
	
	private void stunEvent(Player player, Ball ball)
	{
		if (player != SingletonScript<PlayerManager>.i.MainPlayer)
			return;
		
		if (ball == null)
			return;
		
		if (SingletonScript<GameManager>.i.HorseGame)
		{
			// The stunned player's ball is removed after 0.8 seconds and the shot counts as a
			// miss.
			ball.Die(0.8f);
			MissedShot();
		}
	}
	
	/// <summary>
	/// Multiplayer always gives 4 balls. Single player gives 6 for rounds 1 to 4, 5 for rounds 5 to
	/// 9, 4 for rounds 10 to 14 and 3 from round 15.
	/// </summary>
	private int BallsPerRound()
	{
		if (SingletonScript<GameManager>.i.GameType == GameType.HotspotsMP)
			return 4;
		
		int balls = 6;
		if (roundNumber >= 15)
			balls = 3;
		else if (roundNumber >= 10)
			balls = 4;
		else if (roundNumber >= 5)
			balls = 5;
		return balls;
	}
	
	/// <summary>
	/// Single player: 1 hotspot for rounds 1 to 3, 2 for rounds 4 and 5, and 3 from round 6;
	/// multiplayer always uses 3.
	/// </summary>
	private int HotspotsPerRound()
	{
		if (SingletonScript<GameManager>.i.GameType == GameType.HotspotsMP)
			return 3;
		
		int spots = 1;
		if (roundNumber > 5)
			spots = 3;
		else if (roundNumber > 3)
			spots = 2;
		return spots;
	}
	
	/// <summary>
	/// Single player: 2 cones for rounds 1 to 5, 3 for rounds 6 to 10, and 4 from round 11;
	/// multiplayer always uses 3.
	/// </summary>
	private int ObstaclesPerRound()
	{
		if (SingletonScript<GameManager>.i.GameType == GameType.HotspotsMP)
			return 3;
		
		int count = 2;
		if (roundNumber > 10)
			count = 4;
		else if (roundNumber > 5)
			count = 3;
		
		return count;
	}

	/// <summary>
	/// Linear search by hotspotNum; it returns null and logs a message when no hotspot matches.
	/// </summary>
	public Hotspot HotspotForID(int id)
	{
		foreach (Hotspot spot in hotspots)
		if (spot.hotspotNum == id)
				return spot;
		
		Debug.Log("Didn't find hotspot with id: " + id);
		return null;
	}

	private void gameClockExpiredEvent()
	{
		// Clock expiry follows the same rule as a miss: only the shooter's machine reacts, ending
		// the round in multiplayer and the game in single player.
		if (CurrentActivePlayer() == SingletonScript<PlayerManager>.i.MainPlayer)
		{
			if (SingletonScript<MultiplayerGameManager>.i.multiplayerGame)
				EndRound();
			else
				SingletonScript<GameManager>.i.EndGame(EndGameType.GameClockExpired, SingletonScript<PlayerManager>.i.MainPlayer);
		}
	}
}
