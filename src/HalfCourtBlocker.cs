/*
 * Switches this object's collider by game mode. The collider is on only for Tutorial, ShootoutMP
 * and Hotspots games. It is off for other modes and on the title screen.
 */
using UnityEngine;

public class HalfCourtBlocker : MonoBehaviour 
{
    void OnEnable()
    {
        GameManager.newGameEvent += newGameEvent;
        TitleManager.titleLaunchedEvent+=titleLaunchedEvent;
    }

    void OnDisable()
    {
        // Unsubscribing here stops the static events from calling into a disabled or destroyed
        // object.
        GameManager.newGameEvent -= newGameEvent;
        TitleManager.titleLaunchedEvent-=titleLaunchedEvent;
    }

    private void newGameEvent(GameType type)
    {
        Debug.Log("setting up half court blocker");
        if(type == GameType.Tutorial
                || type == GameType.ShootoutMP
                || type == GameType.Hotspots)
        {
            collider.enabled = true;
        }
        else
        {
            collider.enabled = false;
        }
    }

    private void titleLaunchedEvent()
    {
        collider.enabled = false;
    }
}
