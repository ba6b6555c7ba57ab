using UnityEngine;

public class FloatingBall : MonoBehaviour {
    public Ball ball;
    public Transform lockTransform;
    public int ballNum = -1; // what ball number this is for unlocking

    /// <summary>
    /// Balls never spin, so these are left as no-ops.
    /// </summary>
    public void DisableSpinning()
    {
	
    }

    public void EnableSpinning()
    {
	
    }

    public void Unlock()
    {
        lockTransform.renderer.enabled = false;
    }
}
