/*
 * A scoring zone on the court that lights up when the main player walks into it holding a ball,
 * and registers itself with that ball's shootout tracker. Show makes it live and can turn it into
 * a random powerup. The trigger callbacks record which ball is inside and start coroutines that
 * grow or shrink the zone. Miss and the court's stun event release that ball. Score grants any
 * powerup, removes the hotspot from three game-mode managers and destroys it after a short scale
 * and fade. The fields ballInside, shotFromInside and alive are the state all these paths share.
 */
using UnityEngine;
using System.Collections;

public class Hotspot : MonoBehaviour
{

    public Renderer mesh;
    public Spinner spinner;
    public Color outsideColor;
    public Color insideColor;
    public ParticleSystem particles;
    public CapsuleCollider capsuleCollider;
    public Texture2D[] textures;
    public AudioClip appearClip;
    public AudioClip bonusAppearClip;
    public AudioClip activeClip;
    
    public bool ShotFromInside { get { return shotFromInside; } }
    
    /// <summary>
    /// While true, OnTriggerExit will not release the ball, so only Miss can clear this latch.
    /// </summary>
    private bool shotFromInside;
    /// <summary>
    /// The ball registered with this hotspot; while it is non-null, OnTriggerStay skips registering
    /// again on later physics steps.
    /// </summary>
    private Ball ballInside;

    /// <summary>
    /// Captured in Awake; the enter and exit coroutines animate between this scale and 1.25 times
    /// it.
    /// </summary>
    private Vector3 startScale;

    /// <summary>
    /// False until Show, and set false again by Score or Die, so each of them acts at most once.
    /// </summary>
    private bool alive;
    
    public int hotspotNum;
    public bool isPowerup;
    private HotspotPowerup pu;
    
    void Awake()
    {
        alive = false;
        startScale = transform.localScale;
        // Pins the height to 0.02 and keeps the placed x and z.
        transform.position = new Vector3(transform.position.x, 0.02f, transform.position.z);
        BerpIn.BerpInTransform(mesh.transform, 0.5f, 0.001f);
        RotateIn.RotateInTransform(mesh.transform,  0.4f,  new Vector3(0f, 0f, 40f));

        if (QualitySettings.GetQualityLevel() <= 1)
        { // lower quality settings for Android
            mesh.material.shader = Shader.Find("Unlit/Texture And Color");
        }
    }

    void OnEnable()
    {
        // Paired with the unsubscribe in OnDisable, so a disabled or destroyed hotspot gets no
        // more stun events.
        CourtManager.stunEvent += stunEvent;
    }
    
    void OnDisable()
    {
        CourtManager.stunEvent -= stunEvent;
    }

    public void Show(bool isPowerup)
    {
        mesh.material.color = outsideColor;
        spinner.enabled = false;

        AudioClip clip = (isPowerup) ? bonusAppearClip : appearClip;
        AudioManager.PlayClipAtPosition(clip, transform.position, 1f, Random.Range(0.9f, 1f));

        alive = true;

        if (isPowerup)
        {
            MakePowerup();
        }
    }

    void MakePowerup()
    {
        // Powerups use the third texture, so textures needs at least three entries.
        mesh.material.mainTexture = textures[2];
        isPowerup = true;

        // Integer Random.Range excludes its upper bound, so only enum values 0 to 4 can be picked.
        pu = (HotspotPowerup)Random.Range(0, 5);
    }
    
    void Update()
    {
        if (!alive)
        {
            return;   
        }
    }

    void OnTriggerStay(Collider collider)
    {
        // only collide with the player
        if (collider.gameObject.layer != 8)
        {
            return;
        }

        // Stay fires on every physics step; this guard makes the registration below happen once
        // per ball.
        if (ballInside != null)
        {
            return;
        }

        // if player, change

        Player p = collider.GetComponent<Player>();

        // Only the main player's held ball registers, but any player can still set the shot latch
        // below.
        if (p == SingletonScript<PlayerManager>.i.MainPlayer)
        {
            if (p.HoldingBall != null)
            {
                AudioManager.PlayClipAtPosition(activeClip, transform.position, 1f, Random.Range(0.9f, 1f));

                ballInside = p.HoldingBall;
                ShootoutBall ball = p.HoldingBall.shootoutBall;

                ball.Add(this);

                // Grows to 1.25 times scale over 0.4 s, and stops early if the ball is released.
                StartCoroutine("PlayerEnterHelper");

                mesh.material.color = insideColor;
                spinner.enabled = true;
            }
        }

        // A shot started inside latches shotFromInside until the shot misses.
        if (p != null && p.HoldingBall != null)
        {
            if (p.IsShooting())
            {
                shotFromInside = true;
            }
        }

    }

