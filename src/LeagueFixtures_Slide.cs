/*
 * Requests the league fixtures when the slide is shown and passes a usable response to the fixture
 * scroller. A loading overlay covers the slide from the request until the reply arrives. The
 * division and group filters are sent only when the page options carry a division number.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using UnityEngine.UI;
using Privelia;
using I2.Loc;
using EnhancedUI.EnhancedScroller;
using UnityEngine.Serialization;

public class LeagueFixtures_Slide : Slide
{
	public LeagueFixtureScrollerController leagueFixtureScrollerController;

	public override string GetSlideName()
	{
		return "- " + I2.Loc.ScriptLocalization.Get("Tournaments/Fixtures");
	}

	protected override void OnShow()
	{
		LoadData();
	}

	private void LoadData()
	{
		ShowLoadingOverlay(true);
		Dictionary<string, string> postData = new Dictionary<string, string>();
		PageOptions options = PageManager.Instance.GetPageOptions();
		if (options.Has("division_num"))
		{
			// The division value is the type text followed by the number, so type "X" with number
			// 3 is sent as "X3".
			postData["division"] = options.GetString("division_type") + options.GetInt("division_num") + "";
			postData["group"] = options.GetInt("group") + "";
		}

		APICallManager.Instance.Post(postData, "tournament/get-league-fixtures-3", OnDataSuccess);
	}

	private void OnDataSuccess(JObject data)
	{
		// The scroller is filled only when there is no error, the data object is non-empty, and
		// there is no season_update marker; the overlay is hidden whether or not the data is used.
		if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) && data["data"].HasValues && !JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["season_update"]))
		{
			leagueFixtureScrollerController.FillData(data);
		}
		HideLoadingOverlay();
	}
}
