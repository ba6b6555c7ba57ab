using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// handles launching, creation, ending of games. also handles pausing and replaying
/// </summary>
				  
public class GameManager : SingletonScript<GameManager>
{
	public GameObject[] practicePrefabs;
	public GameObject onFirePrefab;
	public GameObject mobileDunkBar;
	public GameObject desktopDunkBar;
	
	public VSScreen vsScreenPrefab;
	
	public GameObject titleManager;
	public bool autoLaunch;
	
	// one-off events that get fired whenever we change to another game mode.
	public static event System.Action<GameType> newGameEvent;
	public static event System.Action<EndGameType> endGameEvent;
	
	// gets fired whenever we pause. the arg is true when pausing, false when unpausing
	public static event System.Action<bool> pauseEvent;
	
	// the current game type -- use the below public getter to access
	private GameType gameType;
	
	// is the game paused? set only by Pause() and PauseHelper()
	private bool paused = false;
	
	// difficulty
	public GameDifficulty difficulty = GameDifficulty.Medium;
	
	// game specific
	public float arcadeGameLength = 150f; // in seconds
	
	#region Public Properties
	
	/// <summary>
	/// the current game type, was set at launch
	/// </summary>
	public GameType GameType
	{
		get
		{
			return gameType;
		}
	}
	
	/// <summary>
	/// are we paused? ie, is the pause menu currently displayed or are we in the process of pausing?
	/// </summary>
	public bool Paused
	{
		get
		{
			return paused;
		}
	}
	
	/// <summary>
	/// is this game singleplayer?
	/// </summary>
	public bool SingleplayerGame
	{
		get
		{
			return gameType == GameType.Arcade || gameType == GameType.Hotspots || gameType == GameType.Practice;
		}
	}
	
	/// <summary>
	/// is this game multiplayer?
	/// </summary>
	public bool MultiplayerGame
	{
		get
		{
			return gameType == GameType.HotspotsMP || gameType == GameType.AroundTheWorldMP || gameType == GameType.ShootoutMP;
		}
	}
	
	/// <summary>
	/// is the current game some version of our ever-popular original arcade game?
	/// </summary>
	public bool ArcadeGame
	{
		get
		{
			return gameType == GameType.Arcade || gameType == GameType.ArcadeOneOnOne;
		}
	}
	
	/// <summary>
	/// is this game the amazing hotspots game?
	/// </summary>
	public bool HotspotsGame
	{
		get
		{
			return gameType == GameType.Hotspots || gameType == GameType.HotspotsMP;
		}
	}
	
	/// <summary>
	/// is this game H.O.R.S.E.?
	/// </summary>
	public bool HorseGame
	{
		get
		{
			return gameType == GameType.HorseMP;
		}
	}
	
	/// <summary>
	/// is this game anyway around the world?
	/// </summary>
	public bool AroundTheWorldGame
	{
		get
		{
			return gameType == GameType.AroundTheWorldMP;
		}
	}
	
	/// <summary>
	/// is this game one of the shootout prankty prank games?
	/// </summary>
	public bool ShootoutGame
	{
		get
		{
			return gameType == GameType.ShootoutMP;
		}
	}
	
	/// <summary>
	/// is this the amazing daily challenge game?
	/// </summary>
	public bool ChallengeGame
	{
		get
		{
			return gameType == GameType.Challenge;
		}
	}
	
	/// <summary>
	/// is this the tutorial game?
	/// </summary>
	public bool TutorialGame
	{
		get
		{
			return gameType == GameType.Tutorial;
		}
	}
	
	/// <summary>
	/// this is indisputably the greatest kind of game
	/// </summary>
	public bool PracticeGame
	{
		get
		{
			return gameType == GameType.Practice;
		}
	}
	
	#endregion
	
	void OnEnable()
	{
		// cache callbacks
		EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;
		CourtManager.scoreEvent += scoreEvent;
		CourtManager.missEvent += missEvent;
		CourtManager.blockEvent += blockEvent;
		CourtManager.gameClockExpiredEvent += gameClockExpiredEvent;
		MissionManager.completedMissionEvent += completedMissionEvent;
	}
	
	void OnDisable()
	{
		// clear callbacks
		EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
		CourtManager.scoreEvent -= scoreEvent;
		CourtManager.missEvent -= missEvent;
		CourtManager.blockEvent -= blockEvent;
		CourtManager.gameClockExpiredEvent -= gameClockExpiredEvent;
		MissionManager.completedMissionEvent -= completedMissionEvent;
	}
	
	void Start ()
	{
		// debug
		if (autoLaunch)
		{
			// fade handled here. gross
			if (Fader.i.BlackOverlay < 0.99f)
			{
				Fader.i.Hide();
				Swiper.i.SwipeFromBlack();
			}
			
			// gross again
			if (Boombox.Exists())
			{
				Boombox.i.gameObject.SetActive(false);
			}
			if (FindObjectOfType(typeof(BackButton)) != null)
			{
				BackButton.i.gameObject.SetActive(false);
			}
			
			Launch();
		}
	}

	// this will get called by the title screen as we launch into a playable state
	// later, after a quick load screen.
	public void Launch()
	{
		gameType = (GameType)PlayerPrefs.GetInt("GameType");
		// Until the Team Match screen has stored a choice it shows Medium (1), so that is the default here too.
		difficulty = (GameDifficulty)PlayerPrefs.GetInt("GameDifficulty", 1);
		Dictionary<string, string> analyticsDict = new Dictionary<string, string>();
		analyticsDict["GameType"] = gameType.ToString();
		Analytics.TrackEvent("Game Start", analyticsDict);
		
		// this is kind of a hack for the visual effect of how multiplayer arcade games
		// need to only connect ball <-> ball and ball <-> hoop if we're multiplayer
		MultiplayerGameManager.i.multiplayerGame = MultiplayerGame;

		MusicManager.i.PlayMusic();
		NewGame(true);
	}
	
