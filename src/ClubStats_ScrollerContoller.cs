/*
 * Turns the club stats response into one row per season and shows the rows in an EnhancedScroller.
 * FillClubStats builds a new list of ClubStats_ScrollerData from the non-empty entries of
 * data.stats, numbers them from 1, gives each one the season of the array's first entry, and then
 * registers the controller as the scroller's delegate. The scroller asks the delegate for the row
 * count, the row height and each cell view. GetCellView gets a ClubStats_CellView from the
 * scroller and fills it through SetData. The delegate methods read _data, which only exists after
 * FillClubStats has run.
 */
using System.Collections.Generic;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using Newtonsoft.Json.Linq;

/// <summary>
/// One row of the season table. SetData rewrites every text and icon from a single
/// ClubStats_ScrollerData each time the scroller shows the row.
/// </summary>
public class ClubStats_CellView : EnhancedScrollerCellView {
    public UnityEngine.UI.Image background;

    public TMPro.TextMeshProUGUI seasonText;
    public TMPro.TextMeshProUGUI divisionText;
    public TMPro.TextMeshProUGUI matchesText;
    public TMPro.TextMeshProUGUI winText;
    public TMPro.TextMeshProUGUI drawText;
    public TMPro.TextMeshProUGUI lostText;
    public TMPro.TextMeshProUGUI goalsForAndAgainstText;
    public TMPro.TextMeshProUGUI goalsDifferenceText;
    public TMPro.TextMeshProUGUI pointsText;
    public TMPro.TextMeshProUGUI placementText;

    // cup stats
    public TMPro.TextMeshProUGUI cupText;
    public UnityEngine.UI.Image cupTrophyImage;
    public UnityEngine.UI.Image cupMedalImage;

    // league stats
    public UnityEngine.UI.Image leagueTrophyImage;
    public UnityEngine.UI.Image leagueMedalImage;
    public GameObject cupGlow;

    // cl stats
    public TMPro.TextMeshProUGUI clText;
    public UnityEngine.UI.Image clTrophyImage;
    public UnityEngine.UI.Image clMedalImage;
    public GameObject clGlow;

    public Sprite[] medals;   //[0] bronze, [1] silver, [2] gold
    public Sprite[] trophies; //[0] cup, [1] CL, [2] league

    public int NumberOfCell;
    /// <summary>
    /// Set again on every SetData call. True only when this row's season equals the season of the
    /// first entry in the response. It decides whether placement and cup/CL results appear as icons
    /// or as text.
    /// </summary>
    private bool isCurrentSeason;