    void OnTriggerExit(Collider collider)
    {
        // only collide with the player
        if (collider.gameObject.layer != 8)
        {
            return;
        }

        // During a shot taken from inside, leaving the zone keeps the ball registered.
        if (!shotFromInside)
        {
            Player p = collider.GetComponent<Player>();

            if (p != null && p.HoldingBall != null)
            {
                // Releases only the ball registered here, and only when neither the player nor the
                // ball is mid-shot.
                if (p.HoldingBall == ballInside && !p.IsShooting() && !p.HoldingBall.IsShooting())
                {
                    if (p.HoldingBall != null)
                    {
                        ballInside.shootoutBall.Remove(this);
                    }

                    ballInside = null;

                    StartCoroutine("PlayerExitHelper");

                    mesh.material.color = outsideColor;
                    spinner.enabled = false;
                }
            }
        }
    }



    IEnumerator PlayerEnterHelper()
    {
        float length = 0.4f;
        float timer = 0f;
        // The progress fraction is timer / length; for example 0.2 s into the 0.4 s grow gives
        // 0.5.
        while (timer < length && ballInside != null)
        {
            transform.localScale = Vector3x.Berp(startScale, startScale * 1.25f, timer / length);
            timer += Time.deltaTime;
            yield return null;
        }
        transform.localScale = startScale * 1.25f;

    }

    IEnumerator PlayerExitHelper()
    {
        float length = 0.25f;
        float timer = 0f;
        // Shrinks back over 0.25 s, stopping early if a ball registers again.
        while (timer < length && ballInside == null)
        {
            transform.localScale = Vector3x.Berp(startScale * 1.25f, startScale, timer / length);
            timer += Time.deltaTime;
            yield return null;
        }
        transform.localScale = startScale;
    }

    /// <summary>
    /// When immediately is true the object is destroyed at once; otherwise DieHelper fades it
    /// first. The alive check turns repeat calls into no-ops.
    /// </summary>
    private void Die(bool immediately = false)
    {
        if (!alive)
        {
            return;
        }

        alive = false;

        if (immediately)
        {
            Destroy(gameObject);
        }
        else
        {
            StartCoroutine("DieHelper");
        }
    }

    IEnumerator DieHelper()
    {
        Color startColor = mesh.material.color;

        // Deregisters from each game-mode manager first, so they drop it before the 0.4 s fade
        // ends.
        SingletonScript<HotspotsGameManager>.i.RemoveHotspot(this);
        SingletonScript<AroundTheWorldGameManager>.i.RemoveHotspot(this);
        SingletonScript<ShootoutGameManager>.i.RemoveHotspot(this);

        if (QualitySettings.GetQualityLevel() > 1)
        { // no fade animation on Android / lower quality settings
            FadeColor.FadeTransform(mesh.transform, 0.4f, startColor, new Color(0f, 0f, 0f, 0f));
            yield return new WaitForSeconds(0.4f);
        }

        Destroy(gameObject);
    }

    public void Score()
    {
        if (!alive)
        {
            return;
        }

        if (isPowerup)
        {
            // Grants the powerup chosen in MakePowerup, passing 25 as the second argument.
            SingletonScript<PowerupManager>.i.Add(pu, 25f);
        }

        alive = false;

        StartCoroutine("ScoreHelper");
    }

    /// <summary>
    /// Clears the ball and the shot latch, then restores the outside colour and shrinks the zone.
    /// </summary>
    public void Miss()
    {
        ballInside = null;
        shotFromInside = false;
        StartCoroutine("PlayerExitHelper");

        mesh.material.color = outsideColor;
        spinner.enabled = false;
    }

    IEnumerator ScoreHelper()
    {
        Color startColor = mesh.material.color;

        SingletonScript<HotspotsGameManager>.i.RemoveHotspot(this);
        SingletonScript<AroundTheWorldGameManager>.i.RemoveHotspot(this);
        SingletonScript<ShootoutGameManager>.i.RemoveHotspot(this);

        if (QualitySettings.GetQualityLevel() > 1)
        { // no fade animation on Android / lower quality settings
            FadeColor.FadeTransform(mesh.transform, 0.4f, startColor, new Color(0f, 0f, 0f, 0f));
            ScaleOut.ScaleOutTransform(mesh.transform, 0.5f, 2.0f);
            yield return new WaitForSeconds(0.4f);
        }
        else
        { // no fade animation on Android
            // At low quality there is no fade, and the mesh shrinks toward 0.001 scale instead of
            // growing to 2.
            ScaleOut.ScaleOutTransform(mesh.transform, 0.5f, 0.001f);
            yield return new WaitForSeconds(0.4f);
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Releases the zone only when the stunned ball is the one inside, and leaves shotFromInside as
    /// it is.
    /// </summary>
    void stunEvent(Player player, Ball ball)
    {
        if (ballInside != null && ballInside == ball)
        {
            ballInside = null;
            StartCoroutine("PlayerExitHelper");

            mesh.material.color = outsideColor;
            spinner.enabled = false;
        }
    }
}
