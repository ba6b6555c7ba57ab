using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A basketball. Balls live in BallManager's pool (OnSpawned/OnDespawned) and are held by one
/// player at a time (Owner, whose HoldingBall it is while in the hands).
/// A shot's outcome is decided before it flies, so the flight is steered: a shot that will score
/// is flown over the rim and dropped through the basket's score trigger, where it scores; one that
/// will miss is flown to a point on the rim just outside the trigger and bounces off it into a
/// loose ball that bots chase and anyone can pick up by running into it.
/// </summary>
public class Ball : MonoBehaviour {
	
	/// <summary>
	/// Loose and Shooting count as nobody's ball (Bot.cs); every other state is possession.
	/// </summary>
	public enum State {
		Loose,		// on the court, free for anyone to pick up
		Held,		// in a player's hands
		Shooting,	// a jump shot in flight, or a made dunk dropping through the net
		Passing,	// flying to a player (a pass, the jump-ball tip, an inbound)
		Dunking,	// in the hands of a dunking player, until the slam
		OnRack,		// sitting on a ball rack
		Dead		// out of play: before the jump ball, while tossed, after a made basket
	}
	
	/// <summary>
	/// Ball item id (1000-based), the key of BallManager's prefab dictionary and pool.
	/// </summary>
	public int id = 1000;
	
	public Renderer mainRenderer;
	public Transform shadowTransform;
	public Renderer trailRenderer;
	
	/// <summary>
	/// The solid collider that bounces on the floor and rim.
	/// </summary>
	public Collider mainCollider;
	
	/// <summary>
	/// The trigger that meets players (pickup, interception of a pass) and the score trigger.
	/// </summary>
	public Collider triggerCollider;
	
	/// <summary>
	/// The hotspots this ball has been carried over (hotspot-style modes).
	/// </summary>
	public ShootoutBall shootoutBall;
	
	public State state = State.Loose;
	
	/// <summary>
	/// Seconds a player who just lost the ball (blocked, dropped) must wait before taking it back.
	/// </summary>
	public float regrabDelay = 0.5f;
	
	/// <summary>
	/// Pass flight speed in units per second.
	/// </summary>
	public float passSpeed = 45f;
	
	#region Private Fields
	
	enum Flight { None, Arc, Drop, Pass, Toss }
	
	Player owner;
	Player shooter;
	Player passTarget;
	Basket shotBasket;
	BallRack rack;
	ShotType shotType = ShotType.Normal;
	int shotPoints;
	bool shotWillScore;
	bool resolved;
	
	// The outcome given by SetShotWillScore, used up by the next Shoot or Dunk.
	bool shotDecided;
	bool decidedWillScore;
	
	Flight flight = Flight.None;
	Vector3 flightStart;
	Vector3 flightVelocity;
	float flightTime;
	float flightLength;
	float flightGravity;
	float passArcHeight;
	
	// The longest a shot's arc takes from the hand to the rim (see LaunchArc).
	const float MaxArcLength = 0.6f;
	
	Basket ignoredBasket;
	Player noPickupPlayer;
	float noPickupTimer;
	
	// Counts spawns, so a delayed Die from an earlier life never removes a respawned ball.
	int life;
	
	#endregion
	
	#region Public Properties
	
	/// <summary>
	/// The player holding the ball; null when nobody has it (a shot in flight, a loose ball). During
	/// a pass it is still the passer until the catch.
	/// </summary>
	public Player Owner { get { return owner; } }
	
	/// <summary>
	/// The player whose shot or dunk is in flight (or was last settled).
	/// </summary>
	public Player Shooter { get { return shooter; } }
	
	public Collider TriggerCollider { get { return triggerCollider; } }
	public Collider MainCollider { get { return mainCollider; } }
	
	/// <summary>
	/// The rack the ball sits on, or null.
	/// </summary>
	public BallRack Rack { get { return rack; } }
	
	#endregion
	
	#region Mono Behaviour Methods
	
	void Awake() {
		if (shootoutBall == null) {
			shootoutBall = GetComponent<ShootoutBall>();
		}
		if (shootoutBall == null) {
			shootoutBall = gameObject.AddComponent<ShootoutBall>();
		}
		if (mainRenderer == null) {
			mainRenderer = renderer;
		}
		if (mainCollider == null || triggerCollider == null) {
			FindColliders();
		}
		if (rigidbody == null) {
			gameObject.AddComponent<Rigidbody>();
		}
	}
	
