using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Around the World, the turn-based multiplayer mode. In each turn the active player has a rack
/// of balls to score the hotspots standing on the "Around The World Hotspots" spots; the turn
/// ends when they are all scored or the balls run out. The server plays the first turn. The
/// active side sends START_TURN with the hotspot numbers and END_TURN when done, and the other
/// side mirrors them. The game ends when the clock runs out.
/// </summary>
public class AroundTheWorldGameManager : SingletonScript<AroundTheWorldGameManager> {

	#region Serialized Variables

	public Hotspot[] hotspotPrefabs;
	public AudioCrumb newTurnCrumb;
	public int ballsPerTurn = 6;

	#endregion

	#region Private Variables

	/// <summary>
	/// The hotspot spots, sorted by name so both peers number them alike.
	/// </summary>
	private List<Vector3> spotsList = new List<Vector3>();
	private List<Hotspot> hotspots = new List<Hotspot>();

	/// <summary>
	/// Turns played; even turns are the server's.
	/// </summary>
	private int turnNumber = 0;
	private bool turnActive = false;

	#endregion

	#region MonoBehaviour Methods

	void OnEnable() {
		CourtManager.gameClockExpiredEvent += gameClockExpiredEvent;
		GameManager.endGameEvent += endGameEvent;
		TitleManager.titleLaunchedEvent += titleLaunchedEvent;
	}

	void OnDisable() {
		CourtManager.gameClockExpiredEvent -= gameClockExpiredEvent;
		GameManager.endGameEvent -= endGameEvent;
		TitleManager.titleLaunchedEvent -= titleLaunchedEvent;
	}

	void Start() {
		Transform spots = Court.current != null ? Court.current.Location("Around The World Hotspots") : null;
		if (spots) {
			List<Transform> children = new List<Transform>();
			foreach (Transform child in spots) {
				children.Add(child);
			}
			children.Sort(delegate(Transform a, Transform b) { return a.gameObject.name.CompareTo(b.gameObject.name); });
			foreach (Transform child in children) {
				spotsList.Add(child.position);
			}
		}
	}

	#endregion

	#region Public Methods

	public void NewGame(GameType gameType) {
		Reset();
		CourtManager.i.ResetGameClock();
		if (GameManager.i.AroundTheWorldGame) {
			StartCoroutine(NewGameHelper());
		}
	}

	/// <summary>
	/// The player whose turn it is.
	/// </summary>
	public Player CurrentActivePlayer() {
		if (!GameManager.i.MultiplayerGame) {
			return PlayerManager.i.MainPlayer;
		}
		return turnNumber % 2 == 0 ? MultiplayerManager.i.serverPlayer : MultiplayerManager.i.clientPlayer;
	}

	/// <summary>
	/// The opponent's turn began: their hotspots appear here too.
	/// </summary>
	public void StartTurn(List<int> hotspotNums) {
		ClearCourt();
		foreach (int num in hotspotNums) {
			SpawnHotspot(num);
		}
		turnActive = true;
		GameCamera.i.FollowingPlayer = CurrentActivePlayer();
	}

	/// <summary>
	/// The opponent's turn is over, so this side's turn begins.
	/// </summary>
	public void EndTurn() {
		if (!turnActive) {
			return;
		}
		turnActive = false;
		ClearCourt();
		turnNumber++;
		StartCoroutine("TurnHelper");
	}

	/// <summary>
	/// Does nothing outside this mode.
	/// </summary>
	public void RemoveHotspot(Hotspot spot) {
		if (!GameManager.i.AroundTheWorldGame) {
			return;
		}
		hotspots.Remove(spot);
	}

	public Hotspot HotspotForID(int id) {
		foreach (Hotspot hotspot in hotspots) {
			if (hotspot.hotspotNum == id) {
				return hotspot;
			}
		}
		Debug.Log("Didn't find hotspot with id: " + id);
		return null;
	}

	/// <summary>
	/// Stops the turns and clears the court.
	/// </summary>
	public void Reset() {
		StopAllCoroutines();
		turnActive = false;
		ClearCourt();
	}

