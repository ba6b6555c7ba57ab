// Stands in for the Unity engine: Animator (parameters, layer weights and a plain state machine run from the controller data each frame; nothing moves), AnimatorCullingMode.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Runs a plain state machine from controller data, and no bones or transforms are posed.
	/// Parameters sit in a list keyed by name hash. Each layer's run is rebuilt when the controller
	/// or its layer count changes. Each engine frame goes through Update and StepLayer, which
	/// advance state times, send timed events and OnAnimatorIK by SendMessage, and start
	/// transitions whose conditions hold.
	/// </summary>
	public enum AnimatorCullingMode { AlwaysAnimate = 0, BasedOnRenderers = 1, CullUpdateTransforms = 1, CullCompletely = 2 }
	public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

	public class Animator : Behaviour
	{
		/// <summary>One parameter's value.</summary>
		internal class Param
		{
			public int hash;
			public AnimatorControllerParameterType type;
			public float f;
			public int i;
			public bool b;
		}

		/// <summary>Where one layer's machine is: current state and its time, and the state being blended to.</summary>
		internal class LayerRun
		{
			public int current = -1, next = -1;
			public float time, nextTime, transTime, transDuration;
			public bool fresh, nextFresh;
			public float weight;
		}

		internal RuntimeAnimatorController m_Controller;
		internal RuntimeAnimatorController m_BuiltFor;
		internal List<LayerRun> m_Layers = new List<LayerRun>();
		internal List<Param> m_Params = new List<Param>();
		internal float m_Speed = 1f;
		internal bool m_Playback;
		internal Vector3[] m_IKPosition = new Vector3[4];
		internal Quaternion[] m_IKRotation = new Quaternion[4];
		internal float[] m_IKPositionWeight = new float[4];
		internal float[] m_IKRotationWeight = new float[4];
		internal Vector3 m_LookAtPosition;
		internal float m_LookAtWeight;

		/// <summary>
		/// These settings are stored but never read here: nothing moves, culls or switches to
		/// unscaled time, unlike Unity.
		/// </summary>
		public bool applyRootMotion;
		public AnimatorCullingMode cullingMode = AnimatorCullingMode.AlwaysAnimate;
		public AnimatorUpdateMode updateMode = AnimatorUpdateMode.Normal;
		public bool stabilizeFeet;
		public bool logWarnings = true;
		public float recorderStartTime = -1f;
		public float recorderStopTime = -1f;
		public float playbackTime;

		#region Hash
		static readonly uint[] s_Crc = BuildCrc();
		static uint[] BuildCrc()
		{
			uint[] t = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
				t[n] = c;
			}
			return t;
		}

		/// <summary>CRC-32 of the UTF-8 text: stable, and the same for the same name everywhere.</summary>
		public static int StringToHash(string name)
		{
			if (string.IsNullOrEmpty(name)) return 0;
			uint c = 0xFFFFFFFFu;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name)) c = s_Crc[(c ^ b) & 0xFF] ^ (c >> 8);
			return (int)(c ^ 0xFFFFFFFFu);
		}
		#endregion

		#region Controller
		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set { m_Controller = value; m_BuiltFor = null; Build(); }
		}

		/// <summary>Puts every layer back in its default state, keeping parameter values and adding missing defaults.</summary>
		void Build()
		{
			m_BuiltFor = m_Controller;
			m_Layers = new List<LayerRun>();
			if (m_Controller == null) return;
			for (int i = 0; i < m_Controller.layers.Count; i++)
			{
				AnimatorControllerLayer l = m_Controller.layers[i];
				LayerRun r = new LayerRun { weight = i == 0 ? 1f : l.defaultWeight };
				Enter(r, l.DefaultIndex);
				m_Layers.Add(r);
			}
			foreach (AnimatorControllerParameter p in m_Controller.parameters)
			{
				if (FindParam(p.nameHash) != null) continue;
				m_Params.Add(new Param { hash = p.nameHash, type = p.type, f = p.defaultFloat, i = p.defaultInt, b = p.defaultBool });
			}
		}

		void Ensure() { if (m_BuiltFor != m_Controller || (m_Controller != null && m_Layers.Count != m_Controller.layers.Count)) Build(); }

		public void Rebind() { Build(); }

		public int layerCount { get { Ensure(); return m_Controller == null ? 0 : m_Controller.layers.Count; } }

		public string GetLayerName(int layerIndex) { Ensure(); return ValidLayer(layerIndex) ? m_Controller.layers[layerIndex].name : null; }

		bool ValidLayer(int layer) { return m_Controller != null && layer >= 0 && layer < m_Layers.Count; }

		public float GetLayerWeight(int layerIndex) { Ensure(); return ValidLayer(layerIndex) ? m_Layers[layerIndex].weight : 0f; }
		public void SetLayerWeight(int layerIndex, float weight) { Ensure(); if (ValidLayer(layerIndex)) m_Layers[layerIndex].weight = layerIndex == 0 ? 1f : weight; }
		#endregion

		#region Parameters
		Param FindParam(int hash)
		{
			foreach (Param p in m_Params) if (p.hash == hash) return p;
			return null;
		}

		/// <summary>
		/// A missing parameter is created silently here; Unity warns that the parameter does not
		/// exist and ignores the call.
		/// </summary>
		Param GetParam(int hash, AnimatorControllerParameterType type)
		{
			Ensure();
			Param p = FindParam(hash);
			if (p == null) { p = new Param { hash = hash, type = type }; m_Params.Add(p); }
			return p;
		}

		public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
		public void SetFloat(int id, float value) { Param p = GetParam(id, AnimatorControllerParameterType.Float); p.f = value; p.i = (int)value; }
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(StringToHash(name), value, dampTime, deltaTime); }
		public void SetFloat(int id, float value, float dampTime, float deltaTime)
		{
			float cur = GetFloat(id);
			SetFloat(id, dampTime <= 0f ? value : cur + (value - cur) * Math.Min(1f, deltaTime / dampTime));
		}
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { Ensure(); Param p = FindParam(id); return p == null ? 0f : (p.type == AnimatorControllerParameterType.Int ? p.i : p.f); }

		public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
		public void SetInteger(int id, int value) { Param p = GetParam(id, AnimatorControllerParameterType.Int); p.i = value; p.f = value; }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public int GetInteger(int id) { Ensure(); Param p = FindParam(id); return p == null ? 0 : (p.type == AnimatorControllerParameterType.Float ? (int)p.f : p.i); }

		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetBool(int id, bool value) { GetParam(id, AnimatorControllerParameterType.Bool).b = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { Ensure(); Param p = FindParam(id); return p != null && p.b; }

		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void SetTrigger(int id) { Param p = GetParam(id, AnimatorControllerParameterType.Trigger); p.type = AnimatorControllerParameterType.Trigger; p.b = true; }
		public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
		public void ResetTrigger(int id) { Param p = GetParam(id, AnimatorControllerParameterType.Trigger); p.type = AnimatorControllerParameterType.Trigger; p.b = false; }

		/// <summary>
		/// Always false in this stub; Unity returns true when an animation curve drives the
		/// parameter.
		/// </summary>
		public bool IsParameterControlledByCurve(string name) { return false; }
		public bool IsParameterControlledByCurve(int id) { return false; }
		#endregion

		#region State info
		public float speed { get { return m_Speed; } set { m_Speed = value; } }

		AnimatorStateInfo Info(int layer, int state, float time)
		{
			if (state < 0) return new AnimatorStateInfo();
			AnimatorControllerLayer l = m_Controller.layers[layer];
			AnimatorState s = l.states[state];
			return new AnimatorStateInfo(l.FullName(s), s.shortName, s.tag, s.length > 0f ? time / s.length : 0f, s.length, s.loop);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Ensure();
			if (!ValidLayer(layerIndex)) return new AnimatorStateInfo();
			LayerRun r = m_Layers[layerIndex];
			return Info(layerIndex, r.current, r.time);
		}

		/// <summary>The state being blended to; empty (nameHash 0) when the layer is not in a transition.</summary>
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			Ensure();
			if (!ValidLayer(layerIndex)) return new AnimatorStateInfo();
			LayerRun r = m_Layers[layerIndex];
			return Info(layerIndex, r.next, r.nextTime);
		}

		public bool IsInTransition(int layerIndex) { Ensure(); return ValidLayer(layerIndex) && m_Layers[layerIndex].next >= 0; }

		public bool HasState(int layerIndex, int stateID) { Ensure(); return ValidLayer(layerIndex) && m_Controller.layers[layerIndex].IndexOfHash(stateID) >= 0; }
		#endregion

		#region Play and CrossFade
		public void Play(string stateName) { Play(StringToHash(stateName), -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
		public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }
		public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, float.NegativeInfinity); }

		/// <summary>Jumps straight to the state (in that layer, or the first layer holding it when layer is -1).</summary>
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			int li, si;
			if (!Locate(stateNameHash, layer, out li, out si)) return;
			LayerRun r = m_Layers[li];
			r.next = -1;
			Enter(r, si);
			if (!float.IsNegativeInfinity(normalizedTime)) r.time = normalizedTime * m_Controller.layers[li].states[si].length;
		}

		public void CrossFade(string stateName, float transitionDuration) { CrossFade(StringToHash(stateName), transitionDuration, -1, float.NegativeInfinity); }
		public void CrossFade(string stateName, float transitionDuration, int layer) { CrossFade(StringToHash(stateName), transitionDuration, layer, float.NegativeInfinity); }
		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { CrossFade(StringToHash(stateName), transitionDuration, layer, normalizedTime); }
		public void CrossFade(int stateNameHash, float transitionDuration) { CrossFade(stateNameHash, transitionDuration, -1, float.NegativeInfinity); }
		public void CrossFade(int stateNameHash, float transitionDuration, int layer) { CrossFade(stateNameHash, transitionDuration, layer, float.NegativeInfinity); }

		/// <summary>Blends to the state; the duration is a fraction of the current state's length, as in Unity.</summary>
		public void CrossFade(int stateNameHash, float transitionDuration, int layer, float normalizedTime)
		{
			int li, si;
			if (!Locate(stateNameHash, layer, out li, out si)) return;
			LayerRun r = m_Layers[li];
			AnimatorControllerLayer l = m_Controller.layers[li];
			float len = r.current >= 0 ? l.states[r.current].length : 1f;
			Begin(r, si, transitionDuration * len);
			if (!float.IsNegativeInfinity(normalizedTime))
			{
				float t = normalizedTime * l.states[si].length;
				if (r.next == si) r.nextTime = t; else r.time = t;
			}
		}

		bool Locate(int hash, int layer, out int li, out int si)
		{
			Ensure();
			li = -1; si = -1;
			if (m_Controller == null) return false;
			for (int i = 0; i < m_Controller.layers.Count; i++)
			{
				if (layer >= 0 && i != layer) continue;
				int s = m_Controller.layers[i].IndexOfHash(hash);
				if (s >= 0) { li = i; si = s; return true; }
			}
			Debug.LogWarning("Animator.Play: state could not be found");
			return false;
		}
		#endregion

		#region State machine
		internal override void EngineFrame()
		{
			if (m_Playback) return;
			Update(Time.deltaTime);
		}

		/// <summary>Advances every layer's machine by deltaTime (scaled by speed): events, transitions, returns to default.</summary>
		public void Update(float deltaTime)
		{
			Ensure();
			if (m_Controller == null) return;
			float dt = deltaTime * m_Speed;
			for (int i = 0; i < m_Layers.Count && i < m_Controller.layers.Count; i++) StepLayer(i, dt);
			for (int i = 0; i < m_Layers.Count && i < m_Controller.layers.Count; i++)
				if (m_Controller.layers[i].iKPass && gameObject != null) gameObject.SendMessage("OnAnimatorIK", i, SendMessageOptions.DontRequireReceiver);
		}

		static void Enter(LayerRun r, int state)
		{
			r.current = state;
			r.time = 0f;
			r.fresh = true;
		}

		static void Begin(LayerRun r, int state, float duration)
		{
			if (duration <= 0f) { r.next = -1; Enter(r, state); return; }
			r.next = state;
			r.nextTime = 0f;
			r.nextFresh = true;
			r.transTime = 0f;
			r.transDuration = duration;
		}

		void Advance(AnimatorState s, ref float time, ref bool fresh, float dt)
		{
			float prev = time;
			time += dt * s.speed;
			if (s.events.Count > 0 && time >= prev) AnimationEvent.SendBetween(s.events, prev, time, fresh, s.loop ? s.length : 0f, gameObject);
			fresh = false;
		}

		void StepLayer(int li, float dt)
		{
			AnimatorControllerLayer l = m_Controller.layers[li];
			LayerRun r = m_Layers[li];
			if (l.states.Count == 0) return;
			if (r.current < 0 || r.current >= l.states.Count) Enter(r, l.DefaultIndex);

			Advance(l.states[r.current], ref r.time, ref r.fresh, dt);
			if (r.next >= 0)
			{
				Advance(l.states[r.next], ref r.nextTime, ref r.nextFresh, dt);
				r.transTime += dt;
				if (r.transTime < r.transDuration) return;
				r.current = r.next;
				r.time = r.nextTime;
				r.fresh = r.nextFresh;
				r.next = -1;
			}

			AnimatorState cur = l.states[r.current];
			float normalized = cur.length > 0f ? r.time / cur.length : 1f;
			foreach (AnimatorStateTransition t in Ordered(l))
			{
				if (t.from != null && l.IndexOf(t.from) != r.current) continue;
				int to = l.IndexOf(t.to);
				if (to < 0) continue;
				if (t.from == null && to == r.current && !t.canTransitionToSelf) continue;
				if (t.exitTime >= 0f && normalized < t.exitTime) continue;
				if (!Holds(t)) continue;
				Consume(t);
				Begin(r, to, t.duration);
				return;
			}
			int def = l.DefaultIndex;
			if (!cur.loop && cur.returnToDefault && normalized >= 1f && r.current != def) Begin(r, def, l.returnDuration);
		}

		static IEnumerable<AnimatorStateTransition> Ordered(AnimatorControllerLayer l)
		{
			foreach (AnimatorStateTransition t in l.transitions.ToArray()) if (t.from == null) yield return t;
			foreach (AnimatorStateTransition t in l.transitions.ToArray()) if (t.from != null) yield return t;
		}

		bool Holds(AnimatorStateTransition t)
		{
			foreach (AnimatorCondition c in t.conditions)
			{
				Param p = FindParam(StringToHash(c.parameter));
				bool b = p != null && (p.type == AnimatorControllerParameterType.Float ? p.f != 0f : p.type == AnimatorControllerParameterType.Int ? p.i != 0 : p.b);
				float v = p == null ? 0f : p.type == AnimatorControllerParameterType.Float ? p.f : p.type == AnimatorControllerParameterType.Int ? p.i : (p.b ? 1f : 0f);
				switch (c.mode)
				{
					case AnimatorConditionMode.If: if (!b) return false; break;
					case AnimatorConditionMode.IfNot: if (b) return false; break;
					case AnimatorConditionMode.Greater: if (!(v > c.threshold)) return false; break;
					case AnimatorConditionMode.Less: if (!(v < c.threshold)) return false; break;
					case AnimatorConditionMode.Equals: if ((int)v != (int)c.threshold) return false; break;
					case AnimatorConditionMode.NotEqual: if ((int)v == (int)c.threshold) return false; break;
				}
			}
			return true;
		}

		void Consume(AnimatorStateTransition t)
		{
			foreach (AnimatorCondition c in t.conditions)
			{
				Param p = FindParam(StringToHash(c.parameter));
				if (p != null && p.type == AnimatorControllerParameterType.Trigger) p.b = false;
			}
		}
		#endregion

		#region IK and look-at (kept, nothing is posed)
		/// <summary>
		/// Goals are only stored and read back here; Unity uses them to pose a humanoid during the
		/// IK pass.
		/// </summary>
		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { m_IKPosition[(int)goal] = goalPosition; }
		public Vector3 GetIKPosition(AvatarIKGoal goal) { return m_IKPosition[(int)goal]; }
		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { m_IKRotation[(int)goal] = goalRotation; }
		public Quaternion GetIKRotation(AvatarIKGoal goal) { return m_IKRotation[(int)goal]; }
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { m_IKPositionWeight[(int)goal] = value; }
		public float GetIKPositionWeight(AvatarIKGoal goal) { return m_IKPositionWeight[(int)goal]; }
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) { m_IKRotationWeight[(int)goal] = value; }
		public float GetIKRotationWeight(AvatarIKGoal goal) { return m_IKRotationWeight[(int)goal]; }
		public void SetLookAtPosition(Vector3 lookAtPosition) { m_LookAtPosition = lookAtPosition; }
		public void SetLookAtWeight(float weight) { m_LookAtWeight = weight; }
		/// <summary>
		/// bodyWeight and the later weights are ignored in this stub; Unity applies each one to its
		/// part of the look-at.
		/// </summary>
		public void SetLookAtWeight(float weight, float bodyWeight) { m_LookAtWeight = weight; }
		public void SetLookAtWeight(float weight, float bodyWeight, float headWeight) { m_LookAtWeight = weight; }
		public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight) { m_LookAtWeight = weight; }
		public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight) { m_LookAtWeight = weight; }
		#endregion

		#region Recorder (times only; playback freezes the machine)
		/// <summary>
		/// frameCount is ignored and only times are noted; Unity records that many frames for later
		/// playback.
		/// </summary>
		public void StartRecording(int frameCount) { recorderStartTime = Time.time; recorderStopTime = -1f; }
		public void StopRecording() { recorderStopTime = Time.time; }
		/// <summary>
		/// Playback only stops the machine from stepping; playbackTime samples nothing here, unlike
		/// Unity.
		/// </summary>
		public void StartPlayback() { m_Playback = true; playbackTime = recorderStartTime; }
		public void StopPlayback() { m_Playback = false; }
		#endregion
	}
}
