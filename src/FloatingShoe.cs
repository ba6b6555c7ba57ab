/*
 * Controls a shoe display with a lock overlay. It can put one texture on all of the shoe
 * renderers, start or stop a Spinner on the shoe transform, and hide the lock when the item is
 * unlocked.
 */
using UnityEngine;

public class FloatingShoe : MonoBehaviour {
    public Transform lockTransform;
    public Transform shoesTransform;
    public int shoeNum = -1; // what shoe number this is for unlocking

    public void SetShoeTexture( Texture2D tex)
    {
        Renderer[] rs = shoesTransform.GetComponentsInChildren<Renderer>();
        foreach ( Renderer r in rs )
            r.material.mainTexture = tex;
    }
    /// <summary>
    /// Destroys only the first Spinner found. The rotation is then reset so the shoe stops facing
    /// forward.
    /// </summary>
    public void DisableSpinning()
    {
        Spinner s = shoesTransform.GetComponent<Spinner>();
        if ( s != null )
            Destroy(s);
        shoesTransform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Every call adds another Spinner, so call DisableSpinning between calls.
    /// </summary>
    public void EnableSpinning()
    {
        shoesTransform.localRotation = Quaternion.identity;
        Spinner s = shoesTransform.gameObject.AddComponent<Spinner>();
        s.speed = 60;
    }

    public void Unlock()
    {
        lockTransform.renderer.enabled = false;
    }
}
