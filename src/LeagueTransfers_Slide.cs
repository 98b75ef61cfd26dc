/*
 * Loads league transfers in pages from tournament/get-league-transfers, filtered by division and
 * group when page options carry division_num. Each response goes to the transfer scroller
 * controller, and LoadNextEntries advances the offset.
 */
using UnityEngine;
using TMPro;

using System.Collections.Generic;

using Newtonsoft.Json.Linq;

using I2.Loc;

public class LeagueTransfers_Slide : Slide {


	public LeagueTransferScrollerController leagueTransferScrollerController;

	[HideInInspector]
	public int entriesToLoad = 20;
	private int loadOffset = 0;

	public override string GetSlideName() {
		return "- " + ScriptLocalization.Get("Clubs/Transfers");
	}
    
    protected override void OnShow() {
		LoadData ();
	}

	private void LoadData() {

		ShowLoadingOverlay (true);

		Dictionary<string, string> data = new Dictionary<string, string> ();

		PageOptions pageOptions = PageManager.Instance.GetPageOptions ();

		if (pageOptions.Has("division_num")) {
			data ["division"] = pageOptions.GetString("division_type") + pageOptions.GetInt ("division_num");
			data ["group"] = pageOptions.GetInt ("group") + "";
		}

		// With the default of 20, the request asks for a limit of 19.
		data ["limit"] = (entriesToLoad-1) + "";
		data ["offset"] = loadOffset + "";

		APICallManager.Instance.Post(data, "tournament/get-league-transfers", OnDataSuccess);
	}

	private void OnDataSuccess(JObject data) {

		// The overlay is hidden before filling, whatever the response contains.
		HideLoadingOverlay ();

		leagueTransferScrollerController.FillData (data);
	}

	public void LoadNextEntries() {
		// Each call moves the offset forward by entriesToLoad, e.g. from 0 to 20.
		loadOffset += entriesToLoad;
		this.LoadData ();
	}
}
