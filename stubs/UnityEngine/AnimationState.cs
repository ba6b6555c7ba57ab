// Stands in for the Unity engine: AnimationState (one clip's playback time, speed and weight in an Animation), AnimationBlendMode.
namespace UnityEngine
{
	/// <summary>
	/// Holds one clip's playback fields as plain data; nothing in this file advances time or
	/// blends.
	/// </summary>
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public sealed class AnimationState
	{
		internal string m_Name;
		internal AnimationClip m_Clip;
		internal bool m_Fresh;
		internal float m_FadeTarget = -1f, m_FadeSpeed;
		internal bool m_StopAtZeroWeight;

		public AnimationState() { }
		internal AnimationState(AnimationClip clip, string name)
		{
			m_Clip = clip;
			m_Name = name;
		}

		public string name { get { return m_Name; } set { m_Name = value; } }
		public AnimationClip clip { get { return m_Clip; } }
		public bool enabled;
		public float time;
		public float speed = 1f;
		public float weight;
		public int layer;
		public WrapMode wrapMode = WrapMode.Default;
		public AnimationBlendMode blendMode = AnimationBlendMode.Blend;

		public float length { get { return m_Clip == null ? 0f : m_Clip.length; } }

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		public float normalizedSpeed
		{
			get { return length > 0f ? speed / length : 0f; }
			set { speed = value * length; }
		}

		/// <summary>The wrap mode in force: the state's, else the clip's, else Once.</summary>
		internal WrapMode EffectiveWrap(WrapMode animationDefault)
		{
			if (wrapMode != WrapMode.Default) return wrapMode;
			if (m_Clip != null && m_Clip.wrapMode != WrapMode.Default) return m_Clip.wrapMode;
			return animationDefault == WrapMode.Default ? WrapMode.Once : animationDefault;
		}

		/// <summary>
		/// Empty here; Unity limits the state's animation to that transform and its children.
		/// </summary>
		public void AddMixingTransform(Transform mix) { }
		public void AddMixingTransform(Transform mix, bool recursive) { }
		public void RemoveMixingTransform(Transform mix) { }
	}
}
