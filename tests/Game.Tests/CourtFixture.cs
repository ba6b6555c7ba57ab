using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The smallest arcade court the rules need, built as a scene load would: a floor on layer 10, the
/// two-point regions on layer 22, two baskets (score trigger inside four rim colliders) at x = ±40
/// with the rim at y = 11, the managers the play paths reach, one player prefab and one ball
/// prefab. GameManager is there (disabled, so it only answers "arcade") and PlayerManager makes the
/// four arcade players from CharacterManager's prefab. Call Start() to build the pool and begin play.
/// </summary>
public sealed class CourtFixture
{
	public const float RimX = 40f, RimY = 11f;

	public CharacterManager Characters;
	public PlayerManager PlayerManager;
	public CourtManager Court;
	public BallManager Balls;
	public AnimationManager Animations;
	public GameManager Game;
	public Basket Left, Right;
	public ScoreTriggerProbe RightProbe;
	public Ball Ball;

	public Player Main { get { return PlayerManager.Players[0]; } }
	public Player Mate { get { return PlayerManager.Players[1]; } }
	public Player Opponent { get { return PlayerManager.Players[2]; } }
	public Player OpponentMate { get { return PlayerManager.Players[3]; } }

	public CourtFixture(float gameLength = 150f)
	{
		UnityEngine.Random.seed = 12345;
		using (Engine.Loading())
		{
			Box("Floor", 10, false, new Vector3(0f, -0.5f, 0f), new Vector3(140f, 1f, 80f));
			Box("Right Two Point Region", 22, true, new Vector3(38f, 0.5f, 0f), new Vector3(24f, 1f, 30f));
			Box("Left Two Point Region", 22, true, new Vector3(-38f, 0.5f, 0f), new Vector3(24f, 1f, 30f));
			GameObject courtGo = new GameObject("Court");
			Court court = courtGo.AddComponent<Court>();
			court.surfaceRenderer = courtGo.AddComponent<MeshRenderer>();
			court.courtLocationsTransform = new GameObject("Locations").transform;
			court.courtLocationsTransform.parent = courtGo.transform;

			Left = MakeBasket("Left Basket", -RimX);
			Right = MakeBasket("Right Basket", RimX);
			RightProbe = Right.scoreCollider.gameObject.AddComponent<ScoreTriggerProbe>();

			Animations = Manager<AnimationManager>();
			Manager<ReplayManager>();
			Manager<MultiplayerGameManager>();
			Game = Manager<GameManager>();
			Game.enabled = false;	// default GameType is Arcade; nothing else of it runs
			Game.arcadeGameLength = gameLength;

			Characters = Manager<CharacterManager>();
			Characters.playerPrefabs = new Player[] { PlayerPrefab() };
			Characters.teams = new Team[] { new Team(1000, 1, "Team", 0, 0, false) { players = new int[] { 1000, 1001 } } };
			Characters.shoes = new Shoes[0];
			Characters.balls = new BallItem[0];
			Characters.dunks = new Dunk[] { new Dunk { id = 1000, name = "Dunk" } };
			Characters.dunkPowerIncreaseCurve = AnimationCurve.Constant(0f, 1f, 1f);

			Balls = Manager<BallManager>();
			Balls.ballPrefabs = new Ball[] { BallPrefab() };
			Balls.poolSize = 2;

			PlayerManager = Manager<PlayerManager>();
			Court = Manager<CourtManager>();
			Court.LeftBasket = Left;
			Court.RightBasket = Right;
		}
	}

	/// <summary>The start of an arcade game as GameManager runs it: players, court, pool, then live play.</summary>
	public CourtFixture Start()
	{
		PlayerManager.NewGame();
		Court.NewGame();
		Engine.Step();	// starts: BallManager builds its pool
		Ball = Balls.CreateBall(new Vector3(0f, 5f, 0f));
		Ball.PrepareForArcadeGame();
		Place(Main, -20f, -8f); Place(Mate, -20f, 8f);
		Place(Opponent, 20f, -8f); Place(OpponentMate, 20f, 8f);
		Court.GameOn = true;
		Court.GameClockActive = true;
		Engine.Run(0.1f);
		return this;
	}

	public void Place(Player p, float x, float z)
	{
		p.transform.position = new Vector3(x, 0f, z);
		p.FacePosition(p.TargetBasket.RimCenterPosition());
	}

	/// <summary>Hands the ball to a player and lets the grab play out.</summary>
	public void GiveBall(Player p)
	{
		Ball.Follow(p);
		Engine.Run(0.1f);
	}

