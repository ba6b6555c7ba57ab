/// <summary>
/// Easing for CameraUtilities.ZoomCamera: Lerp is linear, Hermite is Mathfx.Hermite.
/// </summary>
public enum InterpolationFunction
{
	Lerp,
	Hermite,
}
