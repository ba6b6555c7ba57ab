// Stands in for the Unity engine: the UnityEngine.UI namespace, which a script imports and nothing uses.
namespace UnityEngine.UI
{
	internal static class Namespace { }
}
