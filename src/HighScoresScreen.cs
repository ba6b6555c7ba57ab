/*
 * Shows the stored Hotspots high score on a screen that slides in from the right. A static
 * accessor looks up the instance lazily, and OnEnable and OnDisable keep it set to the enabled
 * one. Show writes the score and then starts the slide coroutine, which Hide stops.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class HighScoresScreen : UIScreen
{
    public Transform highScoreTransform;
    static HighScoresScreen s_Instance = null;
    public static HighScoresScreen i
    {
        get
        {
            if(s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(HighScoresScreen)) as HighScoresScreen;
                if(s_Instance == null) Debug.Log("Error: There needs to be exactly one HighScoresScreen in the scene.");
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

	public override void Show()
	{
        base.Show();
        string id = "HOTSPOTS_SCORE";
        // The "n0" format gives group separators and no decimals, so 12345 shows as "12,345" under
        // an English culture.
        highScoreTransform.Find("Score").GetComponent<CCText>().Text = SingletonScript<LocalHighScoreManager>.i.GetScore(id).ToString("n0");
        StartCoroutine("ShowHelper");
	}

    IEnumerator ShowHelper()
    {
        SlideIn.SlideInTransform(transform, 0.5f, Vector3.right * 0.5f);
        yield return new WaitForSeconds(4.5f);
    }

    public override void Hide()
    {
        // Stopping by name works only because Show started the coroutine with its string name.
        StopCoroutine("ShowHelper");
        base.Hide();
    }
}
