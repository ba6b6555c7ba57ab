/*
 * Shows an upper-case "GOAL TENDING" label on this object's children, then fades it out three
 * seconds later. ShowGoalTending sets the label to opaque white and restarts the countdown. Hide
 * either fades the label and then hides it, or hides it at once.
 */
using UnityEngine;

public class GoalTendingUI : SingletonScript<GoalTendingUI>
{
    public CCText textMesh;
    
    private bool visible;
    
    private void Awake()
    {
        Hide(false);
    }

    public void ShowGoalTending()
    {
        textMesh.Text = "Goal Tending".ToUpper();
        Utilityx.SetColor(transform, Color.white);
        
        Utilityx.SetVisibility(transform, true);
        visible = true;

        // The coroutines are started by name so they can be stopped by name here, cancelling any
        // earlier fade or countdown so each call waits the full three seconds.
        StopCoroutine("HideHelper");
        StopCoroutine("AutoHideHelper");
        StartCoroutine("AutoHideHelper");
    }

    private System.Collections.IEnumerator AutoHideHelper()
    {
        yield return new WaitForSeconds(3f);
        Hide(false);
    }

    public void Hide(bool immediately = false)
    {
        if (immediately)
        {
            Utilityx.SetVisibility(transform, false);
            visible = false;
            return;
        }

        StartCoroutine("HideHelper");
    }

    private System.Collections.IEnumerator HideHelper()
    {
        FadeColor.FadeChildren(transform, 0.5f, Color.white, Colorx.transparentWhite, 0f);
        yield return new WaitForSeconds(0.7f + 0.5f);

        Utilityx.SetVisibility(transform, false);
        visible = false;
    }
}
