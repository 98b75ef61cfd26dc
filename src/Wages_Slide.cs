/*
 * Shows club wage totals: when the slide appears it posts the club id to "club/get-wages" and
 * passes the response to the wages controller. The controller returns a comma-separated string
 * whose first two fields are the daily and season totals, which are formatted as cash into two
 * labels.
 */
using I2.Loc;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

public class Wages_Slide : Slide
{
    public PlayerWagesController playerWagesController;
    public TMPro.TextMeshProUGUI totalDailyWage;
    public TMPro.TextMeshProUGUI totalSeasonWage;

    public override string GetSlideName()
    {
        return ScriptLocalization.Get("Clubs/Finances/Finances") + " - " + ScriptLocalization.Get("Clubs/Finances/Wages");
    }
    protected override void OnShow()
    {
        ShowLoadingOverlay(true);
        LoadData();
    }
    protected override void OnEnable()
    {
        base.OnEnable();
    }
    protected override void OnDisable()
    {
        base.OnDisable();
    }
    private void LoadData()
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters["club_id"] = DataManager.Instance.CLUBID + string.Empty; ;
        APICallManager.Instance.Post(parameters, "club/get-wages", new Action<JObject>(OnDataSuccess), null);
    }
    /// <summary>
    /// Expects at least two numeric fields. A missing field throws an index error and a non-numeric
    /// one makes Int64.Parse throw, and either happens before the loading overlay is hidden.
    /// </summary>
    private void OnDataSuccess(JObject data)
    {
        string wagesDatastring = playerWagesController.FillWagesData(data);
        string[] dataStringArray = wagesDatastring.Split(',');
        string cashString = UtilityFunctions.CashToString(Int64.Parse(dataStringArray[0]));
        totalDailyWage.text = cashString;
        cashString = UtilityFunctions.CashToString(Int64.Parse(dataStringArray[1]));
        totalSeasonWage.text = cashString;
        HideLoadingOverlay();
    }
}
