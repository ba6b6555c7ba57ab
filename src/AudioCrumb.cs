/*
 * Holds a clip with its volume and pitch and plays it at the main camera's position through
 * AudioManager, but only when a clip is set and the stored volume is above zero.
 */
using UnityEngine;

[System.Serializable]
public class AudioCrumb {
	
	public AudioClip clip;
	public float pitch = 1.0f;
	public float volume = 1.0f;
	
	public void Play()
	{
		if (volume > 0.0f && clip != null)
			AudioManager.PlayClipAtPosition(clip, Camera.main.transform.position, volume, pitch);
	}

	/// <summary>
	/// Plays with the given volume and pitch, but stays silent if the stored volume is zero, even
	/// when v is positive.
	/// </summary>
	public void Play(float v, float p)
	{
		if (volume > 0.0f && clip != null)
			AudioManager.PlayClipAtPosition(clip, Camera.main.transform.position, v, p);
	}

	public void PlayWithPitchAdjustment()
	{
		//pitch -1 = random
		if (volume > 0.0f && clip != null)
			AudioManager.PlayClipAtPosition(clip, Camera.main.transform.position, volume, -1.0f);
	}
}
