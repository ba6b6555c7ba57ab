/*
 * Sets the ambient light color and a linear grey fog from 100 to 500 units in Awake, then sets
 * them again after each level load, because a newly loaded scene brings its own render settings.
 */
using UnityEngine;

public class LightManager : MonoBehaviour
{
    /// <summary>
    /// Editable in the inspector, unlike the fog color, which is fixed in code.
    /// </summary>
    public Color ambientLightColor = Colorx.Hex("C2C2C2");
    
    private void Awake()
    {
        RenderSettings.ambientLight = ambientLightColor;

        //Fog settings
        RenderSettings.fog = true;
        RenderSettings.fogMode = FogMode.Linear;
        RenderSettings.fogColor = Colorx.Hex("6E787F");
        RenderSettings.fogStartDistance = 100;
        RenderSettings.fogEndDistance = 500;
    }

    private void OnLevelWasLoaded()
    {
        RenderSettings.ambientLight = ambientLightColor;

        //Fog settings
        RenderSettings.fog = true;
        RenderSettings.fogMode = FogMode.Linear;
        RenderSettings.fogColor = Colorx.Hex("6E787F");
        RenderSettings.fogStartDistance = 100;
        RenderSettings.fogEndDistance = 500;
    }
}
