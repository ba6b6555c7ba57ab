using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// <summary>
/// The single-player games played from the start as a player plays them: host/'s scenes, the on-screen controller and
/// joystick through tap/hold/down/move/up, keys through key, and the result read from look's output and the game state.
/// </summary>
public class GameJobsTests : EngineTestBase
{
	readonly ITestOutputHelper m_Out;
	readonly StringWriter m_Log = new StringWriter();
	public GameJobsTests(ITestOutputHelper o) { m_Out = o; }

	#region Playing
	void Play(params string[] lines) { foreach (string l in lines) Commands.Run(l, m_Log); }
	static string F(float v) { return v.ToString("F1", CultureInfo.InvariantCulture); }
	static string Look() { StringWriter w = new StringWriter(); Commands.Look(w); return w.ToString(); }
	static bool Sees(string what) { return Look().Contains(what); }
	static bool Text(string path, string text) { return Commands.VisibleTexts().Any(t => t.Key == path && t.Value == text); }

	/// <summary>Plays on in tenths of a second until the condition holds (true) or the time is up (false).</summary>
	static bool Until(Func<bool> cond, float seconds)
	{
		for (float t = 0f; t < seconds; t += 0.1f) { if (cond()) return true; Engine.Run(0.1f); }
		return cond();
	}

	/// <summary>A fresh start with the tutorial done: the intro, then the title's main menu.</summary>
	static void Boot()
	{
		PlayerPrefsx.SetInt("FinishedTutorial", 1);
		Scenes.Start();
		// the same dice every run
		UnityEngine.Random.seed = 7;
		Assert.True(Until(() => Sees("screen 3D Menus/Main"), 30f), "main menu");
		Engine.Run(1f);
	}

	/// <summary>Main menu → Single Player → the arcade menu's button → the mode screen's Play.</summary>
	void StartGame(string arcadeButton, string play)
	{
		Play("tap 3D Menus/Main/Single Player", "wait 1", "tap Menus/Arcade/" + arcadeButton, "wait 1", "tap " + play);
	}

	static Player Main { get { return PlayerManager.i.MainPlayer; } }

	/// <summary>Pushes the joystick from its stick towards a court point for a while and lets go.</summary>
	void Steer(Vector3 target, float seconds)
	{
		Vector3 s = Commands.ScreenPoint("HUD/Controller/Joystick/Stick").Value;
		Vector3 d = target - Main.transform.position;
		Vector2 dir = new Vector2(d.x, d.z).normalized * 60f;
		Play("down " + F(s.x) + " " + F(s.y), "move " + F(s.x + dir.x) + " " + F(s.y + dir.y), "wait " + F(seconds), "up");
	}

	/// <summary>Where to steer for a target so that the run passes beside the cones on the way, not into them.</summary>
	static Vector3 AroundCones(Vector3 target)
	{
		Vector3 pos = Main.transform.position, dir = target - pos;
		dir.y = 0f;
		float dist = dir.magnitude;
		if (dist < 0.01f) return target;
		dir /= dist;
		foreach (Cone c in UnityEngine.Object.FindObjectsOfType(typeof(Cone)).Cast<Cone>())
		{
			Vector3 rel = c.transform.position - pos;
			rel.y = 0f;
			float along = Vector3.Dot(rel, dir);
			Vector3 side = rel - dir * along;
			if (along > 0f && along < Mathf.Min(dist, 8f) && side.magnitude < 4f)
				return pos + dir * along - (side.magnitude > 0.01f ? side.normalized : new Vector3(-dir.z, 0f, dir.x)) * 5f;
		}
		return target;
	}

	/// <summary>Runs to a point with the joystick until near it.</summary>
	void RunTo(Vector3 target, float near, float seconds)
	{
		for (float t = 0f; t < seconds && Flat(Main.transform.position - target) > near; t += 0.3f) Steer(target, 0.25f);
	}
	static float Flat(Vector3 v) { v.y = 0f; return v.magnitude; }

	/// <summary>A jump shot: the shoot button held for the perfect time and let go.</summary>
	void JumpShot() { Play("hold HUD/Controller/Right Button " + F(AnimationManager.i.perfectShotTime)); }

