// Stands in for the Unity engine: AudioClip (a name and a length; no sound data).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		internal float m_Length;
		internal int m_Samples;
		internal int m_Channels = 1;
		internal int m_Frequency = 44100;

		AudioClip() { }

		/// <summary>Length in seconds.</summary>
		public float length { get { return m_Length; } }
		public int samples { get { return m_Samples; } }
		public int channels { get { return m_Channels; } }
		public int frequency { get { return m_Frequency; } }
		public bool isReadyToPlay { get { return true; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return Create(name, lengthSamples, channels, frequency, stream);
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			c.m_Samples = lengthSamples;
			c.m_Channels = channels;
			c.m_Frequency = frequency;
			c.m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
			return c;
		}

		/// <summary>For the host and tests: a silent clip of that many seconds.</summary>
		public static AudioClip CreateBlank(string name, float seconds)
		{
			AudioClip c = Create(name, (int)System.Math.Round(seconds * 44100), 1, 44100, false);
			c.m_Length = seconds;
			return c;
		}

		public bool GetData(float[] data, int offsetSamples) { for (int i = 0; i < data.Length; i++) data[i] = 0f; return true; }
		public bool SetData(float[] data, int offsetSamples) { return true; }
	}
}
