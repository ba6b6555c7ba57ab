// Displays a score and label
[System.Serializable]
public class Stat
{
    /// <summary>
    /// Holds the statistic's value, shown alongside its label.
    /// </summary>
    public CCText score;
    public CCText label;
}
