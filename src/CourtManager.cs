using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// State of the game on the court: the two baskets, the team scores, the game clock and the
/// arcade shot clock, the team in possession, and the court spots hotspots and obstacles are
/// placed on. It raises the static game events; players and balls report what happened through
/// its public methods (Score, Miss, Block, Stun, Shoot, DunkPowerFull, SetActiveTeam).
/// Team 0 scores on the left of the scoreboard and attacks the right basket.
/// </summary>
public class CourtManager : SingletonScript<CourtManager>
{
	#region Static Events
	
	/// <summary>
	/// A made shot or dunk, raised once it has gone through the net and the team score is
	/// updated. The ball is null for scores received from the network.
	/// </summary>
	public static event Action<Player, Ball, int, ShotType> scoreEvent;
	
	/// <summary>
	/// A missed shot or dunk; points is what it would have been worth.
	/// </summary>
	public static event Action<Player, Ball, int, ShotType> missEvent;
	
	/// <summary>
	/// A shot was blocked; the player is the blocker.
	/// </summary>
	public static event Action<Player, Ball> blockEvent;
	
	/// <summary>
	/// A player was stunned; the ball is the one they dropped, or null.
	/// </summary>
	public static event Action<Player, Ball> stunEvent;
	
	/// <summary>
	/// A jump shot was released (ShotType.Normal) or a dunk started (ShotType.Dunk).
	/// </summary>
	public static event Action<Player, Ball, ShotType> shootEvent;
	
	/// <summary>
	/// The game clock ran out.
	/// </summary>
	public static event Action gameClockExpiredEvent;
	
	/// <summary>
	/// A player's dunk meter became full.
	/// </summary>
	public static event Action<Player> dunkPowerFullEvent;
	
	/// <summary>
	/// Possession changed; the argument is the team now on offense.
	/// </summary>
	public static event Action<int> changeActiveTeamEvent;
	
	#endregion
	
	#region Inspector
	
	/// <summary>
	/// The -x hoop, attacked by team 1.
	/// </summary>
	public Basket LeftBasket;
	
	/// <summary>
	/// The +x hoop, attacked by team 0 (and by everyone in the one-basket modes).
	/// </summary>
	public Basket RightBasket;
	
	/// <summary>
	/// Coins given out at the hoop after some scores.
	/// </summary>
	public Coin coinPrefab;
	public AudioCrumb giveCoinsCrumb = new AudioCrumb();
	
	/// <summary>
	/// Arcade shot clock, in seconds; it starts over when possession changes.
	/// </summary>
	public float shotClockLength = 24f;
	
	/// <summary>
	/// Game length of the timed modes that have no length of their own (Around the World,
	/// Shootout).
	/// </summary>
	public float defaultGameLength = 60f;
	
	/// <summary>
	/// Closest distance between two hotspot or obstacle spots.
	/// </summary>
	public float spotSpacing = 7f;
	
	/// <summary>
	/// Range of distances from the rim of the ordinary spots, and of the far ones.
	/// </summary>
	public Rangef nearSpotRange = new Rangef(8f, 18f);
	public Rangef farSpotRange = new Rangef(18f, 30f);
	
	/// <summary>
	/// Distance between the two spots of a chain.
	/// </summary>
	public float chainSpacing = 6f;
	
	/// <summary>
	/// How close to a cone a player must be to be the one who ran into it.
	/// </summary>
	public float pushRadius = 8f;
	
	#endregion
	
	#region Private Variables
	
	private int[] scores = new int[2];
	private bool gameOn;
	private bool gameClockActive;
	private float gameClock;
	private float shotClock;
	private bool clockExpiring;
	private int activeTeam;
	private List<Vector3> spotsUsed = new List<Vector3>();
	
	#endregion
	
	#region Public Properties
	
	/// <summary>
	/// Live play. GameManager turns it on after the countdown (and the arcade jump ball); NewGame,
	/// EndGame and Reset turn it off.
	/// </summary>
	public bool GameOn
	{
		get { return gameOn; }
		set { gameOn = value; }
	}
	
	/// <summary>
	/// The game clock only runs while this is on (and the game is on).
	/// </summary>
	public bool GameClockActive
	{
		get { return gameClockActive; }
		set { gameClockActive = value; }
	}
	
