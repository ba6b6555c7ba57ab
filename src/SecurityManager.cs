using UnityEngine;

public class SecurityManager : MonoBehaviour {
	
	// public
	public string[] domainsAllowed = new string[]{ "http://playsite.example", "http://www.playsite.example", "http://playgames.example", "http://www.playgames.example" };
	
	// Use this for initialization
	void Start() {
		if (Application.isEditor == true) {
			return;
		}
	}
	
	/// <summary>
	/// Only the input is lowercased, so domainsAllowed entries must be lowercase to match as
	/// prefixes.
	/// </summary>
	static bool StringBeginsWithAny(string str, string[] arr) {
		// make sure it's lowercase
		str = str.ToLower();
		
		// check each key
		foreach (string a in arr) {
			// check whether the string begins with this key
			if (str.StartsWith(a)) {
				return true;
			}
		}
		
		return false;
	}
}
