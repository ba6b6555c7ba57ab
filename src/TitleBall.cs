/*
 * Makes a title-screen ball follow its owner's ball transform each late update. It also places its
 * shadow on the ground below.
 */
using UnityEngine;
using System.Collections;

public class TitleBall : MonoBehaviour {

	private Ball ball;
	private bool delayVisibility;

	void Awake(){
		ball = GetComponent<Ball>();
		gameObject.tag = "Untagged";
	}
	
	public void DelayVisibilty()
	{
		StartCoroutine(DelayVisibiltyHelper());
	}

	private IEnumerator DelayVisibiltyHelper()
	{
		delayVisibility = true;
		// Skipping two frames keeps the ball from snapping to the owner's transform right after
		// DelayVisibilty is called.
		yield return null;
		yield return null; 
		delayVisibility = false;
	}

	private void LateUpdate () {
		if (!delayVisibility)
		{
			transform.position = ball.Owner.BallTransform.position;
			transform.rotation = ball.Owner.BallTransform.rotation;
		}
		
		Ray downRay = new Ray(transform.position, -Vector3.up);
			
		RaycastHit hit;

		// Only colliders on layer 10 can receive the shadow.
		LayerMask mask = 1 << 10;

		Transform shadowTransform = ball.shadowTransform;

		if (Physics.Raycast (downRay, out hit, Mathf.Infinity, mask))
		{
			shadowTransform.position = hit.point + (Vector3.up * 0.1f);
			shadowTransform.rotation = Quaternion.LookRotation(hit.normal) * Quaternion.AngleAxis(90.0f, Vector3.right);
			// Shadow alpha fades with height: y=-6 gives opaque white, y=4 gives fully
			// transparent, and y=-1 gives half alpha.
			shadowTransform.renderer.material.color = Color.Lerp(Color.white, new Color(1,1,1,0), Mathf.InverseLerp(-6,4,transform.position.y));
		}
	}
}
