/// <summary>
/// The axis a UIBoundsAnchor works along. Scenes store it as a number, so the order is fixed.
/// </summary>
public enum AnchorAxis
{
	X,
	Y,
	Z,
}
