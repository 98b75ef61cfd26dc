using System;
using Newtonsoft.Json.Linq;

/// <summary>
/// This slide will hold other slides
/// </summary>
public class SlideContainer : Slide
{
    public Slide slidePrefab;

    private Slide _slide;
    private bool _adding = false;


    // Use this for initialization
    void Start()
    {
        AddSlide();
    }

    /// <summary>
    /// The inner slide's OnShow goes through PublicOnShow because its own CheckOnShow was disabled
    /// on creation.
    /// </summary>
    protected override void OnShow()
    {
        AddSlide();
        if (_slide != null)
        {
            _slide.PublicOnShow();
        }
    }

    public override void RunSlide()
    {
        AddSlide();

        if (_slide != null)
        {
            _slide.RunSlide();
        }
    }

    public override void RunSlide(JToken data)
    {
        AddSlide();

        if (_slide != null)
        {
            _slide.RunSlide(data);
        }
    }

    public override void RunSlide(JArray data)
    {
        AddSlide();

        if (_slide != null)
        {
            _slide.RunSlide(data);
        }
    }

    public override void RunSlide(JObject data)
    {
        AddSlide();

        if (_slide != null)
        {
            _slide.RunSlide(data);
        }
    }

    /// <summary>
    /// Returns an empty string when no inner slide can be created, so callers get no null.
    /// </summary>
    public override string GetSlideName()
    {
        AddSlide();

        if (_slide == null)
        {
            return string.Empty;
        }
        return _slide.GetSlideName();
    }

    void AddSlide()
    {
        //If a slide has already been added, don't do it again
        if (_slide != null)
        {
            return;
        }

        // Guard stops re-entry, e.g. OnAddSlide calling back into a method that calls AddSlide.
        if(_adding)
        {
            return;
        }
        else
        {
            _adding = true;
        }


        //Try and find slide in case the slide is already added
        if (this.transform.childCount > 0)
        {
            try
            {
                // Adopts only the first child; if it has no Slide the children are cleared and the
                // prefab used instead.
                _slide = this.transform.GetChild(0).GetComponent<Slide>();
            }
            catch (Exception)
            {
                //If no slide in child do nothing
            }
        }

        if (_slide == null)
        {
            // Clearing first leaves the new instance as the only child, so the next lookup finds
            // it at index 0.
            this.transform.Clear();


            //If no prefab then do nothing
            if (slidePrefab == null)
            {
                // Flag must be reset on this early return, or every later AddSlide would exit at
                // the guard.
                _adding = false;
                return;
            }

            _slide = Instantiate(slidePrefab);

            //Disable checkonshow on this slide so that we can run it later after appropriate setup
            _slide.CheckOnShowDisabled = true;

            // Hook runs before parenting, so overrides see the slide before it joins the
            // hierarchy.
            OnAddSlide(_slide);

            _slide.transform.SetGameObjectParent(this.transform);

            _slide.transform.StretchTransform();
        }


        _adding = false;
    }

    public virtual void OnAddSlide(Slide slide)
    {

    }
}
