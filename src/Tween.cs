using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the tweens share: an optional delay, then length seconds of unscaled time (so they also
/// play while the game is paused) over which Step is told how far along it is, then Finish, and
/// the component removes itself. Begin takes the rest pose once, from the static factories or
/// else on Start, so set the fields right after AddComponent.
/// </summary>
public abstract class Tween : MonoBehaviour {
	public float length = 0.4f;
	
	protected float delay;
	private float timer;
	private bool started;
	private bool finished;
	
	/// <summary>
	/// True between the start and the end of the tween.
	/// </summary>
	internal bool Running { get { return started && !finished; } }
	
	#region MonoBehaviour Methods
	
	void Start() {
		Begin();
	}
	
	void Update() {
		if (!Running) return;
		if (!CanRun()) {
			Stop();
			return;
		}
		
		if (delay > 0f) {
			delay -= Utilityx.DeltaTime();
			return;
		}
		
		timer += Utilityx.DeltaTime();
		if (timer >= length) {
			finished = true;
			Finish();
			Destroy(this);
			return;
		}
		Step(timer / length);
	}
	
	#endregion
	
	#region Protected Methods
	
	protected void Begin() {
		if (started) return;
		started = true;
		OnBegin();
	}
	
	/// <summary>
	/// Takes the rest pose and shows the start pose.
	/// </summary>
	protected abstract void OnBegin();
	
	/// <summary>
	/// Shows the pose at t, from 0 to 1.
	/// </summary>
	protected abstract void Step(float t);
	
	/// <summary>
	/// Shows the end pose.
	/// </summary>
	protected abstract void Finish();
	
	/// <summary>
	/// False when what the tween changes is gone; the tween then stops.
	/// </summary>
	protected virtual bool CanRun() {
		return true;
	}
	
	/// <summary>
	/// Stops every other running tween of type T here, handing each to take first, so a repeat
	/// never takes a half-way pose as rest.
	/// </summary>
	protected void StopOthers<T>(System.Action<T> take) where T : Tween {
		foreach (T other in GetComponents<T>()) {
			if (other != this && other.Running) {
				take(other);
				other.Stop();
			}
		}
	}
	
	/// <summary>
	/// The direct children of t, in order.
	/// </summary>
	protected static List<Transform> Children(Transform t) {
		List<Transform> children = new List<Transform>();
		foreach (Transform child in t) {
			children.Add(child);
		}
		return children;
	}
	
	#endregion
	
	/// <summary>
	/// Ends the tween where it is and removes it.
	/// </summary>
	internal void Stop() {
		finished = true;
		Destroy(this);
	}
}
