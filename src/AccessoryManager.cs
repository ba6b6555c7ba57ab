/*
 * Gives scripts a lazily found, cached reference to the scene's single AccessoryManager component.
 */
using UnityEngine;

public class AccessoryManager : MonoBehaviour {
	private static AccessoryManager _instance = null;
	public static AccessoryManager instance {
		get {
			if( _instance == null ) {
				_instance = FindObjectOfType( typeof(AccessoryManager) ) as AccessoryManager;
				
				if ( _instance == null ) {
			    	Debug.Log( "Could not locate an AccessoryManager object.  You have to have exactly one AccessoryManager in the scene." );
				}
			}
			
			return _instance;
		}
	}
	
	/// <summary>
	/// Clearing the cache makes the next access search the scene again.
	/// </summary>
	void OnDisable() {
		_instance = null;
	}
}
