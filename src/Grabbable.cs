/*
 * Lets the player drag this object with a touch or mouse press. A coroutine waits for each press
 * and casts a ray from the main camera; if the press starts on this object, it sets the shared
 * clicking flag. While that flag is set, Update moves the object under the pointer each frame and
 * zeroes its velocity. Releasing the press clears the flag and broadcasts ClickedButton.
 */
using UnityEngine;
using System.Collections;

public class Grabbable : MonoBehaviour {

    private bool clicking = false;

	// Use this for initialization
	void Start () 
	{
        StartCoroutine(HandleInput());
    }

    IEnumerator HandleInput()
    {
        Camera mainCamera = GameObject.FindWithTag("MainCamera").camera;
        while (true)
        {
            while(!Inputx.InputDown())
                yield return null;

            Ray touchRay = mainCamera.ScreenPointToRay(Inputx.InputPosition(0));
            // The mask holds only this object's layer, so objects on other layers cannot block the
            // ray.
            LayerMask layerMask = 1 << this.gameObject.layer;
            RaycastHit hitDetails;
            if (Physics.Raycast(touchRay, out hitDetails, float.PositiveInfinity, layerMask) && Inputx.InputDownStart(0))
            {
                if (hitDetails.transform.gameObject == gameObject)
                {
                    InputDown();
                }
                else if(clicking)
                {
                    InputUp(false);
                }
            }
            while(Inputx.InputDown())
                yield return null;
            if(clicking)
                InputUp(true);
        }
    }

    void Update()
    {
        if (clicking)
        {
            Camera mainCamera = GameObject.FindWithTag("MainCamera").camera;
            Vector3 touchPos = Inputx.InputPosition(0);
            // Depth is 4% of the clip range: near 0.3 and far 1000 give 999.7 × 0.04 ≈ 40 units
            // from the camera.
            Vector3 worldPos = mainCamera.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, (mainCamera.farClipPlane - mainCamera.nearClipPlane) * 0.04f));
            transform.position = new Vector3(worldPos.x, worldPos.y, worldPos.z);
            rigidbody.velocity = Vector3.zero;
        }
    }

    public virtual void InputDown()
    {
        clicking = true;
    }

    public virtual void InputUp(bool finished)
    {
        clicking = false;
        gameObject.BroadcastMessage("ClickedButton", SendMessageOptions.DontRequireReceiver);
    }
}
