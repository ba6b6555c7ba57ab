using UnityEngine;

/// <summary>
/// Court layout and shot rules. The static helpers read current, which is null whenever no court is
/// enabled.
/// </summary>
public class Court : MonoBehaviour {
  
  public static Court current;
  
  public Transform collidersTransform;
  public Transform lightsTransform;
  public Transform skyTransform;
  public Transform cameraViewsTransform;
  public Transform courtLocationsTransform;
  
  public Collider rightTwoPointRegion;
  public Collider leftTwoPointRegion;
  
  public Renderer surfaceRenderer;
  private Color surfaceColor;

  public float width = 100.0f;
  public float depth = 50.0f;
  
  public Color SurfaceColor {
    get {
      return surfaceColor;
    }
  }
  
  void OnEnable() {
    current = this;
  }
  
  void OnDisable() {
    // Only the current court clears current, so enabling another first keeps it.
    if (current == this) current = null;
  }

  // Use this for initialization
  void Start () {
    // Quality levels 0 and 1 switch the surface to VertexLit.
    if (QualitySettings.GetQualityLevel() <= 1 ) {
      surfaceRenderer.material.shader = Shader.Find("VertexLit");
    }
    // Read after the shader swap so it reflects the final material.
    surfaceColor = surfaceRenderer.material.color;
  }
  
  /// <summary>
  /// Looks only at direct children by name; logs and returns null when absent.
  /// </summary>
  public Transform CameraView(string named) {
    Transform t = cameraViewsTransform.Find(named);
    if (t) {
      return t;
    } else {
      Debug.Log("No camera view named: " + named);
      return null;
    }
  }
  public Transform Location(string named) {
    Transform t = courtLocationsTransform.Find(named);
    if (t) {
      return t;
    } else {
      Debug.Log("No location named: " + named);
      return null;
    }
  }

  // random position on the given team's half of the court
  public static Vector3 RandomPosition(int teamNum, bool beSensible = true) {
    // Team 0 uses the +x half; any other team number uses -x.
    float dirMult = teamNum == 0 ? 1 : -1;
    // With width 100 and depth 50, team 0 gets x from 20 to 50 and z from -20 to 20.
    Vector3 pos = new Vector3(Random.Range(current.width*0.2f, current.width*0.5f)*dirMult, 
      0, Random.Range(-current.depth*0.4f, current.depth*0.4f));
    if (!beSensible) { // not sensible
      return pos;
    }
    
    // make sensible
    if (Mathf.Abs(pos.z) < current.depth*0.25f) {
      // Near the centre line (|z| under 25% of depth), |x| is held to 20 to 40% of width.
      // With width 100 that is 20 to 40 for team 0 and -40 to -20 for team 1.
      pos.x = Mathf.Clamp(pos.x*dirMult, current.width*0.2f, current.width*0.4f)*dirMult;
    }
    return pos;
  }
  
  public static Vector3 DunkStartPosition(int teamNum) {
    float dirMult = teamNum == 0 ? 1 : -1;
    // With width 100, team 0 starts at x -40 to 10 and team 1 at -10 to 40; z spans the full
    // depth.
    Vector3 pos = new Vector3(Random.Range(current.width*-0.4f, current.width*0.1f)*dirMult, 
      0, Random.Range(-current.depth*0.5f, current.depth*0.5f));
    return pos;
  }
  
  /// <summary>
  /// Calculates the shot worth of a player (2 or 3)
  /// </summary>
  public static int CalculateShotWorth(Player p) {
    if (p == null) {
      return 0;
    }
    // Backcourt also scores 3, since only TwoPointer is tested.
    return GetPlacement(p) == ShotPlacement.TwoPointer ? 2 : 3;
  }
  
  public static int CalculateShotWorth(Vector3 pos, float radius) {
    // Uses an upright capsule 3 units tall, judged as team 0.
    return GetPlacement(pos, pos + Vector3.up*3, radius, 0) == ShotPlacement.TwoPointer ? 2 : 3;
  }
  
  public static ShotPlacement GetPlacement(Player p) {
    // The capsule runs from one controller height above the centre to one below.
    Vector3 start = p.transform.position + p.characterController.center + Vector3.up*p.characterController.height;
    Vector3 end = p.transform.position + p.characterController.center + Vector3.up*-p.characterController.height;
    float radius = p.characterController.radius;

    return GetPlacement(start, end, radius, p.TeamNum);
  }
  
  public static ShotPlacement GetPlacement(Vector3 startPos, Vector3 endPos, float radius, int teamNum) {
    float dirMult = teamNum == 0 ? 1 : -1; // the direction we're currently shooting in
    // check if overlapping the picket fence (layer 22)
    LayerMask mask = 1 << 22;
    bool overlappingFence = Physics.CheckCapsule(startPos, endPos, radius, mask);
    // Touching the fence counts as two only on the half matching dirMult. Mathf.Sign(0) is 1, so x
    // of 0 counts as +x.
    if (overlappingFence && Mathf.Sign(startPos.x) == Mathf.Sign(dirMult)) {
      return ShotPlacement.TwoPointer;
    }
      
    // check for backcourt
    if (startPos.x > 0 && dirMult < 0 || endPos.x < 0 && dirMult > 0) {
      return ShotPlacement.Backcourt;
    }
    
    return ShotPlacement.ThreePointer;
  }
  
  public static Vector3 ConstrainToCourt(Vector3 pos, float padding = 0.0f) {
    Vector3 ret = pos;
    // Padding pulls both walls inward. With width 100 and padding 5, x is limited to -45 to 45.
    ret.x = Mathf.Clamp(ret.x, current.width*-0.5f + padding, current.width*0.5f - padding);
    ret.z = Mathf.Clamp(ret.z, current.depth*-0.5f + padding, current.depth*0.5f - padding);
    return ret;
  }
}
