/*
 * Mission progress panel with three modes: a compact in-game strip, a full "next challenge" view,
 * and a completion view that waits for continue. Each mode toggles child transforms with
 * Utilityx.SetVisibility, slides the panel in and calls UpdateUI. UpdateUI fills the level label,
 * the description texts and three sublevel icons from MissionManager. The completion view is a
 * coroutine started by name: DonePressed sets continuePressed to let it finish, and Hide stops it.
 * A static accessor tracks the enabled instance.
 */
using UnityEngine;
using System.Collections;

public class MissionsScreen : UIScreen
{
    public Transform fullTransform;

    public Transform compactTransform;

    public CCText levelText;
    public CCText headerText;
    public CCText[] descriptionText;

    public Renderer[] levelIcons;

    public Transform sunburstTransform;
    public Transform backgroundTransform;

    public ParticleSystem[] completedParticles;

    public Transform allCompletedTransform;

    public UIButton backButton;
    public UIButton playNowButton;
    public UIButton continueButton;

    public Texture2D unfinishedTex;
    public Texture2D finishedTex;
    public Texture2D[] levelIconTex;

    /// <summary>
    /// Set by DonePressed and polled by ShowCompletedHelper, which resets it first so an earlier
    /// press cannot skip the wait.
    /// </summary>
    private bool continuePressed;

    /// <summary>
    /// ColorForDist returns opaque white for y below 0.45 and fully transparent white for y above
    /// 0.85.
    /// </summary>
    Rangef fadeOutRange = new Rangef(0.45f, 0.85f);
    Color dimColor = new Color(0.55f, 0.55f, 0.55f, 1f);