	/// <summary>Presses shoot to dunk, then stops the dunk bar (a tap off the controller) as it crosses the middle.</summary>
	void Dunk()
	{
		Play("tap HUD/Controller/Right Button");
		FloatingDunkBar bar = FloatingDunkBar.i;
		// the bar sweeps fast: tap as it comes within a unit of the middle, heading for it
		float last = float.MaxValue;
		for (int i = 0; i < 150; i++)
		{
			float d = Mathf.Abs(bar.barTransform.position.x - bar.targetBarTransform.position.x);
			if (d < 1f && d < last) break;
			last = d;
			Engine.Step();
		}
		Play("down 900 500", "up");
	}

	/// <summary>The end of a game shows the leveling screen; its Continue button comes up when the bar has filled.</summary>
	void ContinueLeveling()
	{
		Assert.True(Until(() => Sees("Leveling/Level") && LevelingScreen.i.continueButton.Visible, 20f), "leveling screen");
		Play("wait 0.5", "tap Leveling/Continue");
	}

	/// <summary>CourtManager's events for one test.</summary>
	sealed class Events : IDisposable
	{
		public readonly List<string> all = new List<string>();
		readonly Action<Player, Ball, int, ShotType> onScore, onMiss;
		readonly Action<Player, Ball, ShotType> onShoot;
		readonly Action<Player, Ball> onBlock;
		public Events()
		{
			CourtManager.scoreEvent += onScore = (p, b, pts, t) => all.Add("score " + Who(p) + " " + pts + " " + t);
			CourtManager.missEvent += onMiss = (p, b, pts, t) => all.Add("miss " + Who(p) + " " + t);
			CourtManager.shootEvent += onShoot = (p, b, t) => all.Add("shoot " + Who(p) + " " + t);
			CourtManager.blockEvent += onBlock = (p, b) => all.Add("block " + Who(p));
		}
		static string Who(Player p) { return p == PlayerManager.i.MainPlayer ? "main" : p == null ? "none" : "team" + p.TeamNum; }
		public bool Has(string s) { return all.Any(e => e.StartsWith(s)); }
		public void Dispose()
		{
			CourtManager.scoreEvent -= onScore;
			CourtManager.missEvent -= onMiss;
			CourtManager.shootEvent -= onShoot;
			CourtManager.blockEvent -= onBlock;
		}
	}

	#endregion

	static string Dialog() { return Tutorial.i != null && Tutorial.i.Visible ? Tutorial.i.bodyText.Text : ""; }

	/// <summary>Waits for the tutorial dialog to say something and presses its Continue.</summary>
	void Continue(string says, float seconds)
	{
		Assert.True(Until(() => Dialog().Contains(says), seconds), "dialog \"" + says + "\", has \"" + Dialog() + "\"");
		Play("wait 0.5", "tap Tutorial/Dialog/Continue");
	}

	[Fact]
	public void TheTutorialOnTheFirstStartWaitsOnEachStepAndEndsWithShoesAndTheTitle()
	{
		Scenes.Start();
		UnityEngine.Random.seed = 7;
		Assert.True(Until(() => GameManager.i != null && GameManager.i.TutorialGame, 20f), "the tutorial scene");
		Continue("analog stick", 20f);
		Vector3 start = Main.transform.position;
		Steer(start + new Vector3(0f, 0f, 10f), 0.5f);
		Assert.True(Main.transform.position.z > start.z + 2f, "the joystick moves the player");

		BallRack rack = BallRacks.i.tutorialRack;
		Continue("Grab a basketball", 15f);
		Play("wait 3");
		Assert.Equal("", Dialog());	// the rack step waits for a ball in hand
		Until(() => { if (Main.HoldingBall == null) Steer(rack.transform.position, 0.2f); return Main.HoldingBall != null; }, 15f);
		Assert.NotNull(Main.HoldingBall);

		Continue("Shoot by holding", 3f);
		int shots = 0;
		Until(() =>
		{
			if (Dialog().Contains("Shoot by holding")) Play("tap Tutorial/Dialog/Continue");
			else if (Main.HoldingBall != null) { JumpShot(); shots++; Play("wait 2"); }
			else Steer(rack.transform.position, 0.2f);
			return Dialog().Contains("dunk bar is full");
		}, 90f);
		Assert.True(shots >= 2, "shots " + shots);
		Assert.True(Main.DunkPower >= 1f);

		Continue("dunk bar is full", 1f);
		Until(() =>
		{
			if (Dialog().Contains("Try again")) Play("tap Tutorial/Dialog/Continue");
			else if (Main.HoldingBall == null) Steer(rack.transform.position, 0.2f);
			else if (Main.CanDunk(false)) Dunk();
			else Steer(Main.TargetBasket.transform.position, 0.2f);
			return Dialog().Contains("Incredible");
		}, 60f);
		Continue("Incredible", 1f);

		// the scratch card: rub one, then Continue
		Assert.True(Until(() => RewardScreen.i.Visible, 3f), "reward screen");
		Vector3 c = Commands.ScreenPoint("Reward Screen/Card 1").Value;
		Play("wait 0.5", "down " + F(c.x) + " " + F(c.y));
		for (int i = 0; i < 30; i++) Play("move " + F(c.x + 15f * Mathf.Sin(i)) + " " + F(c.y + 15f * Mathf.Cos(i * 1.3f)));
		Play("up");
		Assert.True(Until(() => RewardScreen.i.continueButton.Visible, 5f), "scratched");
		Play("wait 0.5", "tap Reward Screen/Continue");
		Continue("Nice shoes", 5f);

		Assert.True(Until(() => Sees("screen 3D Menus/Main"), 30f), "the title");
		Assert.Equal(1, PlayerPrefs.GetInt("FinishedTutorial", 0));
		string shoes = PlayerPrefsx.GetString("UnlockedShoes", "");
		Assert.True(new[] { "2000", "2001", "2002" }.Any(shoes.Contains), shoes);
	}

