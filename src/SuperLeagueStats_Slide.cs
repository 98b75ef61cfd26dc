/*
 * Shows the top scorer, top assister and top rated player of a league, each with a 2D player card,
 * and opens a fuller top-players page from three buttons. Showing the slide raises the loading
 * overlay and posts a stats request, and the success callback either fills each category or
 * switches it to its empty label. The division type, number and group read during loading are kept
 * in fields so the buttons can later pass the same filter to the top-players page.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using I2.Loc;
using TMPro;
using Privelia;

public class SuperLeagueStats_Slide : Slide
{
    /// <summary>
    /// Page option key under which the chosen stat kind, "goals", "assists" or "rating", is passed
    /// to the top-players page.
    /// </summary>
    public const string OPTS_STAT_ID = "PageType";

    private string leagueType;
    private int divisionNum;
    private int groupNum;
    /// <summary>
    /// Scratch value reused by each category in turn; it only carries the number into the label
    /// text.
    /// </summary>
    private float topPlayerValueToShow;
    private string stringDataTypeToLoad;

    public TextMeshProUGUI goalsLabel;
    public TextMeshProUGUI assistsLabel;
    public TextMeshProUGUI ratingLabel;
    public TextMeshProUGUI noGoalsLabel;
    public TextMeshProUGUI noAssistsLabel;
    public TextMeshProUGUI noRatingLabel;
    public MainButton buttonShowMoreTopScorer;
    public MainButton buttonShowMoreTopAssister;
    public MainButton buttonShowMoreTopPerformer;

    JObject pageOptionsEntry = new JObject();

    [Header("League Stats: PlayerCards")]
    public Transform playerCardTopScorerSpawn;
    public Transform playerCardTopAssisterSpawn;
    public Transform playerCardTopPerformerSpawn;
    public float playerCardSpawnYOffset;
    public float playerCardScale;

    public override string GetSlideName()
    {
        return "- " + ScriptLocalization.Get("Clubs/Stats");
    }

    protected override void OnShow()
    {
        ShowLoadingOverlay(true);
        LoadData();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Subscribed on enable and removed in OnDisable, so enabling the slide again does not make
        // one click run a handler twice.
        buttonShowMoreTopScorer.ButtonClick += ShowMoreTopScorer;
        buttonShowMoreTopAssister.ButtonClick += ShowMoreTopAssister;
        buttonShowMoreTopPerformer.ButtonClick += ShowMoreTopPerformer;

        pageOptionsEntry[OPTS_STAT_ID] = string.Empty;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        buttonShowMoreTopScorer.ButtonClick -= ShowMoreTopScorer;
        buttonShowMoreTopAssister.ButtonClick -= ShowMoreTopAssister;
        buttonShowMoreTopPerformer.ButtonClick -= ShowMoreTopPerformer;
    }

    private void LoadData()
    {
        Dictionary<string, string> dataToPost = new Dictionary<string, string>();

        PageOptions opts = PageManager.Instance.GetPageOptions();
        // Without a division number the request carries no filter and leagueType keeps whatever it
        // held before, which decides whether LoadTopPlayersPage adds filter options.
        if (opts.Has("division_num"))
        {
            leagueType = opts.GetString("division_type", null);
            divisionNum = opts.GetInt("division_num", 0);
            groupNum = opts.GetInt("group", 0);

            dataToPost["division"] = leagueType + divisionNum;
            // The group is sent as text, so a missing group option is sent as "0".
            dataToPost["group"] = groupNum + "";
        }

        // Only the first entry of each stat list is read below, so one entry per category is
        // requested.
        dataToPost["limit"] = "1";
        APICallManager.Instance.Post(dataToPost, "tournament/get-league-stats", OnDataSuccess, null);
    }

    private void OnDataSuccess(JObject data)
    {
        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]))
            {
                // A response with no stats block hides every show-more button and shows every
                // empty label.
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
                    // A category counts as present only when its list exists and has entries; its
                    // first entry is taken as the leader.
                    if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["stats"]["goals"]) && data["data"]["stats"]["goals"].HasValues)
                    {
                        buttonShowMoreTopScorer.gameObject.SetActive(true);
                        Player player = Player.PlayerFromToken(data["data"]["stats"]["goals"][0]);
                        topPlayerValueToShow = player.stats.goals;

                        // F0 prints a whole number, so 12 goals show as "12".
                        goalsLabel.text = ScriptLocalization.Get("Players/Stats/Goals(scored by player)") + ": " + topPlayerValueToShow.ToString("F0");

                        PlayerCard.GeneratePlayerCard2D(new Vector2(0, playerCardSpawnYOffset), playerCardScale, playerCardTopScorerSpawn, player);
                    }
                    else
                    {
                        buttonShowMoreTopScorer.gameObject.SetActive(false);
                        noGoalsLabel.gameObject.SetActive(true);
                    }

                    if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["stats"]["assists"]) && data["data"]["stats"]["assists"].HasValues)
                    {
                        buttonShowMoreTopAssister.gameObject.SetActive(true);
                        Player player = Player.PlayerFromToken(data["data"]["stats"]["assists"][0]);
                        topPlayerValueToShow = player.stats.assists;

                        assistsLabel.text = ScriptLocalization.Get("Players/Stats/Assists") + ": " + topPlayerValueToShow.ToString("F0");

                        PlayerCard.GeneratePlayerCard2D(new Vector2(0, playerCardSpawnYOffset), playerCardScale, playerCardTopAssisterSpawn, player);
                    }
                    else
                    {
                        buttonShowMoreTopAssister.gameObject.SetActive(false);
                        noAssistsLabel.gameObject.SetActive(true);
                    }

                    if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["stats"]["rating"]) && data["data"]["stats"]["rating"].HasValues)
                    {
                        buttonShowMoreTopPerformer.gameObject.SetActive(true);
                        Player player = Player.PlayerFromToken(data["data"]["stats"]["rating"][0]);
                        topPlayerValueToShow = player.stats.avg_rating;

                        // The rating keeps one decimal, so an average of 7.46 shows as "7.5".
                        ratingLabel.text = ScriptLocalization.Get("Players/Stats/AvrRating") + ": " + topPlayerValueToShow.ToString("F1");

                        PlayerCard.GeneratePlayerCard2D(new Vector2(0, playerCardSpawnYOffset), playerCardScale, playerCardTopPerformerSpawn, player);
                    }
                    else
                    {
                        buttonShowMoreTopPerformer.gameObject.SetActive(false);
                        noRatingLabel.gameObject.SetActive(true);
                    }
                }
            }
        }
        // Reached for every success response, including ones carrying an error or empty data.
        HideLoadingOverlay();
    }

    private void ShowMoreTopScorer()
    {
        // Each show-more handler records its stat kind before the shared page-opening call reads
        // it.
        stringDataTypeToLoad = "goals";
        LoadTopPlayersPage();
    }

    private void ShowMoreTopAssister()
    {
        stringDataTypeToLoad = "assists";
        LoadTopPlayersPage();
    }

    private void ShowMoreTopPerformer()
    {
        stringDataTypeToLoad = "rating";
        LoadTopPlayersPage();
    }

    private void LoadTopPlayersPage()
    {
        PageOptions opts = new PageOptions();
        opts.Add(OPTS_STAT_ID, stringDataTypeToLoad);

        // Filter options are added only after a division-filtered load has set leagueType, so an
        // unfiltered load opens the page without them.
        if (string.IsNullOrEmpty(leagueType) == false)
        {
            opts.Add("stat_has_filter", true);
            opts.Add("stat_division_type", leagueType);
            opts.Add("stat_division_league", divisionNum);
            opts.Add("stat_group", groupNum);
        }

        PageManager.Instance.ShowPage(PageState.Page_Tournaments_Super_League_Top_Players, opts, true, 0);
    }
}
