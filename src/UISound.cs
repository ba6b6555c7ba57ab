/// <summary>
/// The interface sounds UIManager.PlaySound plays.
/// </summary>
public enum UISound
{
	/// <summary>An ordinary button press.</summary>
	MainButton,
	/// <summary>A secondary button, such as the stats page arrows.</summary>
	AltButton,
	/// <summary>The swipe to black.</summary>
	Swipe,
	/// <summary>The swipe back from black.</summary>
	SwipeAlt,
}