    /// <summary>
    /// Works in three steps: it stripes the background by row number, clears all icons and texts,
    /// and then fills the texts and picks icons from placement, cupRound and clRound.
    /// </summary>
    public void SetData(ClubStats_ScrollerData data) {

        // cellNumber starts at 1, so the first row gets alpha 130 and the second row gets alpha
        // 30. The alternation continues from there, e.g. cellNumber 5 is dark and 6 is light.
        if (data.cellNumber % 2 == 0) {
            background.color = new Color32(0, 0, 0, 30);
        } else {
            background.color = new Color32(0, 0, 0, 130);
        }

        // Cells come from the scroller's pool, so every icon and text is reset here. Without the
        // reset, a trophy or value left from the row previously shown in this cell could remain
        // visible.
        isCurrentSeason = false;

        cupMedalImage.gameObject.SetActive(false);
        cupGlow.SetActive(false);
        cupTrophyImage.gameObject.SetActive(false);

        clMedalImage.gameObject.SetActive(false);
        clGlow.SetActive(false);
        clMedalImage.gameObject.SetActive(false);
        clTrophyImage.gameObject.SetActive(false);

        leagueTrophyImage.gameObject.SetActive(false);
        leagueMedalImage.gameObject.SetActive(false);


        clText.text = string.Empty;
        cupText.text = string.Empty;
        placementText.text = string.Empty;

        seasonText.text = string.Empty;
        divisionText.text = string.Empty;
        matchesText.text = string.Empty;
        winText.text = string.Empty;
        drawText.text = string.Empty;
        lostText.text = string.Empty;
        goalsForAndAgainstText.text = string.Empty;
        pointsText.text = string.Empty;
        goalsDifferenceText.text = string.Empty;

        seasonText.text = data.season + string.Empty;
        // The comparison ignores case. "sl" shows the localized abbreviation followed by the
        // division, e.g. abbreviation + "2". "pd" shows the abbreviation alone. A null, empty or
        // other type shows the division value as it is.
        if (!string.IsNullOrEmpty(data.division_type) && data.division_type.ToLower() == "sl") {
            divisionText.text = I2.Loc.ScriptLocalization.Get("Tournaments/TourneyNames/Super League.abbr") + data.division;
        } else if (!string.IsNullOrEmpty(data.division_type) && data.division_type.ToLower() == "pd") {
            divisionText.text = I2.Loc.ScriptLocalization.Get("Tournaments/TourneyNames/Premier Division.abbr");
        } else {
            divisionText.text = data.division + string.Empty;
        }
        matchesText.text = data.matches + string.Empty;
        winText.text = data.win + string.Empty;
        drawText.text = data.draw + string.Empty;
        lostText.text = data.lost + string.Empty;
        // Shown as for-against, e.g. 45 scored and 30 conceded reads "45-30".
        goalsForAndAgainstText.text = data.goalsFor + "-" + data.goalsAgainst;
        // Zero and positive values get an explicit plus, so 0 reads "+0" and 15 reads "+15". A
        // negative value already carries its minus sign, e.g. -5 reads "-5".
        if (data.goalDifference >= 0) {
            goalsDifferenceText.text = "+" + data.goalDifference + string.Empty;
        } else {
            goalsDifferenceText.text = data.goalDifference + string.Empty;
        }
        pointsText.text = data.points + string.Empty;
        placementText.text = data.placement + string.Empty;

        // latestSeason holds the first entry's season, so a row counts as current when its season
        // equals that of the first listed entry.
        if (data.season == data.latestSeason) {
            isCurrentSeason = true;
        } else {
            isCurrentSeason = false;
        }

        // Only rows for seasons other than the first listed one turn a top-three finish into an
        // icon. In the matching row, the numeric placement stays visible.
        if (!isCurrentSeason) {
            // league
            if (data.placement == 1) {
                leagueTrophyImage.gameObject.SetActive(true);
                placementText.text = string.Empty;
                leagueTrophyImage.sprite = trophies[2];
            } else if (data.placement == 2) {
                leagueMedalImage.gameObject.SetActive(true);
                placementText.text = string.Empty;
                leagueMedalImage.sprite = medals[1];
            } else if (data.placement == 3) {
                leagueMedalImage.gameObject.SetActive(true);
                placementText.text = string.Empty;
                leagueMedalImage.sprite = medals[0];

            }
        }

        // cup
        if (data.cupRound != null) {
            cupText.text = string.Empty;
            if (!isCurrentSeason) {
                // In past seasons, "won" shows the cup trophy, "runnerup" shows silver and "semi"
                // shows bronze. "", "not_qualified" and "not_drawn" show "-". Any other round
                // string appears as received.
                switch (data.cupRound + string.Empty) {
                    case "won":
                        cupTrophyImage.gameObject.SetActive(true);
                        cupTrophyImage.sprite = trophies[0];
                        break;
                    case "runnerup":
                        cupMedalImage.gameObject.SetActive(true);
                        cupMedalImage.sprite = medals[1];
                        break;
                    case "semi":
                        cupMedalImage.gameObject.SetActive(true);
                        cupMedalImage.sprite = medals[0];
                        break;
                    case "":
                        cupText.text = "-";
                        break;
                    case "not_qualified":
                        cupText.text = "-";
                        break;
                    case "not_drawn":
                        cupText.text = "-";
                        break;

                    default:
                        cupText.text = data.cupRound;
                        break;
                }
            } else {
                // current season
                switch (data.cupRound + string.Empty) {
                    // In the row for the first listed season, results are text rather than icons.
                    // A final appearance, won or lost, reads "1/1", and a semifinal reads "1/2".
                    case "won":
                        cupText.text = "1/1";
                        break;
                    case "runnerup":
                        cupText.text = "1/1";
                        break;
                    case "semi":
                        cupText.text = "1/2";
                        break;
                    case "":
                        cupText.text = "-";
                        break;
                    case "not_qualified":
                        cupText.text = "-";
                        break;
                    case "not_drawn":
                        cupText.text = "-";
                        break;
                    default:
                        cupText.text = data.cupRound;
                        break;
                }

            }
        } else {
            // cupRound is null here. It is only assigned in FillClubStats when cup_round passes
            // JsonUtilityFunctions.CheckIfJTokenExists.
            cupText.text = data.cupRound;
        }

        // Follows the same mapping as the cup, using trophies[1] for a win. It adds "GS", which
        // becomes the localized group stage abbreviation in both branches.
        if (data.clRound != null) {
            clText.text = string.Empty;
            if (!isCurrentSeason) {
                switch (data.clRound + string.Empty) {
                    case "won":
                        clTrophyImage.gameObject.SetActive(true);
                        clTrophyImage.sprite = trophies[1];
                        break;
                    case "runnerup":
                        clMedalImage.gameObject.SetActive(true);
                        clMedalImage.sprite = medals[1];
                        break;
                    case "semi":
                        clMedalImage.gameObject.SetActive(true);
                        clMedalImage.sprite = medals[0];
                        break;
                    case "not_qualified":
                        clText.text = "-";
                        break;
                    case "":
                        clText.text = "-";
                        break;
                    case "not_drawn":
                        clText.text = "-";
                        break;
                    case "GS":
                        // group stage abbreviation
                        clText.text = I2.Loc.ScriptLocalization.Get("Tournaments/RoundNames/Group Stage.abbr");
                        break;
                    default:
                        clText.text = data.clRound;
                        break;
                }
            } else {
                // current season
                switch (data.clRound + string.Empty) {
                    case "won":
                        clText.text = "1/1";
                        break;
                    case "runnerup":
                        clText.text = "1/1";
                        break;
                    case "semi":
                        clText.text = "1/2";
                        break;
                    case "":
                        clText.text = "-";
                        break;
                    case "not_qualified":
                        clText.text = "-";
                        break;
                    case "not_drawn":
                        clText.text = "-";
                        break;
                    case "GS":
                        // group stage abbreviation
                        clText.text = I2.Loc.ScriptLocalization.Get("Tournaments/RoundNames/Group Stage.abbr");
                        break;
                    default:
                        clText.text = data.clRound;
                        break;
                }

            }
        } else {
            // If no CL round was parsed, the column shows "-".
            clText.text = "-";
        }
    }
}



