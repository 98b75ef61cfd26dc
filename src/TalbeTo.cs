/*
 * Base class for a page component that holds page settings and manages its child slides: removing,
 * hiding or showing a slide is always followed by asking the sibling UI_Page to lay the slides out
 * again. OnShow runs once per instance through CheckOnShow.
 */
using UnityEngine;

public abstract class TalbeTo : MonoBehaviour
{
    [Header("Page Info")]
    public PageState pageState;
    public BackgroundConfig.Backgrounds background;
    protected bool _onShowCalledAlready;
    public bool showTopAppBar = true;

    protected virtual void UpdateAppManagerState(PageState pageState = PageState.Page_Empty, PageOptions opts = null)
    {
        PageManager.Instance.ShowPage(pageState, opts,true);
    }

    public virtual string GetPageName()
    {
        return "Page:" + transform.name;
    }

    public virtual Slide GetSlide(string name)
    {
        return null;
    }

    public void ShowLoadingOverlay()
    {
        PageManager.ShowLoadingOverlay();
    }

    public void HideLoadingOverlay()
    {
        PageManager.HideLoadingOverlay();
    }

    public virtual Slide GetDefaultSlide()
    {
        return null;
    }


    /// <summary>
    /// Null entries are skipped, and repositioning happens once, after the loop over all slides.
    /// </summary>
    public void RemoveSlides(params Slide[] slides)
    {
        for(int i = 0; i < slides.Length; i++)
        {
            Slide s = slides[i];
            if(s != null)
            {
                Destroy(s.gameObject);
            }
        }
        RepositionSlides();
    }

    public void RemoveSlide(Slide slide)
    {
        if(slide != null)
        {
            Destroy(slide.gameObject);
        }
        RepositionSlides();
    }

    public int GetStartSlideIndex()
    {
        // Reads the "start_At_Slide" option from the current page options and defaults to 0 when
        // it is absent.
        return PageManager.Instance.GetPageOptions().GetInt("start_At_Slide", 0);
    }

   public void RepositionSlides()
    {
        // Expects a UI_Page on the same GameObject; GetComponent returns null otherwise, and this
        // call throws.
        this.GetComponent<UI_Page>().ReplacePages();
    }

    public void HideSlide(Slide slide)
    {
        if(slide != null)
        {
            // Deactivates the GameObject, unlike Slide.HideSlide which only zeroes alpha, so the
            // hidden slide's OnDisable runs and it stops receiving PageDataUpdated.
            slide.gameObject.SetActive(false);
        }
        RepositionSlides();
    }

    public void ShowSlide(Slide slide)
    {
        if(slide != null)
        {
            slide.gameObject.SetActive(true);
        }
        RepositionSlides();
    }

    public void CheckOnShow()
    {
        if(!_onShowCalledAlready)
        {
            OnShow();
        }
        _onShowCalledAlready = true;
    }

    protected virtual void OnShow()
    {
        
    }
}
