using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Privelia;

/// <summary>
/// Shows a club's all-time and single-season records; the row arrays are filled by fixed index, so
/// their order in the inspector must match the order used in OnDataSuccess.
/// </summary>
public class ClubRecords_Slide : Slide {

    public ClubRecord[] overallRecords; //array of ClubRecord object for overall records
    public ClubRecord[] seasonRecords;//array of ClubRecord object for season records

    public CanvasGroup canvasClub; //Canvas group components for the overall record gameobject
    public CanvasGroup canvasSeason; //Canvas group components for the season record object
    public GameObject seasonRecordsObj; //Gameobject for season record
    public GameObject overallRecordObj; //Gameobject for overall record
    public RectTransform scrollContentRect; //Scrollrect transform components for overall and season records
    
    public override string GetSlideName() {
        return string.Empty;
    }

    /// <summary>
    /// Only the WSM build recolours the row shades; rows without a shade image are skipped so
    /// partially built rows do not throw.
    /// </summary>
    protected override void OnEnable() {
        base.OnEnable();
       
        //use ConfigManager to change back ground shade for WSM
        if (Config.GAME == Config.GAMES.WSM) {
            for (int i = 0; i < overallRecords.Length; i++) {
                if (overallRecords[i].backGroundShade != null) {
                    overallRecords[i].backGroundShade.color = ConfigManager.Instance.colorConfig.rowShadeUsed;
                }
            }
            for (int i = 0; i < seasonRecords.Length; i++) {
                if (seasonRecords[i].backGroundShade != null) {
                    seasonRecords[i].backGroundShade.color = ConfigManager.Instance.colorConfig.rowShadeUsed;
                }
            }
      
        }
    }
    