//separating the view of the scroll cells from the implementation of the scroll
//ie. the controller fills the data that the cells show
public class ClubStats_ScrollerContoller : MonoBehaviour, IEnhancedScrollerDelegate {
    //references a prefab
    public ClubStats_CellView clubCellView;

    // data and adding of the cells + collections
    private List<ClubStats_ScrollerData> _data; //parsed collection to _data
    /// <summary>
    /// FillClubStats does nothing while this reference is unassigned, so no rows are built.
    /// </summary>
    public EnhancedScroller myReportScroller;
  

    /// <summary>
    /// Expects the full response with the season rows in data.stats. It rebuilds _data from
    /// scratch, so each call replaces the rows from any earlier call.
    /// </summary>
    public void FillClubStats(JObject data) {
        if (myReportScroller != null) {
            // Counts only the entries that are kept. For example, entries [row, {}, row] produce
            // cellNumbers 1 and 2, so the striping stays even.
            int cellCounter = 0;//counts the filled cells
            //to get the stats from the response
            JArray all_stats = data["data"]["stats"].ToObject<JArray>();   
            _data = new List<ClubStats_ScrollerData>();
            foreach (JToken stats in all_stats) {
                // Entries with no properties are skipped and produce no row.
                if (stats.HasValues) {
                    cellCounter += 1;
                    ClubStats_ScrollerData data_cell = new ClubStats_ScrollerData();
                    // season, division, matches, won, drawn, lost, goals, goals_against, points,
                    // rank, cup and cl are read without an existence check. Only league_type,
                    // cup_round and cl_round are treated as optional.
                    data_cell.season = stats["season"].ToObject<int>();
                    // Appending string.Empty turns a null division into "".
                    data_cell.division = stats["division"].ToObject<string>() + string.Empty;
                    if (JsonUtilityFunctions.CheckIfJTokenExists(stats["league_type"])) {
                        data_cell.division_type = stats["league_type"].ToObject<string>() + string.Empty;
                    }

                    //parsing df data from JSON to Unity
                    data_cell.matches = stats["matches"].ToObject<int>();
                    data_cell.win = stats["won"].ToObject<int>();
                    data_cell.draw = stats["drawn"].ToObject<int>();
                    data_cell.lost = stats["lost"].ToObject<int>();
                    data_cell.goalsAgainst = stats["goals_against"].ToObject<int>();
                    data_cell.goalsFor = stats["goals"].ToObject<int>();
                    // Derived here rather than read from the response, e.g. 45 goals and 30
                    // against give 15.
                    data_cell.goalDifference = data_cell.goalsFor - data_cell.goalsAgainst;
                    data_cell.points = stats["points"].ToObject<int>();
                    data_cell.placement = stats["rank"].ToObject<int>();
                    data_cell.cupRank = stats["cup"].ToObject<int>();
                    data_cell.clRank = stats["cl"].ToObject<int>();
                    // Every row receives the season of the array's first entry, whatever order the
                    // seasons arrive in. With seasons [12, 11, 10], all rows hold 12, and SetData
                    // treats only the season 12 row as current.
                    data_cell.latestSeason = all_stats[0]["season"].ToObject<int>();
                    if (JsonUtilityFunctions.CheckIfJTokenExists(stats["cup_round"])) {
                        data_cell.cupRound = stats["cup_round"].ToObject<string>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(stats["cl_round"])) {
                        data_cell.clRound = stats["cl_round"].ToObject<string>();
                    }
                    data_cell.cellNumber = cellCounter;                                                 //Cell counter to keep track of cell number;

                    _data.Add(data_cell);
                }
            }
            // Registered only after _data is complete, because the scroller's calls to the
            // delegate methods read this list.
            myReportScroller.Delegate = this;
        }
    }


    //reports the number of cells to expect, required by the scroller
    public int GetNumberOfCells(EnhancedScroller scroller) {
        // Counts only the non-empty entries kept by FillClubStats.
        return _data.Count;
    }

    //Reports the cell size expect by the scroller
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex) {
        // Every row has the same height, whatever its dataIndex.
        return 65f;//init height of each row (prefab)
    }


    //Gets the cell to be displayed
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) {
        // Asks the scroller for an instance based on the clubCellView prefab. The as-cast yields
        // null if that instance is not a ClubStats_CellView.
        ClubStats_CellView cellView = scroller.GetCellView(clubCellView) as ClubStats_CellView;
        // dataIndex follows the order of the stats array, with empty entries already removed.
        cellView.SetData(_data[dataIndex]);
        return cellView;
    }
   
}