	/// <summary>
	/// A jump shot released after holding for the given seconds; the release is judged as the
	/// Controller judges it (CalculateWillScore on the placement). Returns the verdict.
	/// </summary>
	public bool JumpShot(Player p, float hold)
	{
		if (!p.CanShoot()) throw new InvalidOperationException(p.name + " can't shoot");
		p.ShootJump(Vector3.zero);
		float held = 0f;
		while (held < hold - 0.001f) { Engine.Step(); held += Time.deltaTime; }
		bool willScore = p.CalculateWillScore(held, global::Court.GetPlacement(p));
		p.ShootRelease(willScore, held - Animations.perfectShotTime);
		return willScore;
	}

	/// <summary>Steps until the condition holds or the time runs out; true if it held.</summary>
	public static bool RunUntil(Func<bool> done, float seconds)
	{
		for (float t = 0f; t < seconds; t += Engine.FrameLength)
		{
			if (done()) return true;
			Engine.Step();
		}
		return done();
	}

	#region Building

	static T Manager<T>() where T : MonoBehaviour
	{
		return new GameObject(typeof(T).Name).AddComponent<T>();
	}

	static BoxCollider Box(string name, int layer, bool trigger, Vector3 pos, Vector3 size)
	{
		GameObject go = new GameObject(name);
		go.layer = layer;
		go.transform.position = pos;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>A hoop: the score trigger fills the rim (radius 1.2, 1 deep), rim bars around it.</summary>
	static Basket MakeBasket(string name, float x)
	{
		Basket basket = new GameObject(name).AddComponent<Basket>();
		basket.transform.position = new Vector3(x, RimY, 0f);
		basket.scoreCollider = Box("Score", 0, true, new Vector3(x, RimY - 0.5f, 0f), new Vector3(2.4f, 1f, 2.4f));
		basket.scoreCollider.transform.parent = basket.transform;
		List<Collider> rims = new List<Collider>();
		for (int i = 0; i < 4; i++)
		{
			bool alongX = i < 2;
			float s = i % 2 == 0 ? 1.5f : -1.5f;
			BoxCollider rim = Box("Rim " + i, 0, false, new Vector3(x + (alongX ? s : 0f), RimY, alongX ? 0f : s),
				alongX ? new Vector3(0.3f, 0.2f, 3.3f) : new Vector3(3.3f, 0.2f, 0.3f));
			rim.transform.parent = basket.transform;
			rims.Add(rim);
		}
		basket.rimColliders = rims.ToArray();
		return basket;
	}

	/// <summary>Player prefab: a 7 tall controller on layer 8 with the model (Animator, PlayerAnimator) as a child.</summary>
	static Player PlayerPrefab()
	{
		RuntimeAnimatorController controller = new RuntimeAnimatorController("Player");
		controller.AddLayer("Base Layer").AddState("Idle", 1f, true);
		GameObject root = Engine.Prefab("Player", go =>
		{
			go.layer = GameHost.Kit.PlayerLayer;
			CharacterController cc = go.AddComponent<CharacterController>();
			cc.center = new Vector3(0f, 3.5f, 0f);
			cc.height = 7f;
			cc.radius = 1.25f;
			GameObject model = new GameObject("Model");
			model.transform.parent = go.transform;
			Animator animator = model.AddComponent<Animator>();
			animator.runtimeAnimatorController = controller;
			PlayerAnimator pa = model.AddComponent<PlayerAnimator>();
			pa.animator = animator;
			Player player = go.AddComponent<Player>();
			player.id = 1000;
			player.mainRenderer = model.AddComponent<SkinnedMeshRenderer>();
			player.playerAnimator = pa;
			player.animator = animator;
			player.characterController = cc;
			go.AddComponent<PlayerAgent>();
		});
		return root.GetComponent<Player>();
	}

	/// <summary>Ball prefab: a solid sphere of radius 0.5, a pickup trigger of radius 1, a rigidbody.</summary>
	static Ball BallPrefab()
	{
		GameObject root = Engine.Prefab("Ball", go =>
		{
			go.tag = "Ball";
			SphereCollider solid = go.AddComponent<SphereCollider>();
			solid.radius = 0.5f;
			SphereCollider trigger = go.AddComponent<SphereCollider>();
			trigger.radius = 1f;
			trigger.isTrigger = true;
			go.AddComponent<Rigidbody>();
			Ball ball = go.AddComponent<Ball>();
			ball.mainCollider = solid;
			ball.triggerCollider = trigger;
		});
		return root.GetComponent<Ball>();
	}

	#endregion
}

/// <summary>Sits on a score trigger and records what the physics reports entering it.</summary>
public class ScoreTriggerProbe : MonoBehaviour
{
	public List<Collider> entered = new List<Collider>();
	void OnTriggerEnter(Collider other) { entered.Add(other); }
}
