using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One player on the court, on the root of a player prefab beside PlayerAgent, the
/// CharacterController and (for computer players) Bot; the model with its Animator and
/// PlayerAnimator is a child. It holds the character's identity and abilities, its team and
/// target basket, and carries out every action: moving, the jump shot, dunks, passes, steals,
/// blocks, taunts, stuns and the jump ball. The outcome of a shot is decided here and handed to
/// the ball, which flies it. In a multiplayer game only the side that manages a player sends its
/// packets; the other side replays them through MultiplayerManager.
/// </summary>
public class Player : MonoBehaviour
{
	#region Types
	
	/// <summary>
	/// The kind of scripted jump under way.
	/// </summary>
	private enum JumpKind
	{
		None,
		Shot,
		Block,
		JumpBall
	}
	
	#endregion
	
	#region Constants
	
	// a steal reaches opponents this close, the same distance Bot steals from
	private const float stealRange = 6f;
	// time from the start of the steal until the hand reaches the ball
	private const float stealReachTime = 0.25f;
	// how close a shot ball must come to a blocker's raised hands
	private const float blockReach = 3.5f;
	// opponents this close count in OpponentProximity
	private const float proximityRange = 6f;
	// how fast a moving player turns to its heading (fraction of the turn per second)
	private const float turnSpeed = 15f;
	// time scale while the main player dunks, so the dunk bar can be stopped in real time
	private const float dunkSlowMotion = 0.25f;
	// part of the dunk spent flying to the rim, then hanging on it
	private const float dunkSlamPart = 0.7f;
	private const float dunkHangPart = 0.15f;
	// distance in front of the rim centre the dunker ends up at
	private const float dunkRimOffset = 1.5f;
	// time from the start of a pass until the ball leaves the hands
	private const float passReleaseTime = 0.2f;
	// longest a pass waits for the catch before it counts as over
	private const float passMaxTime = 2f;
	private const float stunLength = 1.2f;
	private const float stunDistance = 5f;
	// seconds between PLAYER_UPDATE packets
	private const float networkUpdateInterval = 0.1f;
	
	#endregion
	
	#region Inspector
	
	/// <summary>
	/// Character id, the key of CharacterManager's prefab dictionary (1000 based).
	/// </summary>
	public int id = 1000;
	public string playerName = string.Empty;
	
	/// <summary>
	/// Base abilities, 0 to 1. Shoes and the ball add their boosts on top.
	/// </summary>
	public float shooting2PtAbility = 0.5f;
	public float shooting3PtAbility = 0.5f;
	public float dunkAbility = 0.5f;
	public float stealAbility = 0.5f;
	public float speedAbility = 0.5f;
	
	/// <summary>
	/// True for players the computer plays; the Controller ignores button input for them. A
	/// player carrying a Bot is always computer controlled.
	/// </summary>
	public bool computerControlled = false;
	
	public PlayerAnimator playerAnimator;
	public Animator animator;
	public CharacterController characterController;
	
	/// <summary>
	/// The body renderer; its material's main texture is the character's base texture.
	/// </summary>
	public Renderer mainRenderer;
	
	/// <summary>
	/// Hand anchor a held ball follows. A child named like "Ball" is used when this is not set.
	/// </summary>
	public Transform ballTransform;
	
	/// <summary>
	/// Movement direction of a remote player, from its last PLAYER_UPDATE.
	/// </summary>
	public Vector3 previousMovementDir = Vector3.zero;
	
	#endregion
	
	#region Private Variables
	
	private PlayerAgent playerAgent;
	private Ball holdingBall;
	private int teamNum = 0;
	private int playerNum = 0;
	private Player teammate;
	private Basket targetBasket;
	private float baseSpeed = 20f;
	
	// movement, measured every frame from the position
	private Vector3 movementDir = Vector3.forward;
	private float currentSpeed;
	private bool didMove;
	private bool movedRecently;
	private Vector3 lastPosition;
	
	// scripted jumps (jump shot, block, jump ball)
	private JumpKind jumpKind = JumpKind.None;
	private float jumpTimer;
	private float jumpLength;
	private float jumpHeight;
	private AnimationCurve jumpCurve;
	private float groundY;
	
	// jump shot
	private int shotWorth = 2;
	private bool shotReleased;
	private bool hasShot;
	private float timeSinceLastShot;
	private Dictionary<Ball, int> shotWorths;
	
	// dunk
	private bool dunking;
	private float dunkTimer;
	private float dunkLength = 1f;
	private float dunkPower;
	private float dunkSpeed = 1f;
	private int currentDunkNumber;
	private bool slowMotion;
	
	// pass, steal, stun
	private bool passing;
	private bool expectingPass;
	private bool stealing;
	private float stunTimer;
	
	// network
	private float lastPlayerUpdateTime;
	private float networkSendTimer;
	private bool hasNetworkState;
	private Vector3 networkPosition;
	private Quaternion networkRotation = Quaternion.identity;
	private float networkVelocity;
	private float networkReceivedTime;
	
	// body parts
	private Transform hipsTransform;
	private Transform headTransform;
	private Texture2D baseTexture;
	
	// stats for the current game
	private int shotsMade;
	private int shotsAttempted;
	private int shotsMade3Pt;
	private int shotsAttempted3Pt;
	private int blocks;
	private int steals;
	private int dunks;
	private int dunksAttempted;
	private int shotsInARow;
	private int mostShotsInARow;
	
	#endregion
	
	#region Properties
	
	public PlayerAgent PlayerAgent
	{
		get
		{
			if (playerAgent == null)
			{
				playerAgent = GetComponent<PlayerAgent>();
			}
			return playerAgent;
		}
	}
	
	/// <summary>
	/// Team 0 attacks +x (the right basket), team 1 attacks -x.
	/// </summary>
	public int TeamNum
	{
		get { return teamNum; }
		set { teamNum = value; }
	}
	
	/// <summary>
	/// Slot in PlayerManager.Players (0 to 3), sent in the network packets.
	/// </summary>
	public int PlayerNum
	{
		get { return playerNum; }
		set { playerNum = value; }
	}
	
	/// <summary>
	/// The other player on this team and the only pass target; null when playing alone.
	/// </summary>
	public Player Teammate
	{
		get { return teammate; }
		set { teammate = value; }
	}
	
	/// <summary>
	/// The basket this player attacks. Unless set, the court's basket for the team.
	/// </summary>
	public Basket TargetBasket
	{
		get
		{
			if (targetBasket == null && SingletonScript<CourtManager>.Exists())
			{
				targetBasket = SingletonScript<CourtManager>.i.BasketForTeam(teamNum);
			}
			return targetBasket;
		}
		set { targetBasket = value; }
	}
	
	/// <summary>
	/// Direction of attack along x: +1 for team 0, -1 for team 1.
	/// </summary>
	public int CourtSide
	{
		get { return teamNum == 0 ? 1 : -1; }
		set { teamNum = value >= 0 ? 0 : 1; }
	}
	
	/// <summary>
	/// The animation state. Setting it goes through PlayerAnimator.SetState, which refuses
	/// everything but BlockLanding while blocking.
	/// </summary>
	public PlayerAnimator.State State
	{
		get { return playerAnimator.state; }
		set { playerAnimator.SetState(value); }
	}
	
