/*
 * Flashes a hotspot forever. After 3 seconds it disables the collider and greys the material for 2
 * seconds, then restores both, in a 5-second cycle.
 */
using UnityEngine;
using System.Collections;

public class HotspotFlasher : MonoBehaviour
{
    public CapsuleCollider col;
    public Renderer rend;

    IEnumerator Start()
    {
        while (true)
        {
            yield return new WaitForSeconds(3f);
            col.enabled = false;
            rend.material.color = new Color(0.5f, 0.5f, 0.5f);
            yield return new WaitForSeconds(2f);
            col.enabled = true;
            rend.material.color = new Color(1f, 1f, 1f);
        }
    }
}