	void Update() {
		if (noPickupTimer > 0f) {
			noPickupTimer -= Time.deltaTime;
		}
		
		switch (flight) {
		case Flight.Arc: UpdateArc(); break;
		case Flight.Drop: UpdateDrop(); break;
		case Flight.Pass: UpdatePass(); break;
		case Flight.Toss: UpdateToss(); break;
		}
		
		if (state == State.Held || state == State.Dunking) {
			UpdateHeld();
		}
		
		// A loose ball that has left the court is put back at centre court.
		if (state == State.Loose && transform.position.y < -50f) {
			transform.position = new Vector3(0f, 10f, 0f);
			rigidbody.velocity = Vector3.zero;
		}
	}
	
	void LateUpdate() {
		if (state == State.Held || state == State.Dunking) {
			FollowOwnerHand();
		}
		UpdateShadow();
	}
	
	void OnTriggerEnter(Collider other) {
		Touch(other);
	}
	
	void OnTriggerStay(Collider other) {
		Touch(other);
	}
	
	#endregion
	
	#region Pool Messages
	
	/// <summary>
	/// Sent by BallManager when the ball is taken from the pool.
	/// </summary>
	void OnSpawned() {
		life++;
		ResetBall();
	}
	
	/// <summary>
	/// Sent by BallManager before the ball goes back to the pool (and to brand-new pool copies).
	/// </summary>
	void OnDespawned() {
		life++;
		if (owner != null && owner.HoldingBall == this) {
			owner.HoldingBall = null;
		}
		if (rack != null) {
			rack.RemoveBall(this);
		}
		StopAllCoroutines();
		ResetBall();
	}
	
	#endregion
	
	#region Public Methods
	
	/// <summary>
	/// True while a shot is in flight (until it has gone through the net or off the rim).
	/// </summary>
	public bool IsShooting() {
		return state == State.Shooting;
	}
	
	/// <summary>
	/// Puts the ball in a player's hands; the previous holder, if any, loses it.
	/// </summary>
	public void Follow(Player player) {
		if (player == null) {
			return;
		}
		
		StopFlight();
		
		if (rack != null) {
			rack.RemoveBall(this);
			rack = null;
		}
		
		if (owner != null && owner != player && owner.HoldingBall == this) {
			owner.HoldingBall = null;
		}
		if (player.HoldingBall != null && player.HoldingBall != this) {
			player.HoldingBall.Free();
		}
		
		owner = player;
		shooter = null;
		passTarget = null;
		shotDecided = false;
		resolved = false;
		state = State.Held;
		player.HoldingBall = this;
		
		SetKinematic(true);
		if (mainCollider != null) {
			mainCollider.enabled = false;
		}
		RestoreRimCollisions();
		FollowOwnerHand();
		
		// Taking the ball in live arcade play changes possession.
		if (IsArcade() && SingletonScript<CourtManager>.Exists() && SingletonScript<CourtManager>.i.GameOn
			&& SingletonScript<CourtManager>.i.ActiveTeam != player.TeamNum) {
			SingletonScript<CourtManager>.i.SetActiveTeam(player.TeamNum);
		}
	}
	
	/// <summary>
	/// Lets go of the ball: it drops in front of its holder as a loose ball.
	/// </summary>
	public void Free() {
		Player prev = owner;
		if (owner != null && owner.HoldingBall == this) {
			owner.HoldingBall = null;
		}
		owner = null;
		passTarget = null;
		StopFlight();
		
		if (rack != null) {
			rack.RemoveBall(this);
			rack = null;
		}
		
		Vector3 v = Vector3.zero;
		if (prev != null) {
			v = prev.transform.forward * 2f;
			v.y = 0f;
			BlockRegrab(prev);
		}
		SetLoose(v);
		RestoreRimCollisions();
	}
	
	/// <summary>
	/// Releases a jump shot at the basket with the outcome last given to SetShotWillScore: a shot
	/// that will score drops through the score trigger, one that won't comes off the rim.
	/// </summary>
	public void Shoot(Player player, Basket basket) {
		bool willScore = shotDecided && decidedWillScore;
		shotDecided = false;
		
		if (player == null) {
			return;
		}
		
		ReleaseFromOwner();
		StopFlight();
		
		if (basket == null) {
			SetLoose(Vector3.zero);
			return;
		}
		
		shooter = player;
		shotBasket = basket;
		shotType = ShotType.Normal;
		shotWillScore = willScore;
		resolved = false;
		shotPoints = ShotWorth(player);
		state = State.Shooting;
		
		SetKinematic(true);
		if (mainCollider != null) {
			mainCollider.enabled = true;
		}
		IgnoreRim(basket);
		
		Vector3 target = willScore ? MadeShotPoint(basket) : MissedShotPoint(basket, player);
		LaunchArc(transform.position, target);
	}
	
