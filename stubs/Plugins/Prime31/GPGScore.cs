// Stands in for the Prime31 Play Game Services plug-in: a leaderboard score and the time scope enum.
/// <summary>One entry of a leaderboard.</summary>
public class GPGScore
{
	public string leaderboardId;
	public string playerId;
	public string displayName;
	public long value;

	internal GPGScore Copy()
	{
		return (GPGScore)MemberwiseClone();
	}
}

public enum GPGLeaderboardTimeScope
{
	Unknown = -1,
	Today = 1,
	ThisWeek = 2,
	AllTime = 3
}
