// Stands in for the Unity engine: AnimationEvent (a named message at a time in a clip, sent with SendMessage).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
		public float floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;
		public SendMessageOptions messageOptions = SendMessageOptions.DontRequireReceiver;

		public AnimationEvent() { }

		/// <summary>The one argument handed to the receiver: the object, else the string, else a non-zero float, else a non-zero int, else none.</summary>
		internal object Argument()
		{
			if (objectReferenceParameter != null) return objectReferenceParameter;
			if (!string.IsNullOrEmpty(stringParameter)) return stringParameter;
			if (floatParameter != 0f) return floatParameter;
			if (intParameter != 0) return intParameter;
			return null;
		}

		internal void Send(GameObject target)
		{
			if (target == null || string.IsNullOrEmpty(functionName)) return;
			target.SendMessage(functionName, Argument(), messageOptions);
		}

		/// <summary>
		/// Sends the events whose time lies in (from, to] (or [from, to] when fromInclusive) to the target.
		/// With loopLength > 0 the clip repeats, so each event is sent once per pass it crosses.
		/// </summary>
		internal static void SendBetween(IList<AnimationEvent> events, float from, float to, bool fromInclusive, float loopLength, GameObject target)
		{
			if (events == null || events.Count == 0 || to < from) return;
			if (loopLength <= 0f)
			{
				foreach (AnimationEvent e in new List<AnimationEvent>(events))
					if ((fromInclusive ? e.time >= from : e.time > from) && e.time <= to) e.Send(target);
				return;
			}
			int firstPass = (int)System.Math.Floor(from / loopLength);
			int lastPass = (int)System.Math.Floor(to / loopLength);
			if (lastPass - firstPass > 100) firstPass = lastPass - 100;
			for (int k = firstPass; k <= lastPass; k++)
				foreach (AnimationEvent e in new List<AnimationEvent>(events))
				{
					float t = e.time + k * loopLength;
					if ((fromInclusive ? t >= from : t > from) && t <= to) e.Send(target);
				}
		}
	}
}