	// this will get called by us, or by Game Over whenever they want to replay. resets
	// the Players/balls and sets up a new game.
	// *** This function will get called to instantly reset the game in a non-uninitialized state!
	private void NewGame(bool firstGame, bool fade = true)
	{
		paused = false;
		// Stops a pause in progress without letting it restore an old time scale; timeScale is
		// forced to 1 on the next line for that reason.
		StopCoroutine("PauseHelper");
		Time.timeScale = 1f;
		// Coins from the previous round must not carry into this one, because CoinsForScore adds
		// coinsEarned on top of the base reward.
		coinsEarned = 0;
		
		PauseScreen.i.Hide();
		SessionMManager.i.DismissAnyBanners();
		
		// set up game
		StartCoroutine(NewGameHelper(firstGame, fade));
	}
	
	private IEnumerator NewGameHelper(bool firstGame, bool fade)
	{
		// reset managers
		EndGameScreen.i.Hide();
		PlayerManager.i.NewGame();
		CourtManager.i.NewGame();
		BallManager.i.ClearPool();

		// Build up the ball pool
		if(!MultiplayerGameManager.i.multiplayerGame) {
			// helper for now
			var ballPoolList = new List<int>();
			ballPoolList.Add(CharacterManager.i.SelectedBallID);
			BallManager.i.BuildPool(ballPoolList);
		} else {
			var ballPoolList = new List<int>();
			ballPoolList.Add(CharacterManager.i.SelectedBallID);
			ballPoolList.Add(MultiplayerGameManager.i.opponentSelectedBall);
			BallManager.i.BuildPool(ballPoolList);
		}
		BallManager.i.DespawnBalls();
		
		UIManager.i.NewGame(firstGame);
		
		if (FindObjectOfType(typeof(DunkRunway)) != null)
		{
			DunkRunway.i.Hide();
		}
		
		// notify listeners of a new game
		if (newGameEvent != null)
		{
			newGameEvent(gameType);
		}
		// let each respective game manager know we're launching a new game
		if (HotspotsGame)
		{
			HotspotsGameManager.i.NewGame(gameType);
		}
		if (AroundTheWorldGame)
		{
			AroundTheWorldGameManager.i.NewGame(gameType);
		}
		if (HorseGame)
		{
			HORSEGameManager.i.NewGame(gameType);
		}
		if (ShootoutGame)
		{
			ShootoutGameManager.i.NewGame(gameType);
		}
		if (TutorialGame)
		{
			TutorialManager.i.RunTutorial();
		}
		if (ChallengeGame)
		{
			DailyChallengeManager.i.NewGame();
		}
		// show ball racks in all but ball less practice modes
		if (!ArcadeGame)
		{
			BallRacks.i.Show(gameType);
		}
		
		// One frame lets the managers reset above apply their changes before recording and the
		// intro start.
		yield return null;
		
		if (MultiplayerGame && Everyplay.SharedInstance.IsSupported() && Everyplay.SharedInstance.IsRecordingSupported ())
		{
			Everyplay.SharedInstance.StartRecording();
		}
		
		// Only these modes show a VS screen; the tutorial skips both this and the plain camera
		// pan, so the pan loop below does not wait for it.
		if (gameType == GameType.Arcade || gameType == GameType.HotspotsMP || gameType == GameType.AroundTheWorldMP || gameType == GameType.ShootoutMP)
		{
			Instantiate(vsScreenPrefab);
			
			// must wait for swipe from black to finish before we pan/zoom the camera and run the countdown
			yield return VSScreen.i.Show(gameType, firstGame);
		}
		else if(gameType != GameType.Tutorial)
		{
			// just pan to the game camera
			GameCamera.i.NewGame(firstGame);
		}
		
		// wait until the camera pan has finished until spawning/giving balls for a more natural feel.
		while (GameCamera.i.panningForNewGame)
		{
			yield return null;
		}

		// hotspots, hotspots mp teams, around the world, around the world mp teams,
		// and shootout -- all start by picking up balls from the ball rack.
		if (gameType == GameType.Practice)
		{
			StartCoroutine(FillRackHelper());
		}

		// offset the following animations, camera actions, etc. to give a
		// more calm environment before things start getting frantic.
		yield return new WaitForSeconds(0.5f);

		// game specific logic	
		if (HotspotsGame)
		{
			if (gameType == GameType.Hotspots)
			{
				// if it's singleplayer, we can start the tutorial right away
				yield return HotspotsGameManager.i.RunTutorial();
			}
			
			if (gameType == GameType.HotspotsMP)
			{
				// otherwise, wait until the game is ready from multiplayer manager
				while (PlayerManager.i.Players[0].PlayerAgent.Locked || PlayerManager.i.Players[1].PlayerAgent.Locked)
				{
					yield return null;
				}
				
				// as the main player, we need to notify the door that both players are locked and it should
				// open. if we are a client, it will do this when it receives the message from the other player.
				// at the end of this call, the main player will start the countdown, which will send a message
				// to the opponent to start THEIR countdown.
				MultiplayerManager.i.BeginMatch();
				
				while (!MultiplayerManager.i.MatchReady())
				{
					yield return null;
				}
			}
			
			// start countdown for singleplayer games, or multiplayer games where we are the match server
			if (!MultiplayerGameManager.i.multiplayerGame || MultiplayerManager.i.isServer)
			{
				CountdownUI.i.Countdown();
			}
		}
		else if (AroundTheWorldGame)
		{
			if (gameType == GameType.AroundTheWorldMP)
			{
				// otherwise, wait until the game is ready from multiplayer manager
				while (PlayerManager.i.Players[0].PlayerAgent.Locked || PlayerManager.i.Players[1].PlayerAgent.Locked)
				{
					yield return null;
				}
				
				// as the main player, we need to notify the door that both players are locked and it should
				// open. if we are a client, it will do this when it receives the message from the other player.
				// at the end of this call, the main player will start the countdown, which will send a message
				// to the opponent to start THEIR countdown.
				MultiplayerManager.i.BeginMatch();
				
				while (!MultiplayerManager.i.MatchReady())
				{
					yield return null;
				}
			}
			
			// start countdown for singleplayer games, or multiplayer games where we are the match server
			if (!MultiplayerGameManager.i.multiplayerGame || MultiplayerManager.i.isServer)
			{
				CountdownUI.i.Countdown();
			}
		}
		else if (ShootoutGame)
		{
			// wait until the game is ready from multiplayer manager
			while (PlayerManager.i.Players[0].PlayerAgent.Locked || PlayerManager.i.Players[1].PlayerAgent.Locked)
			{
				yield return null;
			}
				
			// as the main player, we need to notify the door that both players are locked and it should
			// open. if we are a client, it will do this when it receives the message from the other player.
			// at the end of this call, the main player will start the countdown, which will send a message
			// to the opponent to start THEIR countdown.
			MultiplayerManager.i.BeginMatch();
				
			// Gives the other player up to 8 seconds of unscaled play time to be ready; after that
			// the match is left and the game quits instead of hanging.
			float timer = 0f;
			while (!MultiplayerManager.i.MatchReady())
			{
				timer += Time.deltaTime;
				if (timer > 8f)
				{
					// exit!
					MultiplayerManager.i.LeaveMatch();
					Quit();
					
					yield break;
				}
				
				yield return null;
			}
					
			CountdownUI.i.Countdown();
		}
		
		// Countdown()'s start logic. wait until it's done hitting numbers..
		while (CountdownUI.countingDown)
		{
			yield return null;
		}
		
		if (gameType == GameType.Arcade)
		{
			yield return StartCoroutine(JumpBallHelper());
		}
		
		// turn the game back on now that everything's set up
		CourtManager.i.GameOn = true;
		CourtManager.i.GameClockActive = true;
		
		if (gameType != GameType.Tutorial && gameType != GameType.AroundTheWorldMP && gameType != GameType.HotspotsMP)
		{
			UIManager.i.ShowControls();
		}
		else
		{
			if (MultiplayerGame)
			{
				// simple multiplayer HUD
				UIManager.i.ShowHeader();
			}
		}

		// if this is the arcade mode, zoom the camera in on the player
		if (ArcadeGame)
		{
			GameCamera.i.FollowingPlayer = PlayerManager.i.MainPlayer;
			GameCamera.i.SetState(GameCamera.State.FollowingPlayer);
		}
	}
	
