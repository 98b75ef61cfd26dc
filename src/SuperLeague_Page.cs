/*
 * Names the Super League page, holds the page-option keys its slides read, and maps slide names to
 * its four slides.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using Newtonsoft.Json.Linq;
using Privelia;
using static Privelia.Club;

// This is the page for the Super League systel
public class SuperLeague_Page : TalbeTo {
    /// <summary>
    /// The top-players slide reads these keys for its division filter; the four below are read by
    /// the table slide and partly by the transfers slide.
    /// </summary>
    public const string OPTS_STAT_DIVISON_TYPE = "stat_division_type";
    public const string OPTS_STAT_DIVISON_LEAGUE = "stat_division_league";
    public const string OPTS_STAT_GROUP = "stat_group";
    public const string OPTS_STAT_HASFILTER = "stat_has_filter";
    public const string OPTS_DIVISION_TYPE = "division_type";
    public const string OPTS_DIVISION_NUM = "division_num";
    public const string OPTS_GROUP = "group";
    public const string OPTS_FORCED_PD = "forced_pd";

    [Header("Slides")]
    public Slide slide1;
    public Slide slide2;
    public Slide slide3;
    public Slide slide4;
    //This is how we locate slides
    public enum Slides
    {
        firstSlide = 1,
        secondSlide = 2,
        thirdSlide = 3,
        fourthslide = 4
    }

    public override string GetPageName()
    {
        return I2.Loc.ScriptLocalization.Get("Tournaments/TourneyNames/Super League");
    }

    public override Slide GetSlide(string name)
    {
        // The name must parse as a Slides member, such as secondSlide for slide2; members outside
        // the four return null.
        var slideName = UtilityFunctions.EnumUtils.Parse<Slides>(name).Value;
        switch (slideName)
        {
            case Slides.firstSlide:
                return slide1;
            case Slides.secondSlide:
                return slide2;
            case Slides.thirdSlide:
                return slide3;
            case Slides.fourthslide:
                return slide4;
            default:
                return null;
        }
    }
}
