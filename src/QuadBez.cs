/*
 * Holds a quadratic Bézier curve from st to en, bent by ctrl. Interp gives the point at t and
 * Velocity its derivative. GizmoDraw draws the control lines, the curve in 20 segments and the
 * tangent at t.
 */
using UnityEngine;

[System.Serializable]
public class QuadBez {
  public Vector3 st;
  public Vector3 en;
  public Vector3 ctrl;
  
  public QuadBez(Vector3 st, Vector3 en, Vector3 ctrl) {
    this.st = st;
    this.en = en;
    this.ctrl = ctrl;
  }
  
  public Vector3 Interp(float t) {
    float mt = 1.0f - t;
    // At t 0.5 the weights are 0.25, 0.5 and 0.25.
    return mt * mt * st + 2.0f * mt * t * ctrl + t * t * en;
  }
  
  public Vector3 Velocity(float t) {
    return (2*st - 4.0f*ctrl + 2*en)*t + 2.0f*ctrl - 2.0f*st;
  }
  
  public void GizmoDraw(float t) {
    Gizmos.color = Color.red;
    Gizmos.DrawLine(st, ctrl);
    Gizmos.DrawLine(ctrl, en);
    Gizmos.color = Color.white;
    Vector3 last = st;
    int segs = 20;
    for (int i = 1; i <= segs; ++i) {
      float nt = (float)i / (float)segs;
      Vector3 n = Interp(nt);
      Gizmos.DrawLine(n, last);
      last = n;
    }
    Gizmos.color = Color.blue;
    Vector3 ip = Interp(t);
    Gizmos.DrawLine(ip, ip + Velocity(t));
  }
}
