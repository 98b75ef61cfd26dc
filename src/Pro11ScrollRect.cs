using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The game's scroll view. While disableVerticalScrolling is set (a list shorter than its view),
/// drags do not scroll it.
/// </summary>
public class Pro11ScrollRect : ScrollRect
{
    public bool disableVerticalScrolling = false;

    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (disableVerticalScrolling)
        {
            return;
        }
        base.OnBeginDrag(eventData);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (disableVerticalScrolling)
        {
            return;
        }
        base.OnDrag(eventData);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if (disableVerticalScrolling)
        {
            return;
        }
        base.OnEndDrag(eventData);
    }
}
