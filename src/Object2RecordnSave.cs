using UnityEngine;

/// <summary>
/// Start and Update are empty, so this component does no work.
/// </summary>
public class Object2RecordnSave : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