    private static MissionsScreen s_Instance = null;
    public static MissionsScreen i
    {
        get
        {
            // OnDisable clears the cached instance, so a later access searches the scene again and
            // logs an error and returns null if none is found.
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(MissionsScreen)) as MissionsScreen;
                if (s_Instance == null)
                    Debug.Log("Error: There needs to be exactly one MissionsScreen in the scene.");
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

    public override void Awake()
    {
        base.Awake();
    }

    void UpdateUI(bool showPointsLeft = false)
    {
        Mission m = SingletonScript<MissionManager>.i.CurrentMission;

        // With no current mission nothing is updated, and the previous text stays on screen.
        if (m == null)
        {
            Debug.Log("No current mission, bailing");
            return;
        }

        levelText.Text = "LEVEL " + SingletonScript<MissionManager>.i.CurrentLevel.ToString() + ":";

        foreach (CCText t in descriptionText)
        {
            t.Text = m.description;
        }

        if (showPointsLeft)
        {
            int missionPointsLeft = SingletonScript<MissionManager>.i.GetPointsLeftForCurrentMission();

            // A count of -1 means there is nothing to show, so no suffix is added.
            if (missionPointsLeft != -1)
            {
                foreach (CCText t in descriptionText)
                {
                    // For example, 12 points left appends " 12 to go." to every description copy.
                    t.Text = t.Text + " " + missionPointsLeft.ToString() + " to go.";                    
                }
            }
        }

        // Resets exactly three icons to dim with their level texture, so both icon arrays need at
        // least three entries.
        for (int i = 0; i < 3; ++i)
        {
            levelIcons[i].material.color = dimColor;
            levelIcons[i].material.mainTexture = levelIconTex[i];
        }

        // CurrentSublevel is 1-based and must be 1 to 3. With 3, icons 0 and 1 get the finished
        // texture and icon 2 is lit white below as the current one.
        for (int i = 0; i < SingletonScript<MissionManager>.i.CurrentSublevel - 1; ++i)
        {
            levelIcons[i].renderer.material.mainTexture = finishedTex;
        }

        levelIcons[SingletonScript<MissionManager>.i.CurrentSublevel - 1].material.color = Color.white;
    }

    Color ColorForDist(float y)
    {
        if (y > fadeOutRange.max)
            return new Color(1f, 1f, 1f, 0f);
        else if (y < fadeOutRange.min)
            return Color.white;
        else
            return new Color(1f, 1f, 1f, 1f - fadeOutRange.InverseLerp(y));
    }

    public void ShowCompact()
    {
        // The compact view appears only in a challenge game that has a current mission; otherwise
        // the call does nothing.
        if (SingletonScript<MissionManager>.i.CurrentMission == null)
            return;

        if (!SingletonScript<MissionManager>.i.IsChallengeGame)
            return;

        base.Show();

        // Passing true appends the points-left count to the descriptions.
        UpdateUI(true);

        Utilityx.SetVisibility(compactTransform, true);
        Utilityx.SetVisibility(fullTransform, false);
        Utilityx.SetVisibility(backgroundTransform, false);
        Utilityx.SetVisibility(sunburstTransform, false);
        Utilityx.SetVisibility(allCompletedTransform, false);

        SlideIn.SlideInTransform(transform, 0.28f, Vector3.up * 0.3f);
        continueButton.Hide();
    }

    public void ShowFull()
    {
        base.Show();

        Utilityx.SetVisibility(compactTransform, false);
        Utilityx.SetVisibility(fullTransform, true);
        Utilityx.SetVisibility(backgroundTransform, false);

        SlideIn.SlideInTransform(transform, 0.3f, Vector3.up * -0.15f);

        headerText.Text = "NEXT CHALLENGE";

        UpdateUI(false);

        // On the title scene continue stays hidden; in any other scene it is shown.
        if (FindObjectOfType(typeof(TitleManager)) != null)
        {
            continueButton.Hide();
        }
        else
        {
            continueButton.Show();
        }

        Utilityx.SetVisibility(sunburstTransform, false);
        Utilityx.SetVisibility(allCompletedTransform, false);

        // The background was hidden above, so this fade only shows once ShowCompletedHelper makes
        // it visible.
        FadeColor.FadeTransform(backgroundTransform, 0.2f, new Color(1f, 1f, 1f, 0f), new Color(1f, 1f, 1f, 0.5f));
    }

    public Coroutine ShowCompleted(MissionScreenPlacement placement)
    {
        // Started by name so that Hide can stop it.
        return StartCoroutine("ShowCompletedHelper", placement);
    }

    IEnumerator ShowCompletedHelper(MissionScreenPlacement placement)
    {
        continuePressed = false;

        // Reuses the full layout, then overrides the header and reveals the background and
        // sunburst.
        ShowFull();
        UpdateUI(false);

        headerText.Text = "CHALLENGE COMPLETE";

        Utilityx.SetVisibility(backgroundTransform, true);
        Utilityx.SetVisibility(sunburstTransform, true);

        // Waits one frame so MissionManager refreshes its UI after this screen has been shown.
        yield return null;

        SingletonScript<MissionManager>.i.UpdateUI();

        while (!continuePressed)
        {
            yield return null;
        }

        Hide();
    }

    /// <summary>
    /// Fades out the level label, the continue button and the sunburst over 0.7 s, and leaves the
    /// rest unchanged.
    /// </summary>
    void HideUp()
    {
        FadeOut.FadeOutTransform(levelText.transform, 0.7f);
        FadeOut.FadeOutChildren(levelText.transform, 0.7f, 0f);
        FadeOut.FadeOutChildren(continueButton.transform, 0.7f, 0f);

        FadeOut.FadeOutTransform(sunburstTransform, 0.7f);
    }

    void DonePressed()
    {
        continuePressed = true;

        // On the title scene, continue also loads a Hotspots game; elsewhere it only releases the
        // completion wait.
        if (SingletonScript<TitleManager>.Exists())
        {
            SingletonScript<TitleManager>.i.LoadGameLevel(GameType.Hotspots);
        }

        SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
    }

    public override void Hide()
    {
        // Stops any running completion view first, so its wait loop does not outlive the hidden
        // screen.
        StopCoroutine("ShowCompletedHelper");
        base.Hide();
    }
}
