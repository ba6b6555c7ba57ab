// Stands in for the Unity engine: Animation (legacy clips played on the clock: Play, CrossFade, Blend, events; nothing moves), PlayMode, QueueMode.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }

	public sealed class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode = WrapMode.Default;
		public bool animatePhysics;
		public AnimationCullingType cullingType = AnimationCullingType.AlwaysAnimate;
		/// <summary>The clips this component holds (the inspector's list).</summary>
		public AnimationClip[] animations = new AnimationClip[0];

		internal List<AnimationState> m_States = new List<AnimationState>();
		internal List<string> m_Queue = new List<string>();
		internal bool m_Awoken;

		#region States
		void EnsureStates()
		{
			if (clip != null && Find(clip.name) == null) m_States.Add(NewState(clip, clip.name));
			foreach (AnimationClip c in animations)
				if (c != null && Find(c.name) == null) m_States.Add(NewState(c, c.name));
		}

		static AnimationState NewState(AnimationClip c, string n) { return new AnimationState(c, n); }

		AnimationState Find(string n)
		{
			foreach (AnimationState s in m_States) if (s.name == n) return s;
			return null;
		}

		public AnimationState this[string name] { get { EnsureStates(); return Find(name); } }

		public IEnumerator GetEnumerator() { EnsureStates(); return new List<AnimationState>(m_States).GetEnumerator(); }

		public int GetClipCount() { EnsureStates(); return m_States.Count; }

		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s == null ? null : s.clip; }

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) return;
			EnsureStates();
			AnimationState old = Find(newName);
			if (old != null) m_States.Remove(old);
			m_States.Add(NewState(clip, newName));
		}
		/// <summary>
		/// In this stub the frame range is ignored and the whole clip is added under newName,
		/// whereas Unity cuts a new clip from firstFrame to lastFrame.
		/// </summary>
		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) { AddClip(clip, newName); }
		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame) { AddClip(clip, newName); }

		public void RemoveClip(string clipName) { EnsureStates(); AnimationState s = Find(clipName); if (s != null) m_States.Remove(s); }
		public void RemoveClip(AnimationClip clip) { EnsureStates(); m_States.RemoveAll(s => s.clip == clip); }
		#endregion

		#region Playing
		public bool isPlaying
		{
			get { foreach (AnimationState s in m_States) if (s.enabled) return true; return false; }
		}

		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		static void Start(AnimationState s)
		{
			if (!s.enabled) { s.time = s.speed < 0f ? s.length : 0f; s.m_Fresh = true; }
			s.enabled = true;
		}

		void StopOthers(AnimationState keep, PlayMode mode)
		{
			foreach (AnimationState s in m_States)
				if (s != keep && (mode == PlayMode.StopAll || s.layer == keep.layer)) StopState(s);
		}

		static void StopState(AnimationState s)
		{
			s.enabled = false;
			s.time = 0f;
			s.weight = 0f;
			s.m_FadeTarget = -1f;
			s.m_StopAtZeroWeight = false;
		}

		public bool Play() { return Play(PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode) { return clip != null && Play(clip.name, mode); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

		/// <summary>Plays the named state at full weight and stops the others; a state already playing is not rewound.</summary>
		public bool Play(string animation, PlayMode mode)
		{
			m_Awoken = true;
			AnimationState s = this[animation];
			if (s == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			StopOthers(s, mode);
			Start(s);
			s.weight = 1f;
			s.m_FadeTarget = -1f;
			s.m_StopAtZeroWeight = false;
			return true;
		}

		public void CrossFade(string animation) { CrossFade(animation, 0.3f, PlayMode.StopSameLayer); }
		public void CrossFade(string animation, float fadeLength) { CrossFade(animation, fadeLength, PlayMode.StopSameLayer); }

		/// <summary>Fades the named state in over fadeLength while the others fade out and stop.</summary>
		public void CrossFade(string animation, float fadeLength, PlayMode mode)
		{
			m_Awoken = true;
			AnimationState s = this[animation];
			if (s == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return; }
			if (fadeLength <= 0f) { Play(animation, mode); return; }
			foreach (AnimationState o in m_States)
				if (o != s && o.enabled && (mode == PlayMode.StopAll || o.layer == s.layer)) Fade(o, 0f, fadeLength, true);
			Start(s);
			Fade(s, 1f, fadeLength, false);
		}

		public void Blend(string animation) { Blend(animation, 1f, 0.3f); }
		public void Blend(string animation, float targetWeight) { Blend(animation, targetWeight, 0.3f); }

		/// <summary>Fades the named state toward targetWeight without touching the others.</summary>
		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			m_Awoken = true;
			AnimationState s = this[animation];
			if (s == null) return;
			Start(s);
			if (fadeLength <= 0f) { s.weight = targetWeight; s.m_FadeTarget = -1f; }
			else Fade(s, targetWeight, fadeLength, false);
		}

		static void Fade(AnimationState s, float target, float length, bool stopAtZero)
		{
			s.m_FadeTarget = target;
			s.m_FadeSpeed = Math.Abs(target - s.weight) / length;
			s.m_StopAtZeroWeight = stopAtZero;
		}

		public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }
		public AnimationState PlayQueued(string animation, QueueMode queue) { return PlayQueued(animation, queue, PlayMode.StopSameLayer); }
		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
		{
			m_Awoken = true;
			if (queue == QueueMode.PlayNow || !isPlaying) { Play(animation, mode); return this[animation]; }
			m_Queue.Add(animation);
			return this[animation];
		}

		/// <summary>
		/// Queued cross-fades get no fade in this stub: they queue as PlayQueued does and then
		/// start at full weight, whereas Unity fades the queued state in over fadeLength.
		/// </summary>
		public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength) { return PlayQueued(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return PlayQueued(animation, queue); }

		public void Stop() { m_Awoken = true; m_Queue.Clear(); foreach (AnimationState s in m_States) StopState(s); }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) StopState(s); }

		public void Rewind() { foreach (AnimationState s in m_States) s.time = 0f; }
		public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; }

		/// <summary>Nothing is posed, so sampling does nothing.</summary>
		public void Sample() { }
		#endregion

		#region Clock
		internal override void EngineFrame() { Advance(Time.deltaTime); }

		internal void Advance(float dt)
		{
			if (!m_Awoken)
			{
				m_Awoken = true;
				if (playAutomatically && clip != null) Play();
			}
			EnsureStates();
			foreach (AnimationState s in new List<AnimationState>(m_States))
			{
				if (!s.enabled) continue;
				float prev = s.time, len = s.length;
				s.time += dt * s.speed;
				WrapMode wrap = s.EffectiveWrap(wrapMode);
				bool loops = wrap == WrapMode.Loop || wrap == WrapMode.PingPong;
				if (s.clip != null && s.speed >= 0f)
					AnimationEvent.SendBetween(s.clip.m_Events, prev, s.time, s.m_Fresh, loops ? len : 0f, gameObject);
				s.m_Fresh = false;

				if (s.m_FadeTarget >= 0f)
				{
					float step = s.m_FadeSpeed * dt;
					s.weight = s.weight < s.m_FadeTarget ? Math.Min(s.m_FadeTarget, s.weight + step) : Math.Max(s.m_FadeTarget, s.weight - step);
					if (Math.Abs(s.weight - s.m_FadeTarget) < 1e-5f)
					{
						bool stop = s.m_StopAtZeroWeight && s.m_FadeTarget <= 0f;
						s.weight = s.m_FadeTarget;
						s.m_FadeTarget = -1f;
						if (stop) { StopState(s); continue; }
					}
				}

				// A clip that is not looping or clamped ends after its length.
				if ((wrap == WrapMode.Once || wrap == WrapMode.Default) && (s.time >= len || s.time < 0f)) StopState(s);
			}
			if (m_Queue.Count > 0 && !isPlaying)
			{
				string next = m_Queue[0];
				m_Queue.RemoveAt(0);
				Play(next);
			}
		}

		internal override void OnEngineCopied() { m_Awoken = false; }
		#endregion
	}
}
