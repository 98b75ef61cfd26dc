/*
 * Base behaviour for a slide inside a page. Each enabled slide listens to PageManager's
 * PageDataUpdated event. When its sibling index equals PageManager's current slide index, it marks
 * itself visible, runs OnShow and sets its CanvasGroup alpha to 1; otherwise it sets alpha to 0.
 * Subclasses override OnShow and the RunSlide overloads to receive data.
 */
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class Slide : MonoBehaviour
{
    bool _visible;
    /// <summary>
    /// Set on the first OnShow so that, while onlyRunOnShowOnce is true, later CheckOnShow or
    /// PublicOnShow calls skip OnShow.
    /// </summary>
    bool firstOnShowHasRun;
    protected CanvasGroup thisCanvasGroup;

    [HideInInspector]
    public bool onlyRunOnShowOnce = true;

    public bool CheckOnShowDisabled { get; set; }

    public int SlideIndex { get; set; }

    protected bool IsCurrentSlide()
    {
        try
        {
            // The slide's position among its siblings is its index, so reordering children changes
            // which slide counts as current; any exception, such as PageManager being unavailable,
            // yields false.
            return transform.GetSiblingIndex() == PageManager.Instance.CurrentSlideIndex;
        }
        catch (Exception ex)
        {
            if (Config.DEBUG)
            {
                Debug.LogException(ex, this);
            }
        }
        return false;
    }

    public bool IsVisible
    {
        get
        {
            return _visible;
        }
    }

    protected virtual void OnEnable()
    {
        // Because this subscribes only when PageManager already exists, a slide enabled before
        // PageManager is created gets no updates until it is enabled again.
        if (PageManager.IsInstantiated)
        {
            PageManager.Instance.PageDataUpdated += CheckOnShow;
        }

        // Without a CanvasGroup, the show and hide methods leave the slide's alpha untouched.
        if (this.gameObject.GetComponent<CanvasGroup>() != null)
        {
            this.thisCanvasGroup = this.gameObject.GetComponent<CanvasGroup>();
        }
    }

    protected virtual void OnDisable()
    {
        if (PageManager.IsInstantiated)
        {
            PageManager.Instance.PageDataUpdated -= CheckOnShow;
        }
    }

    public void CheckOnShow()
    {
        if (CheckOnShowDisabled)
            return;

        if (IsCurrentSlide())
        {
            _visible = true;
            if (!this.onlyRunOnShowOnce)
            {
                OnShow();
            }
            else if (this.onlyRunOnShowOnce && !this.firstOnShowHasRun)
            {
                this.firstOnShowHasRun = true;
                OnShow();
            }
        }
        else
        {
            if (_visible)
                _visible = false;
        }

        // This runs on every call that is not disabled, even when OnShow was skipped, so alpha
        // follows the current slide index.
        SetSlideVisibility();
    }

    protected virtual void OnShow()
    {
    }

    public void SetSlideVisibility()
    {
        if (this.thisCanvasGroup != null)
        {
            if (this.IsCurrentSlide())
            {
                this.ShowSlide();
            }
            else
            {
                this.HideSlide();
            }
        }
    }

    public void ShowSlide()
    {
        if (this.thisCanvasGroup != null)
        {
            this.thisCanvasGroup.alpha = 1;
        }
    }

    public void HideSlide()
    {
        if (this.thisCanvasGroup != null)
        {
            this.thisCanvasGroup.alpha = 0;
        }
    }

    /// <summary>
    /// Unlike CheckOnShow, this tests neither CheckOnShowDisabled nor whether the slide is current,
    /// and it does not touch _visible or alpha.
    /// </summary>
    public void PublicOnShow()
    {
        if (!this.onlyRunOnShowOnce)
        {
            OnShow();
        }
        else if (this.onlyRunOnShowOnce && !this.firstOnShowHasRun)
        {
            this.firstOnShowHasRun = true;
            OnShow();
        }
    }

    public virtual void RunSlide()
    {
    }

    public virtual void RunSlide(JToken data)
    {
    }

    public virtual void RunSlide(JArray data)
    {
    }

    public virtual void RunSlide(JObject data)
    {
    }

    public virtual void RunSlide(object dataObject)
    {
    }

    public virtual string GetSlideName()
    {
        return transform.name;
    }

    public void ShowLoadingOverlay(bool hasDimmedBackground = true)
    {
        PageManager.ShowLoadingOverlay(hasDimmedBackground);
    }

    public void HideLoadingOverlay()
    {
        PageManager.HideLoadingOverlay();
    }
}
