/*
 * Launches a coin with a random velocity, lets physics carry it until it drops below height 3,
 * then freezes it and plays an impact clip. A polling coroutine finds a nearby player, after which
 * Update pulls the coin to that player until a layer 8 trigger collects its worth. It is destroyed
 * on collection, after 10 s, or at a new or ending game.
 */
using UnityEngine;
using System.Collections;

public class Coin : MonoBehaviour {
  
  public Transform coinObject;
  public Transform shadowTransform;
  public AudioCrumb collectCrumb;
  public AudioClip[] impactClips;
  public Material[] valueMaterials;
  
  public int worth = 5;
  
  private Player flyingTowardPlayer;
  private float flyTowardPlayerTime;
  
  void OnEnable() {
    GameManager.newGameEvent += newGameEvent;
    GameManager.endGameEvent += endGameEvent;
  }
  
  void OnDisable() {
    GameManager.newGameEvent -= newGameEvent;
    GameManager.endGameEvent -= endGameEvent;
  }
  
  void Start() {
    rigidbody.isKinematic = false;
    // The x speed is always negative, from -10 to -2, and the y speed always upward, from 8 to 14.
    rigidbody.velocity = new Vector3(Random.Range(-10f, -2f), Random.Range(8f, 14f), Random.Range(-6f, 6f));
    collider.isTrigger = true;
    StartCoroutine(AutoHide(10));
    StartCoroutine(CheckForPickup());
  }
  
  private IEnumerator AutoHide(float time) {
    yield return new WaitForSeconds(time);
    Destroy(gameObject);
  }
  
  private IEnumerator CheckForPickup() {
    flyingTowardPlayer = null;
    while (flyingTowardPlayer == null) {
      foreach (Player p in PlayerManager.i.Players) {
        // A squared distance under 100 means closer than 10 units; yield break ends the polling,
        // so the coin keeps flying to that player even if they move away.
        if ((p.transform.position - transform.position).sqrMagnitude < 100) {
          flyingTowardPlayer = p;
          flyTowardPlayerTime = 0;
          yield break;
        }
      }
      yield return new WaitForSeconds(0.1f);
    }
  }
  
  public void SetValue(int val) {
    worth = val;
    // Worth doubles, but the material below is picked from the original val: SetValue(1) with
    // double coins gives worth 2 and still the first material.
    if (CurrencyManager.i.DoubleCoins) {
      worth = val * 2;
    }
    if ( val == 1 ) {
      coinObject.renderer.material = valueMaterials[0];
    } else {
      coinObject.renderer.material = valueMaterials[1];
    }
  }
  
  void Update () {
    if (!rigidbody.isKinematic) {
      if ( transform.position.y < 3 ) {
        rigidbody.isKinematic = true;
        transform.position = new Vector3(transform.position.x, 3, transform.position.z);
        AudioManager.PlayClipAtPosition(impactClips[Random.Range(0, impactClips.Length)], transform.position, 1, Random.Range (0.8f, 1.1f));
      }
    }
    
    // per is height over 12, clamped to 0..1, and feeds Vector3x.Berp with scales 0.12 and 0.6;
    // the shadow alpha drops from 1 on the ground to 0.5 at height 12, so 0.75 at height 6.
    float per = Mathf.Clamp01(Mathf.InverseLerp(0, 12, transform.position.y));
    shadowTransform.localScale = Vector3x.Berp(Vector3.one*0.12f, Vector3.one*0.6f, per);
    shadowTransform.position = new Vector3(transform.position.x, 0.1f, transform.position.z);
    shadowTransform.rotation = Quaternion.LookRotation(Vector3.up);
    shadowTransform.renderer.material.color = Color.Lerp(Color.white, new Color(1,1,1,0.5f), Mathf.InverseLerp(0,12,transform.position.y));
    
    if (flyingTowardPlayer != null) {
      // Speed ramps from 0 to 20 units per second over the first 0.4 s of flight and then stays at
      // 20, since Lerp clamps; at 0.2 s it is 10 units per second.
      float speed = Mathf.Lerp(0,20, flyTowardPlayerTime/0.4f) * Time.deltaTime;
      transform.position = Vector3.MoveTowards(transform.position, flyingTowardPlayer.HipsPosition(), speed);
      flyTowardPlayerTime += Time.deltaTime;
    }
  }
  
  void OnTriggerEnter(Collider trig) {
    if (trig.gameObject.layer == 8) {
      GameManager.i.GiveCoins(worth);
      collectCrumb.Play();
      FlyingTextManager.i.CreateCoinText(transform.position, worth);
      Destroy(gameObject);
    }
  }
  
  private void newGameEvent(GameType type) {
    Destroy(gameObject);
  }
  
  private void endGameEvent(EndGameType endGameType) {
    Destroy(gameObject);
  }

}
