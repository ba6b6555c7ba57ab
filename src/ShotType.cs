/// <summary>
/// Kind of shot passed with the CourtManager shoot, score and miss events. Sent over the network
/// as an int (the SCORE packet), so both peers need this order; 0 is the regular jump shot.
/// </summary>
public enum ShotType
{
	Normal = 0,
	Dunk = 1,
	Free = 2
}
