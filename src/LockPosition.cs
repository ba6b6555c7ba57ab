/*
 * Records the world position when enabled and restores it after each frame's updates, including in
 * edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LockPosition : MonoBehaviour {

    Vector3 startPosition;

    void OnEnable()
    {
        startPosition = transform.position;
    }

    void LateUpdate()
    {
        transform.position = startPosition;
    }
}
