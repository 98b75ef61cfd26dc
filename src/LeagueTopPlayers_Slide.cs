/*
 * Shows a paged list of the league's top players for one stat. OnShow reads the stat key from
 * OPTS_STAT_ID to set the headers and dataTypeToLoad, then posts to tournament/get-league-stats
 * with the current offset, a limit of ENTRIES_TO_LOAD and, if stat_has_filter is present, the
 * division and group. Successful responses go to the scroller controller, which adds the rows and
 * a show-more entry whose click calls LoadNextPage. Each LoadNextPage moves the offset forward by
 * one page, and an error response moves it back.
 */
using UnityEngine;
using TMPro;

using System.Collections.Generic;

using Newtonsoft.Json.Linq;

using I2.Loc;

public class LeagueTopPlayers_Slide : Slide {

	public LeagueTopPlayersScrollerController leagueTopPlayersScrollerController;

	public TextMeshProUGUI pageHeaderLabel;
	public TextMeshProUGUI pageAmountLabel;

    public MagicScroll magicScroller;

    private string dataTypeToLoad;

    /// <summary>
    /// Page size; the scroller controller adds a show-more entry only when a response returns
    /// exactly this many players.
    /// </summary>
    private const int ENTRIES_TO_LOAD = 10;

    public int EntriesToLoad
    {
        get
        {
            return ENTRIES_TO_LOAD;
        }
    }
    /// <summary>
    /// Offset of the next request; it grows by ENTRIES_TO_LOAD per page.
    /// </summary>
    private int loadOffset = 0;
    
    public override string GetSlideName() {
		return string.Empty;
	}

	protected override void OnEnable() {
		base.OnEnable();

	}

	protected override void OnShow() {
		// Any value other than goals, assists or rating keeps the previous dataTypeToLoad and
		// headers.
		if (PageManager.Instance.GetPageOptions ().GetString (LeagueStats_Slide.OPTS_STAT_ID).Equals ("goals")) {
			pageHeaderLabel.text = ScriptLocalization.Get ("Players/Stats/Top Goalscorer");
			pageAmountLabel.text = ScriptLocalization.Get ("Players/Stats/Goals(scored by player)");
			dataTypeToLoad = "goals";
		}
		else if(PageManager.Instance.GetPageOptions().GetString(LeagueStats_Slide.OPTS_STAT_ID).Equals("assists")) {
			pageHeaderLabel.text = ScriptLocalization.Get ("Players/Stats/Top Assistmaker");
			pageAmountLabel.text = ScriptLocalization.Get ("Players/Stats/Assists");
            dataTypeToLoad = "assists";
		}
		else if (PageManager.Instance.GetPageOptions().GetString(LeagueStats_Slide.OPTS_STAT_ID).Equals("rating")) {
			pageHeaderLabel.text = ScriptLocalization.Get ("Players/Stats/Top Performer");
			pageAmountLabel.text = ScriptLocalization.Get ("Players/Stats/AvrRating");
            dataTypeToLoad = "rating";
		}

		ShowLoadingOverlay (true);

		LoadData ();
	}

	private void LoadData() {
		Dictionary<string, string> data = new Dictionary<string, string> ();

		PageOptions pageOptions = PageManager.Instance.GetPageOptions ();

		if (pageOptions.Has("stat_has_filter")) {
			// The filter values come from the stat_ keys that LeagueStats_Slide writes when it
			// opens this page.
			data ["division"] = pageOptions.GetString("stat_division_type") + pageOptions.GetString ("stat_division_league");
			data ["group"] = pageOptions.GetInt ("stat_group") + "";
		}

		data ["stats_type"] = dataTypeToLoad;
		data ["offset"] = loadOffset + "";
		data ["limit"] = ENTRIES_TO_LOAD + "";

		APICallManager.Instance.Post(data, "tournament/get-league-stats", OnDataSuccess);
	}

	private void OnDataSuccess(JObject data) {
		if (!JsonUtilityFunctions.CheckIfJTokenExists(data ["error"])) {
			if (JsonUtilityFunctions.CheckIfJTokenExists (data ["data"])) {
				// The controller appends these players to any already listed, then
				// magicScroller.Set runs.
				leagueTopPlayersScrollerController.FillData (data, dataTypeToLoad);
				this.magicScroller.Set ();
			}
		} else if (this.loadOffset >= ENTRIES_TO_LOAD) {
			this.loadOffset -= ENTRIES_TO_LOAD;
		}

		HideLoadingOverlay ();
	}

	public void LoadNextPage() {
		// Advances one page, e.g. from 0 to 10, before requesting it.
		this.loadOffset += ENTRIES_TO_LOAD;
		LoadData ();
		ShowLoadingOverlay (true);
	}
}
