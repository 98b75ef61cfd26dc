/*
 * Moves a separate transform vertically from an EnhancedScroller's scroll position, so that
 * content can follow it, stop at a limit, or wait and then follow. Set turns vertical scrolling on
 * or off depending on whether the cells fit, and hooks scrollerScrolled; UnSet turns scrolling off
 * and puts the content back at the origin. Update moves the content only while initialised, and
 * only while the scroller is scrolling or tweening or has raised scrollerScrolled since the last
 * frame.
 */
using System;
using EnhancedUI.EnhancedScroller;
using UnityEngine;

public class MagicScroll : MonoBehaviour
{
    public enum ScrollType
    {
        AlwaysFollow,
        Lock,
        WaitAndLock
    }

    public EnhancedScroller scroller;
    public Transform magicScrollContent;

    /// <summary>
    /// Changed by Set and UnSet only; EnabledScroller leaves it alone.
    /// </summary>
    private bool isInitialised;
    public ScrollType scrollType;
    
    [Header("...if Wait And Lock")]
    public float waitAtY;
    
    /// <summary>
    /// Raised by any scrollerScrolled callback and cleared by the next Update, so each event moves
    /// the content at least once.
    /// </summary>
    private bool mouseWheelScrolled;
    
    public void Set()
    {
        isInitialised = true;

        if (scroller.Delegate != null)
        {
            // Estimates total height as cell count times the size of cell 0 plus vertical padding,
            // which assumes equal cells; 5 cells of 80 with padding 20 give 420, and scrolling
            // turns off if the viewport is larger.
            if (scroller.NumberOfCells * scroller.Delegate.GetCellViewSize(scroller, 0) + scroller.padding.vertical <
                scroller.ScrollRectSize)
            {
                scroller.gameObject.GetComponent<Pro11ScrollRect>().disableVerticalScrolling = true;
                scroller.ScrollRect.vertical = false;
            }
            else
            {
                scroller.gameObject.GetComponent<Pro11ScrollRect>().disableVerticalScrolling = false;
                scroller.ScrollRect.vertical = true;
            }
        }
        
        // Every call to Set adds one more handler.
        scroller.scrollerScrolled += ((scroller1, val, scrollPosition) =>
        {
            mouseWheelScrolled = true;
        });
    }
    
    
    /// <summary>
    /// Leaves isInitialised unchanged, so Update moves nothing until Set runs.
    /// </summary>
    public void EnabledScroller()
    {
        scroller.gameObject.GetComponent<Pro11ScrollRect>().enabled = true;

        scroller.gameObject.GetComponent<Pro11ScrollRect>().vertical = true;
    }

    public void UnSet()
    {
        isInitialised = false;
        scroller.gameObject.GetComponent<Pro11ScrollRect>().enabled = false;

        scroller.gameObject.GetComponent<Pro11ScrollRect>().disableVerticalScrolling = true;
        scroller.ScrollRect.vertical = false;

        mouseWheelScrolled = false;

        magicScrollContent.localPosition = Vector3.zero;
    }

    private void Update()
    {
        {
            if (isInitialised)
            {
                if (scroller.IsScrolling || scroller.IsTweening || mouseWheelScrolled)
                {


                    mouseWheelScrolled = false;
                    switch (scrollType)
                    {
                        case ScrollType.AlwaysFollow:
                            magicScrollContent.localPosition = new Vector3(magicScrollContent.localPosition.x,
                                (scroller.ScrollPosition), magicScrollContent.localPosition.z);
                            break;

                        case ScrollType.Lock:
                            magicScrollContent.localPosition = new Vector3(magicScrollContent.localPosition.x,
                                (scroller.ScrollPosition), magicScrollContent.localPosition.z);
                            // Follows the scroll position but never goes above padding.top; with
                            // padding.top 40, a position of 100 gives 40 and -20 gives -20.
                            if (magicScrollContent.localPosition.y > scroller.padding.top)
                            {
                                magicScrollContent.localPosition = new Vector3(magicScrollContent.localPosition.x,
                                    (scroller.padding.top), magicScrollContent.localPosition.z);
                            }

                            break;

                        case ScrollType.WaitAndLock:
                            // Above waitAtY the content follows with that lag, so waitAtY 50 and
                            // position 80 give 30; below zero it follows directly; between 0 and
                            // waitAtY it keeps its current y.
                            if (scroller.ScrollPosition > waitAtY)
                            {
                                magicScrollContent.localPosition = new Vector3(magicScrollContent.localPosition.x,
                                    (scroller.ScrollPosition - waitAtY), magicScrollContent.localPosition.z);
                            }
                            else if (scroller.ScrollPosition < 0)
                            {
                                magicScrollContent.localPosition = new Vector3(magicScrollContent.localPosition.x,
                                    (scroller.ScrollPosition), magicScrollContent.localPosition.z);

                            }

                            // Caps the result at waitAtY, so a position of 120 first gives 70 and
                            // then 50.
                            if (magicScrollContent.localPosition.y > waitAtY)
                            {
                                magicScrollContent.localPosition = new Vector3(magicScrollContent.localPosition.x,
                                    (waitAtY), magicScrollContent.localPosition.z);
                            }

                            break;
                    }
                }
            }
        }
    }
}
