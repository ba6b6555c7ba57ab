// Stands in for the Prime31 plug-ins: the Prime31 namespace that `using Prime31;` imports (its types are global).
namespace Prime31
{
	/// <summary>Keeps the namespace in the assembly; the Prime31 types the game uses are all global.</summary>
	internal static class Prime31Namespace
	{
	}
}
