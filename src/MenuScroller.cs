using UnityEngine;

public class MenuScroller : MonoBehaviour {
	// Use this for initialization
	void Start () 
    {

	}
	
	// Update is called once per frame
	void Update () 
    {
	    // Drifts left at 0.3 units per second, independent of frame rate.
	    transform.position += Vector3.right * (-0.3f) * Time.deltaTime;
	}
}