	/// <summary>
	/// Fixes in advance whether the coming shot or the dunk under way scores (from the shooter,
	/// the dunk bar, a bot or the network).
	/// </summary>
	public void SetShotWillScore(bool willScore) {
		shotDecided = true;
		decidedWillScore = willScore;
		
		if (state == State.Held && owner != null && owner.IsDunking()) {
			state = State.Dunking;
		}
	}
	
	/// <summary>
	/// The dunker reached the rim: the ball goes through the hoop or off the rim as it was told.
	/// A dunk with no outcome given by now misses.
	/// </summary>
	public void Dunk(Player dunker, Basket basket) {
		bool score = shotDecided && decidedWillScore;
		shotDecided = false;
		
		ReleaseFromOwner();
		StopFlight();
		
		if (dunker == null || basket == null) {
			SetLoose(Vector3.zero);
			return;
		}
		
		shooter = dunker;
		shotBasket = basket;
		shotType = ShotType.Dunk;
		shotWillScore = score;
		resolved = false;
		state = State.Shooting;
		
		SetKinematic(true);
		if (mainCollider != null) {
			mainCollider.enabled = true;
		}
		IgnoreRim(basket);
		
		if (score) {
			transform.position = basket.RimCenterPosition() + Vector3.up * Radius() * 1.5f;
			StartDrop(Vector3.down * 12f);
		}
		else {
			transform.position = MissedShotPoint(basket, dunker);
			HitRim();
		}
	}
	
	/// <summary>
	/// Flies the ball to a player who catches it: a pass (the passer stays the Owner until the
	/// catch, and an opponent in the way takes it), the jump-ball tip, an inbound after a score.
	/// </summary>
	public void FlyTowardsPlayer(Player player) {
		if (player == null) {
			return;
		}
		Player passer = owner;
		if (passer != null && passer.HoldingBall == this) {
			passer.HoldingBall = null;
		}
		if (rack != null) {
			rack.RemoveBall(this);
			rack = null;
		}
		StopFlight();
		owner = passer;
		StartPassFlight(player);
	}
	
	/// <summary>
	/// Tosses the ball straight up at centre court for the arcade jump ball.
	/// </summary>
	public void ThrowUpInArcadeGame() {
		ReleaseFromOwner();
		StopFlight();
		state = State.Dead;
		SetKinematic(true);
		
		flightStart = new Vector3(0f, Mathf.Max(transform.position.y, 4f), 0f);
		transform.position = flightStart;
		flightGravity = Gravity();
		flightVelocity = Vector3.up * Mathf.Sqrt(2f * flightGravity * 10f);
		flightTime = 0f;
		flight = Flight.Toss;
	}
	
	/// <summary>
	/// Readies a freshly created arcade ball: still, out of play, until the jump ball.
	/// </summary>
	public void PrepareForArcadeGame() {
		ReleaseFromOwner();
		StopFlight();
		state = State.Dead;
		SetKinematic(true);
		transform.rotation = Quaternion.identity;
	}
	
	/// <summary>
	/// Display state: still, not physical, nobody's. Used for rack and reward balls.
	/// </summary>
	public void PutOnRack() {
		ReleaseFromOwner();
		StopFlight();
		state = State.OnRack;
		SetKinematic(true);
		if (mainCollider != null) {
			mainCollider.enabled = false;
		}
	}
	
	/// <summary>
	/// Puts the ball on the given rack, which can then hand it out.
	/// </summary>
	public void PutOnRack(BallRack ballRack) {
		PutOnRack();
		rack = ballRack;
	}
	
