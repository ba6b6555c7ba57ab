using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The timed power-ups won from power-up hotspots. Each runs for the seconds it was given;
/// winning one again while it runs adds to its time.
/// </summary>
public class PowerupManager : SingletonScript<PowerupManager> {

	#region Private Variables

	/// <summary>
	/// Seconds left of each running power-up.
	/// </summary>
	private Dictionary<HotspotPowerup, float> timeLeft = new Dictionary<HotspotPowerup, float>();

	#endregion

	#region MonoBehaviour Methods

	void OnEnable() {
		GameManager.newGameEvent += newGameEvent;
	}

	void OnDisable() {
		GameManager.newGameEvent -= newGameEvent;
	}

	/// <summary>
	/// Power-ups run in game time, so they stop while the game is paused.
	/// </summary>
	void Update() {
		if (timeLeft.Count == 0) {
			return;
		}
		List<HotspotPowerup> running = new List<HotspotPowerup>(timeLeft.Keys);
		foreach (HotspotPowerup pu in running) {
			float left = timeLeft[pu] - Time.deltaTime;
			if (left <= 0f) {
				timeLeft.Remove(pu);
			}
			else {
				timeLeft[pu] = left;
			}
		}
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// Starts a power-up for the given seconds.
	/// </summary>
	public void Add(HotspotPowerup pu, float seconds) {
		if (timeLeft.ContainsKey(pu)) {
			timeLeft[pu] += seconds;
		}
		else {
			timeLeft[pu] = seconds;
		}
		Debug.Log("Powerup " + pu + " for " + seconds + " s");
	}

	#endregion

	#region Event Handlers

	/// <summary>
	/// Power-ups end with the game they were won in.
	/// </summary>
	private void newGameEvent(GameType gameType) {
		timeLeft.Clear();
	}

	#endregion
}
