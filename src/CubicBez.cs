/*
 * Evaluates a cubic Bézier curve from st to en, pulled by ctrl1 and ctrl2, and its derivative with
 * respect to t. GizmoDraw shows the handles, a 20-segment polyline of the curve and the velocity
 * vector at t.
 */
using UnityEngine;

[System.Serializable]
public class CubicBez {

    public Vector3 st, en, ctrl1, ctrl2;

    public CubicBez(Vector3 st, Vector3 en, Vector3 ctrl1, Vector3 ctrl2) {
        this.st = st; this.en = en; this.ctrl1 = ctrl1; this.ctrl2 = ctrl2;
    }

    public Vector3 Interp(float t) {
        float it = 1.0f - t;
        return it * it * it * st + 3 * it * it * t * ctrl1 + 3 * it * t * t * ctrl2 + t * t * t * en;
    }

    public Vector3 Velocity(float t) {
        // This is the expanded form of 3(1-t)²(ctrl1-st)+6(1-t)t(ctrl2-ctrl1)+3t²(en-ctrl2); at
        // t=0 it is 3(ctrl1-st).
        return (-3 * st + 9 * ctrl1 - 9 * ctrl2 + 3 * en) * t * t + (6 * st - 12 * ctrl1 + 6 * ctrl2) * t + (-3 * st + 3 * ctrl1);
    }

    public void GizmoDraw(float t) {
        // draw control handles
        Gizmos.color = Color.red;
        Gizmos.DrawLine(st, ctrl1);
        Gizmos.DrawLine(ctrl2, en);

        // draw bezier curve
        Gizmos.color = Color.white;

        Vector3 pt = st;
        int seg = 20;
        for (int i = 1; i <= seg; i++) {
            float u = (float)i / seg;
            Vector3 pt2 = Interp(u);
            Gizmos.DrawLine(pt2, pt);
            pt = pt2;
        }

        // draw velocity
        Gizmos.color = Color.blue;
        Vector3 pos = Interp(t);
        Gizmos.DrawLine(pos, pos + Velocity(t));
    }
}
