/*
 * Opens the app's store page through Application.OpenURL whenever ButtonPressed runs.
 */
using UnityEngine;
using UnityEngine.UI;

	public class RateUsButton : MonoBehaviour 
	{
		void ButtonPressed()
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.hoopgame");
		}
	}
