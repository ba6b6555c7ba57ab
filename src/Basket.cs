using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One hoop. The score collider is the trigger a made shot falls through; the rim colliders are
/// the solid parts a ball can bounce off. Team 0 attacks the right (+x) basket and team 1 the left.
/// </summary>
public class Basket : MonoBehaviour {

	/// <summary>
	/// Trigger inside the rim. A ball that falls through it from above scores.
	/// </summary>
	public Collider scoreCollider;
	
	/// <summary>
	/// Solid rim (and backboard) colliders. BallManager.IgnoreBasketCollisions switches them off
	/// for one ball.
	/// </summary>
	public Collider[] rimColliders = new Collider[0];
	
	/// <summary>
	/// IK targets for the hands of a player dunking or hanging on this rim.
	/// </summary>
	public Transform leftHandTarget;
	public Transform rightHandTarget;
	
	/// <summary>
	/// Inner radius of the rim, used when the score collider has no size.
	/// </summary>
	public float rimRadius = 1f;
	
	#region Public Methods
	
	/// <summary>
	/// The basket attacked by the team in possession (CourtManager.ActiveTeam).
	/// </summary>
	public static Basket BasketForActiveTeam() {
		return SingletonScript<CourtManager>.i.BasketForTeam(SingletonScript<CourtManager>.i.ActiveTeam);
	}
	
	/// <summary>
	/// Centre of the hoop, at rim height.
	/// </summary>
	public Vector3 RimCenterPosition() {
		if (scoreCollider != null) {
			Bounds b = scoreCollider.bounds;
			if (b.size != Vector3.zero) {
				return new Vector3(b.center.x, b.max.y, b.center.z);
			}
			return scoreCollider.transform.position;
		}
		return transform.position;
	}
	
	/// <summary>
	/// Radius of the hoop opening, from the score collider's width.
	/// </summary>
	public float RimRadius() {
		if (scoreCollider != null) {
			Bounds b = scoreCollider.bounds;
			float r = Mathf.Max(b.extents.x, b.extents.z);
			if (r > 0.01f) {
				return r;
			}
		}
		return rimRadius;
	}
	
	/// <summary>
	/// The front of the rim, on the side facing centre court. Shooters look at it.
	/// </summary>
	public Vector3 RimEdgePosition() {
		Vector3 center = RimCenterPosition();
		return center + TowardsCourt() * RimRadius();
	}
	
	/// <summary>
	/// Unit direction along the floor from this hoop towards centre court.
	/// </summary>
	public Vector3 TowardsCourt() {
		Vector3 center = RimCenterPosition();
		Vector3 dir = new Vector3(-center.x, 0f, 0f);
		if (dir.sqrMagnitude < 0.0001f) {
			dir = -transform.forward;
			dir.y = 0f;
		}
		if (dir.sqrMagnitude < 0.0001f) {
			dir = Vector3.right;
		}
		return dir.normalized;
	}
	
	public Transform LeftHandTarget() {
		return leftHandTarget != null ? leftHandTarget : RimTransform();
	}
	
	public Transform RightHandTarget() {
		return rightHandTarget != null ? rightHandTarget : RimTransform();
	}
	
	/// <summary>
	/// True when the collider is this basket's score trigger.
	/// </summary>
	public bool IsScoreCollider(Collider c) {
		return c != null && c == scoreCollider;
	}
	
	#endregion
	
	#region Private Methods
	
	Transform RimTransform() {
		return scoreCollider != null ? scoreCollider.transform : transform;
	}
	
	#endregion
}
