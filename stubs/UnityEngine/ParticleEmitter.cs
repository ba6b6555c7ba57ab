// Stands in for the Unity engine: ParticleEmitter (legacy emitter; counts live particles on the clock; nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool enabled = true;
		public bool emit = true;
		public float minSize = 0.1f;
		public float maxSize = 0.1f;
		public float minEnergy = 3f;
		public float maxEnergy = 3f;
		public float minEmission = 50f;
		public float maxEmission = 50f;
		public float emitterVelocityScale = 0.05f;
		public Vector3 worldVelocity;
		public Vector3 localVelocity;
		public Vector3 rndVelocity;
		public bool useWorldSpace = true;
		public bool rndRotation;
		public float angularVelocity;
		public float rndAngularVelocity;

		// Seconds each live particle has left.
		internal List<float> m_Particles = new List<float>();
		internal float m_Accumulator;

		public int particleCount { get { return m_Particles.Count; } }

		// Midpoints rather than random draws, so the game's Random sequence is left alone.
		float Energy() { return (minEnergy + maxEnergy) * 0.5f; }

		/// <summary>Emits the mean of minEmission and maxEmission.</summary>
		public void Emit() { Emit((int)Math.Round((minEmission + maxEmission) * 0.5f)); }
		public void Emit(int count) { for (int i = 0; i < count; i++) m_Particles.Add(Energy()); }
		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color) { m_Particles.Add(energy); }
		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color, float rotation, float angularVelocity) { m_Particles.Add(energy); }

		public void ClearParticles() { m_Particles.Clear(); }
		public void Simulate(float deltaTime) { Advance(deltaTime); }

		internal override void EngineFrame() { if (enabled) Advance(Time.deltaTime); }

		void Advance(float dt)
		{
			for (int i = m_Particles.Count - 1; i >= 0; i--)
			{
				m_Particles[i] -= dt;
				if (m_Particles[i] <= 0f) m_Particles.RemoveAt(i);
			}
			if (!emit) return;
			m_Accumulator += (minEmission + maxEmission) * 0.5f * dt;
			int n = (int)Math.Floor(m_Accumulator);
			m_Accumulator -= n;
			Emit(n);
		}
	}
}
