using UnityEngine;

/// <summary>
/// Serializable so min and max show and save in the Inspector.
/// </summary>
[System.Serializable]
public class Rangef
{
    public float min = 0f;
    public float max = 1f;

    //Create a default range from 0 to 1.
    public Rangef()
    {
        min = 0f;
        max = 1f;
    }

    //Create a range with the specified start position and end position
    public Rangef(float min, float max)
    {
        this.min = min;
        this.max = max;
    }

    //Returns the length of the range
    public float Range
    {
        // Negative when max is below min.
        get { return max - min; }
    }

    //Returns a random value within the range
    public float random
    {
        get { return UnityEngine.Random.Range(min, max); }
    }

    //Returns the center of the range
    public float center
    {
        // Midpoint, e.g. min -2 and max 6 give 2.
        get { return Mathf.Lerp(min, max, 0.5f); }
    }

    //Constrain the value within the range.
    public float Clamp(float value)
    {
        return Mathf.Clamp(value, min, max);
    }

    //Linearly interpolates between the start and end points
    public float Lerp(float value)
    {
        // Mathf.Lerp clamps value to 0..1, so results never leave the range.
        return Mathf.Lerp(min, max, value);
    }

    //Calculates the linear parameter t that produces the interpolant value within the range [a, b]
    public float InverseLerp(float value)
    {
        // Clamped to 0..1; values outside the range give 0 or 1.
        return Mathf.InverseLerp(min, max, value);
    }

    //Determine if the range contains a value
    public bool Contains(float value)
    {
        // Inclusive at both ends; always false when min exceeds max.
        return (value >= min) && (value <= max);
    }
}