	private IEnumerator JumpBallHelper()
	{
		// Players[1] and Players[3] contest the jump ball while the winner is picked at random
		// from Players[0] or Players[2], so this needs at least four players.
		Player leftPlayer = PlayerManager.i.Players[1];
		Player rightPlayer = PlayerManager.i.Players[3];
		
		// Random.Range with ints excludes the upper bound, so this is a 50/50 pick between 0 and
		// 1.
		Player playerToGetball = UnityEngine.Random.Range(0, 2) == 0 ? PlayerManager.i.Players[0] : PlayerManager.i.Players[2];
		
		FloatingPlayerName.i.Show(PlayerManager.i.MainPlayer, 2.5f);
		
		yield return new WaitForSeconds(1f);
		
		BallManager.i.MainBall.ThrowUpInArcadeGame();
		
		yield return new WaitForSeconds(0.3f);
	
		// jump
		leftPlayer.JumpBall(Vector3.right * 1f * leftPlayer.CourtSide);
		
		rightPlayer.JumpBall(Vector3.right * 1f * rightPlayer.CourtSide);
		
		yield return new WaitForSeconds(0.4f);
		
		// Give the ball to the winner
		BallManager.i.MainBall.FlyTowardsPlayer(playerToGetball); // JumpBall
		
		// give everyone control, enable bots
		yield return new WaitForSeconds(0.5f);
		foreach (Player p in PlayerManager.i.Players)
		{
			Bot bot = p.GetComponent<Bot>();
			p.SetControlState(PlayerAgent.MovementType.Free);
			if (bot)
			{
				bot.StartThinking();
			}
		}
		
		// The active team is set from the winner after everyone is freed, so possession matches
		// the player the ball flew to.
		CourtManager.i.SetActiveTeam(playerToGetball.TeamNum);
	}
	
	private IEnumerator FillRackHelper()
	{
		// The short wait lets NewGameHelper start the camera pan before this checks
		// panningForNewGame; otherwise the racks could fill mid-pan.
		yield return new WaitForSeconds(0.2f);
		
		while (GameCamera.i.panningForNewGame)
		{
			yield return null;
		}
		
		BallRacks.i.FillRacks();
	}
	
