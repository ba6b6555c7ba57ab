/*
 * Shows a name label that hovers 8 units above a chosen player and hides itself after a given
 * time. Show stores the player, sets both text lines, enables the effect components and restarts
 * the hide coroutine. While visible, Update moves the label to follow that player. The coroutine
 * fades the fadeOut transforms, disables the effects and then hides the screen.
 */
using UnityEngine;
using System.Collections;

public class FloatingPlayerName : UIScreen {
	public CCText textLine1;
	public CCText textLine2;
	
	public Transform[] fadeOut;
	public MonoBehaviour[] componentEffects;
	
	private Player followingPlayer;
	
    /// <summary>
    /// OnEnable fills this cache and OnDisable clears it. When it is null, the getter falls back to
    /// a scene search.
    /// </summary>
    private static FloatingPlayerName s_Instance = null;
    public static FloatingPlayerName i {
        get {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType(typeof(FloatingPlayerName)) as FloatingPlayerName;
                if (s_Instance == null) { Debug.Log("Error: There needs to be exactly one FloatingPlayerName in the scene."); }
            }
            return s_Instance;
        }
    }
    void OnDisable() { s_Instance = null; }
    void OnEnable() { s_Instance = this; }
	
	void Start () {
		// The effects start off and are switched on only during Show.
		foreach(MonoBehaviour x in componentEffects) {
			x.enabled = false;
		}
	}
	
	void Update () {
		if(!Visible || followingPlayer == null) { return; }
		transform.position = followingPlayer.transform.position + Vector3.up * 8f;
	}
	
	public void Show(Player p, float length) {
		followingPlayer = p;
		
		textLine1.Text = "Player 1";
		textLine2.Text = p.playerName;
		
		BerpIn.BerpInTransform(textLine1.transform, 0.4f, 0.8f);
		Show();
		foreach(MonoBehaviour x in componentEffects) {
			x.enabled = true;
		}
		// Stopping by name first restarts the timer, so calling Show again extends the display
		// instead of hiding it early.
		StopCoroutine("HideHelper");
		StartCoroutine("HideHelper", length);
	}
	
	IEnumerator HideHelper(float length) {
		yield return new WaitForSeconds(length);
		foreach(Transform trans in fadeOut) {
			FadeOut.FadeOutTransform(trans, 0.4f);
		}
		// Hiding 0.38 s later lets the 0.4 s fades nearly finish first.
		yield return new WaitForSeconds(0.38f);
		foreach(MonoBehaviour c in componentEffects) {
			c.enabled = false;
		}
		Hide();
	}
}
