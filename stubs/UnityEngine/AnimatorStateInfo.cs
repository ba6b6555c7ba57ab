// Stands in for the Unity engine: AnimatorStateInfo (what an Animator layer's state machine reports).
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		int m_FullPathHash, m_ShortNameHash, m_TagHash;
		float m_NormalizedTime, m_Length;
		bool m_Loop;

		internal AnimatorStateInfo(string fullName, string shortName, string tag, float normalizedTime, float length, bool loop)
		{
			m_FullPathHash = Animator.StringToHash(fullName);
			m_ShortNameHash = Animator.StringToHash(shortName);
			m_TagHash = Animator.StringToHash(tag ?? "");
			m_NormalizedTime = normalizedTime;
			m_Length = length;
			m_Loop = loop;
		}

		/// <summary>Unity 4: the hash of the full name, e.g. "Base Layer.Shoot".</summary>
		public int nameHash { get { return m_FullPathHash; } }
		public int fullPathHash { get { return m_FullPathHash; } }
		public int shortNameHash { get { return m_ShortNameHash; } }
		public int tagHash { get { return m_TagHash; } }
		/// <summary>Passes through the clip; the whole part counts loops (non-looping states keep counting past 1).</summary>
		public float normalizedTime { get { return m_NormalizedTime; } }
		public float length { get { return m_Length; } }
		public bool loop { get { return m_Loop; } }

		public bool IsName(string name) { int h = Animator.StringToHash(name); return m_FullPathHash != 0 && (h == m_FullPathHash || h == m_ShortNameHash); }
		public bool IsTag(string tag) { return m_FullPathHash != 0 && Animator.StringToHash(tag) == m_TagHash; }
	}
}
