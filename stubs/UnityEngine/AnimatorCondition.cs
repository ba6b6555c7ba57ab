// Stands in for the Unity engine: AnimatorCondition (one parameter test on a controller transition), AnimatorConditionMode.
namespace UnityEngine
{
	/// <summary>If/IfNot test a bool or trigger (a trigger is used up when its transition is taken); Greater/Less a float or int; Equals/NotEqual an int.</summary>
	public enum AnimatorConditionMode { If = 1, IfNot = 2, Greater = 3, Less = 4, Equals = 6, NotEqual = 7 }

	public class AnimatorCondition
	{
		public AnimatorConditionMode mode = AnimatorConditionMode.If;
		public string parameter;
		public float threshold;

		public AnimatorCondition() { }
		public AnimatorCondition(AnimatorConditionMode mode, string parameter, float threshold)
		{
			this.mode = mode;
			this.parameter = parameter;
			this.threshold = threshold;
		}
	}
}
