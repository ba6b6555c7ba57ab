/*
 * Floor marker that lasts four seconds and gives the main player full DunkPower while they stand
 * in its trigger. Awake sets its height and starts the entry tweens, and Start shows it, waits,
 * resets any remaining player's power and fades it out. A dunk by the player inside ends it early.
 * alive gates the trigger handlers and Die, so Die runs its teardown only once.
 */
using UnityEngine;
using System.Collections;

public class DunkSpot : MonoBehaviour {

    public Renderer mesh;
    public Spinner spinner;
    public Color outsideColor;
    public Color insideColor;
    public AudioClip appearClip;
    public AudioClip bonusAppearClip;
    public AudioClip activeClip;

    Vector3 startScale;
    bool alive;
    Player playerInside;

    void Awake() {
        alive = false;
        startScale = transform.localScale;
        // Keeps x and z but fixes the height at 0.02.
        transform.position = new Vector3(transform.position.x, .02f, transform.position.z);
        BerpIn.BerpInTransform(mesh.transform, .5f, .001f);
        RotateIn.RotateInTransform(mesh.transform, .4f, new Vector3(0, 0, 40));
    }

    IEnumerator Start() {
        Show();

        yield return new WaitForSeconds(4);
        if (playerInside != null) {
            // playerInside is never cleared on exit, so this may reset a player who already left.
            playerInside.DunkPower = 0;
        }
        Die(false);
    }

    void Update() {
        if (playerInside == null) return;
        if (playerInside.IsDunking()) {
            Die(false);
        }
    }

    public void Show() {
        mesh.material.color = outsideColor;
        spinner.enabled = false;

        AudioClip clip = appearClip;
        AudioManager.PlayClipAtPosition(clip, transform.position, 1.0f, Random.Range(.9f, 1.0f));

        alive = true;
    }

    void OnTriggerEnter(Collider collider) {
        if (!alive) return;
        // Only colliders on layer 8 are considered.
        if (collider.gameObject.layer != 8) return;
        Player player = collider.GetComponent<Player>();
        if (player != null) {
            // Only the main player gains power; other players entering are ignored.
            if (PlayerManager.i.MainPlayer == player) {
                AudioManager.PlayClipAtPosition(activeClip, transform.position, 1.0f, Random.Range(.9f, 1.0f));
                player.DunkPower = 1.0f;
                playerInside = player;
            }
        }
    }

    void OnTriggerExit(Collider collider) {
        if (!alive) return;
        if (collider.gameObject.layer != 8) return;
        Player player = collider.GetComponent<Player>();
        if (player != null && player == playerInside) {
            player.DunkPower = 0;
        }
    }

    /// <summary>
    /// Both callers here pass false, so the spot always fades out before it is destroyed.
    /// </summary>
    void Die(bool immediately = false) {
        if (!alive) return;
        alive = false;
        if (immediately) {
            Destroy(gameObject);
        } else {
            StartCoroutine("ScoreHelper");
        }
    }

    IEnumerator ScoreHelper() {
        Color startColor = mesh.material.color;
        // Fades to transparent black over 0.4 seconds while scaling up over 0.5; the object is
        // destroyed after 0.4.
        FadeColor.FadeTransform(mesh.transform, .4f, startColor, new Color(0, 0, 0, 0));
        ScaleOut.ScaleOutTransform(mesh.transform, .5f, 2.0f);
        yield return new WaitForSeconds(.4f);
        Destroy(gameObject);
    }

}
