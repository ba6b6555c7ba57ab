// Stands in for the Unity engine: NavMeshAgent (no mesh; walks the transform straight toward the destination at speed, each frame).
using System;

namespace UnityEngine
{
	public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

	public enum ObstacleAvoidanceType
	{
		NoObstacleAvoidance = 0,
		LowQualityObstacleAvoidance = 1,
		MedQualityObstacleAvoidance = 2,
		GoodQualityObstacleAvoidance = 3,
		HighQualityObstacleAvoidance = 4
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float angularSpeed = 120f;
		public float acceleration = 8f;
		public float stoppingDistance;
		public float radius = 0.5f;
		public float height = 2f;
		public float baseOffset;
		public bool autoBraking = true;
		public bool updatePosition = true;
		public bool updateRotation = true;
		public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		public int avoidancePriority = 50;
		internal Vector3 m_Destination;
		internal bool m_HasPath;
		internal bool m_Stopped;
		internal Vector3 m_Velocity;

		public Vector3 destination { get { return m_HasPath ? m_Destination : transform.position; } set { SetDestination(value); } }
		public bool hasPath { get { return m_HasPath; } }
		/// <summary>Paths are straight lines, found at once and always complete.</summary>
		public bool pathPending { get { return false; } }
		public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }
		public bool isOnNavMesh { get { return true; } }
		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
		public Vector3 desiredVelocity { get { return m_Velocity; } }
		public Vector3 nextPosition { get { return transform.position; } set { transform.position = value; } }
		public Vector3 steeringTarget { get { return destination; } }

		/// <summary>Distance left on the ground plane (0 without a path).</summary>
		public float remainingDistance { get { return m_HasPath ? Flat(m_Destination - transform.position).magnitude : 0f; } }

		/// <summary>Sets the destination and starts walking there (also after Stop).</summary>
		public bool SetDestination(Vector3 target)
		{
			m_Destination = target;
			m_HasPath = true;
			m_Stopped = false;
			return true;
		}

		public void Stop() { Stop(false); }
		public void Stop(bool stopUpdates) { m_Stopped = true; m_Velocity = Vector3.zero; }
		public void Resume() { m_Stopped = false; }
		public void ResetPath() { m_HasPath = false; m_Velocity = Vector3.zero; }
		public bool Warp(Vector3 newPosition) { transform.position = newPosition; m_HasPath = false; m_Velocity = Vector3.zero; return true; }

		private static Vector3 Flat(Vector3 v) { v.y = 0f; return v; }

		/// <summary>Each frame: steps toward the destination on the ground plane at speed, turning toward the way it
		/// goes at angularSpeed; on arrival (within stoppingDistance) the path ends.</summary>
		internal override void EngineFrame()
		{
			float dt = Time.deltaTime;
			if (!m_HasPath || m_Stopped || !updatePosition || dt <= 0f) { m_Velocity = Vector3.zero; return; }
			Vector3 pos = transform.position;
			Vector3 to = Flat(m_Destination - pos);
			float left = to.magnitude;
			if (left <= Mathf.Max(stoppingDistance, 1e-4f))
			{
				m_HasPath = false;
				m_Velocity = Vector3.zero;
				return;
			}
			float step = Mathf.Min(speed * dt, left);
			Vector3 dir = to / left;
			transform.position = pos + dir * step;
			m_Velocity = dir * (step / dt);
			if (updateRotation && angularSpeed > 0f)
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(dir), angularSpeed * dt);
			if (left - step <= Mathf.Max(stoppingDistance, 1e-4f)) m_HasPath = false;
		}
	}
}