	/// <summary>
	/// The ball in this player's hands, or null. A dunker keeps it until the slam. The ball sets it
	/// when it attaches itself to this player (and clears it when it leaves); a new ball plays the
	/// grab, or the catch when a pass was on its way.
	/// </summary>
	public Ball HoldingBall
	{
		get
		{
			if (holdingBall != null && !holdingBall.gameObject.activeSelf)
			{
				holdingBall = null;
			}
			return holdingBall;
		}
		set
		{
			if (value != null && !value.gameObject.activeSelf)
			{
				value = null;
			}
			if (holdingBall == value)
			{
				return;
			}
			holdingBall = value;
			if (value != null)
			{
				GotBall(value);
			}
			else if (playerAnimator != null)
			{
				playerAnimator.DropBall();
			}
		}
	}
	
	/// <summary>
	/// Run speed in units per second; also the normalizer of the animator's "Speed".
	/// </summary>
	public float BaseSpeed
	{
		get { return baseSpeed; }
		set { baseSpeed = value; }
	}
	
	/// <summary>
	/// Horizontal speed this frame, in units per second.
	/// </summary>
	public float CurrentSpeed
	{
		get { return currentSpeed; }
	}
	
	/// <summary>
	/// Set by whatever moved the player this frame (PlayerAgent, Move).
	/// </summary>
	public bool DidMove
	{
		get { return didMove; }
		set { didMove = value; }
	}
	
	/// <summary>
	/// Dunk meter from 0 to 1; a dunk needs it full and empties it.
	/// </summary>
	public float DunkPower
	{
		get { return dunkPower; }
		set { dunkPower = Mathf.Clamp01(value); }
	}
	
	/// <summary>
	/// Time scale of the dunk under way: below 1 while the main player dunks in slow motion.
	/// </summary>
	public float DunkSpeed
	{
		get { return dunkSpeed; }
	}
	
	/// <summary>
	/// Id of the dunk being (or last) performed.
	/// </summary>
	public int CurrentDunkNumber
	{
		get { return currentDunkNumber; }
	}
	
	public Transform BallTransform
	{
		get
		{
			if (ballTransform == null || !ballTransform.IsChildOf(transform))
			{
				ballTransform = FindBallTransform();
			}
			return ballTransform;
		}
	}
	
	public bool HasShot
	{
		get { return hasShot; }
	}
	
	public float TimeSinceLastShot
	{
		get { return timeSinceLastShot; }
	}
	
	/// <summary>
	/// Time of the last PLAYER_UPDATE applied, so older packets are dropped.
	/// </summary>
	public float LastPlayerUpdateTime
	{
		get { return lastPlayerUpdateTime; }
		set { lastPlayerUpdateTime = value; }
	}
	
	#endregion
	
	#region Stats
	
	/// <summary>
	/// 2 point shots made this game (dunks are counted apart).
	/// </summary>
	public int ShotsMade { get { return shotsMade; } }
	public int ShotsAttempted { get { return shotsAttempted; } }
	public int ShotsMade3Pt { get { return shotsMade3Pt; } }
	public int ShotsAttempted3Pt { get { return shotsAttempted3Pt; } }
	public int Blocks { get { return blocks; } }
	public int Steals { get { return steals; } }
	public int Dunks { get { return dunks; } }
	public int DunksAttempted { get { return dunksAttempted; } }
	
	/// <summary>
	/// Current streak of made shots and dunks; a miss ends it.
	/// </summary>
	public int ShotsInARow { get { return shotsInARow; } }
	public int MostShotsInARow { get { return mostShotsInARow; } }
	
	#endregion
	
	#region MonoBehaviour Methods
	
	void OnEnable()
	{
		CourtManager.scoreEvent += scoreEvent;
		CourtManager.missEvent += missEvent;
		GameManager.newGameEvent += newGameEvent;
	}
	
	void OnDisable()
	{
		CourtManager.scoreEvent -= scoreEvent;
		CourtManager.missEvent -= missEvent;
		GameManager.newGameEvent -= newGameEvent;
		EndSlowMotion();
	}
	
	void Awake()
	{
		// inspector references are only trusted when they point into this player's own hierarchy
		if (!IsMine(playerAnimator))
		{
			playerAnimator = GetComponentInChildren<PlayerAnimator>();
		}
		if (!IsMine(animator))
		{
			animator = playerAnimator != null ? playerAnimator.animator : GetComponentInChildren<Animator>();
		}
		if (!IsMine(characterController))
		{
			characterController = GetComponent<CharacterController>();
		}
		playerAgent = GetComponent<PlayerAgent>();
		
		shotWorths = new Dictionary<Ball, int>();
		hipsTransform = Utilityx.FindTransformContaining(transform, "Hips");
		headTransform = Utilityx.FindTransformContaining(transform, "Head");
		
		if (SingletonScript<CharacterManager>.Exists())
		{
			baseSpeed = SingletonScript<CharacterManager>.i.speedRange.Lerp(SpeedAbility());
		}
		
		lastPosition = transform.position;
		groundY = transform.position.y;
	}
	
	void Start()
	{
		if (GetComponent<Bot>() != null)
		{
			computerControlled = true;
		}
	}
	
	void Update()
	{
		float dt = Time.deltaTime;
		
		if (hasShot)
		{
			timeSinceLastShot += dt;
		}
		if (stunTimer > 0f)
		{
			stunTimer -= dt;
		}
		
		UpdateJump(dt);
		
		if (!ManageNetworkPlayer())
		{
			UpdateRemote(dt);
		}
		else if (IsHumanControlled())
		{
			UpdateInput();
		}
		
		UpdateNetworkSend();
	}
	
	/// <summary>
	/// Runs after everything has moved the player and the animator has stepped: measures the
	/// speed, then lets PlayerAnimator clear its one-shot bools and reset "Speed" and "Direction"
	/// before the next frame's movers write them again.
	/// </summary>
	void LateUpdate()
	{
		float dt = Time.deltaTime;
		Vector3 delta = transform.position - lastPosition;
		delta.y = 0f;
		lastPosition = transform.position;
		
		// a jump of more than a few units in one frame is a placement, not a run
		if (delta.sqrMagnitude > 25f)
		{
			delta = Vector3.zero;
		}
		if (dt > 0f)
		{
			currentSpeed = delta.magnitude / dt;
		}
		if (delta.sqrMagnitude > 0.000001f)
		{
			movementDir = delta.normalized;
		}
		movedRecently = didMove || currentSpeed > 0.5f;
		didMove = false;
		
		if (playerAnimator != null)
		{
			playerAnimator.Step();
		}
	}
	
	void OnDestroy()
	{
		EndSlowMotion();
	}
	
	#endregion
	
	#region Identity
	
	/// <summary>
	/// Puts the shoes texture over the character's base texture on the body material. The base
	/// texture is the one the body had before the first pair of shoes went on.
	/// </summary>
	public void SetShoesTexture(Texture2D shoesTex)
	{
		if (mainRenderer == null)
		{
			return;
		}
		
		Material mat = mainRenderer.material;
		if (baseTexture == null)
		{
			baseTexture = mat.mainTexture as Texture2D;
		}
		if (baseTexture == null)
		{
			return;
		}
		if (shoesTex == null)
		{
			mat.mainTexture = baseTexture;
			return;
		}
		
		mat.mainTexture = CombineTextures(baseTexture, shoesTex);
	}
	
