/*
 * Destroys this object at startup when the quality level is below 4, keeping it for higher
 * settings only.
 */
using UnityEngine;

public class GodRays : MonoBehaviour
{
	// Use this for initialization
	void Start()
    {
        if (QualitySettings.GetQualityLevel() < 2)
        {
            Destroy(gameObject);
        }
        if (QualitySettings.GetQualityLevel() < 4)
        {
            Destroy(gameObject);
        }
	}
	
}