	// on a good score, taunt in some cases, ask for balls, play some effects, etc.
	private void scoreEvent(Player player, Ball ball, int points, ShotType shotType)
	{
		if (ArcadeGame || PracticeGame || TutorialGame)
		{
			if (ArcadeGame)
			{
				// give the team a ball
				CourtManager.i.TauntAndGiveTeamBall(player, (player.TeamNum == 0 ? 1 : 0),
					false, shotType == ShotType.Dunk || points == 3);
			}

			if (shotType == ShotType.Normal && points == 3)
			{
				StartCoroutine(TauntAfterSecondsHelper(player, UnityEngine.Random.Range(0.8f, 1.3f)));
			}
		
			else if (shotType == ShotType.Dunk)
			{
				StartCoroutine(TauntAfterDunkHelper(player));
			}
		}
		else if (HotspotsGame || AroundTheWorldGame || ShootoutGame)
		{
			if (shotType == ShotType.Dunk && player != null)
			{
				StartCoroutine(TauntAfterDunkHelper(player));
			}
		}
		
		if (ball != null)
		{
			if (ArcadeGame || PracticeGame || TutorialGame)
			{
				// spill everywhere!
				GameCamera.i.Shake(0.15f);
			}
			else if (HotspotsGame || AroundTheWorldGame || ShootoutGame)
			{
				ShootoutBall sb = ball.shootoutBall;

				// every hotspot that the ball hit, (usually just one) cause some screenshake.
				float modifier = sb.HotspotsHit() * 0.1f;

				if (shotType != ShotType.Dunk)
				{
					if (sb.HotspotsHit() > 0)
					{
						GameCamera.i.Shake(0.1f);
					}
				}
				else if (shotType == ShotType.Dunk)
				{
					GameCamera.i.Shake(0.1f);
				}
			}
			
			// This shake is added on top of any dunk shake above, so a dunk in hotspots-style
			// modes shakes twice.
			if (shotType == ShotType.Dunk)
			{
				// a lot of screenshake for a dunk!
				GameCamera.i.Shake(1.5f);
			}
			
			// Coin drops only happen in practice or in singleplayer hotspots on a scoring shot,
			// never in multiplayer.
			if (PracticeGame || (gameType == GameType.Hotspots && points != 0))
			{
				// just an arbitrary chance for giving the coins to motivate the player to shoot from
				// random positions on the court and improve their skillzz
				if (player != null)
				{
					// A 1 in 4 chance of 10 coins when shooting from the negative-x half of the
					// court; this roll is independent of the ones below.
					if (player.transform.position.x < 0f && UnityEngine.Random.Range(0, 4) == 0)
					{
						for (int i = 0; i < 10; i++)
						{
							CourtManager.i.SpawnCoin();
						}
						
						CourtManager.i.giveCoinsCrumb.Play();
					}
				}
				
				// 2 point non-dunk: 1 in 10 chance of one coin; 3 pointer: 1 in 5 chance of five
				// coins; any dunk: always five coins.
				if (points == 2 && shotType != ShotType.Dunk && UnityEngine.Random.Range(0, 10) == 0)
				{
					CourtManager.i.SpawnCoin();
					CourtManager.i.giveCoinsCrumb.Play();
				}
				
				else if (points == 3 && UnityEngine.Random.Range(0, 5) == 0
					|| shotType == ShotType.Dunk)
				{
					for (int i = 0; i < 5; i++)
					{
						CourtManager.i.SpawnCoin();
					}
					
					CourtManager.i.giveCoinsCrumb.Play();
				}
			}
		}
		
		if (ball)
		{
			if (HotspotsGame || gameType == GameType.Tutorial ||
				gameType == GameType.Practice || AroundTheWorldGame || ShootoutGame)
			{
				// In rack-based modes each ball is used once; it dies 1.9 seconds after a score,
				// 1.6 after a miss and 1.2 after a block, and arcade keeps its ball in play.
				ball.Die(1.9f);
			}
		}
	}
	
	private IEnumerator TauntAfterSecondsHelper(Player player, float length)
	{
		// In multiplayer only the side that manages this player starts the taunt, so it does not
		// play twice across the network.
		if (MultiplayerGame && !player.ManageNetworkPlayer())
		{
			yield break;
		}
		
		yield return new WaitForSeconds(length);
		
		if (player.HoldingBall == null)
		{
			player.Taunt(-1, true); // specifying -1 len means default length. true = short taunt
		}
	}
	
	private IEnumerator TauntAfterDunkHelper(Player player)
	{
		if (MultiplayerGame && !player.ManageNetworkPlayer())
		{
			yield break;
		}
				
		yield return new WaitForSeconds(0.5f);
		
		// The taunt waits for the dunk animation, the dunk and the landing to finish; it is
		// skipped if the player has picked up another ball by then.
		while (player.playerAnimator.PlayingOneShotAnimation())
		{
			yield return null;
		}
		while (player.IsLanding() || player.IsDunking())
		{
			yield return null;
		}
		
		yield return new WaitForSeconds(0.4f);
		
		if (player.HoldingBall == null)
		{
			player.Taunt(-1, true); // specifying -1 len means default length. true = short taunt
		}
	}

	// a missed shot!
	private void missEvent(Player player, Ball ball, int points, ShotType shotType)
	{
		if (ball)
		{
			if (HotspotsGame || gameType == GameType.Tutorial ||
				gameType == GameType.Practice || AroundTheWorldGame || ShootoutGame)
			{
				ball.Die(1.6f);
			}
		}
	}
	
	// a blocked shot!
	private void blockEvent(Player player, Ball ball)
	{
		if (HotspotsGame || gameType == GameType.Tutorial ||
			gameType == GameType.Practice || AroundTheWorldGame || ShootoutGame)
		{
			// Unlike scoreEvent and missEvent there is no null check on ball here, so a block
			// event in these modes needs a real ball.
			ball.Die(1.2f);
		}
	}
	
	private void completedMissionEvent(Mission mission, bool finishedLevel)
	{
	}
	
	private void gameClockExpiredEvent()
	{
		if (ArcadeGame)
		{
			EndGame(EndGameType.GameClockExpired);
		}
	}

	[ContextMenu("End Game (Clock Expired)")]
	private void EndGameClockExpired()
	{
		EndGame(EndGameType.GameClockExpired);
	}
	
	private void AddPracticeBot()
	{
		// Toggles a practice teammate: the first call adds one at the free throw spot and links
		// both ways, the next call frees its ball and removes it.
		if (PlayerManager.i.MainPlayer.Teammate == null)
		{
			Player teammate = PlayerManager.i.AddBot(Court.current.Location("Free Throw Transform").position, 0).Player;
			teammate.name += " (Teammate)";
			teammate.Teammate = PlayerManager.i.MainPlayer;
			PlayerManager.i.MainPlayer.Teammate = teammate;
			teammate.gameObject.GetComponent<Bot>().StartThinking();
		}
		else
		{
			if (PlayerManager.i.MainPlayer.Teammate.HoldingBall != null)
			{
				PlayerManager.i.MainPlayer.Teammate.HoldingBall.Free();
			}
			// The whole bot goes, as with the enemy toggle below.
			Destroy (PlayerManager.i.MainPlayer.Teammate.gameObject);
			PlayerManager.i.MainPlayer.Teammate = null;
		}
	}
	
