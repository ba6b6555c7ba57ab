// Stands in for the Unity engine: ForceMode (how Rigidbody.AddForce applies a force).
using System;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Acceleration = 5,
		Impulse = 1,
		VelocityChange = 2
	}
}
