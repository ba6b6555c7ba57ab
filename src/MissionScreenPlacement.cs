/// <summary>
/// Where MissionsScreen.ShowCompleted is shown. MissionManager shows it during the game that
/// completed the mission.
/// </summary>
public enum MissionScreenPlacement {
	InGame
}