	private void AddPracticeBotEnemy()
	{
		// Toggles a single team 1 bot aimed at Players[0]: added when team 1 is empty, otherwise
		// the first team 1 player's object is destroyed.
		List<Player> teamList = PlayerManager.i.PlayersForTeamNum(1);
		if (teamList.Count == 0)
		{
			Bot enemy = PlayerManager.i.AddBot(Court.current.Location("Free Throw Transform").position, 1);
			enemy.name += " (Bot)";
			enemy.TargetPlayer = PlayerManager.i.Players[0];
			enemy.StartThinking();
		}
		else
		{
			Player player = teamList[0];
			Destroy(player.gameObject);
		}
	}
	
	void Update ()
	{
		// Escape is Android's back button; in multiplayer this path is skipped, and Pause() there
		// only shows a leave-match prompt.
		if (Input.GetKeyDown(KeyCode.Escape) && !MultiplayerGameManager.i.multiplayerGame)
		{
			Pause();
		}
		
		if (Input.GetKey(KeyCode.Y))
		{
			PlayerManager.i.MainPlayer.Taunt(-1, true);
		}
	}
	
	public void EndGame(EndGameType endType, Player winner = null)
	{
		// don't end the game twice
		if (!CourtManager.i.GameOn)
		{
			return;
		}
		
		StartCoroutine(EndGameHelper(endType, winner));
	}
	
	private IEnumerator EndGameHelper(EndGameType endType, Player winner = null)
	{
		// odd edge case where the game is ending in the middle of an alleyoop/dunk,
		// so this starts pausing again after we have already unpaused (or something)
		foreach (Player p in PlayerManager.i.Players)
		{
			while (p.IsDunking())
			{
				yield return null;
			}
		}
		foreach (Ball b in BallManager.i.Balls)
		{
			while (b.gameObject.activeSelf && b.IsShooting())
			{
				yield return null;
			}
		}
		
		Debug.Log("Game Over " + endType);
		
		// Adds this round's counts onto the stored totals; a missing key counts as 0, so the first
		// game stores just this round's numbers.
		PlayerPrefsx.SetInt("2pt Shots Made", PlayerPrefsx.GetInt("2pt Shots Made", 0) + PlayerManager.i.MainPlayer.ShotsMade);
		PlayerPrefsx.SetInt("2pt Shots Attempted", PlayerPrefsx.GetInt("2pt Shots Attempted", 0) + PlayerManager.i.MainPlayer.ShotsAttempted);
		PlayerPrefsx.SetInt("3pt Shots Made", PlayerPrefsx.GetInt("3pt Shots Made", 0) + PlayerManager.i.MainPlayer.ShotsMade3Pt);
		PlayerPrefsx.SetInt("3pt Shots Attempted", PlayerPrefsx.GetInt("3pt Shots Attempted", 0) + PlayerManager.i.MainPlayer.ShotsAttempted3Pt);
		PlayerPrefsx.SetInt("Blocks", PlayerPrefsx.GetInt("Blocks", 0) + PlayerManager.i.MainPlayer.Blocks);
		PlayerPrefsx.SetInt("Steals", PlayerPrefsx.GetInt("Steals", 0) + PlayerManager.i.MainPlayer.Steals);
		
		// Only ends a match that is still active, so a game that ends after the opponent has left
		// does not report a second end.
		if (MultiplayerManager.i.MatchActive)
		{
			MultiplayerManager.i.EndMatch(endType, winner);
		}

		if (endGameEvent != null)
		{
			endGameEvent(endType);
		}

		if (MultiplayerGame)
		{
			SessionMManager.i.LogAction("play_multiplayer");
		}
		else
		{
			SessionMManager.i.LogAction("Play_Game");
		}
		
		Dictionary<string, string> analyticsDict = new Dictionary<string, string>();
		analyticsDict["GameType"] = gameType.ToString();
		Analytics.TrackEvent("Game End", analyticsDict); 
		
		CourtManager.i.EndGame();
	
		if (HotspotsGame)
		{
			HotspotsGameManager.i.EndGame(endType);
		}
		if (ShootoutGame)
		{
			ShootoutGameManager.i.EndGame(endType);
		}
		
		foreach (Player p in PlayerManager.i.Players)
		{
			p.Stop();
		}
		
		// The 2 second delay leaves the last score effects and ball deaths playing before the
		// balls are despawned and the camera moves.
		yield return new WaitForSeconds(2f);
		
		BallManager.i.DespawnBalls();
		GameCamera.i.EndGame();
		UIManager.i.HideAll();
		
		// we cheer for wins! not including shootout mp and others where technically
		// there is no "winner"
		bool didWin = false;
		if (MultiplayerGame)
		{
		    didWin = MultiplayerManager.i.winType == WinType.Win;
		}
		else if (ArcadeGame)
		{
			didWin = CourtManager.i.OurScore() > CourtManager.i.OpponentScore();
		}
		else
		{								  
			// Every mode that reaches this branch, practice and challenge included, is compared
			// against this one leaderboard.
			string leaderboardName = "HOTSPOTS_SCORE";
			didWin = LocalHighScoreManager.i.ScoreIsHighScore(CourtManager.i.OurScore(), leaderboardName);
		}
	
		if (didWin)
		{
			PlayerManager.i.MainPlayer.playerAnimator.SetIdle(300);
			
			AudioManager.PlayClipAtPosition(PlayerManager.i.cheerClip, transform.position, 1f,
	                                        UnityEngine.Random.Range(0.9f, 1.0f));

			StartCoroutine(ClapHelper());
		}
		
		// take a little pause to emphasize the victory
		yield return new WaitForSeconds(1.5f);
		
		// for multiplayer, it will fade to black and hide the fader, then bring up the
		// vs screen -- the end game screen. for singplayer it will just do the normal
		// fade to reveal the end game screen.
		yield return UIManager.i.EndGame();
		
		MissionManager.i.Save();
		StatsManager.i.Save();
		SessionMManager.i.ShowAnyBanners();
		CoinUI.i.Show();
		
		PushRewardManager.i.CancelLocalNotifications();
		PushRewardManager.i.ScheduleLocalNotifications("GIVE_REWARD");
		
		// Multiplayer winners must dismiss the reward screen before the swipe to black; the 0.1
		// second wait lets the screen become Visible before the loop polls it.
		if (MultiplayerGame)
		{
			// winners get a reward screen before the vs screen
			if (MultiplayerManager.i.winType == WinType.Win)
			{
				RewardScreen.i.Show ();
				yield return new WaitForSeconds(0.1f);
				while (RewardScreen.i.Visible)
				{
					yield return null;
				}
			}
			
			yield return Swiper.i.SwipeToBlack();
			Fader.i.Show();
			
			Instantiate(vsScreenPrefab);
			VSScreen.i.ShowEndGame();
		}
		
		EndGameScreen.i.Show(endType);
	}
	