	/// <summary>Where the main player runs to shoot: 14 units out from the basket, on the side away from the opponents.</summary>
	static Vector3 OpenSpot()
	{
		Vector3 basket = Main.TargetBasket.transform.position;
		float away = Mathf.Sign(-basket.x);
		float side = PlayerManager.i.Players.Where(p => p.TeamNum != Main.TeamNum).Average(p => p.transform.position.z) > 0f ? -1f : 1f;
		return new Vector3(basket.x + away * 14f, 0f, side * 12f);
	}

	static bool OpponentNear(float d) { return PlayerManager.i.Players.Any(p => p.TeamNum != Main.TeamNum && Flat(p.transform.position - Main.transform.position) < d); }

	[Fact]
	public void TeamMatchPlaysFromTheVSIntroToTheEndScreenWithTheControllerAndThePlayersActions()
	{
		Boot();
		// a shorter match than the scene's 150 s keeps the test short
		TitleManager.i.gameManager.GetComponent<GameManager>().arcadeGameLength = 70f;
		int coins = CurrencyManager.i.Amount;
		using (Events ev = new Events())
		{
			StartGame("Team Match", "Menus/Team Match/Play");
			Assert.True(Until(() => Sees("screen VS Screen"), 3f), "VS intro " + m_Log + Look());
			Assert.True(Until(() => PlayerManager.i.Players.Any(p => p.State == PlayerAnimator.State.JumpBalling), 30f), "jump ball");
			Assert.True(Until(() => CourtManager.i.GameOn && PlayerManager.i.Players.Any(p => p.HoldingBall != null), 5f), "someone has the ball after the jump ball");
			Assert.Equal(4, PlayerManager.i.Players.Count);
			Vector3 start = Main.transform.position;
			Steer(start + new Vector3(10f, 0f, 0f), 0.5f);
			Assert.True(Main.transform.position.x > start.x + 2f, "joystick moves the player");
			Play("key Y");
			Assert.True(Until(() => Main.animator.GetCurrentAnimatorStateInfo(2).nameHash == Animator.StringToHash("Score Taunts.1"), 1f), "Y taunts");

			bool passed = false, dunked = false;
			while (CourtManager.i.GameOn)
			{
				Player holder = PlayerManager.i.Players.FirstOrDefault(p => p.HoldingBall != null);
				Player shooter = PlayerManager.i.Players.FirstOrDefault(p => p.TeamNum != Main.TeamNum && p.IsShooting());
				if (holder == Main)
				{
					// Filling the dunk meter takes about seven made shots; after the first one the test fills the rest.
					if (ev.Has("score main") && !dunked) Main.IncreaseDunkPower(1f);
					if (Main.DunkPower >= 1f) { if (Main.CanDunk(false)) { Dunk(); dunked = ev.Has("shoot main Dunk"); } else Steer(Main.TargetBasket.transform.position, 0.3f); }
					else if (!passed) { Play("tap HUD/Controller/Left Button"); passed = Until(() => Main.HoldingBall == null, 1f); }
					else if (!OpponentNear(6f) && Flat(Main.TargetBasket.transform.position - Main.transform.position) < 30f) JumpShot();
					else Steer(OpenSpot(), 0.3f);
				}
				else if (shooter != null && Flat(shooter.transform.position - Main.transform.position) < 6f) Play("tap HUD/Controller/Right Button");
				else if (holder != null && holder.TeamNum == Main.TeamNum) Play("tap HUD/Controller/Left Button");
				else if (holder != null)
				{
					RunTo(holder.transform.position, 3.5f, 0.6f);
					if (Flat(holder.transform.position - Main.transform.position) < 5f) Play("tap HUD/Controller/Left Button");
				}
				Play("wait 0.1");
			}
			m_Out.WriteLine(string.Join(",", ev.all) + " steals=" + Main.Steals + " blocks=" + Main.Blocks + " passed=" + passed + " dunked=" + dunked);
			Assert.True(ev.Has("score main 2 Normal") || ev.Has("score main 3 Normal"), "a well-timed jump shot scores 2 or 3");
			Assert.True(ev.Has("score main 2 Dunk"), "a dunk stopped in the middle of the dunk bar scores");
			Assert.True(passed, "pass");
			Assert.True(ev.Has("shoot team1"), "the bots play");
			Assert.True(Main.Steals > 0, "steal");

			int us = CourtManager.i.LeftScore, them = CourtManager.i.RightScore;
			ContinueLeveling();
			Assert.True(Until(() => Sees("screen End Game/Arcade"), 5f), "end-game screen " + m_Log + Look());
			string look = Look();
			Assert.Contains("End Game/Arcade/Score/Left Score = \"" + us + "\"", look);
			Assert.Contains("End Game/Arcade/Score/Right Score = \"" + them + "\"", look);
			int earned = GameManager.i.CoinsForScore(us);
			Assert.Contains("End Game/Arcade/Coins Earned/Item = \"" + earned + "\"", look);
			Assert.Equal(coins + earned, CurrencyManager.i.Amount);
			Assert.Equal(us > them ? 1 : 0, PlayerPrefs.GetInt("WIN_TEAM_MATCH", 0));
		}
	}