	/// <summary>
	/// Seconds left in the game (or round); never below 0. Modes without a clock leave it at 0.
	/// </summary>
	public float GameClock
	{
		get { return gameClock; }
		set
		{
			gameClock = Mathf.Max(0f, value);
			clockExpiring = false;
		}
	}
	
	/// <summary>
	/// Seconds left to shoot in the arcade game; never below 0.
	/// </summary>
	public float ShotClock
	{
		get { return shotClock; }
	}
	
	/// <summary>
	/// The team in possession.
	/// </summary>
	public int ActiveTeam
	{
		get { return activeTeam; }
	}
	
	/// <summary>
	/// Team 0's score (in multiplayer, the host's).
	/// </summary>
	public int LeftScore
	{
		get { return scores[0]; }
		set { scores[0] = value; }
	}
	
	/// <summary>
	/// Team 1's score.
	/// </summary>
	public int RightScore
	{
		get { return scores[1]; }
		set { scores[1] = value; }
	}
	
	#endregion
	
	#region Mono Behaviour Methods
	
	void Awake()
	{
		FindBaskets();
	}
	
	void Start()
	{
		// Baskets made after this manager are found here.
		FindBaskets();
	}
	
	void OnEnable()
	{
		GameManager.endGameEvent += endGameEvent;
	}
	
	void OnDisable()
	{
		GameManager.endGameEvent -= endGameEvent;
	}
	
	/// <summary>
	/// A quit leaves the game at once: play stops and the balls go, so nothing on the court (a bot,
	/// a shot still in the air) runs on while the title comes back.
	/// </summary>
	void endGameEvent(EndGameType type)
	{
		if (type == EndGameType.Quit)
		{
			EndGame();
			SingletonScript<BallManager>.i.DespawnBalls();
		}
	}
	
	void Update()
	{
		if (!gameOn || !gameClockActive)
		{
			return;
		}
		
		float dt = Time.deltaTime;
		
		if (gameClock > 0f)
		{
			gameClock -= dt;
			if (gameClock <= 0f)
			{
				gameClock = 0f;
				clockExpiring = true;
			}
		}
		
		if (ModeUsesShotClock() && shotClock > 0f)
		{
			shotClock = Mathf.Max(0f, shotClock - dt);
		}
		
		// A shot or dunk under way at the buzzer is played out first, so that the game ends (once)
		// with its result on the board.
		if (clockExpiring && !PlayInProgress())
		{
			clockExpiring = false;
			if (gameClockExpiredEvent != null)
			{
				gameClockExpiredEvent();
			}
		}
	}
	
	#endregion
	
	#region Game Lifecycle
	
	/// <summary>
	/// Start of every game, retries included: clears the scores, stops play and sets the clock
	/// for the mode.
	/// </summary>
	public void NewGame()
	{
		StopAllCoroutines();
		scores[0] = 0;
		scores[1] = 0;
		gameOn = false;
		gameClockActive = false;
		activeTeam = 0;
		spotsUsed.Clear();
		ResetGameClock();
	}
	
	/// <summary>
	/// End of the game: play and the clocks stop.
	/// </summary>
	public void EndGame()
	{
		StopAllCoroutines();
		gameOn = false;
		gameClockActive = false;
		clockExpiring = false;
	}
	
	/// <summary>
	/// Back to the title: no game, no scores, no clock.
	/// </summary>
	public void Reset()
	{
		StopAllCoroutines();
		gameOn = false;
		gameClockActive = false;
		clockExpiring = false;
		scores[0] = 0;
		scores[1] = 0;
		gameClock = 0f;
		shotClock = 0f;
		activeTeam = 0;
		spotsUsed.Clear();
	}
	
	/// <summary>
	/// Sets the game clock to the length of the current mode (or round); 0 in modes that have no
	/// clock, so it never runs out there.
	/// </summary>
	public void ResetGameClock()
	{
		GameClock = GameLength();
		shotClock = shotClockLength;
	}
	
	#endregion
	
	#region Scores
	
	public int ScoreForTeam(int team)
	{
		return scores[TeamIndex(team)];
	}
	