	private IEnumerator ClapHelper()
	{
		// after a couple seconds, clap 4 times
		yield return new WaitForSeconds(1.92f);
		
		for (int i = 0; i < 4; i++)
		{
			AudioManager.PlayClipAtPosition(PlayerManager.i.clapClips[UnityEngine.Random.Range(0, PlayerManager.i.clapClips.Length)], transform.position, 1f,
                            UnityEngine.Random.Range(0.9f, 1.0f));
			yield return new WaitForSeconds(0.4f);			
		}
	}
	
	// called by certain bookshelves when the player loses.
	// note: the rematch clears all balls -- so the balls are destroyed when the game
	// is restarted. barring that, we write over player ball objects later.
	public void Rematch()
	{
		NewGame(false); // not first game -- no musicmanager
	}
	
	// can we press or otherwise actually pause the game?
	public bool CanPause()
	{
		// Pausing never works in multiplayer or once the court is off, which also blocks pausing
		// during end-of-game.
		if (MultiplayerGame)
		{
			return false;
		}
		else if (!CourtManager.i.GameOn)
		{
			return false;
		}
		else if (!PauseButton.i.Visible)
		{
			return false; // button visibility is sketchy... not sure if this check is still needed
		}
		else if (MissionManager.i.CompletedMission && MissionsScreen.i.Visible)
		{
			return false;
		}
		
		return true;
	}

	public int coinsEarned;
	
	/// <summary>
	/// Pauses the game. This just calls a coroutine.
	/// Note: will not do anything while paused, so as to avoid unpausing the game while
	/// a different coroutine is still set to pause.
	/// </summary>
	public void Pause()
	{
		if (MultiplayerGame)
		{
			// create confirm box with options so on android, "back"/"home" button
			// doesn't cause problems
			EtceteraAndroid.showAlert("Leave Match", "Are you sure you want to leave this match?", "Leave", "Cancel");
		}
		else
		{
			// A second Pause() while paused only clears the flag; PauseHelper notices on its next
			// frame and does the unpause work, so no second coroutine is started.
			if (paused)
			{
				// unpause -- can do quicker toggling here if it's not a multiplayer game
				paused = false;
			}
			else if (!paused && CanPause())
			{
				// Started by string name so NewGame and QuitButtonPressed can stop it with
				// StopCoroutine("PauseHelper"); starting it by IEnumerator would make those stop
				// calls miss it.
				StartCoroutine("PauseHelper");
			}
		}
	}
	
	private IEnumerator PauseHelper()
	{
		// Captured before timeScale is dropped so the exact pre-pause scale is restored on resume,
		// not a hard-coded 1.
		float startTimeScale = Time.timeScale;
		
		// set paused so we can pretend that time is paused when interacting with things that
		// manipulate time scale (like courtbutton). if we set timescale directly, we could
		// actually end up unpausing in this coroutine which might cause other problems.
		paused = true;
		
		// this gets set back to ~1 immediately if we don't set it near 0.
		Time.timeScale = 0.001f;
		
		// this returns us a time scale of ~0 until we resume later in the coroutine.
		yield return null;
		
		PauseScreen.i.Show();
		
		// the game is paused, but we still allow items in the game to register certain
		// things -- for now, audio controls!
		UIManager.i.HideAll();
		
		// notify that we're pausing (this is important for gamehud)
		if (pauseEvent != null)
		{
			pauseEvent(true);
		}
		
		// Pause() clears the flag while this runs, so this loop is what ends the pause; NewGame
		// and QuitButtonPressed stop the coroutine by name instead, which skips the restore below,
		// so they set timeScale to 1 themselves.
		while (paused)
		{
			yield return null;
		}
		
		// to be safe, we want the timescale back to where it was before we paused
		Time.timeScale = startTimeScale;
		
		PauseScreen.i.Hide();
		
		if (pauseEvent != null)
		{
			pauseEvent(false); // notify that we're unpausing
		}
		
		UIManager.i.ShowControls();
	}
	
	// called by pausescreen buttons
	private void ResumeButtonPressed()
	{
		UIManager.i.PlaySound(UISound.MainButton);
		
		if (paused)
		{
			Pause();
		}
	}
	
	private void StatsButtonPressed()
	{
		UIManager.i.PlaySound(UISound.MainButton);
		StatsScreen.i.Show();
	}
	
	private void RetryButtonPressed()
	{
		UIManager.i.PlaySound(UISound.MainButton);
		
		// Arcade restarts by reloading the whole scene, unless the scene also holds the title (a
		// reload would go back to the title); other modes, and arcade there, send a Reset end event
		// so listeners tidy up, then restart in place without a fade.
		if (gameType == GameType.Arcade && titleManager == null)
		{
			Application.LoadLevel(Application.loadedLevelName);
		}
		else
		{
			if (endGameEvent != null)
			{
				endGameEvent(EndGameType.Reset);
			}
			
			// we may attempt to do a "reset" in a non-initialized game state which can cause
			// bugs. prevent this with fadeamount param
			NewGame(false, false);
		}
	}
	
	private void ReplayButtonPressed()
	{
		UIManager.i.PlaySound(UISound.MainButton);
		// From the pause screen the game unpauses first, or the replay's waits would run at the
		// paused time scale.
		if (paused)
		{
			paused = false;
			StopCoroutine("PauseHelper");
			Time.timeScale = 1f;
			PauseScreen.i.Hide();
		}
		StartCoroutine("ReplayHelper");
	}
	
