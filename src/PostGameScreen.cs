using UnityEngine;

/// <summary>
/// Displays the post-game screen to the player and handles user interaction.
/// </summary>
public class PostGameScreen : UIScreen
{
    /// <summary>
    /// Cached active instance; set while an instance is enabled and cleared when any instance is
    /// disabled.
    /// </summary>
    private static PostGameScreen s_Instance = null;
    public static PostGameScreen i
    {
        get
        {
            // After a disable clears the cache, the first read searches the scene again for an
            // enabled instance.
            if(s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(PostGameScreen)) as PostGameScreen;
                if (s_Instance == null)
                {
                    // Only logs; callers get null back when no instance is found, so they must
                    // check for it.
                    Debug.Log("Error: There needs to be exactly one PostGameScreen in the scene.");
                }
            }

            return s_Instance;
        }
    }

    // The header text that we customize at runtime.
    public CCText headerTex;

    // The arrow transforms on the right and left that can toggle accounts. (Page 1)
    public Transform[] arrowTransforms;

    // The accomplished challenges on the left slider.
    public Transform challengesTransform;

    // The coins earned text view on the slider.
    public Transform coinsEarnedTransform;

    // The text view that displays the high score.
    public Transform highScoreTransform;

    // Shows the 3rd post-game page that allows the user to share their score with social media and their friends.
    public Transform endGameViewTransform = null;

    // Triggers the arcade mode game to play on the left side.
    public Transform endGameTransform = null;

    // Reference to the copy of the game that plays.
    private Transform arcadeTransform = null;

    void OnDisable()
    {
        // Clears the cache even if another instance was the one stored, so the next read falls
        // back to a scene search.
        s_Instance = null;
    }

    void OnEnable()
    {
        // The most recently enabled instance wins the cached slot.
        s_Instance = this;
    }
}
