using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A rack of balls taken from BallManager's pool. A player who runs into the rack (or one of its
/// balls) with empty hands takes a ball; with an owner set, only that player may. In multiplayer
/// only the machine that manages the player takes the ball (the player sends the grab); the other
/// machine replays it through GiveBall.
/// </summary>
public class BallRack : MonoBehaviour {
	
	/// <summary>
	/// Where the balls sit. Without spots the balls are lined up along the rack's x axis.
	/// </summary>
	public Transform[] ballSpots;
	
	/// <summary>
	/// Balls put on the rack by Fill(-1). Zero or less means one per spot (or 5 without spots).
	/// </summary>
	public int defaultBallCount = 0;
	
	/// <summary>
	/// Distance between balls when there are no spots.
	/// </summary>
	public float ballSpacing = 1.2f;
	
	/// <summary>
	/// Height of the balls above the rack's origin when there are no spots.
	/// </summary>
	public float ballHeight = 2f;
	
	List<Ball> balls = new List<Ball>();
	Player owner;
	
	#region Public Properties
	
	/// <summary>
	/// Balls still sitting on the rack; 0 means the rack is empty.
	/// </summary>
	public int VisibleBalls {
		get {
			int count = 0;
			foreach (Ball b in balls) {
				if (OnThisRack(b)) {
					count++;
				}
			}
			return count;
		}
	}
	
	#endregion
	
	#region Mono Behaviour Methods
	
	void OnTriggerEnter(Collider other) {
		Touch(other);
	}
	
	void OnTriggerStay(Collider other) {
		Touch(other);
	}
	
	#endregion
	
	#region Public Methods
	
	/// <summary>
	/// Refills the rack with count of the selected ball (-1 for the default count).
	/// </summary>
	public void Fill(int count) {
		FillWithBall(count, SingletonScript<CharacterManager>.i.SelectedBallID);
	}
	
	/// <summary>
	/// Refills the rack with count balls of the given id (-1 for the default count).
	/// </summary>
	public void FillWithBall(int count, int ballID) {
		Clear();
		
		int n = count < 0 ? DefaultCount() : count;
		for (int i = 0; i < n; i++) {
			Ball ball = SingletonScript<BallManager>.i.CreateBall(SpotPosition(i, n), ballID);
			if (ball == null) {
				break;
			}
			ball.PutOnRack(this);
			balls.Add(ball);
		}
	}
	
	/// <summary>
	/// Returns the balls still on the rack to the pool.
	/// </summary>
	public void Clear() {
		List<Ball> old = new List<Ball>(balls);
		balls.Clear();
		foreach (Ball b in old) {
			if (b != null && b.Rack == this && b.state == Ball.State.OnRack && SingletonScript<BallManager>.Exists()) {
				SingletonScript<BallManager>.i.DespawnBall(b);
			}
		}
	}
	
	/// <summary>
	/// Reserves the rack for one player (null frees it for anyone).
	/// </summary>
	public void SetOwner(Player player) {
		owner = player;
	}
	
	/// <summary>
	/// Hands the next ball on the rack to the player. Also replays a grab received from the
	/// network.
	/// </summary>
	public void GiveBall(Player player) {
		if (player == null) {
			return;
		}
		Ball ball = NextBall();
		if (ball == null) {
			return;
		}
		balls.Remove(ball);
		ball.Follow(player);
	}
	
	/// <summary>
	/// A player ran into the rack or one of its balls: takes a ball if allowed.
	/// </summary>
	public void PlayerTouched(Player player) {
		if (player == null || player.HoldingBall != null) {
			return;
		}
		if (owner != null && owner != player) {
			return;
		}
		if (!player.ManageNetworkPlayer() || player.IsDunking()) {
			return;
		}
		if (SingletonScript<CourtManager>.Exists() && !SingletonScript<CourtManager>.i.GameOn) {
			return;
		}
		GiveBall(player);
		
		// The other copy replays the grab from the same rack (MultiplayerManager.GrabBall).
		if (player.HoldingBall != null && player.SendsPackets()) {
			ByteStream packet = new ByteStream();
			packet.Serialize((int)PacketType.GRAB_BALL);
			packet.Serialize(NetworkTime.Time());
			packet.Serialize(player.PlayerNum);
			packet.Serialize(player.transform.position);
			packet.Serialize(SingletonScript<BallRacks>.i.RackNum(this));
			MultiplayerManager.SendPacket(packet.Bytes, true);
		}
	}
	
	/// <summary>
	/// Forgets a ball that has left the rack.
	/// </summary>
	public void RemoveBall(Ball ball) {
		balls.Remove(ball);
	}
	
	#endregion
	
	#region Private Methods
	
	void Touch(Collider other) {
		if (other == null || other.gameObject.layer != 8) {
			return;
		}
		Player player = other.GetComponent<Player>();
		if (player != null && player.enabled) {
			PlayerTouched(player);
		}
	}
	
	bool OnThisRack(Ball b) {
		return b != null && b.gameObject.activeSelf && b.Rack == this && b.state == Ball.State.OnRack;
	}
	
	Ball NextBall() {
		balls.RemoveAll(b => !OnThisRack(b));
		return balls.Count > 0 ? balls[0] : null;
	}
	
	int DefaultCount() {
		if (defaultBallCount > 0) {
			return defaultBallCount;
		}
		if (ballSpots != null && ballSpots.Length > 0) {
			return ballSpots.Length;
		}
		return 5;
	}
	
	Vector3 SpotPosition(int i, int count) {
		if (ballSpots != null && ballSpots.Length > 0) {
			Transform spot = ballSpots[i % ballSpots.Length];
			// More balls than spots are stacked on top of the first ones.
			return spot.position + Vector3.up * ballSpacing * (i / ballSpots.Length);
		}
		float offset = (i - (count - 1) * 0.5f) * ballSpacing;
		return transform.position + transform.right * offset + Vector3.up * ballHeight;
	}
	
	#endregion
}
