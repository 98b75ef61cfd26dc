/*
 * Provides the club stats page title by joining two localized strings with " - ". When the stats
 * slide is enabled, it shows the loading overlay, runs the base enable and posts club_id from the
 * page options (0 when absent) to club/get-history-stats-2. The response goes to the scroller
 * controller, and the overlay is hidden whenever the callback runs.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using UnityEngine;

public class ClubStats_Page : TalbeTo {

    public override string GetPageName() {
        return I2.Loc.ScriptLocalization.Get("Clubs/Club") + " - " + I2.Loc.ScriptLocalization.Get("Clubs/Stats");
    }


}

/// <summary>
/// set of data filled by this slide
/// </summary>
public class ClubStats_Slide : Slide {

    private JObject dataFromClubPage; //JSON object to store the response of club/get-history-stats-2
    public ClubStats_ScrollerContoller scrollerToFill; //handles content filled on scroll view
    
    public override string GetSlideName() {
        return gameObject.name;
    }


    protected override void OnEnable() {
        ShowLoadingOverlay(true);//shows the loading overlay until the stats are filled

        base.OnEnable();
        LoadData();
    }


    protected override void OnDisable() {
        base.OnDisable();
    }
    private void LoadData() {
        Dictionary<string, string> data = new Dictionary<string, string>();
        long clubID = PageManager.Instance.GetPageOptions().GetLong("club_id", 0);
        data["club_id"] = clubID + string.Empty;
        APICallManager.Instance.Post(data, "club/get-history-stats-2", OnDataSuccess);
    }
     private void OnDataSuccess(JObject data) {
        // Rows are filled only when there is no error token, data exists and has values, and there
        // is no season_update token. Otherwise the list keeps what it showed before.
        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) 
            && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) 
            && data["data"].HasValues
            && !JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["season_update"])) {
            dataFromClubPage = data;

            if (dataFromClubPage != null && dataFromClubPage.HasValues) {
                scrollerToFill.FillClubStats(dataFromClubPage);
            }
        }
        HideLoadingOverlay();
    }
}
