/*
 * Holds one finger's id, its start and current positions, and a timer.
 */
using UnityEngine;

public class Finger2 {
    public int fingerId;
    public Vector3 startPos;
    public Vector3 position;
    public float timer;
}
