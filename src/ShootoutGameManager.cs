/*
 * Runs the shootout mode. Start reads hotspot positions from the court's child transforms, sorted
 * by name. For shootout games NewGame starts a coroutine that waits for GameOn, clears the court
 * and loops forever: each round fills a random rack owned by the main player, sends the spot in
 * multiplayer, shows a hotspot there and waits until the balls are used. ShowOpponentSpot mirrors
 * the opponent's rack, and Reset or EndGame stop the coroutines and clear the hotspots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShootoutGameManager : SingletonScript<ShootoutGameManager> {
	
	public AudioCrumb newRoundCrumb;
	
	/// <summary>
	/// Indexed by spot number, in child-name order, and read by SpawnHotspot.
	/// </summary>
	List<Vector3> hotspotsList = new List<Vector3>();
	public Hotspot[] hotspotPrefabs;
	List<Hotspot> hotspots = new List<Hotspot>();
	public List<int> randomSpots = new List<int>();

	int ballsPerRack = 3;
	/// <summary>
	/// -1 means no opponent rack is shown; NewGame resets it.
	/// </summary>
	int opponentSpot = 0;
	
	void OnEnable() {
		CourtManager.dunkPowerFullEvent += dunkPowerFullEvent;
		CourtManager.gameClockExpiredEvent += gameClockExpiredEvent;
		TitleManager.titleLaunchedEvent += titleLaunchedEvent;
	}
	
	void OnDisable() {
		CourtManager.dunkPowerFullEvent -= dunkPowerFullEvent;
		CourtManager.gameClockExpiredEvent -= gameClockExpiredEvent;
		TitleManager.titleLaunchedEvent -= titleLaunchedEvent;
	}
	
	// Use this for initialization
	void Start () {
		// With no current court or no such location, hotspotsList stays empty.
		Transform spots = Court.current != null? Court.current.Location("Around The World Hotspots"): null;
		
		List<Transform> children = new List<Transform>();
		if (spots) {
			foreach (Transform child in spots) {
				children.Add(child);
			}

			// Name order makes each index independent of hierarchy order.
			children.Sort(delegate(Transform a, Transform b){return a.gameObject.name.CompareTo(b.gameObject.name);});

			foreach (Transform child in children) {
				hotspotsList.Add(child.position);
			}
		}
	}
	
	// Public
	public void NewGame(GameType gameType) {
		// Clear Game Clock and Set Time
		CourtManager.i.ResetGameClock();
		
		// Initialize our opponent to impossible spot
		opponentSpot = -1;
		
		// Start that shit
		if (GameManager.i.ShootoutGame) {
			// Dunk power below is reset for all players even when this does not run.
			StartCoroutine(NewGameHelper());
		}
		
		foreach (Player player in PlayerManager.i.Players) {
			player.DunkPower = 0;
		}
		
		// Hack
		if ( GameManager.i.GameType == GameType.ShootoutMP ) {
			// Needs at least two entries in Players.
			Physics.IgnoreCollision( PlayerManager.i.Players[0].characterController, PlayerManager.i.Players[1].characterController );
		}
	}
	
	IEnumerator NewGameHelper() {
		// wait for the game to open up
		while (!CourtManager.i.GameOn) {
			yield return null;
		}
		
		ClearCourt();
		// Clear Game Clock
		CourtManager.i.ResetGameClock();
		
		// Started by name; Reset stops it through StopAllCoroutines.
		StartCoroutine("SpawnRacksHelper");
	}
	
	IEnumerator SpawnRacksHelper() {
		
		
		int lowRange = 0;
		int highRange = 3;
		
		// Random.Range excludes its upper bound, so the server uses racks 0–2 and clients 3–5, and
		// the two sides never pick the same rack.
		if ( !MultiplayerManager.i.isServer ) {
			lowRange = 3;
			highRange = 6;
		}
		
		while (true) {
			Player activePlayer = PlayerManager.i.MainPlayer;
			
			int spotNum = Random.Range(lowRange,highRange);
			
			BallRacks.i.aroundTheWorldRacks[spotNum].gameObject.SetActive(true);
			BallRacks.i.aroundTheWorldRacks[spotNum].Fill(ballsPerRack);
			BallRacks.i.aroundTheWorldRacks[spotNum].SetOwner(PlayerManager.i.MainPlayer);
			
			if ( MultiplayerGameManager.i.multiplayerGame ) {
				ByteStream packet = new ByteStream();
				// Packet order is packet type, then spot number.
				packet.Serialize( (int)PacketType.SHOOTING_SPOT );
				packet.Serialize( spotNum );
				MultiplayerManager.SendPacket( packet.Bytes, true );
			}
			
			// once the rack has no balls left and the player isn't holding one -- all done
			BallRack rack = BallRacks.i.aroundTheWorldRacks[spotNum];
			// Polls every 0.2 seconds and spawns a new hotspot whenever the list is empty, for
			// example after RemoveHotspot.
			while( (rack.VisibleBalls > 0) || (activePlayer.HoldingBall) ) { 
				if (hotspots.Count == 0) {
					SpawnHotspot(spotNum);
				}
				yield return new WaitForSeconds(0.2f);
			}
			
			yield return new WaitForSeconds(0.8f);
			
			BallRacks.i.aroundTheWorldRacks[spotNum].gameObject.SetActive(false);
			ClearHotspots();
		}
	}
	
	public void ShowOpponentSpot( int spotNum ) {
		// Hides the previous opponent rack before showing the new one.
		if ( opponentSpot != -1 ) {
			BallRacks.i.aroundTheWorldRacks[opponentSpot].Clear();
			BallRacks.i.aroundTheWorldRacks[opponentSpot].gameObject.SetActive(false);
		}
		
		BallRacks.i.aroundTheWorldRacks[spotNum].gameObject.SetActive( true );
		BallRacks.i.aroundTheWorldRacks[spotNum].FillWithBall( ballsPerRack, MultiplayerGameManager.i.opponentSelectedBall );
		BallRacks.i.aroundTheWorldRacks[spotNum].SetOwner( MultiplayerManager.i.opponentPlayer );
		
		opponentSpot = spotNum;
	}
	
	void ClearHotspots() {
		foreach (Hotspot hs in hotspots) {
			Destroy (hs.gameObject);
		}
		hotspots.Clear();
	}
	
	void SpawnHotspot(int i) {		
		
		Hotspot prefab = hotspotPrefabs[0];
		Vector3 to = hotspotsList[i];
		
		Hotspot hotspot = Instantiate(prefab, new Vector3(to.x, prefab.transform.position.y, to.z), Quaternion.identity) as Hotspot;
		// Every hotspot gets number 0, so HotspotForID(0) finds the current one.
		hotspot.hotspotNum = 0;
		
		hotspot.Show(false);
		
		hotspots.Add(hotspot);
	}

	void playerAtPointCallback2(Player player) {
		// sitting
		if (player.PlayerNum == 1 || player.PlayerNum == 3)
			player.playerAnimator.SetIdle(2);
		else
			player.playerAnimator.SetIdle(0);
		
		player.SetMovementSpeed( player.BaseSpeed );
		player.SetControlState(PlayerAgent.MovementType.Free);
		player.FacePosition(CourtManager.i.RightBasket.transform.position);
	}

	// Performed when we return to Title or have finished the game
	public void Reset() {
		// Stops the rack loop first so it cannot spawn into a court being cleared.
		StopAllCoroutines();
		ClearCourt();
	}
	
	void ClearCourt() {
		// remove hotspots
		foreach (Hotspot hotspot in hotspots) {
			Destroy (hotspot.gameObject);
		}
		hotspots.Clear();

		// Clear spots
		CourtManager.i.ClearSpotsUsed();
	}
	
	public void RemoveHotspot( Hotspot spot ) {
		// Outside shootout games the list is left untouched.
		if ( !GameManager.i.ShootoutGame ) {
			return;
		}
	
		hotspots.Remove( spot );
	}
	
	public void EndGame( EndGameType endType ) {
		Reset();
	}

	void gameClockExpiredEvent() {
		if (GameManager.i.ShootoutGame)
			GameManager.i.EndGame(EndGameType.FinishedShootout, null);
	}

	void titleLaunchedEvent() {
		// Stops only a coroutine started under this name; the rack loop keeps running.
		StopCoroutine("TurnHelper");
	}

	void dunkPowerFullEvent(Player player) {
		if (!GameManager.i.ShootoutGame)
			return;
		// Only the main player's full dunk power shows the runway.
		if (player != PlayerManager.i.MainPlayer)
			return;
		DunkRunway.i.Show();
	}

	/// <summary>
	/// Returns the first hotspot with this number, or null.
	/// </summary>
	public Hotspot HotspotForID(int id) {
		foreach (Hotspot hotspot in hotspots) {
			if (hotspot.hotspotNum == id) {
				return hotspot;
			}
		}
		Debug.Log("Didn't find hotspot with id: "+id);
		return null;
	}
}
