/*
 * Shows a floating gauge beside a shooting player, filling a bar from bottom to top over 0.85
 * seconds, then hiding it. Show takes the player and starts the fill, Update keeps the gauge
 * beside the player each frame, and Release stops the fill and schedules a fade one second later.
 * A non-null shootingPlayer means a shot is being tracked.
 */
using System;
using UnityEngine;
using Time = UnityEngine.Time;

public class FloatingPowerBar : SingletonScript<FloatingPowerBar>
{
    public float limitOffset;

    public Transform barTransform;

    public Transform bottomTransform;

    public Transform topTransform;

    private float shotTime;

    private Player shootingPlayer;

    private void Awake()
    {
        Utilityx.SetVisibility(transform, false);
    }

    private void Update()
    {
        if (shootingPlayer == null)
        {
            return;
        }

        // Places the gauge 3.5 units toward the camera's left and 2.3 units up, so it stays beside
        // the player from the viewer's angle.
        transform.position = shootingPlayer.HipsPosition() + (Camera.main.transform.right * -3.5f) + (Vector3.up * 2.3f);
    }

    public void Show(Player player)
    {
        // A second Show while a shot is tracked is ignored. shootingPlayer is cleared by an
        // immediate Hide or after the fade in HideHelper, so a new shot cannot take the gauge
        // until then.
        if (shootingPlayer != null)
        {
            return;
        }

        shootingPlayer = player;
        transform.position = shootingPlayer.HipsPosition() + (Camera.main.transform.right * -3.5f) + (Vector3.up * 2.3f);
        // Resets the bar to the bottom so each shot starts its fill from empty.
        barTransform.position = bottomTransform.position;
        Utilityx.SetVisibility(transform, true);
        StopCoroutine("MoveHelper");
        StartCoroutine("MoveHelper");
    }

    private System.Collections.IEnumerator MoveHelper()
    {
        float timer = 0f;
        float length = 0.85f;

        while (timer < length)
        {
            // For example, a timer of 0.425 gives 0.5, which puts the bar halfway up.
            barTransform.position = Vector3.Lerp(bottomTransform.position, topTransform.position, timer / length);
            timer += Time.deltaTime * Time.timeScale;
            yield return null;
        }
    }

    public void Release()
    {
        if (shootingPlayer == null)
        {
            Debug.Log("FloatingPowerBar Release Error: we're not shooting!");
            return;
        }

        StopCoroutine("MoveHelper");
        // Invoke by name calls the parameterless Hide, which takes the fading path.
        Invoke("Hide", 1f);
    }

    private void Hide()
    {
        Hide(false);
    }

    public void Hide(bool immediately = false)
    {
        if (immediately)
        {
            shootingPlayer = null;
            Utilityx.SetVisibility(transform, false);
            return;
        }

        StartCoroutine(HideHelper());
    }

    private System.Collections.IEnumerator HideHelper()
    {
        // The wait below matches the 0.2-second fade, so the gauge is freed only after it has
        // faded.
        FadeOut.FadeOutChildren(transform, 0.2f, 0f);
        yield return new WaitForSeconds(0.2f);

        shootingPlayer = null;
        Utilityx.SetVisibility(transform, false);
    }
}
