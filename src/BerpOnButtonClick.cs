using UnityEngine;

/// <summary>
/// Berp when the button is clicked.
/// </summary>
public class BerpOnButtonClick : MonoBehaviour 
{
	public float length = 1.0f;
	public float startScaleMultiplier = 0.01f;
	
	/// <summary>
	/// Acts only when finished is true; length and multiplier pass to BerpIn unchanged.
	/// </summary>
	void ClickedButton(bool finished)
	{
		if (finished)
		{
			BerpIn.BerpInTransform(this.transform, length, startScaleMultiplier);
		}
	}
}
