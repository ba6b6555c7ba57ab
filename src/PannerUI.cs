/*
 * A UIButton that pans the "Customize View" camera view while pressed. It follows the input drag
 * from where the press began, always offset from the view's start position.
 */
using UnityEngine;

public class PannerUI : UIButton {
	Vector3 inputStartPos;
	float postClickMovement;
	Transform cameraViewTransform;
	Vector3 cameraStartPos;
	
	void Awake () {
		base.Show();
	}
	
	// Use this for initialization
	void Start () {
		raycastCamera = GameObject.FindWithTag("UICamera").camera;
		
		cameraViewTransform = Court.current.CameraView("Customize View");
		cameraStartPos = cameraViewTransform.position;
	}
	
	// Update is called once per frame
	void Update () {
		if (clicking) {
			// The drag is turned by the UI camera's view matrix and scaled by -0.02, so the view
			// moves against the drag. Only the vertical part is kept.
			Vector3 pos = raycastCamera.worldToCameraMatrix.MultiplyPoint(Inputx.InputPosition(0)-inputStartPos) * -0.02f;
			pos.x = pos.z = 0;
			
			cameraViewTransform.position = cameraStartPos + new Vector3(pos.x, pos.y, 0);
			
			postClickMovement += Mathf.Abs(pos.x);
		}
	}
	
	public override void InputDown (RaycastHit hitDetails) {
		if (clicking) return;
		
		base.InputDown();
		
		inputStartPos = Inputx.InputPosition(0);
		postClickMovement = 0;
	}
	
	public override void InputUp (bool finished) {
		base.InputUp(finished);
	}
}
