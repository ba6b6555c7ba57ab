/*
 * Scoring a ring destroys the ring's own game object.
 */
using UnityEngine;

public class Ring : MonoBehaviour
{
	public void Score()
	{
		Destroy(gameObject);
	}
}
