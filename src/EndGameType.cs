/// <summary>
/// Why a game ended. Sent over the network as an int: a received Quit (7) is turned into
/// OpponentQuit (5).
/// </summary>
public enum EndGameType
{
	GameClockExpired = 0,
	OutOfBalls = 1,
	FinishedHotspots = 2,
	FinishedAroundTheWorld = 3,
	FinishedShootout = 4,
	OpponentQuit = 5,
	ConnectionLost = 6,
	Quit = 7,
	Reset = 8
}
