using UnityEngine;

/// <summary>
/// Scrolls the pitch texture of the dribble minigame so the field seems to run under the
/// player. DoubleDribbleUI turns it on while a run is playing and off at the start and end.
/// </summary>
public class TexScroll : MonoBehaviour
{
    public bool shouldAnimate;

    /// <summary>
    /// Texture offset added each second, in UV units.
    /// </summary>
    public Vector2 scrollSpeed = new Vector2(0f, 0.5f);

    public Renderer targetRenderer;

    private Vector2 _offset;

    private void Awake()
    {
        if (targetRenderer == null)
        {
            targetRenderer = GetComponent<Renderer>();
        }
    }

    private void Update()
    {
        if (!shouldAnimate || targetRenderer == null)
        {
            return;
        }

        // A paused minigame freezes the field with everything else.
        if (DoubleDribbleUI.instance != null && DoubleDribbleUI.instance.isPaused)
        {
            return;
        }

        // Kept within 0..1 so the offset never grows large enough to lose precision.
        _offset.x = Mathf.Repeat(_offset.x + scrollSpeed.x * Time.deltaTime, 1f);
        _offset.y = Mathf.Repeat(_offset.y + scrollSpeed.y * Time.deltaTime, 1f);
        targetRenderer.material.mainTextureOffset = _offset;
    }
}