	/// <summary>
	/// The shoes are drawn over the base by their alpha, scaled to the base's size.
	/// </summary>
	private static Texture2D CombineTextures(Texture2D baseTex, Texture2D overTex)
	{
		int width = baseTex.width;
		int height = baseTex.height;
		int overWidth = overTex.width;
		int overHeight = overTex.height;
		Color[] basePixels = baseTex.GetPixels();
		Color[] overPixels = overTex.GetPixels();
		
		if (width <= 0 || height <= 0 || overWidth <= 0 || overHeight <= 0 ||
			basePixels.Length < width * height || overPixels.Length < overWidth * overHeight)
		{
			return baseTex;
		}
		
		Color[] pixels = new Color[width * height];
		for (int y = 0; y < height; y++)
		{
			int overY = y * overHeight / height;
			for (int x = 0; x < width; x++)
			{
				int overX = x * overWidth / width;
				Color b = basePixels[y * width + x];
				Color o = overPixels[overY * overWidth + overX];
				Color c = Color.Lerp(b, o, o.a);
				c.a = b.a;
				pixels[y * width + x] = c;
			}
		}
		
		Texture2D combined = new Texture2D(width, height, TextureFormat.ARGB32, false);
		combined.SetPixels(pixels);
		combined.Apply();
		return combined;
	}
	
	#endregion
	
	#region Team and Court
	
	/// <summary>
	/// This slot's spot in the arcade line-up: the jump ball players (1 and 3) face each other
	/// just off centre court, their teammates stand further back on their own half.
	/// </summary>
	public Vector3 GetCenterCourtPos()
	{
		float width = Court.current != null ? Court.current.width : 100f;
		float depth = Court.current != null ? Court.current.depth : 50f;
		
		if (playerNum == 1 || playerNum == 3)
		{
			return new Vector3(-CourtSide * width * 0.025f, 0f, 0f);
		}
		return new Vector3(-CourtSide * width * 0.12f, 0f, depth * 0.2f * -CourtSide);
	}
	
	/// <summary>
	/// Facing for the line-up spot: towards the basket the team attacks.
	/// </summary>
	public Quaternion GetCenterCourtRot()
	{
		return Quaternion.LookRotation(Vector3.right * CourtSide);
	}
	
	/// <summary>
	/// The nearest player of the other team, or null.
	/// </summary>
	public Player ClosestOpponent()
	{
		Player closest = null;
		float closestSqr = float.MaxValue;
		foreach (Player p in Opponents())
		{
			float sqr = (p.transform.position - transform.position).sqrMagnitude;
			if (sqr < closestSqr)
			{
				closestSqr = sqr;
				closest = p;
			}
		}
		return closest;
	}
	
	/// <summary>
	/// Number of opponents within a few units.
	/// </summary>
	public int OpponentProximity()
	{
		int count = 0;
		foreach (Player p in Opponents())
		{
			if ((p.transform.position - transform.position).sqrMagnitude < proximityRange * proximityRange)
			{
				count++;
			}
		}
		return count;
	}
	
	/// <summary>
	/// Chance (0 to 1) that a shot from pos at basket b misses: it grows with the distance from the
	/// rim along AnimationManager's shot difficulty curve.
	/// </summary>
	public static float ShotDifficulty(Vector3 pos, Basket b)
	{
		if (b == null)
		{
			return 1f;
		}
		
		Vector3 rim = b.RimEdgePosition();
		rim.y = 0f;
		pos.y = 0f;
		
		float maxDistance = Court.current != null ? Court.current.width * 0.5f : 50f;
		float t = Mathf.Clamp01(Vector3.Distance(pos, rim) / maxDistance);
		
		AnimationCurve curve = SingletonScript<AnimationManager>.Exists() ? SingletonScript<AnimationManager>.i.shotDifficultyCurve : null;
		return Mathf.Clamp01(EvaluateCurve(curve, t, t));
	}
	
	#endregion
	
	#region State Queries
	
	/// <summary>
	/// True when this machine plays this player: always outside multiplayer, and for the main
	/// player in a multiplayer game. Only then are its packets sent.
	/// </summary>
	public bool ManageNetworkPlayer()
	{
		return !MultiplayerGame() || IsMainPlayer();
	}
	
	/// <summary>
	/// From the shot jump until landing.
	/// </summary>
	public bool IsShooting()
	{
		return jumpKind == JumpKind.Shot;
	}
	
	/// <summary>
	/// In the shot jump with the ball still in the hands; only then can the shot be released.
	/// </summary>
	public bool IsJumpShooting()
	{
		return jumpKind == JumpKind.Shot && !shotReleased && HoldingBall != null;
	}
	
	/// <summary>
	/// From the start of a dunk through the rim until landing.
	/// </summary>
	public bool IsDunking()
	{
		return dunking;
	}
	
	public bool IsLanding()
	{
		return State == PlayerAnimator.State.Landing || State == PlayerAnimator.State.BlockLanding;
	}
	
	public bool IsBlocking()
	{
		return jumpKind == JumpKind.Block || State == PlayerAnimator.State.Blocking;
	}
	
	/// <summary>
	/// From the start of a pass until the teammate has caught it.
	/// </summary>
	public bool IsPassing()
	{
		return passing;
	}
	
	public bool IsTaunting()
	{
		return playerAnimator != null && playerAnimator.Taunting;
	}
	
	public bool IsMoving()
	{
		return movedRecently;
	}
	
	/// <summary>
	/// Current heading along the floor, as a unit vector.
	/// </summary>
	public Vector3 MovementDir()
	{
		if (!ManageNetworkPlayer() && previousMovementDir != Vector3.zero)
		{
			return previousMovementDir.normalized;
		}
		return movementDir;
	}
	
	public float AnimationTime(int layer)
	{
		return playerAnimator.AnimationTime(layer);
	}
	
	/// <summary>
	/// Progress through the dunk, 0 to 1.
	/// </summary>
	public float DunkAnimationTime()
	{
		if (dunkLength <= 0f)
		{
			return 1f;
		}
		return Mathf.Clamp01(dunkTimer / dunkLength);
	}
	
	public Vector3 HipsPosition()
	{
		if (hipsTransform != null)
		{
			return hipsTransform.position;
		}
		return transform.position + Vector3.up * (BodyHeight() * 0.5f);
	}
	
	public Vector3 HeadPosition()
	{
		if (headTransform != null)
		{
			return headTransform.position;
		}
		return transform.position + Vector3.up * (BodyHeight() * 0.9f);
	}
	
	#endregion
	
	#region Action Gates
	
	public bool CanShoot()
	{
		return HoldingBall != null && !Busy();
	}
	
	/// <summary>
	/// Holding the ball, on the target basket's half and free to act, with a full dunk meter
	/// unless ignoreDunkPower (bots dunk on their own terms). In the tutorial only once it allows
	/// dunks. A remote player's dunk was checked on its own side, so only the ball is asked for.
	/// </summary>
	public bool CanDunk(bool ignoreDunkPower)
	{
		if (HoldingBall == null || TargetBasket == null || dunking || jumpKind != JumpKind.None)
		{
			return false;
		}
		if (!ignoreDunkPower && dunkPower < 1f)
		{
			return false;
		}
		if (!ManageNetworkPlayer())
		{
			return true;
		}
		if (Busy() || !OnAttackingHalf())
		{
			return false;
		}
		if (SingletonScript<GameManager>.Exists() && SingletonScript<GameManager>.i.TutorialGame &&
			SingletonScript<TutorialManager>.Exists() && !SingletonScript<TutorialManager>.i.CanDunk)
		{
			return false;
		}
		return true;
	}
	
