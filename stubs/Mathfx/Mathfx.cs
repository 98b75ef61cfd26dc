// Stand-in for Mathfx (community maths helper): interpolation helpers the code uses.
using UnityEngine;

public static class Mathfx
{
    // "Boing" interpolation from start to end: eases out past the end, swings back and settles on it
    // at value 1 (value is clamped to 0..1).
    public static float Berp(float start, float end, float value)
    {
        float t = Mathf.Clamp01(value);
        float remaining = 1f - t;
        float eased = 1f - remaining * remaining * remaining * Mathf.Cos(2.5f * Mathf.PI * t);
        return start + (end - start) * eased;
    }
}