    /// <summary>
    /// Both panels start fully transparent and are faded in only once the server data has been
    /// written, so stale or empty text is never shown.
    /// </summary>
    protected override void OnShow() {
        canvasClub.alpha = 0;//sets the alpha of clubCanvas to 0/set to transparent
        canvasSeason.alpha = 0;//sets the alpha of seasoncanavs to 0 / set to transparent
        LoadData();
    }
    //Load Data for the club from the API
    private void LoadData() {
        // The overlay stays up until OnDataSuccess hides it; if the request never succeeds it is
        // not hidden here.
        ShowLoadingOverlay(true);// Loading overlay to load until overall and season records are filled

        Dictionary<string, string> data = new Dictionary<string, string>();
        
        // A missing club_id option falls back to 0 and is still sent to the server.
        data["club_id"] = PageManager.Instance.GetPageOptions().GetLong("club_id", 0).ToString();
        APICallManager.Instance.Post(data, "club/get-records", OnDataSuccess);
    }
    //Function that gets the data from the API and parses them to the text objects in the overall and season records gameobject
    //Occurs onsucess
    private void OnDataSuccess(JObject data) {
        //gets record token from JSON and store it in data variable 
        Record records = Record.RecordFromToken(data["data"]["records"]); 
        
        //Sets Text component 1 for header of records
        overallRecords[0].header.text = I2.Loc.ScriptLocalization.Get("Clubs/Records/MostMatchesPlayed");//settting most match playred record header text
        // Needs at least 12 overall rows and 9 season rows, otherwise the fixed indexes below go
        // out of range.
        overallRecords[0].stat1.text = records.mostMatches.player_name; //stat 1 to store the player name
        overallRecords[0].stat2.text = records.mostMatches.amount + string.Empty;//stat 2 to store the amount of matches
        
        overallRecords[1].header.text = I2.Loc.ScriptLocalization.Get("Clubs/Records/MostGoals");//settting most goals played by a player for a club record header text
        overallRecords[1].stat1.text = records.mostGoals.player_name;//stat 1 to store the player name
        overallRecords[1].stat2.text = records.mostGoals.amount + string.Empty;//stat 2 to store the amount of mostgoals(int)

        overallRecords[2].header.text = I2.Loc.ScriptLocalization.Get("Clubs/Records/MostAssists");//setting most assists record headder text
        overallRecords[2].stat1.text = records.mostAssists.player_name;//stat 1 to store the player name to display on the records
        overallRecords[2].stat2.text = records.mostAssists.amount + string.Empty;//stat 2 to store the amount of assists int

        overallRecords[3].header.text = I2.Loc.ScriptLocalization.Get("Clubs/Records/MostExpensivePurchase"); //settign the purchase header record text
        overallRecords[3].stat1.text = records.mostExpensivePurchase.player_name;//to store the player name for that record
        // The sprite tag is TextMesh Pro rich text placing a currency icon before the formatted
        // cash amount.
        overallRecords[3].stat2.text = "<sprite=3>" + UtilityFunctions.CashToString(records.mostExpensivePurchase.amount); //the stat2 text is the currency sprite <sprite=3> followed by the formatted amount

        overallRecords[4].header.text = I2.Loc.ScriptLocalization.Get("Clubs/Records/MostExpensiveSale");// setting the sales header record for text
        overallRecords[4].stat1.text = records.mostExpensiveSale.player_name; // to store name of the player
        overallRecords[4].stat2.text = "<sprite=3>" + UtilityFunctions.CashToString(records.mostExpensiveSale.amount); //the stat2 text is the currency sprite <sprite=3> followed by the formatted amount

        overallRecords[5].header.text = I2.Loc.ScriptLocalization.Get("Clubs/Records/BiggestWin");//setting the biggest win record header text record
        overallRecords[5].stat1.text = records.biggestVictory.result + " v " + records.biggestVictory.opponent;//setting the result and the opponent of the biggest win
        //if there is no BiggestWin stat a "-" is returned instead of null
        if (records.biggestVictory.time != 0) {
            overallRecords[5].stat2.text = Pro11Helper.TimeConverter(records.biggestVictory.time, Pro11Helper.TimeConvertOptionsEnum.DateMonthAbbrYearAbbar);
        }
        else {
            overallRecords[5].stat2.text = "-";
        }

        overallRecords[6].header.text = I2.Loc.ScriptLocalization.Get("Clubs/Records/GreatestLoss");;// setting the biggest loss record header text
        overallRecords[6].stat1.text = records.biggestDefeat.result + " v " + records.biggestDefeat.opponent; //setting the result and the opponent of the biggest loss
        //if there is no greatest loss stat a "-" is returned instead of null
        if (records.biggestDefeat.time != 0) {
            overallRecords[6].stat2.text = Pro11Helper.TimeConverter(records.biggestDefeat.time, Pro11Helper.TimeConvertOptionsEnum.DateMonthAbbrYearAbbar);
        }
        else {
            overallRecords[6].stat2.text = "-";
        }

        overallRecords[7].header.text = I2.Loc.ScriptLocalization.Get("Clubs/Records/MostGoalsInAMatch");// setting the most goals scored header record header in a match
        overallRecords[7].stat1.text = records.mostGoalsInMatch.result + " v " + records.mostGoalsInMatch.opponent;;//setting the result and the opponent of the match with the most goals
        //if there is no most goals in a match stat a "-" is returned instead of null
        if (records.mostGoalsInMatch.time != 0) {
            overallRecords[7].stat2.text = Pro11Helper.TimeConverter(records.mostGoalsInMatch.time, Pro11Helper.TimeConvertOptionsEnum.DateMonthAbbrYearAbbar);
        }
        else {
            overallRecords[7].stat2.text = "-";
        }
        //setting most number of matches in a row that the club has won on the records
        overallRecords[8].header.text = I2.Loc.ScriptLocalization.Get("Clubs/Records/MostMatchesWonInARow"); //setting the most imatces won in a row 
        overallRecords[8].stat1.text = records.matchesWonInARow.amount + string.Empty; 
        //get the dates for when they won in a row

        if (records.matchesWonInARow.time != 0) {
            // Streak rows show a start-to-end range built from time and time_to; only time is
            // checked, so time_to is assumed set whenever time is.
            overallRecords[8].stat2.text = Pro11Helper.TimeConverter(records.matchesWonInARow.time, Pro11Helper.TimeConvertOptionsEnum.DateMonthAbbrYearAbbar) + " - " +
                Pro11Helper.TimeConverter(records.matchesWonInARow.time_to, Pro11Helper.TimeConvertOptionsEnum.DateMonthAbbrYearAbbar);
        }
        else {
            overallRecords[8].stat2.text = "-";
        }
        //Matches lost in a row record
        overallRecords[9].header.text = I2.Loc.ScriptLocalization.Get("Clubs/Records/MostMatchesLostInARow");//Setting the most matches lost in a row 
        overallRecords[9].stat1.text = records.matchesLostInARow.amount + string.Empty;
        //Getting and storing the dates in which they lost in row inside the stat2 component
        if (records.matchesLostInARow.time != 0) {
            overallRecords[9].stat2.text = Pro11Helper.TimeConverter(records.matchesLostInARow.time, Pro11Helper.TimeConvertOptionsEnum.DateMonthAbbrYearAbbar) + " - " +
                Pro11Helper.TimeConverter(records.matchesLostInARow.time_to, Pro11Helper.TimeConvertOptionsEnum.DateMonthAbbrYearAbbar);
        }
        else {
            overallRecords[9].stat2.text = "-";
        }
        //Longest streak without conceding record
        overallRecords[10].header.text = I2.Loc.ScriptLocalization.Get("Clubs/Records/LongestStreakWithoutConceeding");//setting the longest streak without conceding 
        overallRecords[10].stat1.text = records.matchesWithoutConceding.amount + string.Empty;
        //Getting the dates in which they have gone the longest without conceding storing it in stat2
        if (records.matchesWithoutConceding.time != 0) {
            overallRecords[10].stat2.text = Pro11Helper.TimeConverter(records.matchesWithoutConceding.time, Pro11Helper.TimeConvertOptionsEnum.DateMonthAbbrYearAbbar) + " - " +
                Pro11Helper.TimeConverter(records.matchesWithoutConceding.time_to, Pro11Helper.TimeConvertOptionsEnum.DateMonthAbbrYearAbbar);
        }
        else {
            overallRecords[10].stat2.text = "-";
        }
        //Longest streak without scoring

        overallRecords[11].header.text = I2.Loc.ScriptLocalization.Get("Clubs/Records/LongestStreakWithoutScoring");//setting the longest streak without scoring 
        overallRecords[11].stat1.text = records.matchesWithoutScoring.amount + string.Empty;
        //Getting the dates in which they ahve gone the longest streak without scoring a goal
        if (records.matchesWithoutScoring.time != 0) {
            overallRecords[11].stat2.text = Pro11Helper.TimeConverter(records.matchesWithoutScoring.time, Pro11Helper.TimeConvertOptionsEnum.DateMonthAbbrYearAbbar) + " - " +
                Pro11Helper.TimeConverter(records.matchesWithoutScoring.time_to, Pro11Helper.TimeConvertOptionsEnum.DateMonthAbbrYearAbbar);
        }
        else {
            overallRecords[11].stat2.text = "-";
        }

        //setting the recordsfor season records
        seasonRecords[0].header.text = I2.Loc.ScriptLocalization.Get("Clubs/Records/MostGoalsScored"); //setting the header text component for most goals scored record in a seassion
        // Player season records are shown as amount first, then the player name, e.g. 31 - Name.
        seasonRecords[0].stat1.text = records.seasonGoals.amount + " - " + records.seasonGoals.player_name;//using the amouunt of goals scored and player name popuolateing it in stat1
        seasonRecords[0].stat2.text = records.seasonGoals.season + string.Empty; //setting the season to it using stat2

        seasonRecords[1].header.text = I2.Loc.ScriptLocalization.Get("Clubs/Records/MostAssists");//setting the header 
        seasonRecords[1].stat1.text = records.seasonAssists.amount + " - " + records.seasonAssists.player_name; //setting player name and amount of assists they made in a season
        seasonRecords[1].stat2.text = records.seasonAssists.season + string.Empty;//storing the season in stat2

        seasonRecords[2].header.text = I2.Loc.ScriptLocalization.Get("Clubs/Records/BestAverageRating");;//setting text for the best average rating
        seasonRecords[2].stat1.text = records.seasonRating.amount + " - " + records.seasonRating.player_name; // storing the average and player name in stat1
        seasonRecords[2].stat2.text = records.seasonRating.season + string.Empty; //stores the season in stat2

        seasonRecords[3].header.text = I2.Loc.ScriptLocalization.Get("Clubs/Records/MostPoints"); //most points setting header text
        seasonRecords[3].stat1.text = records.mostPointsSeason.amount + string.Empty;//stat 1 to store the amount of points scored
        seasonRecords[3].stat2.text = records.mostPointsSeason.season + string.Empty;// stat 2 stores the season of most points

        // Reuses the same header key as row 0; this row holds the club's season goal total rather
        // than a player's.
        seasonRecords[4].header.text = I2.Loc.ScriptLocalization.Get("Clubs/Records/MostGoalsScored"); //Most goals scored header text season record
        seasonRecords[4].stat1.text = records.mostGoalsSeason.amount + string.Empty;// stat 1 stores the most goals scored in that season
        seasonRecords[4].stat2.text = records.mostGoalsSeason.season + string.Empty;// stat 2 stores the season of that most goals 

        seasonRecords[5].header.text = I2.Loc.ScriptLocalization.Get("Clubs/Records/MostGoalsAgainst");//Most goals scored against a club in a season header text
        seasonRecords[5].stat1.text = records.mostGoalsAgainstSeason.amount + string.Empty;//stat 1 to store the amount goals vconceeded in season
        seasonRecords[5].stat2.text = records.mostGoalsAgainstSeason.season + string.Empty; //stat 2 to store the season in which the most goals against occurred

        seasonRecords[6].header.text = I2.Loc.ScriptLocalization.Get("Clubs/Records/FewestGoalsAgainst");//fewest goals vs in season header record text
        seasonRecords[6].stat1.text = records.fewestGoalsAgainstSeason.amount + string.Empty; //stat 1 to store the amount of goals vs in the season
        seasonRecords[6].stat2.text = records.fewestGoalsAgainstSeason.season + string.Empty;//stat 2 to store the season in which the fewest goals against occurred

        seasonRecords[7].header.text = I2.Loc.ScriptLocalization.Get("Clubs/Records/FewestGoalsScored");//fewest goals scored in a season (record)
        seasonRecords[7].stat1.text = records.fewestGoalsSeason.amount + string.Empty;//stat 1 of the amount of goals scored to store with the amount as an int
        seasonRecords[7].stat2.text = records.fewestGoalsSeason.season + string.Empty;// Stat 2 to store the season in which the fewest goals scored occurred

        seasonRecords[8].header.text = I2.Loc.ScriptLocalization.Get("Clubs/Records/FewestPoints"); //fewest points in season header record text
        seasonRecords[8].stat1.text = records.fewestPointsSeason.amount + string.Empty;//stat 1 to store the fewst amount of points scored
        seasonRecords[8].stat2.text = records.fewestPointsSeason.season + string.Empty;// stat 2 to store the season





        // The 0.2 second fade drives both canvases together from one tween value.
        LeanTween.value(gameObject, 0, 1, 0.2f).setOnUpdate(
            (float value) => { canvasClub.alpha = value; canvasSeason.alpha = value; }
        );//Use a leantween to get a smooth transition when laoding scrollrect

        //if it is the club's first season the overall records gameobject will fill the whole screen
        //else it will be spaced as permitted
        if (records.first_season) {
            // In a club's first season there are no season records, so that panel is hidden and
            // the overall panel is moved up and the scroll content resized to fit it alone.
            seasonRecordsObj.SetActive(false);

            overallRecordObj.GetComponent<RectTransform>().anchoredPosition = new Vector3(0,152, 0);
            scrollContentRect.sizeDelta = new Vector2(1280, 1009);

        }
        else {
        }

        // Hidden only after every row is written, so the overlay covers the whole fill.
        HideLoadingOverlay();
    }
}
