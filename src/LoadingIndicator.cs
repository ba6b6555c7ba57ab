/*
 * Keeps this indicator across scene loads and exposes a read-only Visible flag.
 */
using UnityEngine;

public class LoadingIndicator : MonoBehaviour
{
	private bool visible = false;
	public bool Visible { get { return visible; } }

    void Awake()
    {
        DontDestroyOnLoad(this);
    }
}
