// Stands in for the Unity engine: AnimatorControllerParameter (a controller's parameter with its default), AnimatorControllerParameterType.
namespace UnityEngine
{
	public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

	public class AnimatorControllerParameter
	{
		public string name;
		public AnimatorControllerParameterType type = AnimatorControllerParameterType.Float;
		public float defaultFloat;
		public int defaultInt;
		public bool defaultBool;

		public AnimatorControllerParameter() { }
		public AnimatorControllerParameter(string name, AnimatorControllerParameterType type) { this.name = name; this.type = type; }

		public int nameHash { get { return Animator.StringToHash(name); } }
	}
}
