/*
 * Copies the main camera's field of view onto this object's camera after each frame's updates.
 */
using UnityEngine;

public class MirrorFieldOfView : MonoBehaviour {

    void LateUpdate()
    {
        if (camera.fieldOfView != Camera.main.fieldOfView)
        {
            camera.fieldOfView = Camera.main.fieldOfView;
        }
    }
}
