using UnityEngine;

/// <summary>
/// Colour helpers for the kit editor; colours are handed around as "#RRGGBB" strings, the form the
/// kit stores them in.
/// </summary>
public static class ColorUtil
{
    /// <summary>
    /// A fully saturated, fully bright colour of random hue, e.g. "#00FF7F".
    /// </summary>
    public static string GetRandomSaturatedColor()
    {
        float hue = Random.Range(0f, 1f) * 6f;
        int sector = Mathf.FloorToInt(hue) % 6;
        float rising = hue - Mathf.Floor(hue);
        float falling = 1f - rising;

        float r = 0f, g = 0f, b = 0f;
        switch (sector)
        {
            case 0: r = 1f; g = rising; break;
            case 1: r = falling; g = 1f; break;
            case 2: g = 1f; b = rising; break;
            case 3: g = falling; b = 1f; break;
            case 4: r = rising; b = 1f; break;
            default: r = 1f; b = falling; break;
        }

        return "#" + ToHexByte(r) + ToHexByte(g) + ToHexByte(b);
    }

    private static string ToHexByte(float channel)
    {
        return Mathf.RoundToInt(channel * 255f).ToString("X2");
    }
}
