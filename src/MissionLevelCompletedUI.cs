/*
 * Mission-level-completed screen with a static accessor that tracks the enabled instance. The done
 * handler hides the screen, refreshes mission UI, saves, sets the ForceChallenge preference to 1
 * and quits the game.
 */
using UnityEngine;

public class MissionLevelCompletedUI : UIScreen
{
    private static MissionLevelCompletedUI s_Instance = null;
    public static MissionLevelCompletedUI i
    {
        get
        {
            // OnDisable clears the cached instance, so the next access searches the scene again
            // and logs an error and returns null if none is found.
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(MissionLevelCompletedUI)) as MissionLevelCompletedUI;
                if (s_Instance == null)
                    Debug.Log("Error: There needs to be exactly one MissionLevelCompletedUI in the scene.");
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

    void DonePressed()
    {
        Hide();
        SingletonScript<MissionManager>.i.UpdateUI();
        // The quit below ends the game as Quit, which saves no mission progress; the finished level is saved here.
        SingletonScript<MissionManager>.i.Save();
        PlayerPrefs.SetInt("ForceChallenge", 1);
        SingletonScript<GameManager>.i.Quit();
    }
}
