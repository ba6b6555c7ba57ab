// Stands in for the Unity engine: ParticleSystem (Play/Stop/isPlaying on the clock and a count of live particles; nothing is drawn), ParticleSystemSimulationSpace.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ParticleSystemSimulationSpace { Local = 0, World = 1 }

	public sealed class ParticleSystem : Component
	{
		public bool playOnAwake = true;
		public bool loop = true;
		public float duration = 5f;
		public bool enableEmission = true;
		public float emissionRate = 10f;
		/// <summary>
		/// Colour, size, speed, rotation, gravity, seed and simulation space are stored but never
		/// read by this stub, whereas in Unity they shape each particle; only particle counts and
		/// lifetimes are modelled.
		/// </summary>
		public Color startColor = Color.white;
		public float startSize = 1f;
		public float startSpeed = 5f;
		public float startLifetime = 5f;
		public float startDelay;
		public float startRotation;
		public float gravityModifier;
		public float playbackSpeed = 1f;
		public int maxParticles = 1000;
		public int randomSeed;
		public ParticleSystemSimulationSpace simulationSpace = ParticleSystemSimulationSpace.Local;
		public float time;

		internal bool m_Playing, m_Paused, m_Awoken;
		internal float m_Delay, m_EmitAccumulator;
		// Seconds each live particle has left.
		internal List<float> m_Particles = new List<float>();

		public bool isPlaying { get { return m_Playing && !m_Paused; } }
		public bool isPaused { get { return m_Paused; } }
		public bool isStopped { get { return !m_Playing && !m_Paused && m_Particles.Count == 0; } }
		public bool isEmitting { get { return m_Playing && !m_Paused && enableEmission; } }
		public int particleCount { get { return m_Particles.Count; } }

		IEnumerable<ParticleSystem> Systems(bool withChildren)
		{
			if (!withChildren || gameObject == null) return new ParticleSystem[] { this };
			return GetComponentsInChildren<ParticleSystem>(true);
		}

		public void Play() { Play(true); }
		/// <summary>Starts (or resumes) this system and, by default, those below it.</summary>
		public void Play(bool withChildren)
		{
			foreach (ParticleSystem s in Systems(withChildren))
			{
				s.m_Awoken = true;
				if (s.m_Paused) { s.m_Paused = false; continue; }
				if (s.m_Playing) continue;
				s.m_Playing = true;
				s.time = 0f;
				s.m_Delay = s.startDelay;
				s.m_EmitAccumulator = 0f;
			}
		}

		public void Stop() { Stop(true); }
		/// <summary>Stops emitting; particles already out live on.</summary>
		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem s in Systems(withChildren)) { s.m_Awoken = true; s.m_Playing = false; s.m_Paused = false; }
		}

		public void Pause() { Pause(true); }
		public void Pause(bool withChildren)
		{
			foreach (ParticleSystem s in Systems(withChildren)) { s.m_Awoken = true; if (s.m_Playing) s.m_Paused = true; }
		}

		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { foreach (ParticleSystem s in Systems(withChildren)) s.m_Particles.Clear(); }

		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren)
		{
			foreach (ParticleSystem s in Systems(withChildren)) if (s.m_Playing || s.m_Particles.Count > 0) return true;
			return false;
		}

		/// <summary>Adds count particles at once, living startLifetime seconds.</summary>
		public void Emit(int count)
		{
			for (int i = 0; i < count && m_Particles.Count < maxParticles; i++) m_Particles.Add(startLifetime);
		}

		/// <summary>
		/// Only the lifetime is kept; position, velocity, size and colour are ignored here, whereas
		/// Unity gives the new particle all of them.
		/// </summary>
		public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color color)
		{
			if (m_Particles.Count < maxParticles) m_Particles.Add(lifetime);
		}

		public void Simulate(float t) { Simulate(t, true, true); }
		public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }
		public void Simulate(float t, bool withChildren, bool restart)
		{
			foreach (ParticleSystem s in Systems(withChildren))
			{
				if (restart) { s.m_Particles.Clear(); s.m_Playing = true; s.time = 0f; s.m_Delay = s.startDelay; }
				s.Advance(t);
				s.m_Paused = true;
			}
		}

		internal override void EngineFrame()
		{
			// Unity starts a playOnAwake system as soon as it awakes, but this stub starts it only
			// on its first engine frame, so isPlaying stays false until then; a Stop or Pause call
			// before that frame sets m_Awoken and so cancels the automatic start.
			if (!m_Awoken) { m_Awoken = true; if (playOnAwake) Play(false); }
			if (m_Paused) return;
			Advance(Time.deltaTime * playbackSpeed);
		}

		void Advance(float dt)
		{
			for (int i = m_Particles.Count - 1; i >= 0; i--)
			{
				m_Particles[i] -= dt;
				if (m_Particles[i] <= 0f) m_Particles.RemoveAt(i);
			}
			if (!m_Playing) return;
			if (m_Delay > 0f) { m_Delay -= dt; if (m_Delay > 0f) return; dt = -m_Delay; m_Delay = 0f; }
			time += dt;
			if (enableEmission)
			{
				m_EmitAccumulator += emissionRate * dt;
				int n = (int)Math.Floor(m_EmitAccumulator);
				m_EmitAccumulator -= n;
				Emit(n);
			}
			if (time >= duration)
			{
				if (loop) time = duration > 0f ? time % duration : 0f;
				else { time = duration; m_Playing = false; }
			}
		}

		internal override void OnEngineCopied() { m_Awoken = false; m_Particles = new List<float>(m_Particles); }
	}
}
