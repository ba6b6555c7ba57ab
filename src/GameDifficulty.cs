/// <summary>
/// Bot difficulty. Stored as an int in PlayerPrefs "GameDifficulty" (TeamMatchScreen writes 1 for
/// Medium and 2 for Hard), and compared with &lt;= Medium, so the order matters.
/// </summary>
public enum GameDifficulty
{
	Easy = 0,
	Medium = 1,
	Hard = 2
}
