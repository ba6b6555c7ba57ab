/// <summary>
/// The kind of game being played. Stored as an int in PlayerPrefs "GameType" and read back without
/// a default, so a missing key gives Arcade (0), the game an autoLaunch scene plays.
/// </summary>
public enum GameType
{
	Arcade = 0,
	ArcadeOneOnOne = 1,
	Hotspots = 2,
	HotspotsMP = 3,
	AroundTheWorldMP = 4,
	ShootoutMP = 5,
	HorseMP = 6,
	Practice = 7,
	Tutorial = 8,
	Challenge = 9
}