	[Fact]
	public void HotspotsFromItsFirstTimeDialogThroughRoundsToTheScoreboard()
	{
		Boot();
		StartGame("Hotspots", "Menus/Hotspots/Play");
		Continue("In Hotspots", 10f);
		Continue("Score each", 2f);
		Continue("Avoid cones", 2f);
		Continue("Dunks are worth", 2f);
		Assert.True(Until(() => Sees("Countdown/Countdown Text"), 5f), "countdown");
		Assert.True(Until(() => CourtManager.i.GameOn, 10f), "the game starts after the countdown");
		Assert.Equal(1, PlayerPrefs.GetInt("FinishedHotspotsTutorial", 0));
		BallRack rack = BallRacks.i.hotspotRack;
		int coins = CurrencyManager.i.Amount, rounds = 0, cones = 0;
		using (Events ev = new Events())
		{
			Until(() =>
			{
				rounds = Math.Max(rounds, HotspotsGameManager.i.RoundNumber);
				cones = Math.Max(cones, UnityEngine.Object.FindObjectsOfType(typeof(Cone)).Length);
				Hotspot spot = UnityEngine.Object.FindObjectsOfType(typeof(Hotspot)).Cast<Hotspot>().OrderBy(h => Flat(h.transform.position - Main.transform.position)).FirstOrDefault();
				if (Main.HoldingBall == null) Steer(AroundCones(rack.transform.position), 0.15f);
				// after three rounds the player throws the rest away from wherever he is, and the balls run out
				else if (rounds < 3 && spot != null && Flat(spot.transform.position - Main.transform.position) > 2f) Steer(AroundCones(spot.transform.position), Mathf.Min(0.15f, Flat(spot.transform.position - Main.transform.position) / 40f));
				else { JumpShot(); Play("wait 1"); }
				return !CourtManager.i.GameOn;
			}, 150f);
			m_Out.WriteLine(string.Join(",", ev.all) + " rounds=" + rounds + " cones=" + cones);
			Assert.True(ev.Has("score main 10"), "a shot from a hotspot scores its points");
			Assert.True(rounds >= 3, "each cleared round brings the next");
			Assert.True(cones > 0, "cones fall on the court");
		}
		Assert.Equal(0, rack.VisibleBalls);	// the game ended when the balls ran out
		int score = CourtManager.i.OurScore();
		ContinueLeveling();
		Assert.True(Until(() => Sees("screen End Game/Hotspots"), 5f), "end-game screen " + Look());
		string look = Look();
		Assert.Contains("screen Scoreboard", look);
		Assert.Contains("End Game/Hotspots/Score/Score Text = \"" + score + "\"", look);
		Assert.Contains("Scoreboard/High Score/Score = \"" + score + "\"", look);
		List<GPGScore> board = null;
		Action<List<GPGScore>> loaded = scores => board = scores;
		GPGManager.loadScoresSucceededEvent += loaded;
		PlayGameServices.loadScoresForLeaderboard("hotspots_score", GPGLeaderboardTimeScope.AllTime, false, false);
		Play("wait 0.1");
		GPGManager.loadScoresSucceededEvent -= loaded;
		Assert.Contains(board, s => s.value == score);	// reported to the leaderboard
		Assert.Equal(coins + GameManager.i.CoinsForScore(score), CurrencyManager.i.Amount);
		Assert.True(score < 250);
		Assert.Equal(0, PlayerPrefs.GetInt("250_IN_HOTSPOTS", 0) + PlayerPrefs.GetInt("500_IN_HOTSPOTS", 0));
	}

