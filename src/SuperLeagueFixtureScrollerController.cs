/*
 * Turns the server's fixture JSON into a flat list of rows for an EnhancedScroller, inserting a
 * matchday header before every block of 14 fixtures, and serves the rows as 75-unit cells.
 * FillData also records the header of the first matchday holding an unplayed fixture of the
 * player's club, then jumps there one frame later.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using Newtonsoft.Json.Linq;
using Privelia;

public class SuperLeagueFixtureScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
	public SuperLeagueFixtureCellView superLeagueFixtureCellView;
	private List<SuperLeagueFixtureCellData> _data = new List<SuperLeagueFixtureCellData>();
	public EnhancedScroller enhancedScroller;
	/// <summary>
	/// Counts headers inserted so far; the next header is due when the fixture index equals
	/// matchDayInt times 14.
	/// </summary>
	private int matchDayInt = 0;
	DateTime date1;
	DateTime date2;
	/// <summary>
	/// Row index in _data of the matchday header that the list scrolls to after filling.
	/// </summary>
	private int indexOfOldestUnplayedMatch = 0;
	private int indexOfOldestDay = 0;
	private bool oldestMatchFound = false;
	private bool hasLiveMatch = false;
	private long liveMatchId = 0;

	public void FillData(JObject data)
	{
		JArray cells = data["data"]["fixtures"].ToObject<JArray>();
		this.hasLiveMatch = data["data"]["has_live_match"].ToObject<bool>();

		List<Fixture> teamGameList = new List<Fixture>();
		this.indexOfOldestUnplayedMatch = 0;
		this.indexOfOldestDay = 0;
		this.oldestMatchFound = false;
		
		for (int i = 0; i < cells.Count; i++)
		{
			teamGameList.Add(Fixture.FixtureFromToken(cells[i]));
		}

		for(int j = 0; j < teamGameList.Count; j++)
        {
			SuperLeagueFixtureCellData item = new SuperLeagueFixtureCellData();


			// For example, fixture 0 adds header 1, fixture 14 adds header 2 and fixture 28 adds
			// header 3, each placed just before its block.
			if (j == matchDayInt * 14)
            {
				SuperLeagueFixtureCellData headerItem = new SuperLeagueFixtureCellData();
				matchDayInt ++;
				headerItem.isHeader = true;
				headerItem.matchDayIntNumber = matchDayInt;
				// Stores the position in the cell list of the header where the current matchday
				// starts.
				indexOfOldestDay = this._data.Count;
				this._data.Add(headerItem);
			}
			
			//KIT IS HERE
			item.showScore = teamGameList[j].show_score;
			item.clubName1 = teamGameList[j].homeTeam_Info.name_medium + InlineFlags.getFlag(teamGameList[j].homeTeam_Info.country);
			item.clubName2 = teamGameList[j].awayTeam_Info.name_medium + InlineFlags.getFlag(teamGameList[j].awayTeam_Info.country);
			item.club1Kit = teamGameList[j].homeTeam_Info.clubkit;
			item.club2Kit = teamGameList[j].awayTeam_Info.clubkit;


			item.clubManagerName1 = teamGameList[j].homeTeam_Info.manager_name;
			item.clubManagerName2 = teamGameList[j].awayTeam_Info.manager_name;

			item.clubId1 = teamGameList[j].homeTeam_Info.id;
			item.clubId2 = teamGameList[j].awayTeam_Info.id;
			//KIT DONE AS ABOVE
			
			if (teamGameList[j].show_score)
			{
				item.teamScore1 = teamGameList[j].home_score + string.Empty;
				item.teamScore2 = teamGameList[j].away_score + string.Empty;
			}
			else
			{
				// The first unscored fixture involving the player's club fixes the scroll target
				// to its matchday header rather than to the fixture row itself.
				if(!oldestMatchFound)
                {
					if(teamGameList[j].home_team_id == DataManager.Instance.CLUBID
						|| teamGameList[j].away_team_id == DataManager.Instance.CLUBID)
                    {
						indexOfOldestUnplayedMatch = indexOfOldestDay;
						oldestMatchFound = true;
                    }
                }

				item.teamScore1 = "X";
				item.teamScore2 = "X";
			}
			item.calenderDate = teamGameList[j].match_time_formatted.Date.ToString("dd");

			item.matchReadyToBePlayed = teamGameList[j].is_playable;
			item.matchIsLive = teamGameList[j].is_live;
			item.matchId = teamGameList[j].match_id;
			
			// While any match is live, every other playable match is marked as blocked.
			if(hasLiveMatch)
            {
				if(item.matchReadyToBePlayed && !item.matchIsLive)
                {
					item.liveMatchBlock = true;
				}
            }

			this._data.Add(item);
        }

        // The scroller delegate is assigned only after every row has been built.
        this.enhancedScroller.Delegate = this;

        // Auto scroll to the oldest unplayed match
        StartCoroutine(ScrollToPosition(indexOfOldestUnplayedMatch));
    }


    // When filling the match list, scroll to the earliest unplayed match.
    private IEnumerator ScrollToPosition(int pos)
    {
		// Waits one frame before jumping, and skips the jump when there are no rows.
		yield return null;
		if(this._data.Count > 0)
        {
            this.enhancedScroller.JumpToDataIndex(pos, 0, 0, true,
                                                  EnhancedUI.EnhancedScroller.EnhancedScroller.TweenType.immediate, 0f);
        }
    }

	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		return this._data.Count;
	}

	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		// Header rows and match rows share the same fixed height.
		return 75f;
	}

	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		// The cell may be recycled, so SetData overwrites everything the previous row set.
		SuperLeagueFixtureCellView cellView = scroller.GetCellView(this.superLeagueFixtureCellView) as SuperLeagueFixtureCellView;
		cellView.SetData(this._data[dataIndex]);
		return cellView;
	}
}
