/*
 * Holds the eight Champions League group slides and the group data for each slide. When enabled,
 * it takes the "CL_Data" response from the page options and stores groups A to H under indexes 0
 * to 7, which match the slide order the scroller uses.
 */
using Newtonsoft.Json.Linq;
using Privelia;
using UnityEngine;

public class ChampionsLeagueGroupView_Page : TalbeTo
{
    /// <summary>
    /// Values start at 1, so GetSlide maps each group to the slide one below its value, e.g. GroupC
    /// (3) returns slides[2].
    /// </summary>
    public enum Slides
    {
        GroupA = 1,
        GroupB,
        GroupC,
        GroupD,
        GroupE,
        GroupF,
        GroupG,
        GroupH,
    }

    [Header("Slides")]
    public Slide[] slides;

    [Header("Other")]
    public ChampionsLeagueGroupViewScroller scrollerObject;
    [HideInInspector]
    public JToken[] dataForSlides = new JToken[8];
    /// <summary>
    /// Static and shared by all instances; the scroller reads it to decide how playable fixtures
    /// are shown.
    /// </summary>
    public static bool hasLiveCLMatch = false;

    public override string GetPageName()
    {
        return "Champions League";
    }

    public override Slide GetSlide(string name)
    {
        // The slide name is parsed into a Slides value, so it must be one of GroupA to GroupH.
        Slides? slideEnum = UtilityFunctions.EnumUtils.Parse<Slides>(name);
        switch(slideEnum.Value)
        {
            case Slides.GroupA:
                return slides[0];

            case Slides.GroupB:
                return slides[1];

            case Slides.GroupC:
                return slides[2];

            case Slides.GroupD:
                return slides[3];

            case Slides.GroupE:
                return slides[4];

            case Slides.GroupF:
                return slides[5];

            case Slides.GroupG:
                return slides[6];

            case Slides.GroupH:
                return slides[7];

            default:
                return null;
        }
    }

    private void OnEnable()
    {
        // "CL_Data" is the whole API response that the hub slide passes when it opens this page.
        JObject groupData = PageManager.Instance.GetPageOptions().GetObject("CL_Data", null) as JObject;

        SetupData(groupData, hasLiveCLMatch);

        HideLoadingOverlay();
    }

    /// <summary>
    /// Copies each group's standings token from data.all_groups_standings into the slot of the same
    /// letter's position, e.g. "C" into index 2.
    /// </summary>
    void SetupData(JObject data, bool hasLiveMatch)
    {
        dataForSlides[0] = data["data"]["all_groups_standings"]["A"];
        dataForSlides[1] = data["data"]["all_groups_standings"]["B"];
        dataForSlides[2] = data["data"]["all_groups_standings"]["C"];
        dataForSlides[3] = data["data"]["all_groups_standings"]["D"];
        dataForSlides[4] = data["data"]["all_groups_standings"]["E"];
        dataForSlides[5] = data["data"]["all_groups_standings"]["F"];
        dataForSlides[6] = data["data"]["all_groups_standings"]["G"];
        dataForSlides[7] = data["data"]["all_groups_standings"]["H"];
    }
}
