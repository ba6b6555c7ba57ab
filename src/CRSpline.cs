/*
 * Evaluates a uniform Catmull-Rom spline through pts, with one parameter t from 0 to 1 split
 * evenly across the sections. Interp gives the position, and Velocity gives its derivative with
 * respect to the section-local u, which is not scaled by the section count. GizmoDraw draws both.
 */
using UnityEngine;

[System.Serializable]
public class CRSpline {
    public Vector3[] pts;

    public CRSpline(params Vector3[] pts) {
        this.pts = new Vector3[pts.Length];
        System.Array.Copy(pts, this.pts, pts.Length);
    }

    public Vector3 Interp(float t) {
        // Each section needs four consecutive points, so n points give n-3 sections; the first and
        // last points only shape the end tangents.
        int numSections = pts.Length - 3;
        // With 6 points there are 3 sections: t=0.5 gives section 1 with u=0.5 and uses pts[1..4],
        // while t=1 gives 3, which Min clamps to section 2 with u=1.
        int tSec = Mathf.Min(Mathf.FloorToInt(t * (float)numSections), numSections - 1);
        float u = t * numSections - tSec;

        Vector3 a = pts[tSec];
        Vector3 b = pts[tSec + 1];
        Vector3 c = pts[tSec + 2];
        Vector3 d = pts[tSec + 3];

        // This equals b at u=0 and c at u=1, so each section runs between its two inner points.
        return .5f * (
            (-a + 3f * b - 3f * c + d) * (u * u * u)
            + (2f * a - 5f * b + 4f * c - d) * (u * u)
            + (-a + c) * u
            + 2f * b);
    }

    public Vector3 Velocity(float t) {
        int numSections = pts.Length - 3;
        int tSec = Mathf.Min(Mathf.FloorToInt(t * (float)numSections), numSections - 1);
        float u = t * numSections - tSec;

        Vector3 a = pts[tSec];
        Vector3 b = pts[tSec + 1];
        Vector3 c = pts[tSec + 2];
        Vector3 d = pts[tSec + 3];
        Vector3 e = 1.5f * (-a + 3f * b - 3f * c + d);
        Vector3 f = (2f * a - 5f * b + 4f * c - d);
        return e * (u * u) + f * u + .5f * c - .5f * a;
    }

    public void GizmoDraw(float t) {
        // draw spline
        Gizmos.color = Color.white;

        Vector3 pt = Interp(0.0f);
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
