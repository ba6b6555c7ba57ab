using UnityEngine;

/// <summary>
/// Remove the gameobject from other platforms (ios/android).
/// </summary>
public class PlatformRemover:MonoBehaviour
{
	public bool useOnIPhone = true;
	public bool useOnAndroid = true;
	public bool useOnKindle = true;
	public bool useOnWeb = true;
	public bool useOnMac = true;
	/// <summary>
	/// Runs once: removes the whole object when Android use is off, otherwise only this component.
	/// </summary>
	void Awake()
    {
		if(!useOnAndroid)
			Destroy(gameObject);
		
        Destroy(this);
    }
}
