/*
 * Declares a MonoBehaviour that has no fields or behavior of its own.
 */
using UnityEngine;


public class Object2Record : MonoBehaviour {

}
