/// <summary>
/// The two pages of the stats screen. StatsScreen cycles them with Mathf.Repeat over 2, so the
/// values must stay 0 and 1.
/// </summary>
public enum StatsCategory {
	CurrentGame = 0,
	AllTime = 1
}
