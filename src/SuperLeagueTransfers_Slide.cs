using System.Collections.Generic;
using UnityEngine;

//! Superleague - the one for transfers
public class SuperLeagueTransfers_Slide : Slide
{
	public override string GetSlideName()
	{
		return "- " + I2.Loc.ScriptLocalization.Get("Clubs/Transfers");
	}

	public SuperLeagueTransferScrollerController superLeagueTransferScrollerController;

	//Entry load amount
	[HideInInspector]
	public int entriesToLoad = 20;

	//The offset for loading
	private int loadOffset = 0;

	protected override void OnShow()
	{
		LoadData();
	}

	private void LoadData()
	{
		//Show the loader
		ShowLoadingOverlay(true);

		//Create the values
		Dictionary<string, string> values = new Dictionary<string, string>();
		// The limit sent is one less than entriesToLoad, e.g. 19 for 20.
		values["limit"] = (entriesToLoad - 1) + string.Empty;
		values["offset"] = loadOffset + string.Empty;

		//Load League and Group
		PageOptions po = PageManager.Instance.GetPageOptions();
		if (po.Has("division_num"))
		{
			// The group is sent as the page option string, not parsed to an int.
			values["division"] = po.GetString("division_type") + po.GetInt("division_num");
			values["group"] = po.GetString("group");
		}

		//Call for the data
		APICallManager.Instance.Post(values, "tournament/get-league-transfers", OnDataSuccess);
	}

	void OnDataSuccess(Newtonsoft.Json.Linq.JObject data)
	{
		// The loader is hidden and the reply handed on without checking for an error.
		HideLoadingOverlay();

		//Fill in the data
		superLeagueTransferScrollerController.FillData(data);

	}

	/// <summary>
	/// Each call moves the offset by a whole entriesToLoad, e.g. 0, 20, 40.
	/// </summary>
	public void LoadNextEntries()
	{
		loadOffset += entriesToLoad;
		LoadData();
	}
}