	#endregion

	#region Turns

	private IEnumerator NewGameHelper() {
		while (!CourtManager.i.GameOn) {
			yield return null;
		}
		turnNumber = 0;
		// The client waits for the server's first START_TURN.
		if (!MultiplayerGameManager.i.multiplayerGame || MultiplayerManager.i.isServer) {
			StartCoroutine("TurnHelper");
		}
	}

	/// <summary>
	/// This side's turn: hotspots on every spot and a rack of balls for the main player.
	/// </summary>
	private IEnumerator TurnHelper() {
		Player player = PlayerManager.i.MainPlayer;
		turnActive = true;
		ClearCourt();

		List<int> hotspotNums = new List<int>();
		for (int n = 0; n < spotsList.Count; n++) {
			SpawnHotspot(n);
			hotspotNums.Add(n);
		}

		BallRack rack = TurnRack();
		rack.gameObject.SetActive(true);
		rack.Fill(ballsPerTurn);
		rack.SetOwner(player);

		GameCamera.i.FollowingPlayer = player;
		if (turnNumber > 0 && newTurnCrumb != null) {
			newTurnCrumb.Play();
		}

		if (MultiplayerGameManager.i.multiplayerGame) {
			ByteStream packet = new ByteStream();
			packet.Serialize((int)PacketType.START_TURN);
			packet.Serialize(hotspotNums.Count);
			foreach (int num in hotspotNums) {
				packet.Serialize(num);
			}
			MultiplayerManager.SendPacket(packet.Bytes, true);
		}

		yield return new WaitForSeconds(1f);

		// The turn lasts while hotspots are left and the player has a ball to shoot.
		while (hotspots.Count > 0 && (rack.VisibleBalls > 0 || player.HoldingBall)) {
			yield return new WaitForSeconds(0.2f);
		}

		yield return new WaitForSeconds(0.8f);

		rack.Clear();
		rack.gameObject.SetActive(false);
		ClearCourt();
		turnActive = false;

		if (MultiplayerGameManager.i.multiplayerGame) {
			ByteStream packet = new ByteStream();
			packet.Serialize((int)PacketType.END_TURN);
			MultiplayerManager.SendPacket(packet.Bytes, true);
			turnNumber++;
			GameCamera.i.FollowingPlayer = CurrentActivePlayer();
		}
		else {
			turnNumber++;
			StartCoroutine("TurnHelper");
		}
	}

	private BallRack TurnRack() {
		if (BallRacks.i.aroundTheWorldRacks.Count > 0) {
			return BallRacks.i.aroundTheWorldRacks[0];
		}
		return BallRacks.i.hotspotRack;
	}

	private void SpawnHotspot(int num) {
		if (num < 0 || num >= spotsList.Count || hotspotPrefabs.Length == 0) {
			return;
		}
		Hotspot prefab = hotspotPrefabs[0];
		Vector3 to = spotsList[num];
		Hotspot hotspot = Instantiate(prefab, new Vector3(to.x, prefab.transform.position.y, to.z), Quaternion.identity) as Hotspot;
		hotspot.hotspotNum = num;
		hotspot.Show(false);
		hotspots.Add(hotspot);
	}

	private void ClearCourt() {
		foreach (Hotspot hotspot in hotspots) {
			if (hotspot) {
				Destroy(hotspot.gameObject);
			}
		}
		hotspots.Clear();
	}

	#endregion

	#region Event Handlers

	private void gameClockExpiredEvent() {
		if (GameManager.i.AroundTheWorldGame) {
			GameManager.i.EndGame(EndGameType.FinishedAroundTheWorld, null);
		}
	}

	/// <summary>
	/// GameManager has no end call for this mode, so the end event stops it.
	/// </summary>
	private void endGameEvent(EndGameType endType) {
		if (GameManager.i.AroundTheWorldGame) {
			Reset();
		}
	}

	private void titleLaunchedEvent() {
		Reset();
	}

	#endregion
}
