// Stands in for the Unity engine: a controller transition (from a state or any state, to a state, on conditions, over a duration) as plain data.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimatorStateTransition
	{
		/// <summary>Source state name (short or full); null means any state.</summary>
		public string from;
		/// <summary>Destination state name (short or full).</summary>
		public string to;
		/// <summary>Seconds of blending; during it GetNextAnimatorStateInfo reports the destination and IsInTransition is true.</summary>
		public float duration = 0.1f;
		/// <summary>When >= 0, the source state's normalized time must have reached this too.</summary>
		public float exitTime = -1f;
		/// <summary>For any-state transitions: may it restart the state it is already in?</summary>
		public bool canTransitionToSelf;
		/// <summary>All must hold.</summary>
		public List<AnimatorCondition> conditions = new List<AnimatorCondition>();

		public AnimatorStateTransition() { }
		public AnimatorStateTransition(string from, string to, float duration) { this.from = from; this.to = to; this.duration = duration; }

		public AnimatorStateTransition When(AnimatorConditionMode mode, string parameter, float threshold) { conditions.Add(new AnimatorCondition(mode, parameter, threshold)); return this; }
		public AnimatorStateTransition WhenTrue(string parameter) { return When(AnimatorConditionMode.If, parameter, 0f); }
		public AnimatorStateTransition WhenFalse(string parameter) { return When(AnimatorConditionMode.IfNot, parameter, 0f); }
		/// <summary>Same test as WhenTrue; a parameter set with SetTrigger is used up when the transition is taken.</summary>
		public AnimatorStateTransition WhenTrigger(string parameter) { return When(AnimatorConditionMode.If, parameter, 0f); }
		public AnimatorStateTransition WhenGreater(string parameter, float threshold) { return When(AnimatorConditionMode.Greater, parameter, threshold); }
		public AnimatorStateTransition WhenLess(string parameter, float threshold) { return When(AnimatorConditionMode.Less, parameter, threshold); }
		public AnimatorStateTransition WhenEquals(string parameter, int value) { return When(AnimatorConditionMode.Equals, parameter, value); }
		public AnimatorStateTransition WhenNotEqual(string parameter, int value) { return When(AnimatorConditionMode.NotEqual, parameter, value); }
		public AnimatorStateTransition AtExitTime(float normalizedTime) { exitTime = normalizedTime; return this; }
	}
}
