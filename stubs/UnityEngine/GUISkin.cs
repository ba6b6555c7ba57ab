// Stands in for the Unity engine: GUISkin (an asset the scripts only hold on to; nothing is drawn).
namespace UnityEngine
{
	public sealed class GUISkin : Object
	{
	}
}
