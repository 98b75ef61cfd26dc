/*
 * Requests league fixtures when the slide is shown and hands the response to the fixture scroller
 * controller, showing the loading overlay from the request until the success callback runs.
 */
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using Newtonsoft.Json.Linq;
using UnityEngine;
using I2.Loc;

public class SuperLeagueFixtures_Slide : Slide
{
    public SuperLeagueFixtureScrollerController superLeagueFixtureScrollerController;

    public override string GetSlideName()
    {
        return "- " + ScriptLocalization.Get("Tournaments/Fixtures");
    }

    protected override void OnShow()
    {
        LoadData();
    }

    private void LoadData()
    {
        ShowLoadingOverlay(true);

        Dictionary<string, string> dataToPost = new Dictionary<string, string>();

        PageOptions opts = PageManager.Instance.GetPageOptions();
        // Division and group are sent only when the page options carry a division number; the
        // division value joins type and number as text, so type "x" with number 2 becomes "x2".
        if (opts.Has("division_num"))
        {
            dataToPost["division"] = opts.GetString("division_type", null) + opts.GetInt("division_num", 0);
            dataToPost["group"] = opts.GetString("group", null);
        }

        APICallManager.Instance.Post(dataToPost, "tournament/get-league-fixtures-3", OnDataSuccess, null);
    }

    private void OnDataSuccess(JObject data)
    {
        // The scroller is filled only for a response with no error, a non-empty data object and no
        // season_update entry, while the overlay is hidden for every success response.
        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) && data["data"].HasValues)
            {
                if (!JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["season_update"]))
                {
                    superLeagueFixtureScrollerController.FillData(data);
                }
            }
        }
        HideLoadingOverlay();
    }
}
