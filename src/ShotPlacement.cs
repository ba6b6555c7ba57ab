/// <summary>
/// Where a shot is taken from, as Court.GetPlacement judges it for the shooter's team. Backcourt
/// (the shooter's own half) also counts as 3 points.
/// </summary>
public enum ShotPlacement
{
	TwoPointer = 0,
	ThreePointer = 1,
	Backcourt = 2
}
