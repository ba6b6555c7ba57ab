/*
 * Reads renderer.material once at start, so this renderer gets its own material instance.
 */
using UnityEngine;

public class InstanceMaterial : MonoBehaviour
{


    void Start()
    {
        renderer.material.mainTextureOffset = renderer.material.mainTextureOffset;
    }
}
