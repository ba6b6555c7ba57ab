using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The missions of single-player Hotspots, three to a level. The current mission counts its
/// event through one game from the game's own events; when the count reaches the target the
/// mission completes once, "CHALLENGE COMPLETE" is shown, and the next mission follows after
/// UpdateUI. The mission index is saved through PlayerPrefsx under "CurrentMission".
/// </summary>
public class MissionManager : SingletonScript<MissionManager> {

	#region Events

	/// <summary>
	/// Raised once when the current mission completes. The bool is true when it was the last
	/// (third) mission of its level.
	/// </summary>
	public static event Action<Mission, bool> completedMissionEvent;

	#endregion

	#region Serialized Variables

	/// <summary>
	/// Every mission in order: 0-2 are level 1, 3-5 level 2, and so on.
	/// </summary>
	public Mission[] missions = new Mission[0];

	#endregion

	#region Private Variables

	private const string MissionKey = "CurrentMission";
	private const int MissionsPerLevel = 3;

	private int missionIndex;
	private int progress;
	private bool completedMission;

	#endregion

	#region Properties

	/// <summary>
	/// The mission being played for; null once every mission is done.
	/// </summary>
	public Mission CurrentMission {
		get {
			if (missions == null || missionIndex < 0 || missionIndex >= missions.Length) {
				return null;
			}
			return missions[missionIndex];
		}
	}

	/// <summary>
	/// The level of the current mission, from 1.
	/// </summary>
	public int CurrentLevel {
		get { return missionIndex / MissionsPerLevel + 1; }
	}

	/// <summary>
	/// The place of the current mission in its level, 1 to 3.
	/// </summary>
	public int CurrentSublevel {
		get { return missionIndex % MissionsPerLevel + 1; }
	}

	/// <summary>
	/// Missions count only in single-player Hotspots.
	/// </summary>
	public bool IsChallengeGame {
		get { return SingletonScript<GameManager>.Exists() && SingletonScript<GameManager>.i.GameType == GameType.Hotspots; }
	}

	/// <summary>
	/// True from the completion of a mission until UpdateUI moves on.
	/// </summary>
	public bool CompletedMission {
		get { return completedMission; }
	}

	#endregion

	#region MonoBehaviour Methods

	void Awake() {
		missionIndex = Mathf.Max(0, PlayerPrefsx.GetInt(MissionKey, 0));
	}

	void OnEnable() {
		GameManager.newGameEvent += newGameEvent;
		CourtManager.scoreEvent += scoreEvent;
		CourtManager.missEvent += missEvent;
		CourtManager.dunkPowerFullEvent += dunkPowerFullEvent;
	}

	void OnDisable() {
		GameManager.newGameEvent -= newGameEvent;
		CourtManager.scoreEvent -= scoreEvent;
		CourtManager.missEvent -= missEvent;
		CourtManager.dunkPowerFullEvent -= dunkPowerFullEvent;
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// -1 when there is no count to show (no mission, or a target of one); otherwise what is left
	/// of the target, 0 to 1000.
	/// </summary>
	public int GetPointsLeftForCurrentMission() {
		Mission mission = CurrentMission;
		if (mission == null || mission.targetScore == 1) {
			return -1;
		}
		return Mathf.Clamp(mission.targetScore - progress, 0, 1000);
	}

	/// <summary>
	/// Moves on to the next mission after a completion. Calling it again does nothing until the
	/// next mission completes.
	/// </summary>
	public void UpdateUI() {
		if (!completedMission) {
			return;
		}
		completedMission = false;
		missionIndex++;
		progress = 0;
	}

	/// <summary>
	/// Saves which mission is current; a completion not yet moved past counts as done.
	/// </summary>
	public void Save() {
		PlayerPrefsx.SetInt(MissionKey, completedMission ? missionIndex + 1 : missionIndex);
	}

	#endregion

	#region Progress

	/// <summary>
	/// Counts an event toward the current mission, in a Hotspots game that is on.
	/// </summary>
	private void LogEvent(ChallengeEvent challengeEvent, int amount) {
		Mission mission = CurrentMission;
		if (mission == null || completedMission || mission.targetEvent != challengeEvent) {
			return;
		}
		if (!IsChallengeGame || !SingletonScript<CourtManager>.i.GameOn) {
			return;
		}
		progress += amount;
		if (progress >= mission.targetScore) {
			CompleteMission();
		}
	}

	/// <summary>
	/// Starts a count again, for events that must happen one after another.
	/// </summary>
	private void ResetEvent(ChallengeEvent challengeEvent) {
		Mission mission = CurrentMission;
		if (mission != null && !completedMission && mission.targetEvent == challengeEvent) {
			progress = 0;
		}
	}

	private void CompleteMission() {
		if (completedMission) {
			return;
		}
		Mission mission = CurrentMission;
		bool finishedLevel = CurrentSublevel == MissionsPerLevel;
		Debug.Log("Completed Mission: " + mission.id);
		completedMission = true;
		if (completedMissionEvent != null) {
			completedMissionEvent(mission, finishedLevel);
		}
		StartCoroutine(CompletedHelper(finishedLevel));
	}

	/// <summary>
	/// Shows "CHALLENGE COMPLETE" (which calls UpdateUI a frame later) and, after the last
	/// mission of a level, the level-completed screen once it is continued.
	/// </summary>
	private IEnumerator CompletedHelper(bool finishedLevel) {
		if (FindObjectOfType(typeof(MissionsScreen)) == null) {
			yield break;
		}
		yield return MissionsScreen.i.ShowCompleted(MissionScreenPlacement.InGame);
		if (finishedLevel && FindObjectOfType(typeof(MissionLevelCompletedUI)) != null) {
			MissionLevelCompletedUI.i.Show();
		}
	}

	#endregion

	#region Event Handlers

	/// <summary>
	/// Each game counts from zero; a completion left pending moves on first.
	/// </summary>
	private void newGameEvent(GameType gameType) {
		UpdateUI();
		progress = 0;
	}

	private void scoreEvent(Player player, Ball ball, int points, ShotType shotType) {
		if (player == null || player != SingletonScript<PlayerManager>.i.MainPlayer) {
			return;
		}
		LogEvent(ChallengeEvent.Points, points);
		if (points <= 0) {
			return;
		}
		LogEvent(ChallengeEvent.Shots, 1);
		LogEvent(ChallengeEvent.ShotsInARow, 1);
		if (shotType == ShotType.Dunk) {
			LogEvent(ChallengeEvent.Dunks, 1);
		}
		else if (points == 3) {
			LogEvent(ChallengeEvent.ThreePointers, 1);
		}
	}

	private void missEvent(Player player, Ball ball, int points, ShotType shotType) {
		if (player == null || player != SingletonScript<PlayerManager>.i.MainPlayer) {
			return;
		}
		ResetEvent(ChallengeEvent.ShotsInARow);
	}

	private void dunkPowerFullEvent(Player player) {
		if (player != SingletonScript<PlayerManager>.i.MainPlayer) {
			return;
		}
		LogEvent(ChallengeEvent.FullDunkPower, 1);
	}

	#endregion
}