	public void StopTrail() {
		if (trailRenderer != null) {
			trailRenderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Returns the ball to the pool after the delay. Rack modes use each ball once.
	/// </summary>
	public void Die(float delay) {
		if (!gameObject.activeInHierarchy) {
			return;
		}
		StartCoroutine(DieHelper(delay, life));
	}
	
	#endregion
	
	#region Private Methods
	
	IEnumerator DieHelper(float delay, int dieLife) {
		yield return new WaitForSeconds(delay);
		if (dieLife != life) {
			yield break;
		}
		if (SingletonScript<BallManager>.Exists()) {
			SingletonScript<BallManager>.i.DespawnBall(this);
		}
	}
	
	void FindColliders() {
		Collider[] colliders = GetComponentsInChildren<Collider>();
		foreach (Collider c in colliders) {
			if (c.isTrigger) {
				if (triggerCollider == null) {
					triggerCollider = c;
				}
			}
			else if (mainCollider == null) {
				mainCollider = c;
			}
		}
		if (triggerCollider == null) {
			triggerCollider = mainCollider;
		}
		if (mainCollider == null) {
			mainCollider = triggerCollider;
		}
	}
	
	void ResetBall() {
		owner = null;
		shooter = null;
		passTarget = null;
		shotBasket = null;
		rack = null;
		resolved = false;
		shotDecided = false;
		noPickupPlayer = null;
		noPickupTimer = 0f;
		flight = Flight.None;
		state = State.Loose;
		RestoreRimCollisions();
		
		if (shootoutBall == null) {
			shootoutBall = GetComponent<ShootoutBall>();
		}
		if (shootoutBall != null) {
			shootoutBall.Reset();
		}
		if (trailRenderer != null) {
			trailRenderer.enabled = true;
		}
		if (mainCollider != null) {
			mainCollider.enabled = true;
		}
		if (rigidbody != null) {
			rigidbody.isKinematic = false;
			rigidbody.velocity = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Takes the ball out of its holder's hands without deciding where it goes.
	/// </summary>
	void ReleaseFromOwner() {
		if (owner != null && owner.HoldingBall == this) {
			owner.HoldingBall = null;
		}
		owner = null;
		passTarget = null;
	}
	
	void StopFlight() {
		flight = Flight.None;
		flightTime = 0f;
	}
	
	void SetKinematic(bool kinematic) {
		if (rigidbody == null) {
			return;
		}
		if (kinematic) {
			rigidbody.velocity = Vector3.zero;
			rigidbody.isKinematic = true;
		}
		else {
			rigidbody.isKinematic = false;
		}
	}
	
	void SetLoose(Vector3 velocity) {
		StopFlight();
		owner = null;
		passTarget = null;
		state = State.Loose;
		if (mainCollider != null) {
			mainCollider.enabled = true;
		}
		SetKinematic(false);
		if (rigidbody != null) {
			rigidbody.velocity = velocity;
		}
	}
	
	/// <summary>
	/// Leaves the flight to the physics with the given velocity, out of play.
	/// </summary>
	void SetDead(Vector3 velocity) {
		SetLoose(velocity);
		state = State.Dead;
	}
	
	void BlockRegrab(Player player) {
		noPickupPlayer = player;
		noPickupTimer = regrabDelay;
	}
	
	float Gravity() {
		return Mathf.Max(1f, -Physics.gravity.y);
	}
	
	float Radius() {
		if (mainCollider != null) {
			float r = mainCollider.bounds.extents.y;
			if (r > 0.01f) {
				return r;
			}
		}
		return 0.5f;
	}
	
	static bool GameManagerExists() {
		return SingletonScript<GameManager>.Exists();
	}
	
	static bool IsArcade() {
		return GameManagerExists() && SingletonScript<GameManager>.i.ArcadeGame;
	}
	
	/// <summary>
	/// Modes whose points come from the hotspots the ball was carried over.
	/// </summary>
	static bool IsHotspotMode() {
		if (!GameManagerExists()) {
			return false;
		}
		GameManager gm = SingletonScript<GameManager>.i;
		return gm.HotspotsGame || gm.AroundTheWorldGame || gm.ShootoutGame || gm.HorseGame;
	}
	
	/// <summary>
	/// Only the machine that manages a player reports its scores and misses; the other machine
	/// gets the score from the network.
	/// </summary>
	static bool LocalAuthority(Player player) {
		return player != null && player.ManageNetworkPlayer();
	}
	
	/// <summary>
	/// Value of a jump shot from where the shooter stands (2, or 3 from beyond the arc).
	/// </summary>
	int ShotWorth(Player player) {
		if (player.characterController == null) {
			return 2;
		}
		return Court.CalculateShotWorth(player);
	}
	
	/// <summary>
	/// Points for the settled shot: hotspot modes pay by hotspots (dunks a flat amount), the others
	/// 2 or 3 for a shot and 2 for a dunk.
	/// </summary>
	int PointsForShot() {
		if (IsHotspotMode() && shootoutBall != null) {
			return shotType == ShotType.Dunk ? shootoutBall.DunkPointWorth() : shootoutBall.PointWorth();
		}
		if (shotType == ShotType.Dunk) {
			return 2;
		}
		return shotPoints;
	}
	
	Vector3 MadeShotPoint(Basket basket) {
		return basket.RimCenterPosition() + Vector3.up * Radius();
	}
	
	/// <summary>
	/// A point on the rim, on the shooter's side, far enough out that the ball misses the trigger.
	/// </summary>
	Vector3 MissedShotPoint(Basket basket, Player player) {
		Vector3 center = basket.RimCenterPosition();
		Vector3 toShooter = player.transform.position - center;
		toShooter.y = 0f;
		toShooter = toShooter.sqrMagnitude > 0.0001f ? toShooter.normalized : basket.TowardsCourt();
		Vector3 dir = Quaternion.AngleAxis(Random.Range(-70f, 70f), Vector3.up) * toShooter;
		return center + dir * (basket.RimRadius() + Radius() * 1.1f) + Vector3.up * Radius() * 0.5f;
	}
	
	/// <summary>
	/// Starts a ballistic flight under gravity from start to target, with an arc that grows with
	/// the distance. A shot reaches the rim within MaxArcLength: the rack modes clear a spent
	/// rack's hotspots, which the last ball's points count, 0.8 s after that ball leaves the hand.
	/// </summary>
	void LaunchArc(Vector3 start, Vector3 target) {
		float g = Gravity();
		Vector3 flat = target - start;
		flat.y = 0f;
		float apex = Mathf.Max(start.y, target.y) + Mathf.Clamp(flat.magnitude * 0.3f, 2f, 12f);
		float up = Mathf.Sqrt(2f * (apex - start.y) / g);
		float down = Mathf.Sqrt(2f * (apex - target.y) / g);
		// A longer arc is flown faster, under a stronger pull.
		if (up + down > MaxArcLength) {
			float k = (up + down) / MaxArcLength;
			g *= k * k;
			up /= k;
			down /= k;
		}
		flightGravity = g;
		
		flightLength = Mathf.Max(0.2f, up + down);
		flightVelocity = flat / flightLength + Vector3.up * (g * up);
		flightStart = start;
		flightTime = 0f;
		flight = Flight.Arc;
		transform.position = start;
	}
	
	Vector3 ArcPosition(float t) {
		return flightStart + flightVelocity * t + Vector3.up * (-0.5f * flightGravity * t * t);
	}
	
	Vector3 ArcVelocity(float t) {
		return flightVelocity + Vector3.up * (-flightGravity * t);
	}
	
	void UpdateArc() {
		flightTime += Time.deltaTime;
		float t = Mathf.Min(flightTime, flightLength);
		transform.position = ArcPosition(t);
		
		if (flightTime >= flightLength) {
			if (shotWillScore) {
				StartDrop(ArcVelocity(flightLength));
			}
			else {
				HitRim();
			}
		}
	}
	
	/// <summary>
	/// A made shot falls straight down through the middle of the hoop.
	/// </summary>
	void StartDrop(Vector3 velocity) {
		Vector3 center = shotBasket.RimCenterPosition();
		transform.position = new Vector3(center.x, Mathf.Max(transform.position.y, center.y + Radius()), center.z);
		flightVelocity = new Vector3(0f, Mathf.Min(velocity.y, -4f), 0f);
		flightTime = 0f;
		flight = Flight.Drop;
		state = State.Shooting;
	}
	
	void UpdateDrop() {
		float dt = Time.deltaTime;
		flightVelocity += Vector3.up * (-Gravity() * dt);
		transform.position += flightVelocity * dt;
		
		if (!resolved && transform.position.y <= ScoreTriggerY()) {
			Scored();
		}
		
		if (transform.position.y <= ScoreTriggerBottom() - Radius()) {
			SetDead(flightVelocity);
			StartCoroutine(RestoreRimHelper(0.8f, life));
		}
	}
	
	float ScoreTriggerY() {
		if (shotBasket.scoreCollider != null && shotBasket.scoreCollider.bounds.size != Vector3.zero) {
			return shotBasket.scoreCollider.bounds.center.y;
		}
		return shotBasket.RimCenterPosition().y - 0.5f;
	}
	
	float ScoreTriggerBottom() {
		if (shotBasket.scoreCollider != null && shotBasket.scoreCollider.bounds.size != Vector3.zero) {
			return shotBasket.scoreCollider.bounds.min.y;
		}
		return shotBasket.RimCenterPosition().y - 1.5f;
	}
	
	/// <summary>
	/// The ball went through the score trigger.
	/// </summary>
	void Scored() {
		if (resolved) {
			return;
		}
		resolved = true;
		
		PlayClip(SingletonScript<BallManager>.Exists() ? SingletonScript<BallManager>.i.netScoreClips : null);
		
		int points = PointsForShot();
		if (LocalAuthority(shooter)) {
			if (SingletonScript<CourtManager>.Exists()) {
				SingletonScript<CourtManager>.i.Score(shooter, this, points, shotType);
			}
		}
		else if (!IsArcade()) {
			Die(1.9f);
		}
		
		if (shootoutBall != null) {
			shootoutBall.Score();
		}
	}
	
	/// <summary>
	/// A missed shot meets the rim and bounces away from the hoop as a loose ball.
	/// </summary>
	void HitRim() {
		resolved = true;
		StopFlight();
		
		PlayClip(SingletonScript<BallManager>.Exists() ? SingletonScript<BallManager>.i.rimClips : null);
		
		Vector3 center = shotBasket.RimCenterPosition();
		Vector3 outwards = transform.position - center;
		outwards.y = 0f;
		outwards = outwards.sqrMagnitude > 0.0001f ? outwards.normalized : shotBasket.TowardsCourt();
		outwards = Quaternion.AngleAxis(Random.Range(-35f, 35f), Vector3.up) * outwards;
		
		Vector3 bounce = outwards * Random.Range(4f, 8f) + Vector3.up * Mathf.Sqrt(2f * Gravity() * Random.Range(1.5f, 3.5f));
		SetLoose(bounce);
		StartCoroutine(RestoreRimHelper(0.5f, life));
		
		int points = PointsForShot();
		if (LocalAuthority(shooter)) {
			if (SingletonScript<CourtManager>.Exists()) {
				SingletonScript<CourtManager>.i.Miss(shooter, this, points, shotType);
			}
		}
		else if (!IsArcade()) {
			Die(1.6f);
		}
		
		if (shootoutBall != null) {
			shootoutBall.Miss();
		}
	}
	
	void StartPassFlight(Player to) {
		passTarget = to;
		state = State.Passing;
		SetKinematic(true);
		if (mainCollider != null) {
			mainCollider.enabled = false;
		}
		
		flightStart = transform.position;
		float distance = Vector3.Distance(flightStart, HandPosition(to));
		flightLength = Mathf.Clamp(distance / Mathf.Max(1f, passSpeed), 0.25f, 1.2f);
		passArcHeight = Mathf.Clamp(distance * 0.08f, 0.5f, 4f);
		flightTime = 0f;
		flight = Flight.Pass;
	}
	
	void UpdatePass() {
		if (passTarget == null) {
			Player passer = owner;
			ReleaseFromOwner();
			SetLoose(Vector3.zero);
			BlockRegrab(passer);
			return;
		}
		
		flightTime += Time.deltaTime;
		float s = Mathf.Clamp01(flightTime / flightLength);
		transform.position = Vector3.Lerp(flightStart, HandPosition(passTarget), s) + Vector3.up * (passArcHeight * 4f * s * (1f - s));
		
		if (s >= 1f) {
			Player catcher = passTarget;
			if (catcher.HoldingBall == null || catcher.HoldingBall == this) {
				Follow(catcher);
			}
			else {
				ReleaseFromOwner();
				SetLoose(Vector3.zero);
			}
		}
	}
	
	void UpdateToss() {
		flightTime += Time.deltaTime;
		Vector3 pos = ArcPosition(flightTime);
		if (flightTime > 0.1f && pos.y <= flightStart.y) {
			transform.position = new Vector3(pos.x, flightStart.y, pos.z);
			SetLoose(ArcVelocity(flightTime));
			return;
		}
		transform.position = pos;
	}
	
	void UpdateHeld() {
		if (owner == null) {
			// The holder is gone (destroyed).
			owner = null;
			SetLoose(Vector3.zero);
			return;
		}
		state = owner.IsDunking() ? State.Dunking : State.Held;
	}
	
	Vector3 HandPosition(Player player) {
		Transform hand = player.BallTransform;
		if (hand != null) {
			return hand.position;
		}
		return player.transform.position + player.transform.forward * 1.5f + Vector3.up * 4f;
	}
	
	void FollowOwnerHand() {
		if (owner == null) {
			return;
		}
		Transform hand = owner.BallTransform;
		if (hand != null) {
			transform.position = hand.position;
			transform.rotation = hand.rotation;
		}
		else {
			transform.position = HandPosition(owner);
		}
	}
	
	/// <summary>
	/// Places the blob shadow on the floor (layer 10) under the ball, fading with height. Title
	/// balls do this themselves.
	/// </summary>
	void UpdateShadow() {
		if (shadowTransform == null || GetComponent<TitleBall>() != null) {
			return;
		}
		
		Ray downRay = new Ray(transform.position, -Vector3.up);
		RaycastHit hit;
		LayerMask mask = 1 << 10;
		
		if (Physics.Raycast(downRay, out hit, Mathf.Infinity, mask)) {
			shadowTransform.position = hit.point + (Vector3.up * 0.1f);
			shadowTransform.rotation = Quaternion.LookRotation(hit.normal) * Quaternion.AngleAxis(90.0f, Vector3.right);
			if (shadowTransform.renderer != null) {
				shadowTransform.renderer.material.color = Color.Lerp(Color.white, new Color(1, 1, 1, 0), Mathf.InverseLerp(-6, 4, transform.position.y));
			}
		}
	}
	
	/// <summary>
	/// What the ball does when it meets a collider: the score trigger of the basket it is dropping
	/// through, or a player (layer 8).
	/// </summary>
	void Touch(Collider other) {
		if (other == null) {
			return;
		}
		
		if (flight == Flight.Drop && shotBasket != null && shotBasket.IsScoreCollider(other)) {
			Scored();
			return;
		}
		
		if (other.gameObject.layer != 8) {
			return;
		}
		Player player = other.GetComponent<Player>();
		if (player == null || !player.enabled) {
			return;
		}
		
		switch (state) {
		case State.Loose:
			TryPickUp(player);
			break;
		case State.Passing:
			// An opponent in the passing lane takes the ball.
			if (owner != null && player != owner && player != passTarget && player.TeamNum != owner.TeamNum) {
				TryPickUp(player);
			}
			break;
		case State.OnRack:
			if (rack != null) {
				rack.PlayerTouched(player);
			}
			break;
		}
	}
	
	void TryPickUp(Player player) {
		if (player.HoldingBall != null) {
			return;
		}
		if (player == noPickupPlayer && noPickupTimer > 0f) {
			return;
		}
		if (!player.ManageNetworkPlayer()) {
			return;
		}
		if (player.IsDunking() || player.State == PlayerAnimator.State.Stunned) {
			return;
		}
		if (SingletonScript<CourtManager>.Exists() && !SingletonScript<CourtManager>.i.GameOn) {
			return;
		}
		Follow(player);
	}
	
	void IgnoreRim(Basket basket) {
		if (ignoredBasket != null && ignoredBasket != basket) {
			RestoreRimCollisions();
		}
		if (SingletonScript<BallManager>.Exists()) {
			SingletonScript<BallManager>.i.IgnoreBasketCollisions(this, basket, true);
		}
		ignoredBasket = basket;
	}
	
	void RestoreRimCollisions() {
		if (ignoredBasket == null) {
			return;
		}
		if (SingletonScript<BallManager>.Exists()) {
			SingletonScript<BallManager>.i.IgnoreBasketCollisions(this, ignoredBasket, false);
		}
		ignoredBasket = null;
	}
	
	IEnumerator RestoreRimHelper(float delay, int restoreLife) {
		yield return new WaitForSeconds(delay);
		if (restoreLife == life && flight == Flight.None) {
			RestoreRimCollisions();
		}
	}
	
	void PlayClip(AudioClip[] clips) {
		if (clips == null || clips.Length == 0) {
			return;
		}
		AudioClip clip = clips[Random.Range(0, clips.Length)];
		if (clip != null) {
			AudioManager.PlayClipAtPosition(clip, transform.position, 1f, Random.Range(0.9f, 1.1f));
		}
	}
	
	#endregion
}
