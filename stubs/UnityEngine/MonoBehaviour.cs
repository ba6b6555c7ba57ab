// Stands in for the Unity engine: MonoBehaviour, coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	/// <summary>A running coroutine: a stack of enumerators and what the top one waits for.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, Seconds, EndOfFrame, Fixed, Other }

		internal readonly MonoBehaviour m_Owner;
		internal readonly string m_Name;
		internal readonly IEnumerator m_Routine;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		internal Wait m_Wait;
		internal float m_Until;
		internal int m_Frame;
		internal Coroutine m_Other;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			m_Owner = owner;
			m_Routine = routine;
			m_Name = name;
			m_Stack.Push(routine);
		}

		internal bool Ready(Wait phase)
		{
			if (m_Done) return false;
			switch (m_Wait)
			{
				case Wait.Frame: return phase == Wait.Frame && Time.frameCount > m_Frame;
				case Wait.Seconds: return phase == Wait.Frame && Time.time >= m_Until;
				case Wait.Other: return phase == Wait.Frame && m_Other.m_Done;
				default: return phase == m_Wait;
			}
		}

		/// <summary>Runs the coroutine up to its next yield.</summary>
		internal void Advance()
		{
			while (!m_Done)
			{
				IEnumerator top = m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; m_Stack.Clear(); }
				if (m_Owner.m_Destroyed || m_Done) { m_Done = true; return; }
				if (!more)
				{
					if (m_Stack.Count > 0) m_Stack.Pop();
					if (m_Stack.Count == 0) { m_Done = true; return; }
					continue;
				}
				object cur = top.Current;
				m_Frame = Time.frameCount;
				if (cur is WaitForSeconds) { m_Wait = Wait.Seconds; m_Until = Time.time + ((WaitForSeconds)cur).m_Seconds; }
				else if (cur is WaitForEndOfFrame) m_Wait = Wait.EndOfFrame;
				else if (cur is WaitForFixedUpdate) m_Wait = Wait.Fixed;
				else if (cur is Coroutine) { m_Wait = Wait.Other; m_Other = (Coroutine)cur; if (m_Other.m_Done) continue; }
				else if (cur is IEnumerator) { m_Stack.Push((IEnumerator)cur); continue; }
				else m_Wait = Wait.Frame;
				return;
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
		internal bool m_Awoken, m_Started, m_OnEnabled;

		/// <summary>
		/// Only stored in this stub; Unity uses false to skip the layout pass of OnGUI.
		/// </summary>
		public bool useGUILayout { get; set; }

		public static void print(object message) { Debug.Log(message); }

		#region Coroutines
		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }

		Coroutine StartCoroutine(IEnumerator routine, string name)
		{
			if (routine == null) return null;
			Coroutine c = new Coroutine(this, routine, name);
			if (gameObject == null || !gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				c.m_Done = true;
				return c;
			}
			m_Coroutines.Add(c);
			Engine.AddCoroutine(c);
			c.Advance();
			return c;
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator e = Engine.Call(this, methodName, value) as IEnumerator;
			return StartCoroutine(e, methodName);
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in m_Coroutines.ToArray())
				if (c.m_Name == methodName) StopRoutine(c);
		}
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in m_Coroutines.ToArray())
				if (c.m_Routine == routine) StopRoutine(c);
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) StopRoutine(routine); }
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in m_Coroutines.ToArray()) StopRoutine(c);
		}
		void StopRoutine(Coroutine c)
		{
			c.m_Done = true;
			m_Coroutines.Remove(c);
		}
		#endregion

		#region Invoke
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }
		public bool IsInvoking() { return Engine.IsInvoking(this, null); }
		#endregion
	}
}
