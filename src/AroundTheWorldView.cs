/*
 * Places the camera at hotspot transforms collected from the court's Hotspots view, starting at
 * the first one. UpdateCameraView snaps the camera to the main player's behind view.
 * UpdateViewHelper zooms and turns toward the basket, then jumps to a chosen hotspot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AroundTheWorldView : SingletonScript<AroundTheWorldView>
{
    private List<Transform> spots;
    private Transform currentSpotTransform;

    void Start()
    {   
        spots = new List<Transform>();
        
        Transform spotsParent = Court.current.CameraView("Hotspots");
        
        // Children are taken in hierarchy order, so spot indices follow that order, and at least
        // one child is needed for spots[0].
        foreach (Transform spot in spotsParent)
        {
            spots.Add(spot);
        }
        
        currentSpotTransform = spots[0];
        
        transform.position = currentSpotTransform.position;
        transform.rotation = currentSpotTransform.rotation;
    }
    
    public void UpdateCameraView(int spotNum)
    {
        // spotNum is not read here; the view follows the main player's behind view transform.
        transform.position = Utilityx.FindTransform(SingletonScript<PlayerManager>.i.MainPlayer.transform, "behind view").position;
        transform.rotation = Utilityx.FindTransform(SingletonScript<PlayerManager>.i.MainPlayer.transform, "behind view").rotation;
    }
    
    private IEnumerator UpdateViewHelper(int spotNum)
    {
        // Zooms to 20 degrees over 0.6 s while the turn below runs for 1 s. It then holds 1 s more
        // before restoring sway, setting a 45-degree field of view and jumping to spots[spotNum],
        // which must be a valid index.
        CameraUtilities.ZoomCamera(Camera.main.fieldOfView, 20.0f, 0.6f, InterpolationFunction.Hermite);
        
        SingletonScript<GameCamera>.i.CameraSway.Stop();
        SingletonScript<GameCamera>.i.CameraSway.maxAngleOffset = 3.0f;
        SingletonScript<GameCamera>.i.CameraSway.swayLength = 1.0f;
        SingletonScript<GameCamera>.i.CameraSway.Begin();

        float timer = 0.0f;
        float length = 1.0f;

        Quaternion startRot = transform.rotation;
        Quaternion lookRot = Quaternion.LookRotation(SingletonScript<PlayerManager>.i.MainPlayer.TargetBasket.RimCenterPosition() - transform.position);
        while (timer < length)
        {
            transform.rotation = Quaternion.Slerp(startRot, lookRot, Mathfx.Hermite(0.0f, 1.0f, timer / length));
            timer += Time.deltaTime;
            yield return null;
        }

        yield return new WaitForSeconds(1.0f);

        SingletonScript<GameCamera>.i.CameraSway.Stop();
        SingletonScript<GameCamera>.i.CameraSway.maxAngleOffset = 1.0f;
        SingletonScript<GameCamera>.i.CameraSway.swayLength = 2.0f;
        SingletonScript<GameCamera>.i.CameraSway.Begin();

        Camera.main.fieldOfView = 45.0f;

        currentSpotTransform = spots[spotNum];

        Vector3 newPosition = currentSpotTransform.position;
        Quaternion newRotation = currentSpotTransform.rotation;
        
        transform.position = newPosition;
        transform.rotation = newRotation;
    }
}
