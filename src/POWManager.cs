/*
 * Shows a short message that slides in, stays for 2 s, fades out over 0.2 s and is then cleared.
 * ShowText restarts the animation by name, so a new message cuts off the one before it. Hide stops
 * all coroutines and hides the whole object.
 */
using System.Collections;
using UnityEngine;

public class POWManager : SingletonScript<POWManager>
{
    public CCText text;
    public Renderer textRenderer;

    private bool visible = false;
    public bool Visible { get { return visible; } }

    private void Awake()
    {
        Reset();
    }

    public void Reset() {
        text.Text = string.Empty;
    }

    public void ShowText(string message) {
        text.Text = message;
        // The running animation is stopped first so its clearing step cannot wipe out the new
        // message.
        StopCoroutine("AnimationHelper");
        StartCoroutine("AnimationHelper");
    }

    private IEnumerator AnimationHelper() {
        SlideIn.SlideInTransform(textRenderer.transform,.5f,Vector3.right*2);
        yield return new WaitForSeconds(2);
        FadeOut.FadeOutTransform(textRenderer.transform,.2f);
        // Waits 0.21 s, just past the 0.2 s fade, before clearing the text.
        yield return new WaitForSeconds(.21f);
        text.Text = string.Empty;
        text.renderer.enabled = false;
    }

    public void Show() {
        Utilityx.SetVisibility(transform,true);
        visible = true;
    }

    public void Hide() {
        StopAllCoroutines();
        Utilityx.SetVisibility(transform,false);
        visible = false;
    }
}