	[Fact]
	public void PracticeFillsTheRacksPaysCourtCoinsAtOnceAndTakesBots()
	{
		Boot();
		Play("tap 3D Menus/Main/Single Player", "wait 1", "tap Menus/Arcade/Practice");
		List<BallRack> racks = BallRacks.i.practiceRacks;
		Assert.True(Until(() => GameManager.i.PracticeGame && racks.All(r => r.VisibleBalls > 0), 15f), "the practice racks fill after the pan");
		int coins = CurrencyManager.i.Amount, picked = 0;
		Until(() =>
		{
			Coin coin = UnityEngine.Object.FindObjectsOfType(typeof(Coin)).Cast<Coin>().OrderBy(c => Flat(c.transform.position - Main.transform.position)).FirstOrDefault();
			if (coin != null) { picked = coins; Steer(coin.transform.position, 0.15f); }
			else if (Main.HoldingBall == null) Steer(racks.Where(r => r.VisibleBalls > 0).OrderBy(r => Flat(r.transform.position - Main.transform.position)).First().transform.position, 0.2f);
			// A made dunk always drops coins, a jump shot only by chance: after a shot the test fills the dunk meter.
			else if (Main.DunkPower >= 1f && Main.CanDunk(false)) { Dunk(); Play("wait 2"); }
			else if (Main.DunkPower >= 1f || Flat(Main.TargetBasket.transform.position - Main.transform.position) > 16f) Steer(Main.TargetBasket.transform.position, 0.2f);
			else { JumpShot(); Play("wait 2"); Main.IncreaseDunkPower(1f); }
			return CurrencyManager.i.Amount > coins;
		}, 60f);
		Assert.True(CurrencyManager.i.Amount > coins, "a court coin picked up is paid at once");

		int players = PlayerManager.i.Players.Count;
		Play("tap BallRacks/Practice Rack 1/Add Teammate", "wait 1");
		Assert.NotNull(Main.Teammate);
		GameObject mate = Main.Teammate.gameObject;
		Play("tap BallRacks/Practice Rack 2/Add Opponent", "wait 1");
		Assert.Single(PlayerManager.i.PlayersForTeamNum(1));
		// the same button again takes the teammate off the court, bot and all
		Play("tap BallRacks/Practice Rack 1/Add Teammate", "wait 1");
		Assert.Null(Main.Teammate);
		Assert.True(mate == null, "the teammate's object is gone");
	}

