/*
 * Holds references for a stat row: two text fields and an icon renderer.
 */
using UnityEngine;

public class FloatingStat : MonoBehaviour {
	public CCText leftItem;
	public CCText rightItem;
	public Renderer iconRenderer;
}