	private IEnumerator ReplayHelper()
	{
		// log which game mode they're replaying (in other words, the mode they just had)
		Dictionary<string, string> analyticsDict = new Dictionary<string, string>();
		analyticsDict["GameType"] = gameType.ToString();
		Analytics.TrackEvent("Replay Game", analyticsDict); 
		
		// bad hack for multiplayer games losing time with unnecessary coroutine delays etc
		if (!MultiplayerGame)
		{
			yield return Swiper.i.SwipeToBlack();
			Fader.i.Show();
			EndGameScreen.i.Hide();

			// The interstitial is shown to players who have bought nothing and to jailbroken or
			// cracked devices; the wait runs until any ad or video closes.
			if (!PackManager.HasBoughtSomething() || DeviceManager.i.IsJailbroken() || DeviceManager.i.IsCracked())
			{
				AdManager.i.ShowInterstitial();
			}
		
			yield return new WaitForSeconds(0.7f);
			while (AdManager.i.ShowingInterstitial() || AdManager.i.ShowingVideo())
			{
				yield return null;
			}
		
			Fader.i.Hide();
			Swiper.i.SwipeFromBlack();
		}
		
		if (MultiplayerGame)
		{
			// hop into multiplayer manager to see if it's a one-sided rematch
			MultiplayerManager.i.Rematch();
		}
		else if (gameType == GameType.Arcade)
		{
			PlayerManager.i.RandomizeOpponent();
			if (titleManager == null)
			{
				Application.LoadLevel(Application.loadedLevelName); // reset the scene completely in arcade game loop
			}
			else
			{
				// the scene also holds the title: a reload would go back to it
				NewGame(false, true);
			}
		}
		else
		{
			NewGame(false, true);
		}
	}
	
	private IEnumerator ResetButtonAnimationHelper()
	{
		UIButton retryButton = PauseScreen.i.transform.Find("Buttons/Retry").GetComponent<UIButton>();
		Transform imageTransform = retryButton.transform.Find("Image");
		
		yield return null;
		
		retryButton.Show();
		
		Spinner newSpinner = imageTransform.gameObject.AddComponent<Spinner>();
		newSpinner.spinAxis = Vector3.forward;
		newSpinner.speed = 600f;
		FadeOut fadeOut = FadeOut.FadeOutTransform(imageTransform, 0.6f);
		BerpOut berp = BerpOut.BerpOutTransform(imageTransform, 1f, 2f);
		
		float timer = 0f;
		float length = 0.65f;
		// Stops early if the game pauses so the spinner pieces are cleaned up at once.
		while (timer < length && !paused)
		{
			// Dividing by timeScale turns scaled deltaTime back into real time, so the 0.65 second
			// animation runs the same length at a paused scale of 0.001.
			timer += Time.deltaTime / Time.timeScale;
			yield return null;
		}
		
		Destroy(newSpinner);
		Destroy(fadeOut);
		Destroy(berp);
		
		yield return null;
		
		// hack.. broken spinner animation breaks fading
		imageTransform.renderer.enabled = true;
		imageTransform.renderer.material.color = Color.white;
		imageTransform.localRotation = Quaternion.Euler(0f, 180f, 180f);
		imageTransform.localScale = Vector3.one * 0.15f;
		
		// we call retrybutton.Show() here, but since we're paused, it will still
		// be hidden until we unpause, which is what we want.
		retryButton.Show();
	}
	
	// called by pausescreen button. there is currently a quit button on gameover but
	// it doesn't get attached to this.. yet.
	private void QuitButtonPressed()
	{
		UIManager.i.PlaySound(UISound.MainButton);
		
		if (TutorialGame)
		{
			// prevent them from entering the tutorial again...
			PlayerPrefs.SetInt("FinishedTutorial", 1);
		}
		
		Dictionary<string, string> analyticsDict = new Dictionary<string, string>();
		analyticsDict["GameType"] = gameType.ToString();
		Analytics.TrackEvent("Game Quit", analyticsDict);
		
		// handle any game state transition
		paused = false;
		StopCoroutine("PauseHelper");
		Time.timeScale = 1f;
		PauseScreen.i.Hide();
		MultiplayerManager.i.connected = false;
		SessionMManager.i.ShowAnyBanners();
		
		EndGameScreen.i.Hide();
		Scoreboard.i.Hide();
		BallManager.i.DespawnBalls();
		
		if (MultiplayerGame)
		{
			Debug.Log("quit pressed");
			MultiplayerManager.i.LeaveMatch();			
		}		
		
		StartCoroutine(QuitHelper());
	}
	
	public void Quit()
	{
		StartCoroutine(QuitHelper());
	}
	
	/// <summary>
	/// Quit() is also reached from the match timeout and the leave alert, so this sends the Quit
	/// end event and saves stats without the pause cleanup in QuitButtonPressed.
	/// </summary>
	private IEnumerator QuitHelper()
	{
		// notify that we are ending the game with Quit type
		if (endGameEvent != null)
		{
			endGameEvent(EndGameType.Quit);
		}
		
		// save stats before we leave
		StatsManager.i.Save();
		
		// With a title manager the title screen is brought back in this scene; without one the
		// Hangar scene is loaded.
		if (titleManager)
		{
			yield return Swiper.i.SwipeToBlack();
			Fader.i.Show();
			
			titleManager.SetActive(true);
			
			// hack..
			titleManager.GetComponent<TitleManager>().Launch(TutorialGame);
			gameObject.SetActive(false);
		}
		else
		{
			// only for samplescene.. quit isn't used anywhere dynamically yet
			yield return Swiper.i.SwipeToBlack();
			Fader.i.Show();
			
			Application.LoadLevel("Hangar");
		}
	}

	#region Rewards
	
