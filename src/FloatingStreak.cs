/*
 * A text label that follows a player and shows a shot count. Show sets the player and the text,
 * then restarts a timer coroutine. That coroutine fades the children after 5 seconds and hides the
 * screen. A single instance is reached through i, which is kept in step by OnEnable and OnDisable.
 */
using UnityEngine;
using System.Collections;

public class FloatingStreak : UIScreen {
    private static FloatingStreak s_Instance = null;
    /// <summary>
    /// If no instance is registered, it looks one up in the scene. If none is found, it logs an
    /// error and returns null.
    /// </summary>
    public static FloatingStreak i
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(FloatingStreak)) as FloatingStreak;
                if (s_Instance == null)
                    Debug.Log("Error: There needs to be exactly one FloatingStreak in the scene.");
            }
            return s_Instance;
        }
    }

    void OnDisable()
    {
        s_Instance = null;
    }
    void OnEnable()
    {
        s_Instance = this;
    }

    public CCText textLine1;
    public CCText textLine2;

    private Player followingPlayer;


    void Update()
    {
        if ( !Visible || followingPlayer == null )
            return;
        // Keeps the label 8 units above the player while it is visible.
        transform.position = followingPlayer.transform.position + Vector3.up*8;
    }

    public void Show(Player p, int shots)
    {
        followingPlayer = p;
        textLine1.Text = shots.ToString() + " Shots";
        Show();
        // The coroutine is stopped and started by name, because StopCoroutine with a string only
        // stops coroutines that were started by name. This restarts the 5-second timer on each
        // Show.
        StopCoroutine("HideHelper");
        StartCoroutine("HideHelper");
    }

    IEnumerator HideHelper()
    {
        yield return new WaitForSeconds(5.0f);
        FadeOut.FadeOutChildren(transform, 0.4f, 0);
        // Waits slightly less than the 0.4-second fade before hiding.
        yield return new WaitForSeconds(0.38f);
        Hide();
    }

}
