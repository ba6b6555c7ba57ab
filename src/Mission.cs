using System;

/// <summary>
/// One mission of MissionManager's list. Missions come three to a level, in order. Progress is
/// counted within one game: the mission completes once <c>targetScore</c> of
/// <c>targetEvent</c> happen in a single Hotspots game.
/// </summary>
[Serializable]
public class Mission {
	public string id = string.Empty;
	public string description = string.Empty;
	public ChallengeEvent targetEvent;
	public int targetScore = 1;
}
