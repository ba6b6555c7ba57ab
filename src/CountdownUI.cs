/*
 * Plays a short pre-game countdown overlay. Countdown restores the text scale, shows the screen
 * and starts two coroutines: one slides the whole screen down into place, and ShowHelper steps
 * through two lines with sounds, particles and fades, then hides the screen. The static
 * countingDown flag is true while the lines play.
 */
using UnityEngine;

public class CountdownUI : UIScreen
{
    public CCText text;
    public ParticleSystem particles;
    public Transform fireParticlesTransform;

    public static bool countingDown = false;

    public AudioCrumb signalCrumb;
    public AudioCrumb gameStartCrumb;

    private Vector3 startScale;

    public AnimationCurve slideInCurve;

    private static CountdownUI s_Instance = null;
    /// <summary>
    /// Falls back to a scene search when nothing is cached, and logs an error if no CountdownUI is
    /// found.
    /// </summary>
    public static CountdownUI i
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(CountdownUI)) as CountdownUI;
                if (s_Instance == null)
                {
                    Debug.Log("Error: There needs to be exactly one CountdownUI in the scene.");
                }
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// Clearing the cache on disable means the next access searches again instead of returning an
    /// inactive screen.
    /// </summary>
    void OnDisable() { s_Instance = null; }
    void OnEnable() { s_Instance = this; }

    public override void Awake()
    {
        // Captured once so each countdown starts at the original size.
        startScale = text.transform.localScale;
        particles.Stop();
    }

    public void Countdown()
    {
        text.transform.localScale = startScale;
        Show();
        StartCoroutine(SlideInTransform(transform, 0.3f, Vector3.up * 0.08f));
        // Started by name, so StopCoroutine with the same string can stop it.
        StartCoroutine("ShowHelper");
    }

    System.Collections.IEnumerator ShowHelper()
    {
        string[] lines = new string[] { "Get Ready", "Go!" };
        Color startColor = new Color(1f, 1f, 1f, 0.8f);
        countingDown = true;
        particles.Play();
        for (int i = 0 ; i < lines.Length ; i++)
        {
            text.Text = lines[i];
            text.transform.localScale = startScale;
            text.transform.renderer.material.color = startColor;
            // The fire width follows the text length. "Get Ready" has 9 characters, so InverseLerp
            // gives 1 and the width is 7.2; "Go!" has 3, so it gives 0 and the width is 3.
            fireParticlesTransform.localScale = new Vector3(Mathf.Lerp(3f, 7.2f, Mathf.InverseLerp(3f, 9f, lines[i].Length)), 32f, 32f);
            if (i == 0)
            {
                signalCrumb.Play();
            }
            else
            {
                gameStartCrumb.Play();
            }
            // Each line is shown fully for 0.5 s, then fades out over 0.25 s within the next 0.5 s
            // wait, so each line takes 1 s.
            yield return new WaitForSeconds(.5f);
            FadeColor.FadeTransform(text.transform, 0.25f, startColor, new Color(1f, 1f, 1f, 0f));
            if (i == lines.Length - 1)
            {
                particles.Stop();
            }
            yield return new WaitForSeconds(.5f);
        }
        countingDown = false;
        // The flag clears as soon as the last line ends, but the screen stays up 2 s more before
        // Hide.
        yield return new WaitForSeconds(2f);
        Hide();
    }

    System.Collections.IEnumerator SlideInTransform(Transform t, float length, Vector3 startOffset)
    {
        float timer = 0f;
        Vector3 startPosition = t.localPosition;
        Vector3 targetPos = startPosition + startOffset;
        while (timer < length)
        {
            // A curve value of 0 places the transform at the offset position and 1 places it back
            // at the position read on entry.
            Vector3 newPos = Vector3.Lerp(targetPos, startPosition, slideInCurve.Evaluate(timer / length));
            t.localPosition = newPos;
            // Dividing by timeScale turns scaled frame time back into real seconds, so the 0.3 s
            // slide keeps its length when the game runs slowed.
            timer += Time.deltaTime / Time.timeScale;
            yield return null;
        }
        yield break;
    }
}
