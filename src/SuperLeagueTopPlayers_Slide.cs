/*
 * Lists the top players of a league for one stat, chosen by the PageType page option, ten at a
 * time. Each request sends the stat, offset and limit, plus a division and group taken from filter
 * options or the stored club data. Replies go to the scroller controller. LoadNextPage, called
 * from show-more cells, moves the offset forward.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;
using static Privelia.Club;
using TMPro;
using Privelia;


public class SuperLeagueTopPlayers_Slide : Slide {
    //! Scroller controller
    public SuperLeagueTopPlayersScrollerController superleagueTopPlayersScrollerController;

	public TextMeshProUGUI pageHeaderLabel;
	public TextMeshProUGUI pageAmountLabel;

	public MagicScroll magicScroller;

	//Entry load amount
	private const int ENTRIES_TO_LOAD = 10;

	//The offset for loading
	private int loadOffset = 0;

	public override string GetSlideName()
	{
		return string.Empty;
	}
	
	/// <summary>
	/// Lets the scroller controller check whether a reply filled a page.
	/// </summary>
	public int EntriesToLoad { get { return ENTRIES_TO_LOAD; } }
	
	string dataTypeToLoad;

	protected override void OnEnable()
	{
		base.OnEnable();
	}
	
	protected override void OnShow()
	{
		// A PageType other than goals, assists or rating leaves the labels and dataTypeToLoad as
		// they were.
		if (PageManager.Instance.GetPageOptions().GetString("PageType").Equals("goals") == true)
		{
			pageHeaderLabel.text = I2.Loc.ScriptLocalization.Get("Players/Stats/Top Goalscorer");
			pageAmountLabel.text = I2.Loc.ScriptLocalization.Get("Players/Stats/Goals(scored by player)");
			dataTypeToLoad = "goals";
		}
		else if (PageManager.Instance.GetPageOptions().GetString("PageType").Equals("assists") == true)
		{
			pageHeaderLabel.text = I2.Loc.ScriptLocalization.Get("Players/Stats/Top Assistmaker"); ;
			pageAmountLabel.text = I2.Loc.ScriptLocalization.Get("Players/Stats/Assists");
			dataTypeToLoad = "assists";
		}
		else if (PageManager.Instance.GetPageOptions().GetString("PageType").Equals("rating") == true)
		{
			pageHeaderLabel.text = I2.Loc.ScriptLocalization.Get("Players/Stats/Top Performer");
			pageAmountLabel.text = I2.Loc.ScriptLocalization.Get("Players/Stats/AvrRating");
			dataTypeToLoad = "rating";
		}
		ShowLoadingOverlay(true);
		LoadData();
	}

	private void LoadData()
	{
		//Create the values
		Dictionary<string, string> values = new Dictionary<string, string>();
		// dataTypeToLoad also names the stats field that FillData reads from the reply.
		values["stats_type"] = dataTypeToLoad;
		values["offset"] = loadOffset + string.Empty;
		values["limit"] = ENTRIES_TO_LOAD + string.Empty;

		PageOptions po = PageManager.Instance.GetPageOptions();
		bool hasLeague = false;
		// stat_has_filter is cast from an object to bool; without it, the division comes from the
		// club.
		if (po != null && po.Has("stat_has_filter")) {
			hasLeague = (bool)po.GetObject("stat_has_filter");
		}

		if (hasLeague)
		{
			//Load League and Group
			values["division"] = po.GetString("stat_division_type") + po.GetString("stat_division_league") + string.Empty;
			values["group"] = po.GetInt("stat_group") + string.Empty;
		}
		else if (DataManager.Instance.LEAGUETYPE == LeaguelLevelType.normal)
		{
			//Hack for regular clubs with no div, just ot get pd correctly
			values["division"] = "pd";
			values["group"] = "1";
		}
		else
		{
			values["division"] = GetLeagueTypeString(DataManager.Instance.LEAGUETYPE) + DataManager.Instance.DIVISION + string.Empty;
			values["group"] = DataManager.Instance.GROUP + string.Empty;
		}

		//Call for the data
		APICallManager.Instance.Post(values, "tournament/get-league-stats", OnDataSuccess);

	}

	void OnDataSuccess(Newtonsoft.Json.Linq.JObject data)
	{
		// On an error or missing data the list is left as it was; an error also steps the offset
		// back to the page that failed.
		if (JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) == false)
        {
			if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) == true)
			{
				superleagueTopPlayersScrollerController.FillData(data, dataTypeToLoad);
				magicScroller.Set();
			}
		}
		else if (loadOffset >= ENTRIES_TO_LOAD)
		{
			loadOffset -= ENTRIES_TO_LOAD;
		}
		HideLoadingOverlay();
	}

	public void LoadNextPage()
	{
		// The offset moves first, so the request asks for the next 10; after an error
		// OnDataSuccess moves it back, for example from 20 to 10.
		loadOffset += ENTRIES_TO_LOAD;
		LoadData();
		ShowLoadingOverlay(true);
	}
}
