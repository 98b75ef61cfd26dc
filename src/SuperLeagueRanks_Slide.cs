/*
 * Loads the league ranking into the ranks scroller, and while that scroller moves it drags a
 * separate content transform along with the scroll position, up to a fixed height.
 */
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using Newtonsoft.Json.Linq;
using UnityEngine;
using I2.Loc;

public class SuperLeagueRanks_Slide : Slide
{
    public LeagueRanksScrollerController leagueRanksScrollerController;
    public JObject clubData;

    [Header("Scroll Magic")]
    public EnhancedScroller scroller;
    public Transform scrollMagicContent;
    public int scrollMagicContentOffset;
    public int scrollMagicContentLockPositionY;
    
    public override string GetSlideName()
    {
        return "- " + ScriptLocalization.Get("Page Headers/League-Ranks");
    }

    protected override void OnShow()
    {
        LoadData();
    }

    private void LoadData()
    {
        Dictionary<string, string> dataToPost = new Dictionary<string, string>();

        APICallManager.Instance.Post(dataToPost, "tournament/get-league", OnDataSuccess, null);
    }

    private void OnDataSuccess(JObject data)
    {   
        // The whole response is kept, not just its data part, and it is passed on only when a data
        // entry exists.
        clubData = data;
        if (data["data"] != null)
        {
            leagueRanksScrollerController.FillData(clubData);
        }
    }

    private void LateUpdate()
    {
        // Runs only while the scroller scrolls or tweens, so the content keeps its last position
        // at rest; scroll position 300 with offset 50 gives Y 350, which a lock of 200 clamps to
        // 200.
        if (scroller.IsScrolling || scroller.IsTweening)
        {
            scrollMagicContent.localPosition = new Vector3(0, scroller.ScrollPosition + scrollMagicContentOffset, 0);
            if (scrollMagicContent.localPosition.y > scrollMagicContentLockPositionY)
            {
                scrollMagicContent.localPosition = new Vector3(0, scrollMagicContentLockPositionY, 0);
            }
        }   
    }
}
