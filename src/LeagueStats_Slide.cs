/*
 * Shows the single best player in a league for goals, assists and average rating. On show it posts
 * to tournament/get-league-stats with a limit of 1, filtered by division and group when the page
 * options carry division_num. The response fills a label and spawns a 2D player card per category,
 * or shows the matching "no" label when a category is missing or empty. Each show-more button
 * records its stat key and opens the top players page, passing the key under OPTS_STAT_ID and
 * copying the division filter under stat_-prefixed keys. Button handlers are attached in OnEnable
 * and detached in OnDisable, so clicks reach the slide only while it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using System.Collections.Generic;

using Newtonsoft.Json.Linq;

using Privelia;

using I2.Loc;

public class LeagueStats_Slide : Slide {

	public MainButton buttonShowMoreTopScorer;
	public MainButton buttonShowMoreTopAssister;
	public MainButton buttonShowMoreTopPerformer;

	// Page Options
	public const string OPTS_STAT_ID = "PageType";

	// PLAYER CARD VARIABLES
	[Header("League Stats: PlayerCards")]
	public Transform playerCardTopScorerSpawn;
    /// <summary>
    /// Parents under which the 2D player card for each category is spawned.
    /// </summary>
    public Transform playerCardTopAssisterSpawn;
    public Transform playerCardTopPerformerSpawn;

	/// <summary>
	/// Vertical offset of the spawned card inside its spawn transform, shared by all three cards.
	/// </summary>
	public float playerCardSpawnYOffset;
	public float playerCardScale = 0f;

	/// <summary>
	/// Scratch value shared by all three categories, overwritten before each label is built, so
	/// after a response it holds the last category shown.
	/// </summary>
	private float topPlayerValueToShow = 0;

	public TextMeshProUGUI goalsLabel;
	public TextMeshProUGUI assistsLabel;
	public TextMeshProUGUI ratingLabel;

	public TextMeshProUGUI noGoalsLabel;
	public TextMeshProUGUI noAssistsLabel;
	public TextMeshProUGUI noRatingLabel;

	/// <summary>
	/// Set by a show-more handler just before LoadTopPlayersPage reads it.
	/// </summary>
	private string stringDataTypeToLoad;
	JObject pageOptionsEntry = new JObject();

	public override string GetSlideName() {
		return "- " + ScriptLocalization.Get("Clubs/Stats");
	}

	protected override void OnShow() {
		ShowLoadingOverlay(true);

		LoadData();
	}

	protected override void OnEnable() {
		base.OnEnable();

		// Handlers are added here and removed in OnDisable; each enable then gives exactly one
		// subscription per button.
		buttonShowMoreTopScorer.ButtonClick += this.ShowMoreTopScorer;
		buttonShowMoreTopAssister.ButtonClick += this.ShowMoreTopAssister;
		buttonShowMoreTopPerformer.ButtonClick += this.ShowMoreTopPerformer;

		pageOptionsEntry[OPTS_STAT_ID] = string.Empty;
	}

	protected override void OnDisable() {
		base.OnDisable();

		buttonShowMoreTopScorer.ButtonClick -= this.ShowMoreTopScorer;
		buttonShowMoreTopAssister.ButtonClick -= this.ShowMoreTopAssister;
		buttonShowMoreTopPerformer.ButtonClick -= this.ShowMoreTopPerformer;
	}

	private void LoadData() {
		Dictionary<string, string> data = new Dictionary<string, string> ();

		PageOptions pageOptions = PageManager.Instance.GetPageOptions ();

		if (pageOptions.Has("division_num")) {
			// The division key joins type and number as text, e.g. type "x" with number 2 gives
			// "x2"; the group is sent as a string.
			data ["division"] = pageOptions.GetString("division_type") + pageOptions.GetInt ("division_num");
			data ["group"] = pageOptions.GetInt ("group") + "";
		}

		// Only the top entry of each stat list is needed, because each category displays one
		// player.
		data ["limit"] = "1";
		APICallManager.Instance.Post(data, "tournament/get-league-stats", OnDataSuccess);
	}

    private void OnDataSuccess(JObject data)
    {
        // A response carrying an error, or one lacking data, falls through to hiding the overlay
        // without touching any labels or buttons.
        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]))
        {
            // With no stats object at all, every show-more button is hidden and all three
            // empty-state labels are shown.
            if (!JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["stats"]))
            {
                buttonShowMoreTopScorer.gameObject.SetActive(false);
                noGoalsLabel.gameObject.SetActive(true);
                buttonShowMoreTopAssister.gameObject.SetActive(false);
                noAssistsLabel.gameObject.SetActive(true);
                buttonShowMoreTopPerformer.gameObject.SetActive(false);
                noRatingLabel.gameObject.SetActive(true);
            }
            else
            {
                // HasValues makes sure element [0] exists before it is read; an empty array takes
                // the empty-state branch.
                if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["stats"]["goals"]) && data["data"]["stats"]["goals"].HasValues)
                {
                    buttonShowMoreTopScorer.gameObject.SetActive(true);
                    Player plInfo = Player.PlayerFromToken(data["data"]["stats"]["goals"][0]);
                    topPlayerValueToShow = plInfo.stats.goals;
                    // Goals are printed with no decimals, e.g. 12 becomes "12".
                    goalsLabel.text = ScriptLocalization.Get("Players/Stats/Goals(scored by player)") + ": " + topPlayerValueToShow.ToString("F0");    
                    PlayerCard.GeneratePlayerCard2D(new Vector2(0, playerCardSpawnYOffset), playerCardScale,playerCardTopScorerSpawn, plInfo);
                }
                else
                {
                    buttonShowMoreTopScorer.gameObject.SetActive(false);
                    noGoalsLabel.gameObject.SetActive(true);
                }

                if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["stats"]["assists"]) && data["data"]["stats"]["assists"].HasValues)
                {
                    buttonShowMoreTopAssister.gameObject.SetActive(true);
                    Player plInfo = Player.PlayerFromToken(data["data"]["stats"]["assists"][0]);
                    topPlayerValueToShow = plInfo.stats.assists;
                    assistsLabel.text = ScriptLocalization.Get("Players/Stats/Assists") + ": " + topPlayerValueToShow.ToString("F0");
                    PlayerCard.GeneratePlayerCard2D(new Vector2(0, playerCardSpawnYOffset), playerCardScale, playerCardTopAssisterSpawn, plInfo);
                }
                else
                {
                    buttonShowMoreTopAssister.gameObject.SetActive(false);
                    noAssistsLabel.gameObject.SetActive(true);
                }

                if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["stats"]["rating"]) && data["data"]["stats"]["rating"].HasValues)
                {
                    buttonShowMoreTopPerformer.gameObject.SetActive(true);
                    Player plInfo = Player.PlayerFromToken(data["data"]["stats"]["rating"][0]);
                    topPlayerValueToShow = plInfo.stats.avg_rating;
                    // Rating uses one decimal place, e.g. 6.84 is printed as "6.8", while goals
                    // and assists use none.
                    ratingLabel.text = ScriptLocalization.Get("Players/Stats/AvrRating") + ": " + topPlayerValueToShow.ToString("F1");
               
                    PlayerCard.GeneratePlayerCard2D(new Vector2(0, playerCardSpawnYOffset),playerCardScale, playerCardTopPerformerSpawn, plInfo);
                }
                else
                {
                    buttonShowMoreTopPerformer.gameObject.SetActive(false);
                    noRatingLabel.gameObject.SetActive(true);
                }
            }
        }

        // Reached on every path, including error responses, so the overlay shown in OnShow is
        // always cleared.
        HideLoadingOverlay();
    }

	/// <summary>
	/// Each show-more handler sets the stat key that the top players page matches against "goals",
	/// "assists" or "rating".
	/// </summary>
	private void ShowMoreTopScorer() {
		stringDataTypeToLoad = "goals";

		LoadTopPlayersPage();
	}

	private void ShowMoreTopAssister() {
		stringDataTypeToLoad = "assists";

		LoadTopPlayersPage();
	}

	private void ShowMoreTopPerformer() {
		stringDataTypeToLoad = "rating";

		LoadTopPlayersPage();
	}

	/// <summary>
	/// Opens the top players page, renaming the division filter keys with a stat_ prefix and adding
	/// stat_has_filter, which that page checks before it filters.
	/// </summary>
	private void LoadTopPlayersPage() {
		PageOptions pageOptions = new PageOptions();
		pageOptions.Add(OPTS_STAT_ID, stringDataTypeToLoad);

		PageOptions pageOptionsLoad = PageManager.Instance.GetPageOptions();
		if (pageOptionsLoad.Has("division_num")) {
			pageOptions.Add("stat_has_filter", true);

			pageOptions.Add("stat_division_type", pageOptionsLoad.GetString("division_type"));
			pageOptions.Add("stat_division_league", pageOptionsLoad.GetInt("division_num"));
			pageOptions.Add("stat_group", pageOptionsLoad.GetInt("group"));
		}

		PageManager.Instance.ShowPage (PageState.Page_Tournaments_League_Top_Players, pageOptions, true, 0);
	}
}
