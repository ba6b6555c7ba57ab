// Stands in for the Unity engine: a controller layer (states, transitions, default state) as plain data.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimatorControllerLayer
	{
		public string name;
		/// <summary>Name of the state the layer starts in and returns to; null means the first state.</summary>
		public string defaultState;
		/// <summary>Weight before SetLayerWeight (the base layer is always 1).</summary>
		public float defaultWeight = 1f;
		/// <summary>Seconds of the blend back to the default state when a non-looping clip ends.</summary>
		public float returnDuration = 0.1f;
		/// <summary>When true, the Animator sends OnAnimatorIK(layerIndex) to its object each frame.</summary>
		public bool iKPass;
		public List<AnimatorState> states = new List<AnimatorState>();
		/// <summary>Tried in order each frame, any-state transitions (from == null) first.</summary>
		public List<AnimatorStateTransition> transitions = new List<AnimatorStateTransition>();

		public AnimatorControllerLayer() { }
		public AnimatorControllerLayer(string name) { this.name = name; }

		public AnimatorState AddState(string name, float length) { return AddState(name, length, false); }
		public AnimatorState AddState(string name, float length, bool loop)
		{
			AnimatorState s = new AnimatorState(name, length, loop);
			states.Add(s);
			return s;
		}

		public AnimatorStateTransition AddTransition(string from, string to) { return AddTransition(from, to, 0.1f); }
		public AnimatorStateTransition AddTransition(string from, string to, float duration)
		{
			AnimatorStateTransition t = new AnimatorStateTransition(from, to, duration);
			transitions.Add(t);
			return t;
		}

		public AnimatorStateTransition AddAnyStateTransition(string to) { return AddTransition(null, to, 0.1f); }
		public AnimatorStateTransition AddAnyStateTransition(string to, float duration) { return AddTransition(null, to, duration); }

		/// <summary>"Layer.State" for a short name; a name with a dot is already full.</summary>
		public string FullName(AnimatorState s) { return s.name.IndexOf('.') >= 0 ? s.name : name + "." + s.name; }

		/// <summary>Index of the state with that short or full name, or -1.</summary>
		public int IndexOf(string stateName)
		{
			if (stateName == null) return -1;
			for (int i = 0; i < states.Count; i++) if (states[i].name == stateName || FullName(states[i]) == stateName) return i;
			for (int i = 0; i < states.Count; i++) if (states[i].shortName == stateName) return i;
			return -1;
		}

		internal int IndexOfHash(int hash)
		{
			for (int i = 0; i < states.Count; i++)
				if (Animator.StringToHash(FullName(states[i])) == hash || Animator.StringToHash(states[i].shortName) == hash) return i;
			return -1;
		}

		internal int DefaultIndex
		{
			get
			{
				if (states.Count == 0) return -1;
				int i = IndexOf(defaultState);
				return i < 0 ? 0 : i;
			}
		}
	}
}
