/*
 * Turns a server response into list rows and supplies them to an EnhancedScroller. FillData parses
 * each entry of data.matches into a Fixture, copies the fields a cell needs into a
 * ManagerHubCellData and adds one show-more row after the last fixture. It then becomes the
 * scroller's delegate and resizes it, so the scroller reads the row count and cells through the
 * delegate methods. Every row is 75 units tall.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Privelia;
using EnhancedUI.EnhancedScroller;
using System;

public class ManagerHubFixtureScrollerController : MonoBehaviour, IEnhancedScrollerDelegate {
    public ManagerHubFixtureCell managerHubFixtureCellView;
    public EnhancedUI.EnhancedScroller.EnhancedScroller enhancedScroller;
    int matchDayInt;
    List<ManagerHubCellData> listOfCellData = new List<ManagerHubCellData>();

    DateTime date1;
    DateTime date2;

    int indexOfOldestUnplayedMatch = 0;
    int indexOfOldestDay = 0;
    bool oldestMatchFound = false;

    long liveMatchId;

    /// <summary>
    /// Expects a JSON object holding a data.matches array; an empty array still yields the single
    /// show-more row.
    /// </summary>
    public void FillData(JObject data) {

        // Turns on clipping so cells scrolled outside this object are masked.
        gameObject.GetComponent<RectMask2D>().enabled = true;

        JArray matchData = data["data"]["matches"].ToObject<JArray>();
        List<Fixture> fixtures = new List<Fixture>();

        for (int i = 0; i < matchData.Count; i++) {
            fixtures.Add(Fixture.FixtureFromToken(matchData[i]));
        }

        int max = fixtures.Count;

        // Runs one step past the last fixture, and i == max produces the show-more row. Example: 3
        // fixtures give rows 0 to 2 for matches and row 3 for show-more.
        for (int i = 0; i <= max; i++) {

            ManagerHubCellData managerHubCellData = new ManagerHubCellData();

            if (i != max) {
                managerHubCellData.matchType = MatchTypeString(fixtures[i].match_type_text);

                managerHubCellData.showScore = fixtures[i].show_score;

                // Each display name is the medium club name followed by the inline flag for its
                // country.
                managerHubCellData.clubName1 = fixtures[i].homeTeam_Info.name_medium + InlineFlags.getFlag(fixtures[i].homeTeam_Info.country);
                managerHubCellData.clubName2 = fixtures[i].awayTeam_Info.name_medium + InlineFlags.getFlag(fixtures[i].awayTeam_Info.country);

                managerHubCellData.club1Kit = fixtures[i].homeTeam_Info.clubkit;
                managerHubCellData.club2Kit = fixtures[i].awayTeam_Info.clubkit;
                managerHubCellData.clubManagerName1 = fixtures[i].homeTeam_Info.manager_name;
                managerHubCellData.clubManagerName2 = fixtures[i].awayTeam_Info.manager_name;
                managerHubCellData.clubId1 = fixtures[i].homeTeam_Info.id;
                managerHubCellData.clubId2 = fixtures[i].awayTeam_Info.id;

                // Hidden scores are stored as "X", and the cell also checks showScore before it
                // shows them.
                if (fixtures[i].show_score) {
                    managerHubCellData.teamScore1 = fixtures[i].home_score + string.Empty;
                    managerHubCellData.teamScore2 = fixtures[i].away_score + string.Empty;
                } else {
                    managerHubCellData.teamScore1 = "X";
                    managerHubCellData.teamScore2 = "X";
                }

                // Only the two-digit day of the month of the match time is kept.
                managerHubCellData.calenderDate = fixtures[i].match_time_formatted.Date.ToString("dd");

                managerHubCellData.matchReadyToBePlayed = fixtures[i].is_playable;
                managerHubCellData.matchIsLive = fixtures[i].is_live;
                managerHubCellData.matchId = fixtures[i].match_id;

                // A playable match that is not live gets liveMatchBlock, so the cell hides its
                // button and ignores taps, while live matches stay tappable.
                if(managerHubCellData.matchReadyToBePlayed && !managerHubCellData.matchIsLive) {
                    managerHubCellData.liveMatchBlock = true;
                }
                
            } else {
                managerHubCellData.isShowMore = true;
            }

            listOfCellData.Add(managerHubCellData);
        }

        // The delegate is assigned before the resize so the scroller reads the newly built rows
        // through this class.
        enhancedScroller.Delegate = this;
        enhancedScroller._Resize();
    }

    public int GetNumberOfCells(EnhancedScroller scroller) {
        return listOfCellData.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex) {
        return 75;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) {

        // Gets a cell built from the prefab, which may be a reused one, and binds this row's data
        // to it.
        ManagerHubFixtureCell cellView = scroller.GetCellView(managerHubFixtureCellView) as ManagerHubFixtureCell;
        cellView.SetData(listOfCellData[dataIndex]);
        return cellView;
    }

    /// <summary>
    /// Maps a match type code to a localized tournament name; "cl" and "clknl" share one name, and
    /// any other code, null included, gives "-".
    /// </summary>
    public string MatchTypeString(string str) {
        switch (str) {
            case "l":
                str = I2.Loc.ScriptLocalization.Get("Tournaments/TourneyNames/League");
                break;
            case "c":
                str = I2.Loc.ScriptLocalization.Get("Tournaments/TourneyNames/Cup");
                break;
            case "cl":
                str = I2.Loc.ScriptLocalization.Get("Tournaments/TourneyNames/Champions League");
                break;
            case "clknl":
                str = I2.Loc.ScriptLocalization.Get("Tournaments/TourneyNames/Champions League");
                break;
            case "fl":
                str = I2.Loc.ScriptLocalization.Get("Tournaments/TourneyNames/Fan League");
                break;
            case "f":
                str = I2.Loc.ScriptLocalization.Get("Tournaments/TourneyNames/Friendly");
                break;
            default:
                str = "-";
                break;
        }

        return str;
    }
}