	/// <summary>
	/// Score of the main player's team.
	/// </summary>
	public int OurScore()
	{
		return ScoreForTeam(OurTeam());
	}
	
	/// <summary>
	/// Score of the other team.
	/// </summary>
	public int OpponentScore()
	{
		return ScoreForTeam(OurTeam() == 0 ? 1 : 0);
	}
	
	/// <summary>
	/// Adds a made shot or dunk to the scorer's team and raises the score event. Remote scores
	/// come in from the network with no ball.
	/// </summary>
	public void Score(Player player, Ball ball, int points, ShotType shotType)
	{
		int team = player != null ? player.TeamNum : 0;
		scores[TeamIndex(team)] += points;
		
		if (scoreEvent != null)
		{
			scoreEvent(player, ball, points, shotType);
		}
	}
	
	/// <summary>
	/// A shot or dunk missed; points is what it would have been worth.
	/// </summary>
	public void Miss(Player player, Ball ball, int points, ShotType shotType)
	{
		if (missEvent != null)
		{
			missEvent(player, ball, points, shotType);
		}
	}
	
	#endregion
	
	#region Play Events
	
	/// <summary>
	/// The blocker knocked a shot away.
	/// </summary>
	public void Block(Player blocker, Ball ball)
	{
		if (blockEvent != null)
		{
			blockEvent(blocker, ball);
		}
	}
	
	/// <summary>
	/// The player was stunned and dropped ball (null when empty handed).
	/// </summary>
	public void Stun(Player player, Ball ball)
	{
		if (stunEvent != null)
		{
			stunEvent(player, ball);
		}
	}
	
	/// <summary>
	/// A jump shot was released or a dunk started.
	/// </summary>
	public void Shoot(Player player, Ball ball, ShotType shotType)
	{
		if (shootEvent != null)
		{
			shootEvent(player, ball, shotType);
		}
	}
	
	/// <summary>
	/// The player's dunk meter became full.
	/// </summary>
	public void DunkPowerFull(Player player)
	{
		if (dunkPowerFullEvent != null)
		{
			dunkPowerFullEvent(player);
		}
	}
	
	/// <summary>
	/// Gives possession to a team: the shot clock starts over and the bots pick new men to guard.
	/// </summary>
	public void SetActiveTeam(int teamNum)
	{
		activeTeam = teamNum;
		shotClock = shotClockLength;
		
		if (changeActiveTeamEvent != null)
		{
			changeActiveTeamEvent(teamNum);
		}
	}
	
	/// <summary>
	/// After an arcade basket: the scorer may taunt, then once the ball has dropped through the net
	/// it is inbounded to the nearest player of teamNum, whose team gets possession. bigPlay (a
	/// dunk or a three) gives a longer pause.
	/// </summary>
	public void TauntAndGiveTeamBall(Player player, int teamNum, bool taunt, bool bigPlay)
	{
		StartCoroutine(TauntAndGiveTeamBallHelper(player, teamNum, taunt, bigPlay));
	}
	
	private IEnumerator TauntAndGiveTeamBallHelper(Player player, int teamNum, bool taunt, bool bigPlay)
	{
		if (taunt && player != null)
		{
			player.Taunt(-1, !bigPlay);
		}
		
		yield return new WaitForSeconds(bigPlay ? 1.5f : 1f);
		
		if (!gameOn)
		{
			yield break;
		}
		
		Ball ball = SingletonScript<BallManager>.Exists() ? SingletonScript<BallManager>.i.MainBall : null;
		if (ball == null || !ball.gameObject.activeSelf || ball.Owner != null)
		{
			yield break;
		}
		
		Player receiver = ClosestPlayerForTeam(teamNum, ball.transform.position);
		if (receiver == null)
		{
			yield break;
		}
		
		ball.FlyTowardsPlayer(receiver);
		SetActiveTeam(teamNum);
	}
	
	/// <summary>
	/// The first player of a team (arcade pairs: players 0 and 1 are team 0, 2 and 3 team 1).
	/// </summary>
	public Player FirstPlayerForTeam(int teamNum)
	{
		List<Player> team = SingletonScript<PlayerManager>.i.PlayersForTeamNum(teamNum);
		return team.Count > 0 ? team[0] : null;
	}
	