	[Fact]
	public void PauseResumeRetryReplayStatsAndQuitInATeamMatchAndInHotspots()
	{
		PlayerPrefsx.SetInt("FinishedHotspotsTutorial", 1);
		Boot();
		StartGame("Team Match", "Menus/Team Match/Play");
		Assert.True(Until(() => CourtManager.i.GameOn, 40f), "team match on");
		Play("key Escape", "wait 0.5");
		Assert.True(GameManager.i.Paused && Sees("screen Pause"), "Escape pauses " + Look());
		float clock = CourtManager.i.GameClock;
		Play("wait 2");
		Assert.Equal(clock, CourtManager.i.GameClock, 1);
		Play("tap Pause/Buttons/Resume", "wait 0.5");
		Assert.False(GameManager.i.Paused);
		Assert.False(Sees("screen Pause"));
		Play("tap HUD/Header/Pause Button", "wait 0.5");
		Assert.True(GameManager.i.Paused, "the pause button pauses");
		Play("tap Pause/Buttons/Retry");
		Assert.True(Until(() => Sees("screen VS Screen"), 20f), "retry starts the match again " + Look());
		Assert.True(Until(() => CourtManager.i.GameOn, 40f), "the match is on again");
		Assert.False(GameManager.i.Paused);
		Play("key Escape", "wait 0.5", "tap Pause/Buttons/Replay");
		Assert.True(Until(() => Sees("screen VS Screen"), 20f), "replay starts a match against another team " + Look());
		Assert.True(Until(() => CourtManager.i.GameOn, 40f), "the replayed match is on");
		Play("key Escape", "wait 0.5", "tap Pause/Buttons/Quit");
		Assert.True(Until(() => Sees("screen 3D Menus/Main"), 30f), "quit goes back to the title " + Look());

		// Hotspots (its first-time dialog already seen)
		Play("wait 1");
		StartGame("Hotspots", "Menus/Hotspots/Play");
		Assert.True(Until(() => CourtManager.i.GameOn, 30f), "hotspots on");
		Play("wait 1", "tap HUD/Header/Pause Button", "wait 0.5");
		Assert.True(GameManager.i.Paused && Sees("screen Pause"), "the pause button pauses hotspots " + m_Log + Look());
		Play("tap Pause/Buttons/Stats", "wait 0.5");
		Assert.True(Sees("screen Menus/Stats"), "stats from the pause screen " + Look());
		Play("tap Menus/Stats/Done", "wait 0.5");
		Assert.False(Sees("screen Menus/Stats"));
		Play("tap Pause/Buttons/Resume", "wait 0.5");
		Assert.False(GameManager.i.Paused);
		Play("key Escape", "wait 0.5", "tap Pause/Buttons/Retry", "wait 1");
		Assert.False(GameManager.i.Paused);
		Assert.True(Until(() => CourtManager.i.GameOn && HotspotsGameManager.i.RoundNumber == 1, 20f), "retry starts hotspots again");
		Play("key Escape", "wait 0.5", "tap Pause/Buttons/Replay");
		Play("wait 1");
		Assert.True(Until(() => !GameManager.i.Paused && CourtManager.i.GameOn && HotspotsGameManager.i.RoundNumber == 1, 20f), "replay starts hotspots again");
		Assert.True(Until(() => GameManager.i.CanPause(), 20f), "can pause again");
		Play("wait 1", "key Escape", "wait 0.5");
		Assert.True(GameManager.i.Paused, "Escape pauses hotspots " + Look());
		Play("tap Pause/Buttons/Quit");
		Assert.True(Until(() => Sees("screen 3D Menus/Main"), 30f), "quit goes back to the title " + m_Log + Look());
	}

