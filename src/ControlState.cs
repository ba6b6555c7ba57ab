/// <summary>
/// Who steers a player under PlayerControlState: Automatic lets MoveToTargets walk the player to its
/// targets, Manual leaves the player to the controls.
/// </summary>
public enum ControlState
{
	Automatic = 0,
	Manual = 1
}
