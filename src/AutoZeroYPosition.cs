/*
 * On Awake, sets the object's height to 0.01, keeping x and z.
 */
using UnityEngine;

public class AutoZeroYPosition : MonoBehaviour
{
    void Awake()
    {
        // Align with floor
        transform.position = new Vector3(transform.position.x, 0.01f, transform.position.z);
    }
}