	/// <summary>The missions job: a Hotspots game on a level's last mission completes it in play, shows "CHALLENGE COMPLETE",
	/// then the level-completed screen, whose Done returns to the title at the missions view.</summary>
	[Fact]
	public void AHotspotsGameOnALevelsLastMissionShowsChallengeCompleteThenTheLevelCompletedScreenWhoseDoneGoesToTheMissionsView()
	{
		// Level 2's last mission (index 5 of host/Data.cs's list): the dunk meter filled three times in a game.
		PlayerPrefsx.SetInt("FinishedTutorial", 1);
		PlayerPrefsx.SetInt("FinishedHotspotsTutorial", 1);
		PlayerPrefsx.SetInt("CurrentMission", 5);
		Scenes.Start();
		// dice on which the joystick's straight runs to the rack pass clear of the cones
		UnityEngine.Random.seed = 10;
		Assert.True(Until(() => Sees("screen 3D Menus/Main"), 30f), "main menu");
		Mission mission = MissionManager.i.CurrentMission;
		Assert.Equal(2, MissionManager.i.CurrentLevel);
		Assert.Equal(3, MissionManager.i.CurrentSublevel);
		Assert.Equal(ChallengeEvent.FullDunkPower, mission.targetEvent);

		Play("wait 1", "tap 3D Menus/Main/Single Player", "wait 1", "tap Menus/Arcade/Hotspots", "wait 1", "tap Menus/Hotspots/Play");
		Assert.True(Until(() => CourtManager.i.GameOn, 30f), "hotspots on " + Look());
		BallRack rack = BallRacks.i.hotspotRack;
		// Shots from the hotspots and dunks until the mission completes. Filling the meter takes about seven made
		// shots in Hotspots; after each made jump shot the test fills the rest, so each fill brings a dunk round.
		bool fill = false;
		Action<Player, Ball, int, ShotType> onScore = (p, b, pts, t) => fill |= p == Main && pts > 0 && t == ShotType.Normal;
		CourtManager.scoreEvent += onScore;
		try
		{
			Until(() =>
			{
				if (Text("Menus/Missions/Full/Header", "CHALLENGE COMPLETE") || !CourtManager.i.GameOn) return true;
				if (fill && Main.DunkPower < 1f) { Main.IncreaseDunkPower(1f); fill = false; return false; }
				Hotspot spot = UnityEngine.Object.FindObjectsOfType(typeof(Hotspot)).Cast<Hotspot>().OrderBy(h => Flat(h.transform.position - Main.transform.position)).FirstOrDefault();
				if (Main.HoldingBall == null) Steer(AroundCones(rack.transform.position), 0.15f);
				else if (Main.DunkPower >= 1f) { if (Main.CanDunk(false)) { Dunk(); Play("wait 1"); } else Steer(Main.TargetBasket.transform.position, 0.1f); }
				else if (spot != null && Flat(spot.transform.position - Main.transform.position) > 2f) Steer(AroundCones(spot.transform.position), Mathf.Min(0.15f, Flat(spot.transform.position - Main.transform.position) / 40f));
				else { JumpShot(); Play("wait 1"); }
				return false;
			}, 120f);
		}
		finally { CourtManager.scoreEvent -= onScore; }
		string look = Look();
		m_Out.WriteLine(look);
		Assert.True(Text("Menus/Missions/Full/Header", "CHALLENGE COMPLETE"), "challenge complete in play:\n" + look);
		Assert.True(CourtManager.i.GameOn, "the game is still on");
		Assert.Contains("screen Menus/Missions", look);
		Assert.Contains("text Menus/Missions/Full/Mission = \"" + mission.description + "\"", look);
		Assert.Contains("text Menus/Missions/Full/Continue/Label", look);
		Assert.False(Sees("screen Mission Level Completed"));

		// Continue: the level-completed screen.
		// (The player lets the last dunk land first: a ball still in the air when Done quits scores into an ended game.)
		Play("wait 3", "tap Menus/Missions/Full/Continue");
		Assert.True(Until(() => Sees("screen Mission Level Completed"), 20f), "level completed " + Look());
		look = Look();
		m_Out.WriteLine(look);
		Assert.Contains("text Mission Level Completed/Title = \"Level Completed\"", look);

		// Done: back to the title, the camera at the missions view.
		Play("wait 0.5", "tap Mission Level Completed/Done");
		Transform view = Court.current.CameraView("Missions View");
		Assert.True(Until(() => TitleManager.i != null && TitleManager.i.gameObject.activeInHierarchy, 20f), "the title " + Look());
		Play("wait 2");
		Assert.False(Sees("screen Mission Level Completed"));
		// The title parks the camera on the missions view (one frame of the game camera's follow moves it a little
		// while the cleared player is still there): it is the nearest view.
		Vector3 cam = GameCamera.i.transform.position;
		Transform nearest = Court.current.cameraViewsTransform.Cast<Transform>().OrderBy(v => Vector3.Distance(v.position, cam)).First();
		Assert.True(nearest == view && Vector3.Distance(view.position, cam) < 8f, "camera at " + cam + " nearest " + nearest.name);
		Assert.Equal(0, PlayerPrefs.GetInt("ForceChallenge", 1));
		Assert.Equal(3, MissionManager.i.CurrentLevel);
		Assert.Equal(6, PlayerPrefsx.GetInt("CurrentMission", 0));	// the finished level is kept
		Assert.True(Engine.Exceptions == 0, "exceptions " + m_Log);
	}
}