	public bool CanPass()
	{
		return HoldingBall != null && teammate != null && !Busy();
	}
	
	public bool CanSteal()
	{
		return HoldingBall == null && !Busy();
	}
	
	public bool CanBlock()
	{
		return HoldingBall == null && !Busy();
	}
	
	/// <summary>
	/// Whether the player may be steered at all. Blocking players may, so a blocker can drift
	/// with the shooter.
	/// </summary>
	public bool CanMove()
	{
		return enabled && stunTimer <= 0f && !dunking && jumpKind != JumpKind.Shot && jumpKind != JumpKind.JumpBall;
	}
	
	#endregion
	
	#region Movement
	
	/// <summary>
	/// Moves one frame along a floor direction; its length (up to 1) is the fraction of the run
	/// speed. The player turns towards the direction.
	/// </summary>
	public void Move(Vector3 dir)
	{
		dir.y = 0f;
		float amount = Mathf.Clamp01(dir.magnitude);
		if (amount < 0.0001f)
		{
			return;
		}
		Vector3 heading = dir.normalized;
		
		MoveBy(heading * baseSpeed * amount * Time.deltaTime);
		
		// signed angle from the facing to the heading, positive to the right
		Vector3 local = transform.InverseTransformDirection(heading);
		float angle = Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(heading), Mathf.Clamp01(turnSpeed * Time.deltaTime));
		
		movementDir = heading;
		didMove = true;
		
