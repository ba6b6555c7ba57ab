using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Arcade play on the fixture court through the game's own classes: jump shots judged by their
/// release and flown by the ball, dunks, the game clock, steals, blocks and passes, and the stats.
/// </summary>
public class GameplayTests : EngineTestBase
{
	/// <summary>Records CourtManager's static events for one test and unhooks them afterwards.</summary>
	sealed class Events : IDisposable
	{
		public readonly List<(Player p, int pts, ShotType type)> scores = new List<(Player, int, ShotType)>(), misses = new List<(Player, int, ShotType)>();
		public readonly List<Player> blockers = new List<Player>(), shooters = new List<Player>();
		public readonly List<int> activeTeams = new List<int>();
		public int clockExpired;
		public Vector3 ballAtScore;
		public Ball.State ballAtMiss;
		public Player ownerAtMiss, ownerAtBlock;
		public int leftScoreAtExpiry = -1;
		readonly Action<Player, Ball, int, ShotType> onScore, onMiss;
		readonly Action<Player, Ball> onBlock;
		readonly Action<Player, Ball, ShotType> onShoot;
		readonly Action onClock;
		readonly Action<int> onTeam;

		public Events(CourtFixture court)
		{
			CourtManager.scoreEvent += onScore = (p, b, pts, t) => { scores.Add((p, pts, t)); ballAtScore = b.transform.position; };
			CourtManager.missEvent += onMiss = (p, b, pts, t) => { misses.Add((p, pts, t)); ballAtMiss = b.state; ownerAtMiss = b.Owner; };
			CourtManager.blockEvent += onBlock = (p, b) => { blockers.Add(p); ownerAtBlock = b.Owner; };
			CourtManager.shootEvent += onShoot = (p, b, t) => { if (t == ShotType.Normal) shooters.Add(p); };
			CourtManager.gameClockExpiredEvent += onClock = () => { clockExpired++; leftScoreAtExpiry = court.Court.LeftScore; };
			CourtManager.changeActiveTeamEvent += onTeam = t => activeTeams.Add(t);
		}

		public void Dispose()
		{
			CourtManager.scoreEvent -= onScore;
			CourtManager.missEvent -= onMiss;
			CourtManager.blockEvent -= onBlock;
			CourtManager.shootEvent -= onShoot;
			CourtManager.gameClockExpiredEvent -= onClock;
			CourtManager.changeActiveTeamEvent -= onTeam;
		}
	}

