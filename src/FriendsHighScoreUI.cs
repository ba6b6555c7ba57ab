/*
 * A screen that holds an array of Score entries for friends' high scores. A single instance is
 * reached through i, which is looked up in the scene when nothing is registered. OnEnable and
 * OnDisable register and clear that instance.
 */
using UnityEngine;

public class FriendsHighScoreUI : UIScreen {
    public Score[] scoreEntries;

    #region Singleton
    private static FriendsHighScoreUI s_Instance = null;
    public static FriendsHighScoreUI i
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(FriendsHighScoreUI)) as FriendsHighScoreUI;
                if (s_Instance == null)
                    Debug.Log("Error: There needs to be exactly one HighScoresScreen in the scene.");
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
    #endregion
}
