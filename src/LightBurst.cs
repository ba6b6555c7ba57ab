/*
 * Scales this object by viewing angle against the main camera. A dot of 0.5 or more gives zero
 * scale, and a dot of 0 or less gives 1.15 times the starting scale.
 */
using UnityEngine;

public class LightBurst : MonoBehaviour
{
    Vector3 startScale;
    Camera mainCamera;

    void OnEnable()
    {
        startScale = transform.localScale;
        mainCamera = Camera.main;
    }

    void LateUpdate()
    {
        float dot = Vector3.Dot(-transform.forward, mainCamera.transform.forward);
        float lerp = Mathf.InverseLerp(0.5f, 0f, dot) * 1.15f;
        transform.localScale = startScale * lerp;
    }
}
