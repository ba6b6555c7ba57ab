/*
 * Answers a HideButton message by calling Utilityx.SetCollider on this transform with true.
 */
using UnityEngine;

public class KeepButtonCollider : MonoBehaviour {

    void HideButton()
    {
        Utilityx.SetCollider(transform, true);
    }
}
