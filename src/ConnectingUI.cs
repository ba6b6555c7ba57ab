/*
 * Shows a singleton banner while MultiplayerManager reports connecting and hides it on leave or at
 * a new game. The banner slides 0.6 units over 0.4 s in each direction. Visible holds the
 * requested state, not whether the slide-out has finished.
 */
using UnityEngine;
using System.Collections;

public class ConnectingUI : SingletonScript<ConnectingUI> {
  
  public CCText mainText;
  private bool visible;
  
  public bool Visible {
    get {
      return visible;
    }
  }
  
  private void OnEnable() {
    MultiplayerManager.connectingEvent += connectingEvent;
    MultiplayerManager.leaveEvent += leaveEvent;
    GameManager.newGameEvent += newGameEvent;
  }
  
  private void OnDisable() {
    MultiplayerManager.connectingEvent -= connectingEvent;
    MultiplayerManager.leaveEvent -= leaveEvent;
    GameManager.newGameEvent -= newGameEvent;
  }
  
  private void Awake() {
    // The banner starts hidden by running the normal slide-out.
    Hide();
  }
  
  public void Show() {
    // A slide-out still running would hide the banner just shown.
    StopCoroutine("HideHelper");
    Utilityx.SetVisibility(transform, true);
    visible = true;
    SlideIn.SlideInTransform(transform, 0.4f, Vector3.up*0.6f);
  }
  
  public void Hide() {
    // Cleared at once, so a connecting event during the 0.4 s slide-out shows the banner again.
    visible = false;
    // The coroutine is started by name so that Show can cancel it with
    // StopCoroutine("HideHelper").
    StartCoroutine("HideHelper");
  }
  
  private IEnumerator HideHelper() {
    SlideOut.SlideOutTransform(transform, 0.4f, Vector3.up*0.6f);
    yield return new WaitForSeconds(0.4f);
    Utilityx.SetVisibility(transform, false);
  }
  
  private void connectingEvent() {
    if (!visible) {
      Show();
    }
  }
  
  private void leaveEvent() {
    if (visible) {
      Hide();
    }
  }
  
  private void newGameEvent(GameType gt) {
    if (visible) {
      Hide();
    }
  }
  
}
