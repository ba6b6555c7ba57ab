using UnityEngine;

/// <summary>
/// HUD count of the balls left. The header hides it and resets it with the other widgets.
/// </summary>
public class BallsLeftUI : SingletonScript<BallsLeftUI> {
	public CCText textMesh;
	
	public void Hide() {
		Utilityx.SetVisibility(transform, false);
	}
	
	/// <summary>
	/// Clears the count for a new game.
	/// </summary>
	public void Reset() {
		if (textMesh) textMesh.Text = string.Empty;
	}
}