	[Fact]
	public void ShotsReleasedOnTimeDropThroughTheScoreTriggerForTwoOrThreeAndCount()
	{
		CourtFixture f = new CourtFixture().Start();
		using (Events ev = new Events(f))
		{
			// inside the two-point region
			f.Place(f.Main, 30f, -6f);
			f.GiveBall(f.Main);
			Assert.Equal(0, f.Court.ActiveTeam);
			Assert.True(f.JumpShot(f.Main, 0.8f));
			Assert.Null(f.Main.HoldingBall);
			Assert.Equal(new[] { f.Main }, ev.shooters);
			Assert.True(f.Ball.IsShooting());
			Assert.True(CourtFixture.RunUntil(() => ev.scores.Count > 0, 4f));

			Assert.Equal(f.Main, ev.scores[0].p);
			Assert.Equal(2, ev.scores[0].pts);
			Assert.Equal(2, f.Court.LeftScore);
			Assert.Equal(0, f.Court.RightScore);
			// the ball came down through the hoop and the physics saw it enter the trigger
			Assert.InRange(ev.ballAtScore.x, CourtFixture.RimX - 1.2f, CourtFixture.RimX + 1.2f);
			Assert.InRange(ev.ballAtScore.z, -1.2f, 1.2f);
			Assert.Contains(f.RightProbe.entered, c => c == f.Ball.MainCollider || c == f.Ball.TriggerCollider);
			Assert.True(CourtFixture.RunUntil(() => f.Ball.transform.position.y < CourtFixture.RimY - 2f, 2f));

			// beyond the arc
			f.RightProbe.entered.Clear();
			f.Place(f.Main, 12f, 4f);
			f.GiveBall(f.Main);
			Assert.True(f.JumpShot(f.Main, 0.8f));
			Assert.True(CourtFixture.RunUntil(() => ev.scores.Count > 1, 4f));
			Assert.Equal(3, ev.scores[1].pts);
			Assert.Equal(5, f.Court.LeftScore);
			Assert.Contains(f.RightProbe.entered, c => c == f.Ball.MainCollider || c == f.Ball.TriggerCollider);
			Engine.Run(2f);

			Assert.Equal(2, ev.scores.Count);	// one event per basket
			Assert.Empty(ev.misses);
			Assert.Equal(1, f.Main.ShotsMade);
			Assert.Equal(1, f.Main.ShotsAttempted);
			Assert.Equal(1, f.Main.ShotsMade3Pt);
			Assert.Equal(1, f.Main.ShotsAttempted3Pt);
			Assert.Equal(2, f.Main.ShotsInARow);
			Assert.Equal(0, f.Opponent.ShotsMade + f.Opponent.ShotsAttempted);
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void AnEarlyReleaseComesOffTheRimAsALooseBallThatAPlayerRunningIntoItTakes()
	{
		CourtFixture f = new CourtFixture().Start();
		using (Events ev = new Events(f))
		{
			f.Place(f.Main, 14f, -6f);
			f.GiveBall(f.Main);
			Assert.True(f.JumpShot(f.Main, 0.8f));
			Assert.True(CourtFixture.RunUntil(() => ev.scores.Count > 0, 4f));
			Assert.Equal(1, f.Main.ShotsInARow);

			f.GiveBall(f.Main);
			Assert.Equal("Early Release", f.Main.CalculateWillScoreStr(0.3f, ShotPlacement.ThreePointer));
			Assert.False(f.JumpShot(f.Main, 0.3f));
			Assert.True(CourtFixture.RunUntil(() => ev.misses.Count > 0, 4f));

			Assert.Equal(f.Main, ev.misses[0].p);
			Assert.Equal(3, ev.misses[0].pts);
			Assert.Equal(Ball.State.Loose, ev.ballAtMiss);
			Assert.Null(ev.ownerAtMiss);
			Assert.False(f.Ball.rigidbody.isKinematic);

			// an opponent under the basket runs into the rebound and has the ball
			Player runner = f.Opponent;
			f.Place(runner, 30f, 0f);
			float lowest = float.MaxValue;
			bool got = CourtFixture.RunUntil(() =>
			{
				Vector3 to = f.Ball.transform.position - runner.transform.position;
				lowest = Mathf.Min(lowest, f.Ball.transform.position.y);
				if (f.Ball.Owner == null) runner.Move(new Vector3(to.x, 0f, to.z));
				return f.Ball.Owner != null;
			}, 6f);
			Assert.True(got);
			Assert.InRange(lowest, 0f, 8f);	// it came down off the rim to the runner's hands
			Assert.Equal(runner, f.Ball.Owner);
			Assert.Equal(f.Ball, runner.HoldingBall);
			Assert.Equal(1, f.Court.ActiveTeam);

			Engine.Run(1f);
			Assert.Single(ev.scores);
			Assert.Equal(3, f.Court.LeftScore);
			Assert.Equal(2, f.Main.ShotsAttempted3Pt);
			Assert.Equal(1, f.Main.ShotsMade3Pt);
			Assert.Equal(0, f.Main.ShotsInARow);
			Assert.Equal(1, f.Main.MostShotsInARow);
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void ADunkWithAFullMeterScoresTwoOnlyWhenToldToAndCountsApartFromShots()
	{
		CourtFixture f = new CourtFixture().Start();
		using (Events ev = new Events(f))
		{
			f.Place(f.Main, 25f, -6f);
			f.GiveBall(f.Main);
			Assert.False(f.Main.CanDunk(false));	// the meter is empty
			f.Main.DunkPower = 1f;
			Assert.True(f.Main.CanDunk(false));
			f.Main.Dunk(-1);
			f.Main.HoldingBall.SetShotWillScore(true);	// as the dunk bar or a bot decides it
			Assert.Equal(0f, f.Main.DunkPower);
			Assert.Equal(0.25f, Time.timeScale);	// the main player's dunk runs in slow motion
			Assert.True(CourtFixture.RunUntil(() => ev.scores.Count > 0, 8f));
			Assert.Equal((f.Main, 2, ShotType.Dunk), ev.scores[0]);
			Assert.Equal(2, f.Court.LeftScore);
			Assert.Equal(1f, Time.timeScale);
			Assert.True(CourtFixture.RunUntil(() => !f.Main.IsDunking() && !f.Main.IsLanding(), 3f));

			f.GiveBall(f.Main);
			f.Main.DunkPower = 1f;
			f.Main.Dunk(-1);
			f.Main.HoldingBall.SetShotWillScore(false);
			Assert.True(CourtFixture.RunUntil(() => ev.misses.Count > 0, 8f));
			Assert.Equal((f.Main, 2, ShotType.Dunk), ev.misses[0]);
			Assert.Equal(Ball.State.Loose, ev.ballAtMiss);
			Engine.Run(1f);
			Assert.Single(ev.scores);
			Assert.Equal(1, f.Main.Dunks);
			Assert.Equal(2, f.Main.DunksAttempted);
			Assert.Equal(0, f.Main.ShotsMade + f.Main.ShotsAttempted + f.Main.ShotsMade3Pt + f.Main.ShotsAttempted3Pt);
			Assert.Equal(0, f.Main.ShotsInARow);
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void TheArcadeClockRunsOutOnceAfterAShotInTheAirAtTheBuzzerHasScored()
	{
		CourtFixture f = new CourtFixture(gameLength: 5f);
		f.Start();
		using (Events ev = new Events(f))
		{
			Assert.InRange(f.Court.GameClock, 4.8f, 5f);
			f.Place(f.Main, 30f, 6f);
			f.GiveBall(f.Main);
			Assert.True(CourtFixture.RunUntil(() => f.Court.GameClock < 1f, 5f));
			Assert.True(f.JumpShot(f.Main, 0.8f));
			Assert.True(CourtFixture.RunUntil(() => f.Court.GameClock <= 0f, 1f));
			Assert.True(f.Ball.IsShooting());
			Assert.Equal(0, ev.clockExpired);

			Assert.True(CourtFixture.RunUntil(() => ev.clockExpired > 0, 4f));
			Assert.Equal(2, ev.leftScoreAtExpiry);
			Engine.Run(3f);
			Assert.Equal(1, ev.clockExpired);
			Assert.Equal(0f, f.Court.GameClock);

			// a new game starts the clock over, and it runs out once more
			f.Court.NewGame();
			Assert.Equal(0, f.Court.LeftScore);
			Assert.Equal(5f, f.Court.GameClock);
			Assert.False(f.Court.GameOn);
			Engine.Run(6f);
			Assert.Equal(1, ev.clockExpired);
			f.Court.GameOn = f.Court.GameClockActive = true;
			Engine.Run(6f);
			Assert.Equal(2, ev.clockExpired);
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void AStealTakesTheBallAndPossessionOnlyWhenTheStealLands()
	{
		CourtFixture f = new CourtFixture().Start();
		using (Events ev = new Events(f))
		{
			f.Place(f.Opponent, -10f, 0f);
			f.GiveBall(f.Opponent);
			Assert.Equal(1, f.Court.ActiveTeam);
			f.Place(f.Main, -13f, 0f);
			f.Main.FacePosition(f.Opponent.transform.position);

			f.Animations.stealLikelyhoodCurve = AnimationCurve.Constant(0f, 1f, 0f);
			Assert.True(f.Main.CanSteal());
			f.Main.Steal(false);
			Engine.Run(0.6f);
			Assert.Equal(f.Opponent, f.Ball.Owner);
			Assert.Equal(0, f.Main.Steals);

			f.Animations.stealLikelyhoodCurve = AnimationCurve.Constant(0f, 1f, 1f);
			Assert.True(f.Main.CanSteal());
			f.Main.Steal(false);
			Engine.Run(0.6f);
			Assert.Equal(f.Main, f.Ball.Owner);
			Assert.Equal(f.Ball, f.Main.HoldingBall);
			Assert.Null(f.Opponent.HoldingBall);
			Assert.Equal(1, f.Main.Steals);
			Assert.Equal(0, f.Court.ActiveTeam);
			Assert.Equal(0, ev.activeTeams[ev.activeTeams.Count - 1]);

			// out of reach nothing is taken
			f.Place(f.Opponent, -30f, 0f);
			f.Ball.Follow(f.Opponent);
			Engine.Run(0.2f);
			f.Main.FacePosition(f.Opponent.transform.position);
			f.Main.Steal(false);
			Engine.Run(0.6f);
			Assert.Equal(f.Opponent, f.Ball.Owner);
			Assert.Equal(1, f.Main.Steals);
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void ABlockKnocksTheShotAwaySoItNeitherScoresNorStaysTheShooters()
	{
		CourtFixture f = new CourtFixture().Start();
		using (Events ev = new Events(f))
		{
			// the opponent attacks the left basket; the main player stands between
			f.Place(f.Opponent, -24f, 0f);
			f.GiveBall(f.Opponent);
			f.Place(f.Main, -27f, 0f);
			f.Main.FacePosition(f.Opponent.transform.position);

			f.Opponent.ShootJump(Vector3.zero);
			Engine.Run(0.5f);
			Assert.True(f.Main.CanBlock());
			f.Main.Block(false);
			Engine.Run(0.3f);
			bool willScore = f.Opponent.CalculateWillScore(0.8f, Court.GetPlacement(f.Opponent));
			Assert.True(willScore);
			f.Opponent.ShootRelease(willScore, 0f);
			Assert.True(CourtFixture.RunUntil(() => ev.blockers.Count > 0, 1.5f));

			Assert.Equal(new[] { f.Main }, ev.blockers);
			Assert.Null(ev.ownerAtBlock);
			Assert.False(f.Ball.IsShooting());
			Assert.Equal(1, f.Main.Blocks);
			Engine.Run(3f);
			Assert.Empty(ev.scores);
			Assert.Equal(0, f.Court.RightScore);
			Assert.True(f.Ball.Owner == null || f.Ball.Owner.TeamNum == 0);
			Assert.Equal(1, f.Opponent.ShotsAttempted + f.Opponent.ShotsAttempted3Pt);
			Assert.Equal(0, f.Opponent.ShotsMade + f.Opponent.ShotsMade3Pt);
			Assert.False(f.Main.IsBlocking());
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void APassReachesTheTeammateUnlessAnOpponentStandsInTheLane()
	{
		CourtFixture f = new CourtFixture().Start();
		using (Events ev = new Events(f))
		{
			f.GiveBall(f.Main);
			Assert.True(f.Main.CanPass());
			f.Main.Pass();
			Assert.True(f.Main.IsPassing());
			Assert.True(CourtFixture.RunUntil(() => f.Mate.HoldingBall != null, 2f));
			Assert.Equal(f.Mate, f.Ball.Owner);
			Assert.Null(f.Main.HoldingBall);
			Engine.Run(0.3f);
			Assert.False(f.Main.IsPassing());
			Assert.Equal(0, f.Court.ActiveTeam);

			// back the other way, through an opponent
			f.Place(f.Opponent, -20f, 0f);
			Engine.Run(0.3f);
			Assert.True(f.Mate.CanPass());
			f.Mate.Pass();
			Assert.True(CourtFixture.RunUntil(() => f.Ball.Owner != f.Mate && f.Ball.Owner != null, 2f));
			Assert.Equal(f.Opponent, f.Ball.Owner);
			Assert.Equal(f.Ball, f.Opponent.HoldingBall);
			Assert.Null(f.Main.HoldingBall);
			Assert.Null(f.Mate.HoldingBall);
			Assert.Equal(1, f.Court.ActiveTeam);
			Assert.Equal(1, ev.activeTeams[ev.activeTeams.Count - 1]);
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void DunksCourtSpotsThePoolAndTheEasyRewardGiveWhatTheirCallersAsk()
	{
		CourtFixture f = new CourtFixture().Start();
		// a dunk is drawn from the list unless the debug switch forces one
		f.Characters.dunks = new Dunk[] { new Dunk { id = 1003, name = "Dunk" } };
		Assert.Equal(1003, f.Animations.GetRandomDunkNum(false));
		f.Animations.debugForceDunk = true;
		f.Animations.forceDunkNum = 2;
		Assert.Equal(1002, f.Animations.GetRandomDunkNum(false));

		// team 1's spots near the centre line spread over 20 to 40% of the width on its half
		List<float> xs = new List<float>();
		for (int i = 0; i < 200; i++) { Vector3 p = Court.RandomPosition(1); if (Mathf.Abs(p.z) < Court.current.depth * 0.25f) xs.Add(p.x); }
		Assert.All(xs, x => Assert.InRange(x, -40f, -20f));
		Assert.Contains(xs, x => x < -25f);

		// a spent pool (two balls, one out) or a ball id never pooled gives no ball
		Assert.NotNull(f.Balls.CreateBall(new Vector3(0f, 5f, 5f)));
		Assert.Null(f.Balls.CreateBall(new Vector3(0f, 5f, -5f)));
		Assert.Null(f.Balls.CreateBall(Vector3.zero, 999));

		// an easy arcade game pays coins, won or lost
		new GameObject("MultiplayerManager").AddComponent<MultiplayerManager>();
		new GameObject("CurrencyManager").AddComponent<CurrencyManager>();
		f.Game.difficulty = GameDifficulty.Easy;
		MultiplayerManager.i.winType = WinType.Lose;
		Assert.Equal(50, f.Game.CoinsForScore(0));
		Assert.Equal(0, Engine.Exceptions);
	}

	[Fact]
	public void ABotUnderPressureSeldomPassesIntoTheOpponentStandingInTheLane()
	{
		CourtFixture f = new CourtFixture().Start();
		f.Game.difficulty = GameDifficulty.Hard;	// a pass is weighed on one decision in five
		Bot bot = f.Opponent.GetComponent<Bot>();
		int passes = 0;
		for (int i = 0; i < 80; i++)
		{
			f.Place(f.Opponent, 10f, 0f);
			f.Place(f.OpponentMate, 10f, 15f);
			f.Place(f.Main, 10f, 4f);	// near enough to press, between the bot and its teammate
			f.GiveBall(f.Opponent);
			bot.TargetPlayer = f.Main;
			bot.MakeDecision();
			if (f.Opponent.IsPassing()) { passes++; Engine.Run(2f); }
		}
		// through a blocked lane it passes one time in eight of those: about 2 in 80, not 16
		Assert.InRange(passes, 0, 7);
		Assert.Equal(0, Engine.Exceptions);
	}

	[Fact]
	public void ScriptedWalksHeadForTheLastTargetGivenAndCallBackOnArrival()
	{
		CourtFixture f = new CourtFixture().Start();
		Player p = f.Opponent;
		p.SetControlState(PlayerAgent.MovementType.Locked);
		// an arrival callback that sends the player on keeps the next arrival's callback
		bool second = false;
		p.SetTarget(null, new Vector3(20f, 0f, 10f), a => a.SetTarget(null, new Vector3(10f, 0f, 10f), b => second = true));
		Assert.True(CourtFixture.RunUntil(() => second, 4f));

		// a ball target is chased at once, not after the walk to the old point
		p.SetTarget(null, new Vector3(40f, 0f, 20f), null);
		Engine.Run(0.1f);
		f.Ball.transform.position = new Vector3(0f, 0.5f, 0f);
		Vector3 to = f.Ball.transform.position - p.transform.position;
		float before = new Vector2(to.x, to.z).magnitude;
		p.PlayerAgent.SetTargetBall(f.Ball, null);
		Engine.Run(0.3f);
		to = f.Ball.transform.position - p.transform.position;
		Assert.True(new Vector2(to.x, to.z).magnitude < before - 2f);

		// a point set after a ball is where the controls walk and arrive
		PlayerControlState controls = f.Main.gameObject.AddComponent<PlayerControlState>();
		f.Main.Move(Vector3.right);	// a step, so the controller knows it stands on the floor
		Engine.Step();
		bool there = false;
		controls.SetTarget(f.Ball);
		controls.SetTarget(null, new Vector3(-10f, 0f, -15f), c => there = true);
		Assert.True(CourtFixture.RunUntil(() => { controls.MoveToTargets(); return there; }, 4f));
		Assert.InRange(f.Main.transform.position.z, -16f, -14f);
		Assert.Equal(0, Engine.Exceptions);
	}

	[Fact]
	public void AHotspotLetsGoOfABallCarriedOutAfterAMissFromInside()
	{
		CourtFixture f = new CourtFixture().Start();
		using (Events ev = new Events(f))
		{
			// the spot drops in under the player as he jumps, so the shot is taken from inside
			f.Place(f.Main, 14f, -6f);
			f.GiveBall(f.Main);
			f.Main.ShootJump(Vector3.zero);
			Hotspot spot = (Hotspot)UnityEngine.Object.Instantiate(GameHost.Prefabs.Hotspot("Hotspot"), new Vector3(14f, 0f, -6f), Quaternion.identity);
			Engine.Run(0.3f);
			Assert.True(spot.ShotFromInside);
			f.Main.ShootRelease(false, -0.5f);
			Assert.True(CourtFixture.RunUntil(() => ev.misses.Count > 0, 4f));
			Engine.Run(1f);

			// the next ball is carried in, then out before the shot
			f.Balls.DespawnBall(f.Ball);
			f.Ball = f.Balls.CreateBall(new Vector3(14f, 5f, -6f));
			f.GiveBall(f.Main);
			Assert.Contains(spot, f.Ball.shootoutBall.hotspots);
			f.Place(f.Main, 0f, -6f);
			Engine.Run(0.1f);
			Assert.DoesNotContain(spot, f.Ball.shootoutBall.hotspots);
			Assert.Equal(0, Engine.Exceptions);
		}
	}
}
