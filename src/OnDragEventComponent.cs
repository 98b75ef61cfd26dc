/*
 * Forwards Unity drag-start and drag events from the EventSystem to whatever delegates other code
 * assigns, so callers can react to dragging without subclassing; unassigned delegates are skipped.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class OnDragEventComponent: MonoBehaviour, IDragHandler, IBeginDragHandler
{

    public System.Action<PointerEventData> OnOnDrag;
    public System.Action<PointerEventData> OnOnBeginDrag;
    
    public void OnDrag(PointerEventData eventData)
    {
        if(OnOnDrag != null)
        {
            OnOnDrag(eventData);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if(OnOnBeginDrag != null)
        {
            OnOnBeginDrag(eventData);
        }
    }
    
}
