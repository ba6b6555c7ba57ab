/*
 * Drops a new cone to height 0.15 over 0.9 s along fallCurve and keeps a ground shadow sized and
 * faded by height. A moving cone then shuttles forever between its landing point and a point 6 to
 * 12 units along its right axis. On touching a layer 8 object it asks CourtManager to push a
 * player. Only the instance that manages that player stuns it. Die fades and lifts the cone, then
 * destroys it.
 */
using UnityEngine;
using System.Collections;

public class Cone : MonoBehaviour {
  public Transform shadowTransform;
  public AudioClip appearClip;
  public AudioClip[] impactClips;
  public AudioClip[] playerImpactClips;
  public AnimationCurve fallCurve;
  public bool moves;

  private Material shadowMat;
  
  private Rangef collisionSoundRamp = new Rangef(2, 20);

  void Awake() {
    shadowMat = shadowTransform.renderer.material;
  }

  // Use this for initialization
  void Start () {
    AudioManager.PlayClipAtPosition(appearClip, transform.position, 1, Random.Range(0.9f, 1));
    StartCoroutine(FallHelper());
  }
  
  private IEnumerator FallHelper() {
    float timer = 0;
    float length = 0.9f;
    Vector3 startPos = transform.position;
    Vector3 targetPos = new Vector3(transform.position.x, 0.15f, transform.position.z);
    while (timer < length) {
      transform.position = Vector3.Lerp(startPos, targetPos, fallCurve.Evaluate(timer/length));
      UpdateShadow();
      timer += Time.deltaTime;
      yield return null;
    }
    // The loop can end with timer just short of length, so the final position and shadow are set
    // exactly here.
    transform.position = targetPos;
    UpdateShadow();
    if (moves) {
      // The coroutine is started by name so that DieHelper can stop it with
      // StopCoroutine("MoveHelper").
      StartCoroutine("MoveHelper");
    }
  }
  
  private IEnumerator MoveHelper() {
    Vector3 startPos = transform.position;
    Vector3 endPos = transform.position + transform.right*Random.Range(6f,12f);
    while (true) {
      float timer = 0;
      // One length is drawn per round trip and used for both legs; the end points are fixed once,
      // so the path does not drift.
      float length = Random.Range(0.8f, 1f);
      while (timer < length) {
        transform.position = Vector3x.Hermite(startPos, endPos, timer/length);
        timer += Time.deltaTime;
        yield return null;
      }
      timer = 0;
      while (timer < length) {
        transform.position = Vector3x.Hermite(endPos, startPos, timer/length);
        timer += Time.deltaTime;
        yield return null;
      }
    }
  }
  
  private void UpdateShadow() {
    float per = Mathf.Clamp01(Mathf.InverseLerp(0, 12, transform.position.y));
    // per is height over 12, clamped, and goes to Vector3x.Berp with scales 1.2 and 2; the alpha
    // below falls from 1 on the ground to 0.5 at height 12, e.g. 0.75 at height 6.
    shadowTransform.localScale = Vector3x.Berp(Vector3.one*1.2f, Vector3.one*2f, per);
    shadowTransform.position = new Vector3(transform.position.x, 0.1f, transform.position.z);
    shadowTransform.rotation = Quaternion.LookRotation(Vector3.up) * Quaternion.AngleAxis(90, Vector3.right);
    shadowMat.color = Color.Lerp(Color.white, new Color(1,1,1,0.5f), Mathf.InverseLerp(0,12,transform.position.y));
  }
  
  void OnTriggerEnter(Collider trig) {
    if (trig.gameObject.layer == 8) {
      Player p = CourtManager.i.PushPlayer(transform.position);
      if (p != null) {
        if (!p.ManageNetworkPlayer()) { // make sure only one instance of the player calls this
          return;
        }
        p.Stun(transform.position);
      }
    }
  }
  
  public void Die() {
    StartCoroutine(DieHelper());
  }
  
  private IEnumerator DieHelper() {
    float timer = 0;
    float length = 0.52f;
    // With collision detection off, the trigger cannot push or stun players while the cone fades.
    rigidbody.detectCollisions = false;
    StopCoroutine("MoveHelper");
    Vector3 startPos = transform.position;
    Vector3 endPos = transform.position + Vector3.up*1f;
    Color shadowStartCol = shadowMat.color;
    Material mainMat = renderer.material;
    while (timer < length) {
      mainMat.color = new Color(1,1,1, 1-timer/length);
      transform.position = Vector3.Lerp(startPos, endPos, timer/length);
      UpdateShadow();
      // This runs after UpdateShadow, which writes a height-based shadow colour, so each frame the
      // fade overrides that colour.
      shadowMat.color = Color.Lerp(shadowStartCol, Colorx.transparentWhite, timer/length);
      timer += Time.deltaTime;
      yield return null;
    }
    Destroy(gameObject);
  }
}
