/*
 * Builds the league fixture list for an EnhancedScroller from a server response and scrolls to the
 * player's next match. FillData parses each fixture, inserts a matchday header before every block
 * of 14 fixtures, and copies team, score and playability data into a row. It also marks the header
 * of the first unplayed fixture involving the player's club as the scroll target. After setting
 * itself as the delegate, it starts a coroutine that jumps there one frame later, and the scroller
 * then reads rows through the delegate methods at a fixed height of 75.
 */
using System;
using System.Collections.Generic;
using Privelia;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using TMPro;
using Newtonsoft.Json.Linq;
using System.Collections;

/// <summary>
/// One list row: a matchday header when isHeader is set, where only matchDayIntNumber is used, and
/// otherwise a fixture.
/// </summary>
public class LeagueFixtureCellData
{
    public string clubName1;
    public string clubName2;
    public long clubId1;
    public long clubId2;  

    public ClubKit club1Kit;
    public ClubKit club2Kit;

    public string teamScore1;
    public string teamScore2;

    public string clubManagerName1;
    public string clubManagerName2;

    public string calenderDate;

    public bool showScore;
    public bool matchReadyToBePlayed;
    public bool liveMatchBlock;

    public long matchId;
    public bool matchIsLive = false;

    public bool isHeader = false; 

    public int matchDayIntNumber;
}

public class LeagueFixtureScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    public LeagueFixtureCellView leagueFixtureCellView;
    public EnhancedScroller enhancedScroller;

    private List<LeagueFixtureCellData> listOfCellData = new List<LeagueFixtureCellData>();
    /// <summary>
    /// Number of headers inserted so far; the next header goes before the fixture at index
    /// matchDayInt * 14.
    /// </summary>
    private int matchDayInt = 0;

    private DateTime date1;
    private DateTime date2;
    /// <summary>
    /// List index to scroll to; indexOfOldestDay holds the index of the latest header, and
    /// oldestMatchFound stops the search after the first hit.
    /// </summary>
    private int indexOfOldestUnplayedMatch = 0;
    private int indexOfOldestDay = 0;
    private bool oldestMatchFound = false;
    private bool hasLiveMatch = false;
    private long liveMatchId;

    public void FillData(JObject data)
    {
        JArray fixturesArray = data["data"]["fixtures"].ToObject<JArray>();
		// True when any match is live; this blocks the other playable matches further down.
		hasLiveMatch = data ["data"] ["has_live_match"].ToObject<bool> ();

        List<Fixture> fixtureList = new List<Fixture>();
        indexOfOldestUnplayedMatch = 0;
        indexOfOldestDay = 0;
        oldestMatchFound = false;

        for (int i = 0; i < fixturesArray.Count; i++)
        {
            Fixture fixture = Fixture.FixtureFromToken(fixturesArray[i]);
            fixtureList.Add(fixture);
        }

		//--NOTE:
		//--insert a matchDay between fixtures to act as a title header 
		//--uses a CellView.isHeader field to determine if a container needs to be hidden and displayed as a date header instead
        for (int i = 0; i < fixtureList.Count; i++)
        {
            LeagueFixtureCellData data_to_add = new LeagueFixtureCellData();

			// With 14 fixtures per matchday, headers go before fixtures 0, 14, 28 and so on;
			// starting from an empty list, 30 fixtures give headers at list indices 0, 15 and 30.
			if(i == matchDayInt * 14)
			{
				LeagueFixtureCellData headerData = new LeagueFixtureCellData();
		
				matchDayInt ++;
				headerData.isHeader = true;
                headerData.matchDayIntNumber = matchDayInt;
                listOfCellData.Add(headerData);
                // Records the list index of the header where the current matchday starts.
                indexOfOldestDay = listOfCellData.Count - 1;
            }

            data_to_add.showScore = fixtureList[i].show_score;
            data_to_add.clubName1 = fixtureList[i].homeTeam_Info.name_medium + InlineFlags.getFlag(fixtureList[i].homeTeam_Info.country);
            data_to_add.clubName2 = fixtureList[i].awayTeam_Info.name_medium + InlineFlags.getFlag(fixtureList[i].awayTeam_Info.country);
            data_to_add.club1Kit = fixtureList[i].homeTeam_Info.clubkit;
            data_to_add.club2Kit = fixtureList[i].awayTeam_Info.clubkit;
            data_to_add.clubManagerName1 = fixtureList[i].homeTeam_Info.manager_name;
            data_to_add.clubManagerName2 = fixtureList[i].awayTeam_Info.manager_name;
            data_to_add.clubId1 = fixtureList[i].homeTeam_Info.id;
            data_to_add.clubId2 = fixtureList[i].awayTeam_Info.id;

            if (fixtureList[i].show_score)
            {
                data_to_add.teamScore1 = fixtureList[i].home_score + "";
                data_to_add.teamScore2 = fixtureList[i].away_score + "";
            }
            else
            {
                // Only fixtures without a shown score count as unplayed; the first such fixture
                // involving the player's club sets the scroll target to its matchday header, so
                // fixture 20 in the example above targets index 15.
                if (!oldestMatchFound)
                {
                    if (fixtureList[i].home_team_id == DataManager.Instance.CLUBID
                     || fixtureList[i].away_team_id == DataManager.Instance.CLUBID)
                    {
                        indexOfOldestUnplayedMatch = indexOfOldestDay;
                        oldestMatchFound = true;
                    }
                }

                data_to_add.teamScore1 = "X";
                data_to_add.teamScore2 = "X";
            }

            // Two-digit day of the month taken from the match time.
            data_to_add.calenderDate = fixtureList[i].match_time_formatted.Date.ToString("dd");
            data_to_add.matchReadyToBePlayed = fixtureList[i].is_playable;
            data_to_add.matchIsLive = fixtureList[i].is_live;
            data_to_add.matchId = fixtureList[i].match_id;
            
            // While another match is live, playable matches that are not live are blocked, so
            // their cells hide the play button and ignore presses.
            if (hasLiveMatch && data_to_add.matchReadyToBePlayed && !data_to_add.matchIsLive)
            {
                data_to_add.liveMatchBlock = true;
            }

            listOfCellData.Add(data_to_add);
        }

        enhancedScroller.Delegate = this;
        StartCoroutine(ScrollToPosition(indexOfOldestUnplayedMatch));
    }

    /// <summary>
    /// Waits one frame, then jumps to the target row with both offsets 0; an empty list skips the
    /// jump.
    /// </summary>
    private IEnumerator ScrollToPosition (int pos)
    {
        yield return null;
        if (listOfCellData.Count > 0)
        {
        	enhancedScroller.JumpToDataIndex(pos, 0f, 0f, true);
        }
    }

    // Required Interface Support
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return listOfCellData.Count;
    }

    // Required Interface Support
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return 75;
    }
    
    // Required Interface Support
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // get a reference to a cell in the system
        LeagueFixtureCellView cellView = scroller.GetCellView(leagueFixtureCellView) as LeagueFixtureCellView;

        // set the data in the cell
        cellView.SetData(listOfCellData[dataIndex]);

        // return the cell
        return cellView;
    }
}
