/// <summary>
/// Easing for CameraUtilities.PanCamera: Lerp is linear, Hermite is Vector3x.Hermite.
/// </summary>
public enum Vector3InterpolationFunction
{
	Lerp,
	Hermite,
}
