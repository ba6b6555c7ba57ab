/*
 * Runs the intro scene. Awake starts Play Games sign-in, forces a landscape orientation and sets
 * recording limits for weak devices. Start then waits, asks for a login on the first launch and
 * waits until that prompt closes, and finally fades to black and loads the Hangar scene.
 */
using System.Collections;
using UnityEngine;

public class IntroManager : MonoBehaviour
{
    public Transform playerTransform;
    public Renderer playerRenderer;
    public Transform backgroundTransform;

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    private void playerAuthenticated()
    {
        Debug.Log("Player authenticated");
    }

    void playerFailedToAuthenticate( string err )
    {
        Debug.Log("Player not authenticated: "+err);
    }

    private void Awake()
    {
        PlayGameServices.authenticate();
        // Only the two portrait orientations are replaced; any landscape orientation is left as it
        // is.
        if (Screen.orientation==ScreenOrientation.Portrait || Screen.orientation==ScreenOrientation.PortraitUpsideDown) {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }

        Everyplay.SharedInstance.SetDisableSingleCoreDevices(true);
        // Quality levels 0 and 1 are flagged as low memory for the recorder.
        if (QualitySettings.GetQualityLevel()<=1)
            Everyplay.SharedInstance.SetLowMemoryDevice(true);
    }

    // Use this for initialization
    IEnumerator Start()
    {
        PlayerPrefs.SetInt("FirstRunOfSession",0);
        backgroundTransform.renderer.enabled = false;
        yield return new WaitForSeconds(.5f);

        if (SingletonScript<RewardScreen>.i.Visible) {
            // Visible is checked a single time, so this adds at most one 0.1 s wait and does not
            // loop until the screen closes.
            yield return new WaitForSeconds(.1f);
        }

        if (Utilityx.FirstLaunch()) {
            yield return new WaitForSeconds(1);
            SingletonScript<OpenKitManager>.i.LoginIfNecessary();
            yield return new WaitForSeconds(.5f);
            while(SingletonScript<OpenKitManager>.i.ShowingLogin) {
                yield return new WaitForSeconds(.1f);
            }
        }

        yield return new WaitForSeconds(0.5f);

        // The level loads only after the fade has finished, because the coroutine yields on it.
        yield return SingletonScript<Fader>.i.FadeToBlack(1.5f);
        Application.LoadLevel("Hangar");
    }
}
