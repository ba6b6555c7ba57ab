// Stands in for the Unity engine: a controller state (name, clip length, loop, timed animation events) as plain data.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimatorState
	{
		/// <summary>Short name ("Shoot"), or a full name with a dot ("Dunks.Dunk Hang", "Score Taunts.1") used as is.</summary>
		public string name;
		/// <summary>Seconds one pass of the clip takes.</summary>
		public float length = 1f;
		public bool loop;
		public float speed = 1f;
		public string tag = "";
		/// <summary>When a non-looping clip ends and no transition leaves, go back to the layer's default state.</summary>
		public bool returnToDefault = true;
		/// <summary>Sent with SendMessage to the Animator's object when the state's time passes them.</summary>
		public List<AnimationEvent> events = new List<AnimationEvent>();

		public AnimatorState() { }
		public AnimatorState(string name, float length, bool loop) { this.name = name; this.length = length; this.loop = loop; }

		public string shortName { get { int i = name.LastIndexOf('.'); return i < 0 ? name : name.Substring(i + 1); } }

		/// <summary>Adds a timed event; the argument (string, float, int or Object) is optional.</summary>
		public AnimatorState AddEvent(float time, string functionName) { return AddEvent(time, functionName, null); }
		public AnimatorState AddEvent(float time, string functionName, object argument)
		{
			AnimationEvent e = new AnimationEvent { time = time, functionName = functionName };
			if (argument is string) e.stringParameter = (string)argument;
			else if (argument is float) e.floatParameter = (float)argument;
			else if (argument is int) e.intParameter = (int)argument;
			else if (argument is Object) e.objectReferenceParameter = (Object)argument;
			events.Add(e);
			events.Sort((a, b) => a.time.CompareTo(b.time));
			return this;
		}
	}
}