	/// <summary>
	/// The second player of a team, or the first when the team has only one.
	/// </summary>
	public Player SecondPlayerForTeam(int teamNum)
	{
		List<Player> team = SingletonScript<PlayerManager>.i.PlayersForTeamNum(teamNum);
		if (team.Count > 1)
		{
			return team[1];
		}
		return team.Count > 0 ? team[0] : null;
	}
	
	/// <summary>
	/// The player who ran into something at pos (a cone): the nearest one within pushRadius, or
	/// null.
	/// </summary>
	public Player PushPlayer(Vector3 pos)
	{
		Player nearest = null;
		float nearestSqr = pushRadius * pushRadius;
		foreach (Player p in SingletonScript<PlayerManager>.i.Players)
		{
			if (p == null)
			{
				continue;
			}
			Vector3 d = p.transform.position - pos;
			d.y = 0f;
			if (d.sqrMagnitude < nearestSqr)
			{
				nearestSqr = d.sqrMagnitude;
				nearest = p;
			}
		}
		return nearest;
	}
	
	/// <summary>
	/// The basket a team attacks: team 0 the right one, team 1 the left one (on a court with one
	/// basket, that one).
	/// </summary>
	public Basket BasketForTeam(int teamNum)
	{
		FindBaskets();
		Basket basket = teamNum == 0 ? RightBasket : LeftBasket;
		if (basket == null)
		{
			basket = teamNum == 0 ? LeftBasket : RightBasket;
		}
		return basket;
	}
	
	#endregion
	
	#region Spots and Coins
	
	/// <summary>
	/// A free spot on the floor in front of the right basket for a hotspot or an obstacle, at
	/// shooting distance (far from the rim when far is set). The spot counts as used until
	/// ClearSpotsUsed.
	/// </summary>
	public Vector3 SpawnSpotPos(bool far)
	{
		Vector3 pos = FindFreeSpot(far, null);
		spotsUsed.Add(pos);
		return pos;
	}
	
	/// <summary>
	/// Two free spots next to each other, for a chain of hotspots shot over in one go.
	/// </summary>
	public Vector3[] SpawnSpotChainPos(bool far)
	{
		Vector3 first = FindFreeSpot(far, null);
		spotsUsed.Add(first);
		Vector3 second = FindFreeSpot(far, first);
		spotsUsed.Add(second);
		return new Vector3[] { first, second };
	}
	
	public void ClearSpotsUsed()
	{
		spotsUsed.Clear();
	}
	
	/// <summary>
	/// Throws a coin out from the right basket.
	/// </summary>
	public void SpawnCoin()
	{
		Coin prefab = coinPrefab;
		if (prefab == null && SingletonScript<HotspotsGameManager>.Exists())
		{
			prefab = SingletonScript<HotspotsGameManager>.i.coinPrefab;
		}
		if (prefab == null)
		{
			return;
		}
		
		Vector3 pos = RightBasket != null ? RightBasket.RimCenterPosition() : Vector3.up * 10f;
		Instantiate(prefab, pos, Quaternion.identity);
	}
	
	#endregion
	
	#region Private Methods
	
	private void FindBaskets()
	{
		if (LeftBasket != null && RightBasket != null)
		{
			return;
		}
		
		UnityEngine.Object[] found = FindObjectsOfType(typeof(Basket));
		foreach (UnityEngine.Object o in found)
		{
			Basket b = o as Basket;
			if (b == null)
			{
				continue;
			}
			if (b.transform.position.x >= 0f)
			{
				if (RightBasket == null)
				{
					RightBasket = b;
				}
			}
			else if (LeftBasket == null)
			{
				LeftBasket = b;
			}
		}
	}
	
	private Player ClosestPlayerForTeam(int teamNum, Vector3 pos)
	{
		Player closest = null;
		float closestSqr = float.MaxValue;
		foreach (Player p in SingletonScript<PlayerManager>.i.PlayersForTeamNum(teamNum))
		{
			float sqr = (p.transform.position - pos).sqrMagnitude;
			if (sqr < closestSqr)
			{
				closestSqr = sqr;
				closest = p;
			}
		}
		return closest;
	}
	
