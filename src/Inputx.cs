using UnityEngine;

/// <summary>
/// One view of touches and the mouse. While any touch is reported the touches are used; otherwise
/// the left mouse button counts as input 0. Positions are screen pixels with z = 0.
/// </summary>
public static class Inputx
{
	/// <summary>
	/// True while any input is held. A touch in its Ended or Canceled frame no longer counts.
	/// </summary>
	public static bool InputDown()
	{
		if (Input.touchCount > 0) {
			foreach (Touch touch in Input.touches) {
				if (IsHeld(touch)) return true;
			}
			return false;
		}
		return Input.GetMouseButton(0);
	}
	
	/// <summary>
	/// True only on the first frame of input i (touch phase Began, or the mouse button's down
	/// frame); false while it is held after that.
	/// </summary>
	public static bool InputDownStart(int i)
	{
		if (Input.touchCount > 0) {
			return i >= 0 && i < Input.touchCount && Input.GetTouch(i).phase == TouchPhase.Began;
		}
		return i == 0 && Input.GetMouseButtonDown(0);
	}
	
	/// <summary>
	/// Screen position of input i. Past the last touch, the mouse position is returned.
	/// </summary>
	public static Vector3 InputPosition(int i)
	{
		if (i >= 0 && i < Input.touchCount) {
			Vector2 p = Input.GetTouch(i).position;
			return new Vector3(p.x, p.y, 0f);
		}
		Vector3 m = Input.mousePosition;
		return new Vector3(m.x, m.y, 0f);
	}
	
	/// <summary>
	/// The number of inputs to look at: the touches, or 1 while the mouse button is down, comes
	/// down or goes up this frame.
	/// </summary>
	public static int InputCount()
	{
		if (Input.touchCount > 0) return Input.touchCount;
		return (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0)) ? 1 : 0;
	}
	
	/// <summary>
	/// The number of inputs held right now.
	/// </summary>
	public static int InputDownCount()
	{
		if (Input.touchCount > 0) {
			int count = 0;
			foreach (Touch touch in Input.touches) {
				if (IsHeld(touch)) count++;
			}
			return count;
		}
		return Input.GetMouseButton(0) ? 1 : 0;
	}
	
	/// <summary>
	/// True if some held input lies outside r (screen pixels).
	/// </summary>
	public static bool InputDownNotInRect(Rect r)
	{
		if (Input.touchCount > 0) {
			foreach (Touch touch in Input.touches) {
				if (IsHeld(touch) && !r.Contains(touch.position)) return true;
			}
			return false;
		}
		if (!Input.GetMouseButton(0)) return false;
		Vector3 m = Input.mousePosition;
		return !r.Contains(new Vector2(m.x, m.y));
	}
	
	static bool IsHeld(Touch touch)
	{
		return touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
	}
}
