/*
 * A tutorial text screen. Show slides the text in, then waits in a coroutine until CourtManager
 * reports the game is on. After that it waits 0.6 seconds, fades and slides the text out, and
 * hides the screen. A single instance is reached through i, and OnEnable and OnDisable keep it
 * registered.
 */
using UnityEngine;
using System.Collections;

public class FloatingTutorial : UIScreen {

    private static FloatingTutorial s_Instance = null;
    public static FloatingTutorial i
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(FloatingTutorial)) as FloatingTutorial;
                if (s_Instance == null)
                    Debug.Log("Error: There needs to be exactly one FloatingTutorial in the scene.");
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

    public CCText text;
    public Transform textTransform;

    public override void Show()
    {
        base.Show();
        SlideIn.SlideInTransform(textTransform, 1.6f, Vector3.up * 6);
        // This coroutine is not stopped first, so calling Show again before the game starts leaves
        // several hide coroutines running.
        StartCoroutine(HideHelper());
    }

    IEnumerator HideHelper()
    {
        // Polls once per frame until the game starts.
        while (!CourtManager.i.GameOn)
            yield return null;
        yield return new WaitForSeconds(0.6f);
        FadeOut.FadeOutChildren(transform, 0.4f, 0);
        SlideOut.SlideOutTransform(textTransform, 1,Vector3.up*-0.8f);
        yield return new WaitForSeconds(0.38f);
        Hide();
    }

}
