/*
 * Plain record of one tracked touch: id, positions, timer and flag.
 */
using UnityEngine;

public class Finger
{
    public int fingerId;

    public Vector3 startPos;

    public Vector3 position;

    public float timer;

    public bool hitFiringDistance;
}
