/*
 * Runs a computer-controlled basketball player. Update checks that the agent is unlocked, the bot
 * is thinking and the player can move, then calls BotAI. BotAI counts down any idle delay and
 * calls MakeDecision about every 0.05 seconds. MakeDecision classifies possession and pressure and
 * hands off to the no-possession, offense or defense routine. Those routines set destinations on
 * the PlayerAgent, with arrivedAtTarget as the arrival callback, or trigger shots, passes, steals,
 * blocks and dunks. The opponent to guard, targetPlayer, is set through the property or by
 * CourtManager's team-change event, and a separate coroutine taunts at random intervals.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Bot : MonoBehaviour {
	public enum Pressure { None, Medium, High }
	public enum SidesState { NoPossession, Offense, Defense }
	
	public Player Player { get { return player; } }
	public Player TargetPlayer { set { targetPlayer = value; } }
	
	Player player;
	PlayerAgent playerAgent;
	bool isThinking;

	SidesState sidesState;
	Pressure pressureLevel = Pressure.Medium;
	
	Player targetPlayer;
	/// <summary>
	/// The X distance is the gap GuardTarget leaves toward the basket, and times 1.5 it is
	/// DefenseAI's x tolerance; the Z distance is DefenseAI's depth tolerance.
	/// </summary>
	float defenseDistanceX = 6;
	float defenseDistanceZ = 4;
	float defenseMaxOffsetZ = 4;
	float blockingMaxDistance = 10;
	/// <summary>
	/// Radius within which DefenseAI rolls for steals; it is compared squared.
	/// </summary>
	float stealingMaxDistance = 6;

	/// <summary>
	/// Seconds during which BotAI makes no decisions; BeIdle sets it.
	/// </summary>
	float delayTime;
	/// <summary>
	/// Starts at 0, so the first decision runs on the second eligible frame, once the countdown
	/// goes negative; ForceShot raises it to 1-5 seconds.
	/// </summary>
	float timeUntilNextDecision;
	
	/// <summary>
	/// DefenseAI blocks only once AnimationTime(0) exceeds this random threshold; it is rerolled
	/// after each block.
	/// </summary>
	float blockingTime;
		
	/// <summary>
	/// One smoothed prediction that every PlayerTargetPos call shares, whichever player is passed
	/// in.
	/// </summary>
	Vector3 playerTarPos;
	
	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable stops the static event from reaching a
	/// disabled bot.
	/// </summary>
	void OnEnable() {
		CourtManager.changeActiveTeamEvent += ChangeTeamEvent;
	}
	
	void OnDisable() {
		CourtManager.changeActiveTeamEvent -= ChangeTeamEvent;
	}
	
	void Awake() {
		player = gameObject.GetComponent<Player>();
		playerAgent = gameObject.GetComponent<PlayerAgent>();
		isThinking = false;
		blockingTime = Random.Range(0.6f, 0.75f);
	}
	
	
	/// <summary>
	/// In arcade one-on-one games this waits frame by frame until the main ball has an owner, then
	/// starts thinking; other game types do not start thinking here. The taunt loop starts in every
	/// mode.
	/// </summary>
	IEnumerator Start() {
		if (SingletonScript<GameManager>.i.GameType == GameType.ArcadeOneOnOne) {
			while (SingletonScript<BallManager>.i.MainBall.Owner == null) {
				yield return null;
			}
			StartThinking();
		}

		//periodically check if we should taunt
		StartCoroutine(TauntHelper());
	}
	
	public void StartThinking() {
		float multiplier = 1;
		isThinking = true;
		if (SingletonScript<GameManager>.i.difficulty == GameDifficulty.Easy) {
			multiplier = .8f;
		} else if (SingletonScript<GameManager>.i.difficulty == GameDifficulty.Medium) {
			multiplier = 1;
		} else if (SingletonScript<GameManager>.i.difficulty == GameDifficulty.Hard) {
			multiplier = 1.1f;
		}
		
		// Difficulty scales the base speed by 0.8 (Easy), 1 (Medium) or 1.1 (Hard).
		player.BaseSpeed = SingletonScript<CharacterManager>.i.speedRange.Lerp(player.speedAbility) * multiplier;
	}
	
	/// <summary>
	/// Every 10-60 seconds, taunts only if a teammate, not this player, holds the ball and is not
	/// passing.
	/// </summary>
	IEnumerator TauntHelper() {
		while (true) {
			yield return new WaitForSeconds(Random.Range(10f, 60f));
			
			//fire taunt
			Ball ball = player.HoldingBall != null ? player.HoldingBall : SingletonScript<BallManager>.i.MainBall;
			
			bool ourTeamHasTheBall = ball.Owner != null && ball.Owner.TeamNum == player.TeamNum;
			if (ourTeamHasTheBall && ball.Owner != player && !ball.Owner.IsPassing()) {
				player.Taunt();
			}
		}
	}
	
	public void StopThinking() {
		isThinking = false;
		playerAgent.ClearTarget();
		player.DidMove = false;
	}
	
	
	void Update() {
		if (!playerAgent.Locked && isThinking && player.CanMove()) {
			BotAI();
		
			if (targetPlayer != null) {
				player.animator.SetLookAtPosition(targetPlayer.HeadPosition());
				player.animator.SetLookAtWeight(0.5f);
			}
			
			// While blocking, agent pathing is bypassed and the player steers toward a point 2
			// units in front of targetPlayer; Block is only reached from DefenseAI after a null
			// check on targetPlayer.
			if (playerAgent.HasTarget && player.State != PlayerAnimator.State.Blocking) {
				playerAgent.MoveToTarget();
			} else {
				if (player.State == PlayerAnimator.State.Blocking) {
					Vector3 p = targetPlayer.transform.position + targetPlayer.transform.forward * 2;
					Vector3 n = p - transform.position;
					n.y = 0;
					player.Move(n.normalized);
				}
			}
		}
	}

	void BotAI() {
		if (delayTime > 0) {
			delayTime -= Time.deltaTime;
			return;
		}
		
		if (timeUntilNextDecision < 0f) {
			MakeDecision();
			timeUntilNextDecision = 0.05f;
		}

		if (targetPlayer) {
			Debug.DrawLine(targetPlayer.transform.position, PlayerTargetPos(targetPlayer), Color.blue);
		}
		
		
		timeUntilNextDecision -= Time.deltaTime;
	}
	
	public void MakeDecision() {
		// Decisions are skipped while a one-shot animation plays.
		if (player.playerAnimator.PlayingOneShotAnimation()) { return; }
		
		Ball ball = player.HoldingBall != null ? player.HoldingBall : SingletonScript<BallManager>.i.MainBall;
		if (ball == null) {
			return;
		}
		
		// Writes straight into the sidesState and pressureLevel fields; if the ball is null,
		// pressure keeps its previous value.
		GetCurrentSideAndPressure(ref sidesState, ref pressureLevel);

		switch (sidesState) {
		case SidesState.NoPossession: NoPossessionAI(ball); break;
		case SidesState.Offense: OffenseAI(ball); break;
		case SidesState.Defense: DefenseAI(ball); break;
		}
	}



	void NoPossessionAI(Ball ball) {
		// When the game is off, the bot does not chase the ball within 6 seconds of its own last
		// shot.
		if (pressureLevel == Pressure.None && player.HasShot && player.TimeSinceLastShot < 6) { return; }
		GetBall(ball);
	}
	
	
	
	void OffenseAI(Ball ball) {
	
		int blockers = player.OpponentProximity();
		
		player.playerAnimator.SetIdle(0);
		
		if (player.HoldingBall != null) {
			//when in shooting area and open try and score
			if (OnShootingCourtSide()) {
				// Open at a 2-point spot, a 1-in-12 chance per decision to shoot; otherwise, open
				// with |x| over 20, a 1-in-30 chance. Either way the shot is set to score on draws
				// 40-99, which is 60%.
				if (AtGoodShootingLocation() && IsOpenWithBall()) {
					if (Random.Range(0, 12) == 0) {
						ForceShot(Random.Range(0, 100) >= 40);
					}
				} else if (IsOpenWithBall()) {
					if (Mathf.Abs(transform.position.x) > 20 && Random.Range(0, 30) == 0) {
						ForceShot(Random.Range(0, 100) >= 40);
					}
				}
			}
			
			if (SingletonScript<CourtManager>.i.GameClock < 3) {
				// The draw is 0.00-0.99; with a ShotDifficulty of 0.3, draws 0.30-0.99 succeed,
				// which is 70%.
				bool success = Random.Range(0, 100)/100f >= Player.ShotDifficulty(transform.position, player.TargetBasket);
				ForceShot(success);
			}
			
			//stop and look around
			if (!playerAgent.HasTarget && delayTime < 0.01f && pressureLevel <= Pressure.Medium && Random.Range(0, 10) > 3) {
				// Six in ten draws (values 4-9) pause for 0.3-2 seconds.
				BeIdle(Random.Range(0.3f, 2f));
			}
			
			//taunt
			if (player.Teammate != null && player.Teammate.IsDunking() && !player.IsTaunting() && Random.Range(0, 8) == 0) {
				player.Taunt();
			}
			
			//send or pass
			
			if (pressureLevel == Pressure.High && player.Teammate != null) {
				// Squared distances to the teammate and to the guarded opponent; both must exceed
				// their thresholds (4 and 1.4 units) before a pass.
				float tdistance = (player.transform.position - player.Teammate.transform.position).sqrMagnitude;
				float odistance = (targetPlayer.transform.position - transform.position).sqrMagnitude;
				
				List<Player> playersInTheWay = PlayersInPath(player.Teammate.transform.position - player.transform.position, true);
				// Only targetPlayer is looked for among the opponents the raycast toward the
				// teammate hits.
				bool opponentInPath = playersInTheWay.Contains(targetPlayer);
				
				int frequency = 5;
				// The chance per decision is 1 in 5 above Medium and 1 in 15 at Easy or Medium.
				if (SingletonScript<GameManager>.i.difficulty == GameDifficulty.Medium  || SingletonScript<GameManager>.i.difficulty == GameDifficulty.Easy) { frequency = 15;}
				if (Random.Range(0, frequency)==0  && odistance > 1.4f*1.4f && tdistance > 4*4) {
					// A blocked lane still passes 1 time in 8.
					bool pass = !opponentInPath || Random.Range(0, 8) == 0;
					if (pass) { Pass(); }
				}
			}

			// Picks a new destination when the agent is idle, or 1 time in 12 under high pressure.
			if (!playerAgent.HasTarget || (pressureLevel == Pressure.High && Random.Range(0, 12) == 0)) { MoveWithBall(ball); }
		} else {	//we don't have the ball
			GetOpen(ball);
		}
	}
	
	
	void DefenseAI(Ball ball) {
		if (targetPlayer == null) { return; }
		if (targetPlayer.IsDunking()) { return; }
		
		// Blocks when the target is shooting, we are not already blocking, our animation time has
		// passed blockingTime, we are within 6 units, and our x lies between the shooter's x and
		// the basket's x according to Mathfx.Between.
		if (targetPlayer.IsShooting() && !player.IsBlocking() && player.AnimationTime(0) > blockingTime) {
			if ((transform.position - targetPlayer.transform.position).sqrMagnitude < 6*6) {
				if (Mathfx.Between(transform.position.x, targetPlayer.transform.position.x, targetPlayer.TargetBasket.transform.position.x)) {
					Block(targetPlayer);
				}
			}
		}
		
		float sqDistance = (targetPlayer.transform.position - player.transform.position).sqrMagnitude;
		if  (sqDistance < stealingMaxDistance * stealingMaxDistance) {
			// There are two independent steal rolls per decision: 1 in 20 outside the backcourt,
			// plus 1 in 40 anywhere.
			if (Random.Range(0, 20) == 0 && Court.GetPlacement(player) != ShotPlacement.Backcourt) {
				Steal(targetPlayer);
			}
			
			if (Random.Range(0, 40) == 0) {
				Steal(targetPlayer);
			}
		}
		
		
		// Compares against the current destination when there is one, so a guard spot already
		// being approached is not replaced.
		Vector3 playerPos = playerAgent.HasTarget ? playerAgent.TargetPos : transform.position;
		Vector3 opponentTarPos = targetPlayer.IsMoving() ? PlayerTargetPos(targetPlayer) : targetPlayer.transform.position;
		
		//are we close enough to the guy
		bool closeEnoughY = true;
		bool closeEnoughX = true;
		// Depth uses the opponent's current z and width uses the predicted x; with the defaults,
		// staying within 4 units in z and 9 units in x keeps the current position.
		closeEnoughY = Mathf.Abs(targetPlayer.transform.position.z - playerPos.z) < defenseDistanceZ;
		closeEnoughX = Mathf.Abs(opponentTarPos.x - playerPos.x) < defenseDistanceX*1.5f;
		
		if (closeEnoughY && closeEnoughX) { return; }
		
		Vector3 guardPosition = GuardTarget(targetPlayer);
		
		playerAgent.SetTargetPos(guardPosition, arrivedAtTarget);


	}
	
	
	
	/// <summary>
	/// Arrival callback for SetTargetPos: on defense it faces the opponent, and on offense it faces
	/// the basket when holding the ball or faces the ball-carrying teammate.
	/// </summary>
	void arrivedAtTarget(Player p) {
		if (sidesState == SidesState.Defense) {
			if (targetPlayer != null) {
				player.FacePosition(targetPlayer.transform.position);
				if (targetPlayer.HoldingBall != null) { player.playerAnimator.SetIdle(2); }
			}
		} else if (sidesState == SidesState.Offense) {
			if (player.HoldingBall != null) {
				player.FacePosition(player.TargetBasket.transform.position);
			} else if (player.HoldingBall == null && (player.Teammate.HoldingBall != null)) {
				player.FacePosition(player.Teammate.transform.position);
				
				//chance to idle
				if (Random.Range(0, 10) > 5) {
				BeIdle(0.4f);	
				} else {
					BeIdle(Random.Range(0.4f, 0.8f));
				}
				
				
			}
		}
	}
	
	
	void GetCurrentSideAndPressure(ref SidesState side, ref Pressure pressure) {
		Ball ball = player.HoldingBall != null ? player.HoldingBall : SingletonScript<BallManager>.i.MainBall;
		if (ball == null) {
			side = SidesState.NoPossession; return;
		}
		
		//get pressure level
		float gameClock = SingletonScript<CourtManager>.i.GameClock;
		float shotClock = SingletonScript<CourtManager>.i.ShotClock;
		
		if (SingletonScript<CourtManager>.i.GameOn) {
			// Pressure is High near the end of either clock in arcade one-on-one, or in any mode
			// when an opponent is within 5 units.
			if ((SingletonScript<GameManager>.i.GameType == GameType.ArcadeOneOnOne && (shotClock < 2 || gameClock < 2)) || OpponentNearby()) {
				pressure = Pressure.High;
			} else {
				pressure = Pressure.Medium;
			}
		} else {
			pressure = Pressure.None;
		}
		
		
		//get possession state
		bool noPossession = ball.state == Ball.State.Loose || ball.state == Ball.State.Shooting;
		bool ourBall = ball.Owner != null && ball.Owner.gameObject == gameObject;
		bool ownerOnOurTeam = ball.Owner != null && ball.Owner.TeamNum == player.TeamNum;
		
		if (noPossession ) {
			side =  SidesState.NoPossession;
		} else if (ourBall || ownerOnOurTeam) {
			side = SidesState.Offense;
		} else {
			side = SidesState.Defense;
		}
	}

	/// <summary>
	/// Predicts where p will be one second ahead, then moves the stored estimate 20% of the way
	/// there. For example, from (0,0,0) toward (10,0,0) the calls give (2,0,0), then (3.6,0,0).
	/// </summary>
	Vector3 PlayerTargetPos(Player p) {
		Vector3 desiredPos = p.transform.position + p.MovementDir()*p.CurrentSpeed*1;
		playerTarPos = Vector3.Lerp(playerTarPos, desiredPos, 0.2f);
		return playerTarPos;
	}
	
	/// <summary>
	/// Projects the ball 0.1 seconds ahead using only its horizontal velocity.
	/// </summary>
	Vector3 BallTargetPos(Ball b) {
		Vector3 n = new Vector3(b.rigidbody.velocity.x, 0, b.rigidbody.velocity.z);
		Vector3 p = b.transform.position + n * 0.1f;
		return p;
	}
	
	/// <summary>
	/// Returns 1, except 0.55-0.65 when there is no pressure.
	/// </summary>
	float MultiplierForPressure(Pressure p) {
		if (p == Pressure.High) { return 1; }
		if (p == Pressure.Medium) { return 1; }
		if (p == Pressure.None) { return 0.6f + Random.Range(-0.05f, 0.05f); }
		return 1;
	}
	
	void GetBall(Ball ball) {
		if (player.Teammate != null) {
			// A loose ball is left to a teammate who is closer to it.
			if ((ball.transform.position - player.Teammate.transform.position).sqrMagnitude < (ball.transform.position - transform.position).sqrMagnitude) {
				return;
			}
		}
		
		// A target set less than 0.2 seconds ago is kept.
		if (playerAgent.HasTarget && playerAgent.TimeOnTarget < 0.2f) { return; }
		
		playerAgent.SetTargetBall(ball, null);
	}
	
	
	public void MoveWithBall(Ball ball) {

		bool shouldHoldOut = false;
		
		// Both players standing still gives a 1-in-30 pass chance.
		if (!player.IsMoving() && Random.Range(0, 30) == 0 && player.Teammate != null && !player.Teammate.IsMoving()) {
			Pass();
		}
			
		int DunkFrequency = 15;
		// The dunk chance is 1 in 30 at or below Medium in enum order and 1 in 15 above it.
		if (SingletonScript<GameManager>.i.difficulty <= GameDifficulty.Medium) { DunkFrequency = 30;}
		
		if (player.CanDunk(true) && Random.Range(0, DunkFrequency) == 0) { ForceDunk(); }
		
		Vector3 pos = SensibleShotLocation(2);
		
		if (!shouldHoldOut) {
			// The integer Random.Range aims for a 2- or 3-point spot; from the backcourt, the bot
			// first crosses to the front court.
			pos = SensibleShotLocation(Random.Range(2, 4));
		}
		
		if (Court.GetPlacement(player) == ShotPlacement.Backcourt) {
			pos = RandomBackcourtToFrontPosition();
		}
		
		playerAgent.SetTargetPos(pos, arrivedAtTarget);
	}
	
	Vector3 RandomBackcourtToFrontPosition() {
		if (Random.Range(0,2) == 0) {
			// x is the player's CourtSide value, and z is 32% of the court depth to either side of
			// centre.
			return new Vector3(player.CourtSide*1, 0, Court.current.depth*0.32f);
		} else {
			return new Vector3(player.CourtSide*1, 0, Court.current.depth*-0.32f);
		}
	}
	
	bool IsOpenWithBall() {
		return player.HoldingBall != null && !OpponentNearby();
	}
	
	void BeIdle(float time) {
		delayTime = time;
	}
	
	void GetOpen(Ball ball) {
		if (playerAgent.HasTarget) { return; }
		//move wherever...
		if (Random.Range(0, 10) > 2) {
			int loops = 500;
			float minDistance = 13;
			Vector3 pos;
			do {
				pos = SensibleShotLocation(Random.Range(1, 3));
				loops--;
			} while (Vector3.Distance(player.Teammate.transform.position, pos) < minDistance && loops > 0);

			
				
			playerAgent.SetTargetPos(pos, arrivedAtTarget);
		} else {
			BeIdle(Random.Range(0.2f, 0.8f));
		}
	}
	
	/// <summary>
	/// Places the guard distanceX along the opponent-to-basket direction from the opponent's
	/// current or predicted position. One time in 3 it tightens the gap, so 6 becomes 2.4-4.8. The
	/// result is clamped with Court.ConstrainToCourt(…, 5).
	/// </summary>
	Vector3 GuardTarget(Player p) {
		float distanceX = defenseDistanceX;
		
		if (Random.Range(0, 3) == 0) {
			distanceX *= Random.Range(0.4f, 0.8f);
		}
		Vector3 opponentTarPos = targetPlayer.IsMoving() ? PlayerTargetPos(p) : p.transform.position;
		Vector3 opponentToBasket = (p.TargetBasket.transform.position - p.transform.position).normalized;
		Vector3 guardPos = opponentTarPos + opponentToBasket * distanceX;
		
		return Court.ConstrainToCourt(guardPos, 5);
	}
	

	void Block(Player p) {
		// Clearing the agent target lets Update's blocking branch take over steering.
		playerAgent.ClearTarget();
		player.FacePosition(p.transform.position);
		player.Block(false);
		blockingTime = Random.Range(0.6f, 0.75f);
	}
	
	void Pass() {
		playerAgent.ClearTarget();
		player.Pass();
	}
	
	void Steal(Player p) {
		playerAgent.ClearTarget();
		player.FacePosition(p.transform.position);
		player.Steal(false);
	}
	
	void Dunk() {
		playerAgent.ClearTarget();
		player.Dunk();
	}
	
	void ForceDunk() {
		bool shouldScore = false;
		// The make chance is 1 in 2 at or below Medium, and 2 in 9 above it (draws 7 and 8).
		if (SingletonScript<GameManager>.i.difficulty <= GameDifficulty.Medium) {
			shouldScore = Random.Range(0,2) == 0;
		} else {
			shouldScore = Random.Range(0,9) > 6;
		}
		player.Dunk();
		player.HoldingBall.SetShotWillScore(shouldScore);
	}
	
	void ForceShot(bool willScore) {
		playerAgent.ClearTarget();
		ForceShotB(Vector3.zero, willScore);
		// Delays the next decision by 1-5 seconds so the shot can play out.
		timeUntilNextDecision = Random.Range(1f, 5f);
	}
	
	public void ForceShotB(Vector3 jumpVel, bool score) {
		if (!player.CanShoot()) { return; }
		StartCoroutine(ShootHelper(jumpVel,score));
	}
	
	/// <summary>
	/// Jumps, then releases perfectShotTime plus 0.02 seconds later.
	/// </summary>
	IEnumerator ShootHelper(Vector3 jumpVel, bool score) {
		player.ShootJump(jumpVel);
		yield return new WaitForSeconds(SingletonScript<AnimationManager>.i.perfectShotTime + 0.02f);
		player.ShootRelease(score, 0.8f);
	}
	
	void ChangeTeamEvent(int teamNum) {
		//new opponent
		
		if (player.TeamNum != teamNum) {
			// An even PlayerNum guards the first player of the opposing team and an odd one guards
			// the second. If the event's team is ours, the opposing team is the other of 0 and 1.
			targetPlayer = player.PlayerNum % 2 == 0 ? SingletonScript<CourtManager>.i.FirstPlayerForTeam(teamNum) : SingletonScript<CourtManager>.i.SecondPlayerForTeam(teamNum);
		} else {
			targetPlayer = player.PlayerNum % 2 == 0 ? SingletonScript<CourtManager>.i.FirstPlayerForTeam(teamNum == 0 ? 1 : 0) : SingletonScript<CourtManager>.i.SecondPlayerForTeam(teamNum == 0 ? 1 : 0);
		}
		
		player.playerAnimator.SetIdle(0);
	}
	
	/// <summary>
	/// True when the closest opponent is within 6 units and in the Stealing state.
	/// </summary>
	bool NearbyOpponentTryingToSteal() {
		Player p = player.ClosestOpponent();
		if (p == null) { return false; }
		return (Vector3.Distance(p.transform.position, transform.position) < 6 && p.State == PlayerAnimator.State.Stealing);
	}
	

	
	/// <summary>
	/// Keeps resampling while the shot worth differs from forPoints, fewer than 10 resamples have
	/// run, and the sample is not more than 8 units from the teammate. A far-enough sample
	/// therefore ends the loop whatever its worth, and with no teammate only the worth and the
	/// count can end it.
	/// </summary>
	Vector3 SensibleShotLocation(int forPoints) {
		Vector3 returnVector = Court.RandomPosition(player.TeamNum, true);
		
		int shotValue = Court.CalculateShotWorth(returnVector, player.TeamNum);
		
		int i = 0;
		bool farFromTeammate = player.Teammate != null && (player.Teammate.transform.position - returnVector).sqrMagnitude > 8*8;
		
		while (shotValue != forPoints && i < 10 && farFromTeammate == false) {
			returnVector = Court.RandomPosition(player.TeamNum, true);
			farFromTeammate = player.Teammate != null && (player.Teammate.transform.position - returnVector).sqrMagnitude > 8*8;
			
			shotValue = Court.CalculateShotWorth(returnVector, player.TeamNum);
			
			float shotThreshold = 18*18;
			Vector3 p = returnVector; p.y = 0;
			bool passShotThreshold =  (p - player.TargetBasket.RimEdgePosition()).sqrMagnitude > shotThreshold;
			
			if (passShotThreshold) {
				// Samples more than 18 units from the rim get 10, which never matches forPoints,
				// so the loop continues.
				shotValue = 10;
			}

			
			
			
			i++;
		}
		return returnVector;
	}
	
	/// <summary>
	/// Team 0 shoots toward positive x and team 1 toward negative x.
	/// </summary>
	bool OnShootingCourtSide() {
		if (player.TeamNum == 0) {
			if (transform.position.x > 0 ) { return true;} 
		} 
		
		if (player.TeamNum == 1) {
			if (transform.position.x < 0 ) { return true;} 
		}
		
		return false;
	}
	
	
	
	bool AtGoodShootingLocation() {
		bool inGoodShootingLocation = Court.CalculateShotWorth(player) == 2;
 
		
		return inGoodShootingLocation;
	}
	
	
	/// <summary>
	/// Casts up to 20 units along dir on layer 8 and collects each hit's Player, keeping only other
	/// teams when opponentsOnly is set.
	/// </summary>
	List<Player> PlayersInPath(Vector3 dir, bool opponentsOnly=false) {
		LayerMask mask = 1 << 8;
		
		List<Player> objectsInPath = new List<Player>();
		RaycastHit[] hits = Physics.RaycastAll(new Ray(transform.position, dir), 20f, mask);
		
		foreach (RaycastHit hit in hits) {
			Player hitPlayer = hit.collider.gameObject.GetComponent<Player>();
			
			if (opponentsOnly) {
				if (hitPlayer.TeamNum != player.TeamNum) { objectsInPath.Add(hitPlayer); }
			} else {
				objectsInPath.Add(hitPlayer);
			}
		}
		return objectsInPath;
	}
	
	bool OpponentNearby() {
		Player opponent = player.ClosestOpponent();
		if (opponent == null) { return false; }
		
		return (opponent.transform.position - transform.position).sqrMagnitude < 5*5;
	}
	
	
	/// <summary>
	/// True when the ball is owned, we are nearer the active team's basket than the ball is, and
	/// the ball is within 12 units.
	/// </summary>
	bool OpponentIsShootingAndFurtherAway() {
		Ball ball = SingletonScript<BallManager>.i.MainBall;
		Basket basket = Basket.BasketForActiveTeam();
		
		if (ball.Owner == null) { return false; }
		
		if (Vector3.Distance(basket.transform.position, transform.position) < Vector3.Distance(basket.transform.position, ball.transform.position) && Vector3.Distance(ball.transform.position, transform.position) < 12) {
			return true;
		}
		return false;
	}
	
	
	bool CanRunAndDunk() {
		return false;
	}
}
