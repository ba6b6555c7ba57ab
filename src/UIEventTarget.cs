using UnityEngine;

/// <summary>
/// What a UIControllerButton does on a press or release: the colour its material takes, and the
/// message sent to target (when set).
/// </summary>
[System.Serializable]
public class UIEventTarget
{
	public GameObject target;
	public string message;
	public Color color = Color.white;
}