	private static int TeamIndex(int team)
	{
		return team == 1 ? 1 : 0;
	}
	
	private int OurTeam()
	{
		if (SingletonScript<PlayerManager>.Exists() && SingletonScript<PlayerManager>.i.MainPlayer != null)
		{
			return TeamIndex(SingletonScript<PlayerManager>.i.MainPlayer.TeamNum);
		}
		return 0;
	}
	
	private static bool GameManagerExists()
	{
		return SingletonScript<GameManager>.Exists();
	}
	
	private static bool ModeUsesShotClock()
	{
		return GameManagerExists() && SingletonScript<GameManager>.i.ModeUsesShotClock();
	}
	
	/// <summary>
	/// Length of the current mode's game (Hotspots and HORSE: of a round); 0 for the untimed
	/// modes (practice, tutorial; the challenge sets its own).
	/// </summary>
	private float GameLength()
	{
		if (!GameManagerExists())
		{
			return 0f;
		}
		GameManager gm = SingletonScript<GameManager>.i;
		
		if (gm.ArcadeGame)
		{
			return gm.arcadeGameLength;
		}
		if (gm.HotspotsGame && SingletonScript<HotspotsGameManager>.Exists())
		{
			HotspotsGameManager hgm = SingletonScript<HotspotsGameManager>.i;
			return gm.GameType == GameType.HotspotsMP ? hgm.hotspotsMPGameTime : hgm.hotspotsGameTime;
		}
		if (gm.HorseGame && SingletonScript<HORSEGameManager>.Exists())
		{
			return SingletonScript<HORSEGameManager>.i.gameTimeMP;
		}
		if (gm.ModeUsesClock())
		{
			return defaultGameLength;
		}
		return 0f;
	}
	
	/// <summary>
	/// A shot in the air or a dunk under way, which the end of the game waits for.
	/// </summary>
	private bool PlayInProgress()
	{
		if (SingletonScript<PlayerManager>.Exists())
		{
			foreach (Player p in SingletonScript<PlayerManager>.i.Players)
			{
				if (p != null && p.IsDunking())
				{
					return true;
				}
			}
		}
		if (SingletonScript<BallManager>.Exists() && SingletonScript<BallManager>.i.Balls != null)
		{
			foreach (Ball b in SingletonScript<BallManager>.i.Balls)
			{
				if (b != null && b.gameObject.activeSelf && b.IsShooting())
				{
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// A floor spot in front of the right basket, at least spotSpacing from the used spots (and
	/// chainSpacing from near, when given). After a number of tries the last candidate is taken.
	/// </summary>
	private Vector3 FindFreeSpot(bool far, Vector3? near)
	{
		Basket basket = RightBasket != null ? RightBasket : LeftBasket;
		Vector3 rim = basket != null ? basket.RimCenterPosition() : new Vector3(45f, 0f, 0f);
		rim.y = 0f;
		Vector3 towardsCourt = basket != null ? basket.TowardsCourt() : Vector3.left;
		Rangef range = far ? farSpotRange : nearSpotRange;
		
		Vector3 pos = rim + towardsCourt * range.min;
		for (int tries = 0; tries < 40; tries++)
		{
			if (near.HasValue)
			{
				float a = UnityEngine.Random.Range(0f, 360f);
				pos = near.Value + Quaternion.AngleAxis(a, Vector3.up) * Vector3.forward * chainSpacing;
			}
			else
			{
				float angle = UnityEngine.Random.Range(-80f, 80f);
				pos = rim + Quaternion.AngleAxis(angle, Vector3.up) * towardsCourt * range.random;
			}
			
			if (Court.current != null)
			{
				pos = Court.ConstrainToCourt(pos, 4f);
			}
			pos.y = 0f;
			
			if (IsFree(pos))
			{
				break;
			}
		}
		return pos;
	}
	
	private bool IsFree(Vector3 pos)
	{
		foreach (Vector3 used in spotsUsed)
		{
			if ((used - pos).sqrMagnitude < spotSpacing * spotSpacing)
			{
				return false;
			}
		}
		return true;
	}
	
	#endregion
}
