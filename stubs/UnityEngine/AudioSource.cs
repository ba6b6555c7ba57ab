// Stands in for the Unity engine: AudioSource (Play makes isPlaying true for the clip's length on Time.time; nothing is heard).
using System;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public bool ignoreListenerVolume;
		public bool ignoreListenerPause;
		public bool bypassEffects;
		public int priority = 128;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public float panLevel = 1f;
		public float pan;
		public float spread;
		public float dopplerLevel = 1f;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;

		internal float m_Pitch = 1f;
		internal bool m_Playing, m_Paused;
		// Clip position (seconds) m_AnchorPos at Time.time m_AnchorTime; no progress before m_DelayUntil.
		internal float m_AnchorTime, m_AnchorPos, m_DelayUntil;
		internal float m_OneShotUntil = -1f;
		internal bool m_Awoken;

		float Rate { get { return Math.Abs(m_Pitch) < 1e-4f ? 0f : Math.Abs(m_Pitch); } }
		float ClipLength { get { return clip == null ? 0f : clip.length; } }

		/// <summary>Seconds into the clip, not wrapped.</summary>
		float RawPosition()
		{
			if (!m_Playing) return 0f;
			if (m_Paused) return m_AnchorPos;
			float now = Time.time, from = Math.Max(m_AnchorTime, m_DelayUntil);
			return now <= from ? m_AnchorPos : m_AnchorPos + (now - from) * Rate;
		}

		void Anchor(float pos)
		{
			m_AnchorPos = pos;
			m_AnchorTime = Math.Max(Time.time, m_DelayUntil);
		}

		public float pitch
		{
			get { return m_Pitch; }
			set { if (m_Playing && !m_Paused) { float p = RawPosition(); m_Pitch = value; Anchor(p); } else m_Pitch = value; }
		}

		/// <summary>True from Play until the clip's length has passed (forever when looping), and while a one-shot sounds.</summary>
		public bool isPlaying
		{
			get
			{
				if (!isActiveAndEnabled) return false;
				if (m_OneShotUntil > Time.time) return true;
				if (!m_Playing || m_Paused || clip == null) return false;
				return loop || RawPosition() < ClipLength;
			}
		}

		public float time
		{
			get
			{
				float p = RawPosition(), len = ClipLength;
				if (len <= 0f) return 0f;
				return loop ? p % len : Math.Min(p, len);
			}
			set { Anchor(Math.Max(0f, value)); }
		}

		public int timeSamples
		{
			get { return clip == null ? 0 : (int)(time * clip.frequency); }
			set { if (clip != null && clip.frequency > 0) time = (float)value / clip.frequency; }
		}

		public void Play()
		{
			m_Awoken = true;
			if (clip == null) return;
			if (m_Playing && m_Paused) { m_Paused = false; m_AnchorTime = Time.time; m_DelayUntil = 0f; return; }
			m_Playing = true;
			m_Paused = false;
			m_DelayUntil = 0f;
			Anchor(0f);
		}

		/// <summary>Unity 4: the delay is in samples at 44.1 kHz.</summary>
		public void Play(ulong delay) { PlayDelayed(delay / 44100f); }

		public void PlayDelayed(float delay)
		{
			m_Awoken = true;
			if (clip == null) return;
			m_Playing = true;
			m_Paused = false;
			m_DelayUntil = Time.time + Math.Max(0f, delay);
			Anchor(0f);
		}

		public void PlayScheduled(double time) { PlayDelayed(0f); }

		public void Stop()
		{
			m_Awoken = true;
			m_Playing = false;
			m_Paused = false;
			m_OneShotUntil = -1f;
		}

		public void Pause()
		{
			if (!m_Playing || m_Paused) return;
			m_AnchorPos = RawPosition();
			m_Paused = true;
		}

		public void UnPause() { if (m_Playing && m_Paused) { m_Paused = false; m_DelayUntil = 0f; m_AnchorTime = Time.time; } }

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null || Rate <= 0f) return;
			m_OneShotUntil = Math.Max(m_OneShotUntil, Time.time + clip.length / Rate);
		}

		/// <summary>playOnAwake: the first frame the source is active, its clip starts unless a script already played or stopped it.</summary>
		internal override void EngineFrame()
		{
			if (m_Awoken) return;
			m_Awoken = true;
			if (playOnAwake && clip != null) Play();
		}

		internal override void OnEngineCopied() { m_Awoken = false; }

		/// <summary>Plays the clip on a new "One shot audio" object there, destroyed once the clip has played.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip == null) return;
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource s = go.AddComponent<AudioSource>();
			s.clip = clip;
			s.volume = volume;
			s.Play();
			Object.Destroy(go, clip.length);
		}
	}
}
