using UnityEngine;

/// <summary>
/// On each dribble minigame enemy: it fades in from transparent when it spawns in the distance,
/// and turns to the tackle colour once DoubleDribbleEnemyMovement sees it going for a tackle.
/// </summary>
public class ColorFadeIn : MonoBehaviour
{
    public bool isTackling;

    public Color normalColor = Color.white;
    public Color tackleColor = Color.red;

    /// <summary>
    /// Seconds from transparent to fully shown.
    /// </summary>
    public float fadeInTime = 0.5f;

    public Renderer[] renderers;

    private float _fade;

    private void Awake()
    {
        if (renderers == null || renderers.Length == 0)
        {
            renderers = GetComponentsInChildren<Renderer>(true);
        }
    }

    private void Start()
    {
        _fade = 0f;
        ApplyColor(WithAlpha(normalColor, 0f));
    }

    private void Update()
    {
        // The tackle colour is shown at once and stays; the fade only runs before it.
        if (isTackling || _fade >= 1f)
        {
            return;
        }

        _fade = fadeInTime > 0f ? Mathf.Clamp01(_fade + Time.deltaTime / fadeInTime) : 1f;
        ApplyColor(WithAlpha(normalColor, normalColor.a * _fade));
    }

    public void setTackleColor()
    {
        _fade = 1f;
        ApplyColor(tackleColor);
    }

    private static Color WithAlpha(Color c, float a)
    {
        return new Color(c.r, c.g, c.b, a);
    }

    private void ApplyColor(Color c)
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i] != null)
            {
                renderers[i].material.color = c;
            }
        }
    }
}
