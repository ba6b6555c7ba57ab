using UnityEngine;

/// <summary>
/// A menu or panel. It stays active while hidden: hiding turns off the renderers and colliders of
/// its whole subtree and stops its buttons' input, and showing turns them back on. Screens can be
/// found, shown and hidden by hierarchy path, e.g. UIScreen.Show("Menus/Arcade").
/// </summary>
public class UIScreen : MonoBehaviour
{
	protected bool visible;
	
	/// <summary>
	/// True from Show until Hide.
	/// </summary>
	public bool Visible
	{
		get { return visible; }
	}
	
	#region MonoBehaviour Methods
	
	/// <summary>
	/// Screens start hidden, with their colliders off.
	/// </summary>
	public virtual void Awake()
	{
		Utilityx.SetVisibility(this.transform, false);
		Utilityx.SetCollider(this.transform, false);
		visible = false;
	}
	
	#endregion
	
	#region Public Methods
	
	/// <summary>
	/// Turns on every renderer and collider below this screen and shows every button on it, which
	/// starts their input.
	/// </summary>
	public virtual void Show()
	{
		visible = true;
		Utilityx.SetVisibility(this.transform, true);
		Utilityx.SetCollider(this.transform, true);
		foreach (UIButton button in GetComponentsInChildren<UIButton>()) {
			button.Show();
		}
	}
	
	/// <summary>
	/// Turns off every renderer and collider below this screen and hides every button on it, which
	/// stops their input. The buttons are hidden after the colliders go off, so a button that
	/// keeps its collider on HideButton (KeepButtonCollider) keeps it.
	/// </summary>
	public virtual void Hide()
	{
		visible = false;
		Utilityx.SetVisibility(this.transform, false);
		Utilityx.SetCollider(this.transform, false);
		foreach (UIButton button in GetComponentsInChildren<UIButton>()) {
			button.Hide();
		}
	}
	
	#endregion
	
	#region Static Methods
	
	/// <summary>
	/// Shows the screen at path (an active object, "Parent/Child" paths allowed) and returns it, or
	/// logs and returns null when there is none.
	/// </summary>
	public static UIScreen Show(string path)
	{
		UIScreen screen = Find(path);
		if (screen) {
			screen.Show();
		} else {
			Debug.Log("Couldn't find screen named: " + path);
		}
		return screen;
	}
	
	/// <summary>
	/// Hides the screen at path, or logs when there is none.
	/// </summary>
	public static void Hide(string path)
	{
		UIScreen screen = Find(path);
		if (screen) {
			screen.Hide();
		} else {
			Debug.Log("Couldn't find screen named: " + path);
		}
	}
	
	/// <summary>
	/// The screen at path, or null when no active object there carries one.
	/// </summary>
	public static UIScreen Find(string path)
	{
		GameObject gameObj = GameObject.Find(path);
		return gameObj == null ?
			null : gameObj.GetComponent<UIScreen>();
	}
	
	#endregion
}
