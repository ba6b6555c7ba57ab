/// <summary>
/// Direction of a swipe on the swipe joystick. The int value indexes Joystick2.ringPieces, so the
/// values run 0 to 3.
/// </summary>
public enum SwipeDirection
{
	Left = 0,
	Right = 1,
	Up = 2,
	Down = 3
}
