/// <summary>
/// The title menu states. The ints follow the screen list in TitleManager.ShowScreen (6 was the
/// unused Missions screen). Main is 0, so a default or unknown serialized value behaves as Main.
/// </summary>
public enum MenuState {
	Main = 0,
	Arcade = 1,
	Multiplayer = 2,
	Store = 3,
	Scores = 4,
	Settings = 5,
	MoreGames = 7,
	Hotspots = 8,
	TeamMatch = 9
}