		if (animator != null)
		{
			animator.SetFloat("Speed", amount);
			animator.SetFloat("Direction", Mathf.Clamp(angle / 90f, -1f, 1f));
		}
	}
	
	/// <summary>
	/// Turns (about the vertical only) to look at a point.
	/// </summary>
	public void FacePosition(Vector3 pos)
	{
		Vector3 dir = pos - transform.position;
		dir.y = 0f;
		if (dir.sqrMagnitude > 0.0001f)
		{
			transform.rotation = Quaternion.LookRotation(dir);
		}
	}
	
	/// <summary>
	/// Game over: halts the player and, for a bot, its thinking.
	/// </summary>
	public void Stop()
	{
		Bot bot = GetComponent<Bot>();
		if (bot != null)
		{
			bot.StopThinking();
		}
		else if (PlayerAgent != null && !PlayerAgent.Locked)
		{
			PlayerAgent.ClearTarget();
		}
		
		didMove = false;
		movedRecently = false;
		currentSpeed = 0f;
		if (animator != null)
		{
			animator.SetFloat("Speed", 0f);
		}
	}
	
	private void UpdateInput()
	{
		if (!GameOn() || !CanMove() || Busy())
		{
			return;
		}
		if (PlayerAgent != null && PlayerAgent.Locked)
		{
			return;
		}
		if (!SingletonScript<Joystick>.Exists())
		{
			return;
		}
		
		// the camera looks along +z, so the stick's x and y map onto x and z
		Vector2 input = SingletonScript<Joystick>.i.GetInput();
		Vector3 dir = new Vector3(input.x, 0f, input.y);
		if (dir.sqrMagnitude > 1f)
		{
			dir.Normalize();
		}
		if (dir.sqrMagnitude > 0.0025f)
		{
			Move(dir);
		}
	}
	
	private void MoveBy(Vector3 delta)
	{
		if (characterController != null && characterController.enabled)
		{
			characterController.Move(delta);
		}
		else
		{
			transform.position += delta;
		}
		
		if (Court.current != null)
		{
			Vector3 pos = transform.position;
			Vector3 constrained = Court.ConstrainToCourt(pos, 1f);
			constrained.y = pos.y;
			transform.position = constrained;
		}
	}
	
	#endregion
	
	#region Scripted Movement
	
	/// <summary>
	/// Locked hands the player to PlayerAgent's scripted walks; Free gives it back to the controls
	/// or the bot.
	/// </summary>
	public void SetControlState(PlayerAgent.MovementType type)
	{
		PlayerAgent.movementType = type;
	}
	
	/// <summary>
	/// Walks to obj (when given) or p, calling cb with this player on arrival.
	/// </summary>
	public void SetTarget(GameObject obj, Vector3 p, Action<Player> cb)
	{
		Vector3 target = obj != null ? obj.transform.position : p;
		PlayerAgent.SetTargetPos(target, cb);
	}
	
	/// <summary>
	/// Speed of the current scripted walk; the next target starts at BaseSpeed again.
	/// </summary>
	public void SetMovementSpeed(float speed)
	{
		PlayerAgent.Speed = speed;
	}
	
	#endregion
	
	#region Shooting
	
	/// <summary>
	/// Jumps for a shot at the target basket (or, when given, at the point v, as a remote shot
	/// replays it).
	/// </summary>
	public void ShootJump(Vector3 v)
	{
		if (HoldingBall == null || jumpKind != JumpKind.None || dunking)
		{
			return;
		}
		
		Vector3 target = v;
		if (target == Vector3.zero)
		{
			target = TargetBasket != null ? TargetBasket.transform.position : transform.position + transform.forward;
		}
		FacePosition(target);
		
		State = PlayerAnimator.State.Shooting;
		shotWorth = Court.current != null ? Court.CalculateShotWorth(this) : 2;
		shotReleased = false;
		hasShot = true;
		timeSinceLastShot = 0f;
		
		AnimationManager am = SingletonScript<AnimationManager>.i;
		StartJump(JumpKind.Shot, am.shootAnimationLength, am.shootJumpHeight, am.shootHeightCurve);
		
		if (SendsPackets())
		{
			ByteStream packet = new ByteStream();
			packet.Serialize((int)PacketType.SHOOT_JUMP);
			packet.Serialize(NetworkTime.Time());
			packet.Serialize(playerNum);
			packet.Serialize(transform.position);
			packet.Serialize(target);
			MultiplayerManager.SendPacket(packet.Bytes, true);
		}
	}
	
	/// <summary>
	/// Lets go of the shot with its outcome already decided; the ball flies it to the basket.
	/// timeDiff is the release's offset from the perfect time, passed on to the other player.
	/// </summary>
	public void ShootRelease(bool willScore, float timeDiff)
	{
		if (!IsJumpShooting())
		{
			return;
		}
		
		Ball ball = holdingBall;
		shotReleased = true;
		HoldingBall = null;
		playerAnimator.ShootRelease();
		
		if (shotWorth == 3)
		{
			shotsAttempted3Pt++;
		}
		else
		{
			shotsAttempted++;
		}
		if (shotWorths != null)
		{
			shotWorths[ball] = shotWorth;
		}
		
		ball.SetShotWillScore(willScore);
		ball.Shoot(this, TargetBasket);
		SingletonScript<CourtManager>.i.Shoot(this, ball, ShotType.Normal);
		
		if (SendsPackets())
		{
			ByteStream packet = new ByteStream();
			packet.Serialize((int)PacketType.SHOOT_RELEASE);
			packet.Serialize(NetworkTime.Time());
			packet.Serialize(playerNum);
			packet.Serialize(willScore ? 1 : 0);
			packet.Serialize(timeDiff);
			packet.Serialize(0);
			MultiplayerManager.SendPacket(packet.Bytes, true);
		}
	}
	
	/// <summary>
	/// A release scores when it comes within the shot window of AnimationManager's perfect time.
	/// The window is maxShotOffset widened or narrowed by the shooting ability for the
	/// placement (CharacterManager.shootingAccuracyRange), and much narrower from the backcourt.
	/// </summary>
	public bool CalculateWillScore(float releaseTime, ShotPlacement placement)
	{
		float offset = releaseTime - SingletonScript<AnimationManager>.i.perfectShotTime;
		return Mathf.Abs(offset) < ShotWindow(placement);
	}
	
	/// <summary>
	/// What the release timing looked like, for the miss text.
	/// </summary>
	public string CalculateWillScoreStr(float releaseTime, ShotPlacement placement)
	{
		float offset = releaseTime - SingletonScript<AnimationManager>.i.perfectShotTime;
		float window = ShotWindow(placement);
		
		if (Mathf.Abs(offset) < window)
		{
			return "Perfect!";
		}
		if (offset > window * 2f)
		{
			return "Late Release";
		}
		if (offset > 0f)
		{
			return "Slightly Late";
		}
		if (offset < -window * 2f)
		{
			return "Early Release";
		}
		return "Slightly Early";
	}
	
	private float ShotWindow(ShotPlacement placement)
	{
		// Court judges the side by team number; a player attacking the other basket (the client
		// in the multiplayer modes) is not in the backcourt on the target basket's half
		if (placement == ShotPlacement.Backcourt && OnAttackingHalf())
		{
			placement = ShotPlacement.ThreePointer;
		}
		float ability = placement == ShotPlacement.TwoPointer ? Shooting2PtAbility() : Shooting3PtAbility();
		float window = SingletonScript<AnimationManager>.i.maxShotOffset;
		if (SingletonScript<CharacterManager>.Exists())
		{
			window += SingletonScript<CharacterManager>.i.shootingAccuracyRange.Lerp(ability);
		}
		if (placement == ShotPlacement.Backcourt)
		{
			window *= 0.25f;
		}
		return Mathf.Max(window, 0.01f);
	}
	
	#endregion
	
	#region Dunking
	
	/// <summary>
	/// Runs and jumps to the rim and slams the ball. -1 picks a dunk (an unlocked one for the main
	/// player); otherwise the dunk id is used, as a remote dunk gives it. Empties the dunk meter.
	/// The outcome is given to the held ball while the dunk is under way
	/// (Ball.SetShotWillScore); the main player's dunk runs in slow motion for the dunk bar.
	/// </summary>
	public void Dunk(int dunkNum = -1)
	{
		if (HoldingBall == null || dunking || jumpKind != JumpKind.None || TargetBasket == null)
		{
			return;
		}
		
		currentDunkNumber = dunkNum < 0 ? SingletonScript<AnimationManager>.i.GetRandomDunkNum(IsMainPlayer()) : dunkNum;
		dunksAttempted++;
		DunkPower = 0f;
		dunking = true;
		dunkTimer = 0f;
		dunkLength = SingletonScript<AnimationManager>.i.GetDunkLength(currentDunkNumber);
		
		FacePosition(TargetBasket.transform.position);
		State = PlayerAnimator.State.Dunking;
		if (animator != null)
		{
			animator.SetInteger("Dunk", DunkIndex(currentDunkNumber));
		}
		
		if (IsMainPlayer() && ManageNetworkPlayer())
		{
			BeginSlowMotion();
		}
		CharacterManager cm = SingletonScript<CharacterManager>.i;
		if (cm.dunkJumpClip != null)
		{
			AudioManager.PlayClipAtPosition(cm.dunkJumpClip, transform.position, 1f, UnityEngine.Random.Range(0.9f, 1f));
		}
		
		StopCoroutine("DunkHelper");
		StartCoroutine("DunkHelper");
		
		// raised while the ball is still held, so the dunk bar can give it its outcome
		SingletonScript<CourtManager>.i.Shoot(this, holdingBall, ShotType.Dunk);
		
		if (SendsPackets())
		{
			ByteStream packet = new ByteStream();
			packet.Serialize((int)PacketType.DUNK);
			packet.Serialize(NetworkTime.Time());
			packet.Serialize(playerNum);
			packet.Serialize(transform.position);
			packet.Serialize(currentDunkNumber);
			packet.Serialize(0);
			MultiplayerManager.SendPacket(packet.Bytes, true);
		}
	}
	
	/// <summary>
	/// Adds to the dunk meter; filling it raises the dunk power full event.
	/// </summary>
	public void IncreaseDunkPower(float amount)
	{
		if (amount <= 0f)
		{
			return;
		}
		bool wasFull = dunkPower >= 1f;
		DunkPower = dunkPower + amount;
		if (!wasFull && dunkPower >= 1f && SingletonScript<CourtManager>.Exists())
		{
			SingletonScript<CourtManager>.i.DunkPowerFull(this);
		}
	}
	
	/// <summary>
	/// Flies to the front of the rim, slams the ball through it (the ball goes in or not as it was
	/// told), hangs on the rim, then drops and lands.
	/// </summary>
	IEnumerator DunkHelper()
	{
		Basket basket = TargetBasket;
		Vector3 start = transform.position;
		groundY = start.y;
		Vector3 rim = basket.RimCenterPosition();
		
		Vector3 fromRim = start - rim;
		fromRim.y = 0f;
		if (fromRim.sqrMagnitude < 0.0001f)
		{
			fromRim = Vector3.right * -CourtSide;
		}
		Vector3 end = new Vector3(rim.x, groundY, rim.z) + fromRim.normalized * dunkRimOffset;
		float peak = Mathf.Max(0f, rim.y - groundY - BodyHeight() * 1.1f);
		
		AnimationCurve speedCurve = SingletonScript<AnimationManager>.i.dunkSpeedCurve;
		float slamTime = dunkLength * dunkSlamPart;
		
		// the run and jump to the rim
		while (dunkTimer < slamTime)
		{
			float t = dunkTimer / slamTime;
			Vector3 pos = Vector3.Lerp(start, end, Mathf.Clamp01(EvaluateCurve(speedCurve, t, t * t * (3f - 2f * t))));
			pos.y = groundY + peak * Mathf.Sin(t * Mathf.PI * 0.5f);
			transform.position = pos;
			FacePosition(new Vector3(rim.x, pos.y, rim.z));
			
			dunkTimer += Time.deltaTime;
			yield return null;
		}
		transform.position = end + Vector3.up * peak;
		
		// the slam
		Ball ball = holdingBall;
		if (ball != null)
		{
			HoldingBall = null;
			ball.Dunk(this, basket);
		}
		EndSlowMotion();
		State = PlayerAnimator.State.Hanging;
		
		float hangEnd = dunkLength * (dunkSlamPart + dunkHangPart);
		while (dunkTimer < hangEnd)
		{
			dunkTimer += Time.deltaTime;
			yield return null;
		}
		
		// the drop
		float dropStart = dunkTimer;
		while (dunkTimer < dunkLength)
		{
			float t = (dunkTimer - dropStart) / Mathf.Max(0.0001f, dunkLength - dropStart);
			Vector3 pos = transform.position;
			pos.y = groundY + peak * (1f - t * t);
			transform.position = pos;
			
			dunkTimer += Time.deltaTime;
			yield return null;
		}
		SetHeight(0f);
		
		dunkTimer = dunkLength;
		dunking = false;
		State = PlayerAnimator.State.Landing;
	}
	
	private int DunkIndex(int dunkID)
	{
		global::Dunk[] allDunks = SingletonScript<CharacterManager>.i.dunks;
		for (int i = 0; i < allDunks.Length; i++)
		{
			if (allDunks[i].id == dunkID)
			{
				return i;
			}
		}
		return 0;
	}
	
	private void BeginSlowMotion()
	{
		slowMotion = true;
		dunkSpeed = dunkSlowMotion;
		Time.timeScale = dunkSlowMotion;
		CharacterManager cm = SingletonScript<CharacterManager>.i;
		if (cm.slowMoCrumb != null)
		{
			cm.slowMoCrumb.Play();
		}
	}
	
	private void EndSlowMotion()
	{
		if (!slowMotion)
		{
			return;
		}
		slowMotion = false;
		dunkSpeed = 1f;
		// a pause in progress keeps its own time scale
		if (Mathf.Abs(Time.timeScale - dunkSlowMotion) < 0.001f)
		{
			Time.timeScale = 1f;
		}
	}
	
	#endregion
	
	#region Passing, Stealing, Blocking
	
	/// <summary>
	/// Throws the ball to the teammate, who catches it. The pass counts as under way until then.
	/// </summary>
	public void Pass()
	{
		if (HoldingBall == null || teammate == null || passing || dunking || jumpKind != JumpKind.None)
		{
			return;
		}
		
		passing = true;
		FacePosition(teammate.transform.position);
		State = PlayerAnimator.State.Passing;
		teammate.expectingPass = true;
		
		StartCoroutine(PassHelper(teammate));
		
		if (SendsPackets())
		{
			ByteStream packet = new ByteStream();
			packet.Serialize((int)PacketType.PASS);
			packet.Serialize(NetworkTime.Time());
			packet.Serialize(playerNum);
			MultiplayerManager.SendPacket(packet.Bytes, true);
		}
	}
	
	IEnumerator PassHelper(Player receiver)
	{
		yield return new WaitForSeconds(passReleaseTime);
		
		Ball ball = HoldingBall;
		if (ball == null || receiver == null)
		{
			passing = false;
			if (receiver != null)
			{
				receiver.expectingPass = false;
			}
			yield break;
		}
		
		HoldingBall = null;
		ball.FlyTowardsPlayer(receiver);
		
		float timer = 0f;
		// over once the ball is caught (by the teammate or an opponent in the way) or dropped
		while (timer < passMaxTime && ball.gameObject.activeSelf && ball.state == Ball.State.Passing)
		{
			timer += Time.deltaTime;
			yield return null;
		}
		
		passing = false;
		if (receiver != null)
		{
			receiver.expectingPass = false;
		}
	}
	
	/// <summary>
	/// Reaches for the ball of the nearest opponent in front; the steal ability decides whether it
	/// comes away. A won ball gives the team possession. (Every caller passes false for the flag.)
	/// </summary>
	public void Steal(bool b)
	{
		if (HoldingBall != null || Busy())
		{
			return;
		}
		
		stealing = true;
		State = PlayerAnimator.State.Stealing;
		StartCoroutine(StealHelper());
	}
	
	IEnumerator StealHelper()
	{
		yield return new WaitForSeconds(stealReachTime);
		stealing = false;
		
		if (HoldingBall != null || stunTimer > 0f)
		{
			yield break;
		}
		
		Player victim = null;
		float closestSqr = stealRange * stealRange;
		foreach (Player p in Opponents())
		{
			if (p.HoldingBall == null || p.IsShooting() || p.IsDunking() || p.IsPassing())
			{
				continue;
			}
			Vector3 toOpponent = p.transform.position - transform.position;
			toOpponent.y = 0f;
			float sqr = toOpponent.sqrMagnitude;
			if (sqr < closestSqr && (sqr < 1f || Vector3.Dot(transform.forward, toOpponent.normalized) > 0f))
			{
				closestSqr = sqr;
				victim = p;
			}
		}
		if (victim == null)
		{
			yield break;
		}
		
		if (UnityEngine.Random.Range(0f, 1f) >= StealChance())
		{
			yield break;
		}
		
		Ball ball = victim.HoldingBall;
		victim.HoldingBall = null;
		ball.Follow(this);
		HoldingBall = ball;
		steals++;
		if (SingletonScript<CourtManager>.i.ActiveTeam != teamNum)
		{
			SingletonScript<CourtManager>.i.SetActiveTeam(teamNum);
		}
	}
	
	private float StealChance()
	{
		float ability = StealAbility();
		AnimationCurve curve = SingletonScript<AnimationManager>.i.stealLikelyhoodCurve;
		return Mathf.Clamp01(EvaluateCurve(curve, ability, Mathf.Lerp(0.25f, 0.65f, ability)));
	}
	
	/// <summary>
	/// Jumps with the arms up; a shot ball that comes within reach on the way is knocked away.
	/// The block ends by landing (BlockLanding). (Every caller passes false for the flag.)
	/// </summary>
	public void Block(bool b)
	{
		if (HoldingBall != null || Busy())
		{
			return;
		}
		
		State = PlayerAnimator.State.Blocking;
		AnimationManager am = SingletonScript<AnimationManager>.i;
		StartJump(JumpKind.Block, am.blockAnimationLength, am.blockJumpHeight, am.blockHeightCurve);
	}
	
	private void CheckBlock()
	{
		if (!SingletonScript<BallManager>.Exists())
		{
			return;
		}
		
		Vector3 hands = transform.position + Vector3.up * BodyHeight() * 1.1f;
		foreach (Ball ball in SingletonScript<BallManager>.i.Balls)
		{
			if (ball == null || !ball.gameObject.activeSelf || !ball.IsShooting())
			{
				continue;
			}
			// only the other team's shots
			Player shooter = ball.Shooter;
			if (shooter == this || (shooter != null && shooter.TeamNum == teamNum))
			{
				continue;
			}
			if ((ball.transform.position - hands).sqrMagnitude < blockReach * blockReach)
			{
				BlockBall(ball);
				return;
			}
		}
	}
	
	private void BlockBall(Ball ball)
	{
		Vector3 away = ball.transform.position - transform.position;
		away.y = 0f;
		if (away.sqrMagnitude < 0.0001f)
		{
			away = transform.forward;
		}
		
		ball.Free();
		if (ball.rigidbody != null)
		{
			ball.rigidbody.velocity = away.normalized * 12f + Vector3.up * 6f;
		}
		
		blocks++;
		playerAnimator.DunkSlap();
		SingletonScript<CourtManager>.i.Block(this, ball);
	}
	
	#endregion
	
	#region Taunt, Stun, Jump Ball
	
	/// <summary>
	/// Plays a taunt (-1 for the first one) on the arms.
	/// </summary>
	public void Taunt(int tauntNum = -1, bool shortTaunt = false)
	{
		if (playerAnimator == null)
		{
			return;
		}
		playerAnimator.Taunt(tauntNum);
		
		if (SendsPackets())
		{
			ByteStream packet = new ByteStream();
			packet.Serialize((int)PacketType.TAUNT);
			packet.Serialize(NetworkTime.Time());
			packet.Serialize(playerNum);
			packet.Serialize(tauntNum);
			MultiplayerManager.SendPacket(packet.Bytes, true);
		}
	}
	
	/// <summary>
	/// Knocks the player down and away from source (the cone it ran into): it drops the ball and
	/// can't move for a moment.
	/// </summary>
	public void Stun(Vector3 source)
	{
		if (stunTimer > 0f || dunking)
		{
			return;
		}
		
		Ball ball = HoldingBall;
		if (ball != null)
		{
			HoldingBall = null;
			ball.Free();
		}
		
		// a stun interrupts a shot or a block in the air
		if (jumpKind != JumpKind.None)
		{
			jumpKind = JumpKind.None;
			SetHeight(0f);
		}
		if (State == PlayerAnimator.State.Blocking)
		{
			State = PlayerAnimator.State.BlockLanding;
		}
		
		stunTimer = stunLength;
		State = PlayerAnimator.State.Stunned;
		if (PlayerAgent != null && !PlayerAgent.Locked && PlayerAgent.HasTarget)
		{
			PlayerAgent.ClearTarget();
		}
		
		Vector3 away = transform.position - source;
		away.y = 0f;
		if (away.sqrMagnitude < 0.0001f)
		{
			away = -transform.forward;
		}
		StopCoroutine("StunHelper");
		StartCoroutine("StunHelper", away.normalized);
		
		CharacterManager cm = SingletonScript<CharacterManager>.i;
		if (cm.stunCrumb != null)
		{
			cm.stunCrumb.Play();
		}
		PlayerFace face = GetComponentInChildren<PlayerFace>();
		if (face != null)
		{
			face.BeAngry();
		}
		
		SingletonScript<CourtManager>.i.Stun(this, ball);
		
		if (SendsPackets())
		{
			ByteStream packet = new ByteStream();
			packet.Serialize((int)PacketType.STUN);
			packet.Serialize(NetworkTime.Time());
			packet.Serialize(playerNum);
			packet.Serialize(transform.position);
			packet.Serialize(source);
			MultiplayerManager.SendPacket(packet.Bytes, true);
		}
	}
	
	/// <summary>
	/// Slides back along AnimationManager's stun curve.
	/// </summary>
	IEnumerator StunHelper(Vector3 away)
	{
		AnimationCurve curve = SingletonScript<AnimationManager>.i.stunBackwardsCurve;
		float timer = 0f;
		float travelled = 0f;
		while (timer < stunLength)
		{
			float t = timer / stunLength;
			float distance = stunDistance * Mathf.Clamp01(EvaluateCurve(curve, t, Mathf.Sin(t * Mathf.PI * 0.5f)));
			MoveBy(away * (distance - travelled));
			travelled = distance;
			
			timer += Time.deltaTime;
			yield return null;
		}
	}
	
	/// <summary>
	/// The arcade tip-off: jumps for the ball, facing along dir.
	/// </summary>
	public void JumpBall(Vector3 dir)
	{
		if (jumpKind != JumpKind.None || dunking)
		{
			return;
		}
		
		FacePosition(transform.position + dir);
		State = PlayerAnimator.State.JumpBalling;
		AnimationManager am = SingletonScript<AnimationManager>.i;
		StartJump(JumpKind.JumpBall, am.jumpBallAnimationLength, am.blockJumpHeight, am.blockHeightCurve);
	}
	
	#endregion
	
	#region Jumps
	
	private void StartJump(JumpKind kind, float length, float height, AnimationCurve curve)
	{
		if (jumpKind == JumpKind.None)
		{
			groundY = transform.position.y;
		}
		jumpKind = kind;
		jumpTimer = 0f;
		jumpLength = Mathf.Max(0.05f, length);
		jumpHeight = height;
		jumpCurve = curve;
	}
	
	private void UpdateJump(float dt)
	{
		if (jumpKind == JumpKind.None)
		{
			return;
		}
		
		jumpTimer += dt;
		float t = Mathf.Clamp01(jumpTimer / jumpLength);
		SetHeight(jumpHeight * Mathf.Max(0f, EvaluateCurve(jumpCurve, t, Mathf.Sin(t * Mathf.PI))));
		
		if (jumpKind == JumpKind.Block)
		{
			CheckBlock();
		}
		
		if (t >= 1f)
		{
			Landed();
		}
	}
	
	private void Landed()
	{
		JumpKind kind = jumpKind;
		jumpKind = JumpKind.None;
		SetHeight(0f);
		
		switch (kind)
		{
			case JumpKind.Shot:
				// a shot held all the way down is a late release
				if (!shotReleased && HoldingBall != null)
				{
					jumpKind = JumpKind.Shot;
					float late = SingletonScript<AnimationManager>.i.shootAnimationLength - SingletonScript<AnimationManager>.i.perfectShotTime;
					ShootRelease(false, late);
					jumpKind = JumpKind.None;
				}
				State = PlayerAnimator.State.Landing;
				break;
			case JumpKind.Block:
				State = PlayerAnimator.State.BlockLanding;
				break;
			case JumpKind.JumpBall:
				State = PlayerAnimator.State.Idle;
				break;
		}
	}
	
	private void SetHeight(float height)
	{
		Vector3 pos = transform.position;
		pos.y = groundY + height;
		transform.position = pos;
	}
	
	#endregion
	
	#region Ball
	
	/// <summary>
	/// A ball came into the hands: a catch when a pass was on its way, a grab otherwise.
	/// </summary>
	private void GotBall(Ball ball)
	{
		if (playerAnimator == null)
		{
			return;
		}
		
		bool catching = expectingPass;
		expectingPass = false;
		
		if (!playerAnimator.PlayingOneShotAnimation() && !dunking && jumpKind == JumpKind.None)
		{
			State = catching ? PlayerAnimator.State.Catching : PlayerAnimator.State.Grabbing;
		}
		else if (animator != null)
		{
			animator.SetBool("Has Ball", true);
		}
	}
	
	private Transform FindBallTransform()
	{
		Transform found = null;
		foreach (Transform t in GetComponentsInChildren<Transform>())
		{
			if (t != transform && t.name.ToLower().Contains("ball") && t.GetComponent<Ball>() == null)
			{
				found = t;
				break;
			}
		}
		if (found == null)
		{
			GameObject anchor = new GameObject("Ball Transform");
			found = anchor.transform;
			found.parent = transform;
			found.localPosition = new Vector3(0f, BodyHeight() * 0.6f, 1f);
			found.localRotation = Quaternion.identity;
		}
		return found;
	}
	
	#endregion
	
	#region Network
	
	/// <summary>
	/// Applies a PLAYER_UPDATE of a remote player; the player then eases towards it, carried on
	/// along its movement direction.
	/// </summary>
	public void MultiplayerStateUpdate(Vector3 pos, Quaternion rot, float velocity)
	{
		networkPosition = pos;
		networkRotation = rot;
		networkVelocity = velocity;
		networkReceivedTime = Time.time;
		hasNetworkState = true;
	}
	
	private void UpdateRemote(float dt)
	{
		if (!hasNetworkState || jumpKind != JumpKind.None || dunking || stunTimer > 0f)
		{
			return;
		}
		
		float since = Mathf.Clamp(Time.time - networkReceivedTime, 0f, 0.5f);
		Vector3 target = networkPosition + previousMovementDir * networkVelocity * since;
		
		transform.position = Vector3.Lerp(transform.position, target, Mathf.Clamp01(10f * dt));
		transform.rotation = Quaternion.Slerp(transform.rotation, networkRotation, Mathf.Clamp01(10f * dt));
		
		if (animator != null && baseSpeed > 0f)
		{
			animator.SetFloat("Speed", networkVelocity / baseSpeed);
		}
	}
	
	private void UpdateNetworkSend()
	{
		if (!SendsPackets() || !GameOn())
		{
			return;
		}
		
		networkSendTimer -= Time.deltaTime;
		if (networkSendTimer > 0f)
		{
			return;
		}
		networkSendTimer = networkUpdateInterval;
		
		ByteStream packet = new ByteStream();
		packet.Serialize((int)PacketType.PLAYER_UPDATE);
		packet.Serialize(NetworkTime.Time());
		packet.Serialize(playerNum);
		packet.Serialize(currentSpeed);
		packet.Serialize(transform.position);
		packet.Serialize(transform.rotation);
		packet.Serialize(movedRecently ? movementDir : Vector3.zero);
		MultiplayerManager.SendPacket(packet.Bytes, false);
	}
	
	internal bool SendsPackets()
	{
		return MultiplayerGame() && IsMainPlayer() && SingletonScript<MultiplayerManager>.Exists() && SingletonScript<MultiplayerManager>.i.connected;
	}
	
	private static bool MultiplayerGame()
	{
		return SingletonScript<MultiplayerGameManager>.Exists() && SingletonScript<MultiplayerGameManager>.i.multiplayerGame;
	}
	
	#endregion
	
	#region Events
	
	/// <summary>
	/// Counts this player's made shots, feeds the dunk meter, and in a multiplayer game tells the
	/// other side what a local shot scored.
	/// </summary>
	private void scoreEvent(Player player, Ball ball, int points, ShotType shotType)
	{
		if (player != this)
		{
			return;
		}
		
		if (shotType == ShotType.Dunk)
		{
			dunks++;
		}
		else
		{
			int worth = points == 3 ? 3 : 2;
			if (ball != null && shotWorths != null && shotWorths.ContainsKey(ball))
			{
				worth = shotWorths[ball];
			}
			if (worth == 3)
			{
				shotsMade3Pt++;
			}
			else
			{
				shotsMade++;
			}
		}
		if (ball != null && shotWorths != null)
		{
			shotWorths.Remove(ball);
		}
		
		shotsInARow++;
		if (shotsInARow > mostShotsInARow)
		{
			mostShotsInARow = shotsInARow;
		}
		
		if (shotType != ShotType.Dunk && ManageNetworkPlayer() && SingletonScript<GameManager>.Exists())
		{
			IncreaseDunkPower(SingletonScript<GameManager>.i.DunkPowerForScore(this, points));
		}
		
		// remote scores come in with no ball; only local ones are sent on
		if (ball != null && SendsPackets())
		{
			ByteStream packet = new ByteStream();
			packet.Serialize((int)PacketType.SCORE);
			packet.Serialize(playerNum);
			packet.Serialize(points);
			packet.Serialize((int)shotType);
			MultiplayerManager.SendPacket(packet.Bytes, true);
		}
	}
	
	private void missEvent(Player player, Ball ball, int points, ShotType shotType)
	{
		if (player != this)
		{
			return;
		}
		if (ball != null && shotWorths != null)
		{
			shotWorths.Remove(ball);
		}
		shotsInARow = 0;
	}
	
	/// <summary>
	/// The stats count one game at a time.
	/// </summary>
	private void newGameEvent(GameType gameType)
	{
		shotsMade = 0;
		shotsAttempted = 0;
		shotsMade3Pt = 0;
		shotsAttempted3Pt = 0;
		blocks = 0;
		steals = 0;
		dunks = 0;
		dunksAttempted = 0;
		shotsInARow = 0;
		mostShotsInARow = 0;
		hasShot = false;
		timeSinceLastShot = 0f;
		if (shotWorths != null)
		{
			shotWorths.Clear();
		}
	}
	
	#endregion
	
	#region Helpers
	
	/// <summary>
	/// In an action that the controls and the bot must not interrupt.
	/// </summary>
	private bool Busy()
	{
		return jumpKind != JumpKind.None || dunking || passing || stealing || stunTimer > 0f ||
			(playerAnimator != null && playerAnimator.PlayingOneShotAnimation());
	}
	
	private bool IsMainPlayer()
	{
		return SingletonScript<PlayerManager>.Exists() && SingletonScript<PlayerManager>.i.MainPlayer == this;
	}
	
	/// <summary>
	/// The main player, played from the joystick, unless a bot plays it (the title model).
	/// </summary>
	private bool IsHumanControlled()
	{
		return !computerControlled && IsMainPlayer() && GetComponent<Bot>() == null;
	}
	
	private static bool GameOn()
	{
		return SingletonScript<CourtManager>.Exists() && SingletonScript<CourtManager>.i.GameOn;
	}
	
	private List<Player> Opponents()
	{
		List<Player> opponents = new List<Player>();
		if (!SingletonScript<PlayerManager>.Exists() || SingletonScript<PlayerManager>.i.Players == null)
		{
			return opponents;
		}
		foreach (Player p in SingletonScript<PlayerManager>.i.Players)
		{
			if (p != null && p != this && p.TeamNum != teamNum)
			{
				opponents.Add(p);
			}
		}
		return opponents;
	}
	
	/// <summary>
	/// On the half of the court the target basket stands on.
	/// </summary>
	private bool OnAttackingHalf()
	{
		Basket basket = TargetBasket;
		if (basket == null)
		{
			return true;
		}
		float basketX = basket.RimCenterPosition().x;
		return Mathf.Abs(basketX) < 0.01f || transform.position.x * basketX >= 0f;
	}
	
	private float BodyHeight()
	{
		return characterController != null ? characterController.height : 7f;
	}
	
	private bool IsMine(Component c)
	{
		return c != null && c.transform.IsChildOf(transform);
	}
	
	private Shoes CurrentShoes()
	{
		if (!SingletonScript<CharacterManager>.Exists())
		{
			return null;
		}
		return SingletonScript<CharacterManager>.i.ShoesOnCharacter(id);
	}
	
	private BallItem CurrentBallItem()
	{
		if (!IsMainPlayer() || !SingletonScript<CharacterManager>.Exists())
		{
			return null;
		}
		return SingletonScript<CharacterManager>.i.BallForID(SingletonScript<CharacterManager>.i.SelectedBallID);
	}
	
	private float Shooting2PtAbility()
	{
		BallItem ball = CurrentBallItem();
		return Mathf.Clamp01(shooting2PtAbility + (ball != null ? ball.shooting2PtAbility : 0f));
	}
	
	private float Shooting3PtAbility()
	{
		BallItem ball = CurrentBallItem();
		return Mathf.Clamp01(shooting3PtAbility + (ball != null ? ball.shooting3PtAbility : 0f));
	}
	
	private float StealAbility()
	{
		Shoes shoes = CurrentShoes();
		return Mathf.Clamp01(stealAbility + (shoes != null ? shoes.stealAbility : 0f));
	}
	
	private float SpeedAbility()
	{
		Shoes shoes = CurrentShoes();
		return Mathf.Clamp01(speedAbility + (shoes != null ? shoes.speedAbility : 0f));
	}
	
	/// <summary>
	/// A curve that has keys, or the fallback when the curve was left empty.
	/// </summary>
	private static float EvaluateCurve(AnimationCurve curve, float t, float fallback)
	{
		if (curve == null || curve.length == 0)
		{
			return fallback;
		}
		return curve.Evaluate(t);
	}
	
	#endregion
}
