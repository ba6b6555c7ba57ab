// Stands in for the Unity engine: AnimationCurve, Keyframe and WrapMode (Hermite curves evaluated through their keys).
using System;

namespace UnityEngine
{
	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
		PingPong = 4,
		Default = 0,
		ClampForever = 8,
		Clamp = 1
	}

	[Serializable]
	public struct Keyframe
	{
		float m_Time, m_Value, m_InTangent, m_OutTangent;
		int m_TangentMode;

		public Keyframe(float time, float value) { m_Time = time; m_Value = value; m_InTangent = 0f; m_OutTangent = 0f; m_TangentMode = 0; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { m_Time = time; m_Value = value; m_InTangent = inTangent; m_OutTangent = outTangent; m_TangentMode = 0; }

		public float time { get { return m_Time; } set { m_Time = value; } }
		public float value { get { return m_Value; } set { m_Value = value; } }
		public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
		public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
		public int tangentMode { get { return m_TangentMode; } set { m_TangentMode = value; } }
	}

	/// <summary>
	/// Keys sorted by time; between two keys the value follows a cubic Hermite through both values with the
	/// left key's outTangent and the right key's inTangent (an infinite tangent holds the left value).
	/// The key array is never changed in place (every edit makes a new one), so copies may share it.
	/// </summary>
	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] m_Keys = new Keyframe[0];
		WrapMode m_PreWrapMode = WrapMode.ClampForever;
		WrapMode m_PostWrapMode = WrapMode.ClampForever;

		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys
		{
			get { return (Keyframe[])m_Keys.Clone(); }
			set
			{
				Keyframe[] k = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
				Array.Sort(k, (a, b) => a.time.CompareTo(b.time));
				m_Keys = k;
			}
		}
		public int length { get { return m_Keys.Length; } }
		public Keyframe this[int index] { get { return m_Keys[index]; } }
		public WrapMode preWrapMode { get { return m_PreWrapMode; } set { m_PreWrapMode = value; } }
		public WrapMode postWrapMode { get { return m_PostWrapMode; } set { m_PostWrapMode = value; } }

		/// <summary>Adds a key with smooth tangents; returns its index.</summary>
		public int AddKey(float time, float value)
		{
			int i = AddKey(new Keyframe(time, value));
			if (i >= 0) SmoothTangents(i, 0f);
			return i;
		}
		/// <summary>Returns the new key's index, or -1 when a key already sits at that time.</summary>
		public int AddKey(Keyframe key)
		{
			for (int i = 0; i < m_Keys.Length; i++) if (m_Keys[i].time == key.time) return -1;
			Keyframe[] k = new Keyframe[m_Keys.Length + 1];
			int at = 0;
			while (at < m_Keys.Length && m_Keys[at].time < key.time) at++;
			Array.Copy(m_Keys, 0, k, 0, at);
			k[at] = key;
			Array.Copy(m_Keys, at, k, at + 1, m_Keys.Length - at);
			m_Keys = k;
			return at;
		}
		public int MoveKey(int index, Keyframe key)
		{
			RemoveKey(index);
			int i = AddKey(key);
			return i >= 0 ? i : index;
		}
		public void RemoveKey(int index)
		{
			if (index < 0 || index >= m_Keys.Length) throw new ArgumentOutOfRangeException("index");
			Keyframe[] k = new Keyframe[m_Keys.Length - 1];
			Array.Copy(m_Keys, 0, k, 0, index);
			Array.Copy(m_Keys, index + 1, k, index, m_Keys.Length - index - 1);
			m_Keys = k;
		}
		/// <summary>Sets both tangents of the key to the slope between its neighbours (weight 0).</summary>
		public void SmoothTangents(int index, float weight)
		{
			// The weight argument is ignored in this stub, so every call gives the tangents of
			// weight 0. In Unity, a non-zero weight changes the smoothed tangents.
			if (index < 0 || index >= m_Keys.Length) return;
			Keyframe[] k = (Keyframe[])m_Keys.Clone();
			float slope = 0f;
			if (k.Length > 1)
			{
				Keyframe a = k[Math.Max(0, index - 1)], b = k[Math.Min(k.Length - 1, index + 1)];
				if (b.time != a.time) slope = (b.value - a.value) / (b.time - a.time);
			}
			k[index].inTangent = slope;
			k[index].outTangent = slope;
			m_Keys = k;
		}

		public float Evaluate(float time)
		{
			Keyframe[] k = m_Keys;
			if (k.Length == 0) return 0f;
			if (k.Length == 1) return k[0].value;
			float start = k[0].time, end = k[k.Length - 1].time;
			if (time < start) time = Wrap(time, start, end, m_PreWrapMode);
			else if (time > end) time = Wrap(time, start, end, m_PostWrapMode);
			if (time <= start) return k[0].value;
			if (time >= end) return k[k.Length - 1].value;
			int i = 1;
			while (i < k.Length - 1 && k[i].time < time) i++;
			Keyframe k0 = k[i - 1], k1 = k[i];
			float dt = k1.time - k0.time;
			if (dt <= 0f) return k1.value;
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
			float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
			float m0 = k0.outTangent * dt, m1 = k1.inTangent * dt;
			return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * m0 + (t3 - t2) * m1 + (-2f * t3 + 3f * t2) * k1.value;
		}

		static float Wrap(float time, float start, float end, WrapMode mode)
		{
			float len = end - start;
			if (len <= 0f) return start;
			if (mode == WrapMode.Loop) return start + Mathf.Repeat(time - start, len);
			if (mode == WrapMode.PingPong) return start + Mathf.PingPong(time - start, len);
			return Mathf.Clamp(time, start, end);
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float slope = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
		}
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}
		public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
		{
			return new AnimationCurve(new Keyframe(timeStart, value, 0f, 0f), new Keyframe(timeEnd, value, 0f, 0f));
		}
	}
}
