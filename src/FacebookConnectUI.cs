/*
 * Dialog screen with a static instance i, settable body text and two button handlers. Both
 * handlers play the main-button sound and hide the screen. Show plays the dialog sound and adds a
 * BerpIn tween that starts at 1.25 scale and lasts 0.4 seconds.
 */
using UnityEngine;
using System.Collections;

public class FacebookConnectUI : UIScreen {

    static FacebookConnectUI s_Instance = null;
    public static FacebookConnectUI i {
        get {
            if (s_Instance == null) {
                // Falls back to a scene search when no enabled instance has registered itself;
                // OnEnable and OnDisable keep s_Instance up to date.
                s_Instance = FindObjectOfType(typeof(FacebookConnectUI)) as FacebookConnectUI;
                if (s_Instance == null) print("Error: There needs to be exactly one FacebookConnectUI in the scene.");
            }
            return s_Instance;
        }
    }

    void OnDisable() {
        s_Instance = null;
    }

    void OnEnable() {
        s_Instance = this;
    }

    public CCText bodyText;

    public override void Show() {
        base.Show();
        UIManager.i.showDialog.Play();
        // Each Show adds another BerpIn component.
        BerpIn berpTween = gameObject.AddComponent<BerpIn>();
        berpTween.startScale = 1.25f;
        berpTween.length = .4f;
    }

    public void SetText(string text) {
        bodyText.Text = text;
    }

    void ConnectPressed() {
        UIManager.i.PlaySound(UISound.MainButton);
        StartCoroutine(ConnectHelper());
    }

    /// <summary>
    /// Hides the dialog, then yields one frame and ends.
    /// </summary>
    IEnumerator ConnectHelper() {
        this.Hide();
        yield return null;
    }

    void SkipPressed() {
        UIManager.i.PlaySound(UISound.MainButton);
        this.Hide();
    }

}
