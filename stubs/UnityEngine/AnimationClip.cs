// Stands in for the Unity engine: AnimationClip (a length, wrap mode and events; no curves).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		internal float m_Length;
		internal List<AnimationEvent> m_Events = new List<AnimationEvent>();

		public AnimationClip() { }

		/// <summary>For the host and tests: an empty clip of that many seconds.</summary>
		public static AnimationClip CreateBlank(string name, float seconds) { return CreateBlank(name, seconds, WrapMode.Default); }
		public static AnimationClip CreateBlank(string name, float seconds, WrapMode wrapMode)
		{
			AnimationClip c = new AnimationClip();
			c.name = name;
			c.m_Length = seconds;
			c.wrapMode = wrapMode;
			return c;
		}

		public float length { get { return m_Length; } }
		public float frameRate = 30f;
		public WrapMode wrapMode = WrapMode.Default;
		public bool legacy = true;
		public Bounds localBounds;

		public AnimationEvent[] events
		{
			get { return m_Events.ToArray(); }
			set { m_Events = new List<AnimationEvent>(value ?? new AnimationEvent[0]); m_Events.Sort((a, b) => a.time.CompareTo(b.time)); }
		}

		public void AddEvent(AnimationEvent evt)
		{
			if (evt == null) return;
			m_Events.Add(evt);
			m_Events.Sort((a, b) => a.time.CompareTo(b.time));
		}

		public void ClearCurves() { }
		public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve) { }
	}
}
