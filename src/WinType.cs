/// <summary>
/// Result of a multiplayer match for the local player, kept in MultiplayerManager.winType.
/// </summary>
public enum WinType
{
	Win = 0,
	Lose = 1,
	Draw = 2
}