	/// <summary>
	/// returns the coins the player could earn from the end game so we can show them
	/// or cache them until they hit "Claim Reward".
	/// </summary>
	/// <param name='score'>
	/// Score.
	/// </param>
	public int CoinsForScore(int score)
	{
		int baseCoins = 0;
		
		if (ArcadeGame)
		{
			// Uses the multiplayer winType even in singleplayer arcade, so the result depends on
			// whatever value MultiplayerManager holds.
			bool didWin = MultiplayerManager.i.winType == WinType.Win;
			
			if (difficulty == GameDifficulty.Easy)
			{
				baseCoins = 100;
			}
			else if (difficulty == GameDifficulty.Medium)
			{
				baseCoins = 200;
			}
			else if (difficulty == GameDifficulty.Hard)
			{
				baseCoins = 300;
			}
			
			if (!didWin)
			{
				// Integer division rounds toward zero: a 300 coin loss pays 150.
				baseCoins = baseCoins / 2;
			}
		}
		else
		{
			// Other modes pay half the score, cut toward zero: a score of 45 gives 22 coins.
			baseCoins = (int)(score * 0.5f);
		}
		
		// Double coins applies only to the base amount; coinsEarned from the court is added after
		// and is not doubled.
		if (CurrencyManager.i.DoubleCoins)
		{
			baseCoins *= 2;
		}
		
		return baseCoins + coinsEarned;
	}
	
	/// <summary>
	/// allows us to gradually reveal earned coins to the player through the rewards
	/// stat screen, and add them up here, gradually. since the CurrencyManager controls
	/// the player's coins on disk, we use this
	/// </summary>
	/// <param name='amount'>
	/// Amount.
	/// </param>
	public void GiveCoins(int amount)
	{
		// Practice pays coins straight away, while other modes hold them in coinsEarned until the
		// end-of-game reward adds them in.
		if (gameType == GameType.Practice)
		{
			CurrencyManager.i.Give(amount);
		}
		else
		{
			coinsEarned += amount;	
		}
		
		// In practice coinsEarned is never increased here, so this check depends on coinsEarned
		// being set elsewhere.
		if (gameType == GameType.Practice && coinsEarned >= 50)
		{
			SessionMManager.i.LogAction("50Coins_Practice");
		}
	}
	
	/// <summary>
	/// returns the amount of leveling the player will get after each game for leveling.
	/// caps out at base character level.
	/// </summary>
	/// <param name='score'>
	/// Score.
	/// </param>
	public float LevelForScore(int score)
	{
		float baseLevel = 0.2f;
		
		float curPlayerLevel = LevelingScreen.i.CurrentLevel;
		
		if (HotspotsGame)
		{
			// drastic decrease
			baseLevel = score * 0.5f * 0.0025f;
		}
		
		// Player level is mapped onto 0..1 over 20 levels and capped there, so every level from 20
		// up reads the same point of the curve.
		return CharacterManager.i.levelingDifficultyCurve.Evaluate(Mathf.Clamp01(curPlayerLevel / 20f)) * baseLevel;
	}
	
	// returns an amount to add to dunk power after a game
	public float DunkPowerForScore(Player p, int score)
	{
		if (gameType == GameType.Tutorial)
		{
			return 0.25f;
		}
		if (gameType == GameType.Hotspots)
		{
			// Hotspots uses a threshold of more than 10 points for the larger base, other modes 3
			// or more; both are then scaled by the dunk ability curve.
			float baseAmount = score <= 10 ? 0.15f : 0.3f;
			// a boost between 0 -> 3x as your dunk gets better
			float power = baseAmount * CharacterManager.i.dunkPowerIncreaseCurve.Evaluate(p.dunkAbility);
			return power;
		}
		else
		{
			float baseAmount = score < 3 ? 0.15f : 0.3f;
			
			// depending on the dunk ability of the current character, apply a multiplier
			float power = baseAmount * CharacterManager.i.dunkPowerIncreaseCurve.Evaluate(p.dunkAbility);
			
			return power;
		}
	}
	#endregion
	
	
	public void AlertButtonClicked(string buttonName)
	{
		if (buttonName == "Leave")
		{
			MultiplayerManager.i.LeaveMatch();
			Quit();
		}
	}
	
	/// <summary>
	/// Handles the Android alert; only the Leave button acts, and Cancel simply closes the alert.
	/// </summary>
	private void alertButtonClickedEvent(string buttonName)
	{
		if (buttonName == "Leave")
		{
			MultiplayerManager.i.LeaveMatch();
			Quit();
		}
	}
	
	#region Game specific state helper functions
	
	public bool ModeUsesScore()
	{
		return HotspotsGame || ArcadeGame || AroundTheWorldGame || ShootoutGame;
	}
	
	public bool ModeUsesDunkBar()
	{
		return true;
	}
	
	public bool ModeUsesSteal()
	{
		return ArcadeGame;
	}
	
	public bool ModeUsesTauntOnly()
	{
		return HotspotsGame || AroundTheWorldGame || ShootoutGame || PracticeGame;
	}
	
	public bool ModeUsesClock()
	{
		return gameType == GameType.Arcade || HotspotsGame || AroundTheWorldGame || ShootoutGame;
	}
	
	public bool ModeUsesShotClock()
	{
		// Goes through the singleton rather than this instance's field; the two agree as long as
		// this object is the singleton.
		return GameManager.i.GameType == GameType.Arcade;
	}
	
	#endregion
	
	#region Multiplayer
	
	// gets called by multiplayer manager to give us our game type based off the other
	// player's choice.
	public void MultiplayerGameStart(GameType gt)
	{
		Debug.Log("GM Multiplayer game start");
		// The game type comes from the match instead of PlayerPrefs, so Launch is bypassed and the
		// music is not restarted.
		gameType = gt;
		NewGame(false, true); // not first game (for now, always fade)
	}
	
	#endregion
	
	// for singleplayer games, we just try to pause when they go to another app.
	private void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			// Only pauses when leaving the app in singleplayer non-tutorial games that are not
			// already paused; returning does not unpause.
			if (!paused && !TutorialGame && !MultiplayerGame)
			{
				Pause();
			}
		}
	}
}
