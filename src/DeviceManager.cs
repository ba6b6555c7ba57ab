/*
 * Sets up the device when it awakes: the screen stays on, multitouch is enabled, and 60 frames per
 * second are requested. The i property exposes the most recently awoken instance.
 */
using UnityEngine;

public class DeviceManager : MonoBehaviour
{
    private static DeviceManager instance;

    // editor public fields
    public bool         amazonAppStore;
    public bool         simulateIPad;
    public bool         debugMuteAudio;

    // Use this for initialization
    void Awake()
    {
        instance                = this;
        Screen.sleepTimeout     = SleepTimeout.NeverSleep;
        Input.multiTouchEnabled = true;

        Application.targetFrameRate = 60;
    }

    /// <summary>
    /// Null until an instance's Awake has run.
    /// </summary>
    public static DeviceManager i
    {
        get { return instance; }
    }

    public bool IsiPad()
    {
        return false;
    }

    public bool IsJailbroken()
    {
        return false;
    }

    public bool IsCracked()
    {
        return false;
    }

    public string OSVersion()
    {
        Debug.Log( SystemInfo.operatingSystem );
        return SystemInfo.operatingSystem;
    }
}
