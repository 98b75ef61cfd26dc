/*
 * Each time the slide is shown, moves the page's shared scroller into this slide and refills it
 * for the current slide index.
 */
using UnityEngine;

public class ChampionsLeagueGroupView_Slide : Slide
{
    public ChampionsLeagueGroupView_Page groupViewPage;

    public override string GetSlideName()
    {
        return string.Empty;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Lets OnShow run on every show, so the scroller is rebuilt each time the slide appears.
        onlyRunOnShowOnce = false;
    }

    protected override void OnShow()
    {
        groupViewPage.scrollerObject.SetupScroller(PageManager.Instance.CurrentSlideIndex);
    }
}
