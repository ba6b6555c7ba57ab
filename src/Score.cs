// Displays a score, a challenge progression and user name along with an icon and's its overlay. Also displays an optional editable component.
[System.Serializable]
public class Score
{
    public CCText score;
    public CCText playerName;
    public UnityEngine.Renderer icon;
    public UnityEngine.Renderer iconOverlay;
    /// <summary>
    /// Optional; may be left unassigned when the entry needs no editing.
    /// </summary>
    public UIEditableText editableText;
}
