/// <summary>
/// The screen edge a UIAnchor keeps its object against. Scenes store it as a number, so the order
/// is fixed.
/// </summary>
public enum AnchorSide
{
	ScreenLeft,
	ScreenRight,
	ScreenTop,
	ScreenBottom,
}
