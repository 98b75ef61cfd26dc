/*
 * Turns a JSON list of fixtures into row data for an EnhancedScroller and serves that data as the
 * scroller's delegate. FillFixturesData rebuilds the whole list, keeping only fixtures whose
 * competition is switched on in the toggle array. While a live match is running, it also marks
 * playable matches that are not friendlies as blocked. It then registers itself with the scroller
 * and starts a coroutine that scrolls near the last shown result. The scroller calls
 * GetNumberOfCells, GetCellViewSize and GetCellView to lay out and bind rows from that list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using EnhancedUI.EnhancedScroller;
using Privelia;
using UnityEngine;
using UnityEngine.UI;

public class FixtureScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    public FixtureCellView fixtureCellView;

    public EnhancedScroller fixtureScroller;

    private List<FixtureCellData> listOfCellData = new List<FixtureCellData>();

    /// <summary>
    /// Reset to 0 on each fill, so with no shown results the scroll target is the first row.
    /// </summary>
    private int indexOfLastPlayedMatch;

    private bool isInFilter;

    private bool hasLiveMatch;

    /// <summary>
    /// toggleGroups is read at indexes 0 to 4: league, cup, the three Champions League codes, fan
    /// league and friendly. Fixtures with any other code are dropped.
    /// </summary>
    public void FillFixturesData(JToken data, bool[] toggleGroups, bool hasLiveMatchCurrently)
    {
        this.hasLiveMatch = hasLiveMatchCurrently;
        this.listOfCellData.Clear();
        List<JToken> tokens = data.ToObject<List<JToken>>();
        List<Fixture> list = Fixture.FixturesFromToken(tokens);
        this.indexOfLastPlayedMatch = 0;
        for (int i = 0; i < list.Count; i++)
        {
            // Reset for each fixture so one fixture's match does not carry into the next.
            this.isInFilter = false;
            FixtureCellData fixtureCellData = new FixtureCellData();
            Fixture fixture = list[i];
            if ((toggleGroups[0] && fixture.match_type_text.Equals("l")) || (toggleGroups[1] && fixture.match_type_text.Equals("c")) || (toggleGroups[2] && fixture.match_type_text.Equals("cl")) || (toggleGroups[2] && fixture.match_type_text.Equals("clknl")) || (toggleGroups[2] && fixture.match_type_text.Equals("clf")) || (toggleGroups[3] && fixture.match_type_text.Equals("fl")) || (toggleGroups[4] && fixture.match_type_text.Equals("f")))
            {
                this.isInFilter = true;
            }
            if (this.isInFilter)
            {
                fixtureCellData.clubKit1 = fixture.homeTeam_Info.clubkit;
                fixtureCellData.clubKit2 = fixture.awayTeam_Info.clubkit;
                fixtureCellData.club1ID = fixture.homeTeam_Info.id;
                fixtureCellData.club2ID = fixture.awayTeam_Info.id;
                // The inline flag for the club's country is appended after the medium name.
                fixtureCellData.team1Name = fixture.homeTeam_Info.name_medium + InlineFlags.getFlag(fixture.homeTeam_Info.country);
                fixtureCellData.team2Name = fixture.awayTeam_Info.name_medium + InlineFlags.getFlag(fixture.awayTeam_Info.country);
                fixtureCellData.team1ManagerName = fixture.homeTeam_Info.manager_name;
                fixtureCellData.team2ManagerName = fixture.awayTeam_Info.manager_name;
                if (fixture.show_score)
                {
                    // Keeps the index of the last fixture with a shown score. It is an index into
                    // the cell list, not into the unfiltered fixture list.
                    this.indexOfLastPlayedMatch = this.listOfCellData.Count;
                    fixtureCellData.team1Score = string.Concat(fixture.home_score);
                    fixtureCellData.team2Score = string.Concat(fixture.away_score);
                }
                else
                {
                    fixtureCellData.team1Score = "X";
                    fixtureCellData.team2Score = "X";
                }
                fixtureCellData.matchDate = Pro11Helper.TimeConverter(fixture.match_time, Pro11Helper.TimeConvertOptionsEnum.DayNumber, false);
                fixtureCellData.matchType = fixture.match_type_text;
                fixtureCellData.matchReadyToBePlayed = fixture.is_playable;
                fixtureCellData.matchIsLive = fixture.is_live;
                fixtureCellData.matchId = fixture.match_id;
                // With a live match running, a playable fixture that is not itself live is blocked
                // unless it is a friendly ("f") or fan league ("fl") match. A playable league
                // match is blocked, while a playable friendly is not.
                if (this.hasLiveMatch && fixtureCellData.matchReadyToBePlayed && !fixtureCellData.matchIsLive && !fixtureCellData.matchType.Equals("f") && !fixtureCellData.matchType.Equals("fl"))
                {
                    fixtureCellData.matchIsLiveBlocked = true;
                }
                this.listOfCellData.Add(fixtureCellData);
            }
        }
        // The delegate is set after the list is built, so the scroller's calls to this object see
        // the complete list.
        this.fixtureScroller.Delegate = this;
        IEnumerator routine = this.ScrollToPosition(this.indexOfLastPlayedMatch);
        base.StartCoroutine(routine);
    }

    private IEnumerator ScrollToPosition(int pos)
    {
        // Waits one frame before jumping, so the scroller has a frame to take up the new delegate.
        yield return null;
        // Only lists of more than four rows scroll, to four rows before the last shown result and
        // clamped at 0. An index of 10 jumps to row 6, and an index of 2 jumps to row 0.
        if (this.listOfCellData.Count > 4)
        {
            pos -= 4;
            if (pos < 0)
            {
                pos = 0;
            }
            this.fixtureScroller.JumpToDataIndex(pos, 0f, 0f, true, EnhancedScroller.TweenType.immediate, 0f, null);
        }
        yield break;
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return this.listOfCellData.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Every row is a fixed 80 units tall.
        return 80f;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // Takes a view of the prefab's type from the scroller's pool. It may have shown another
        // fixture, which is why SetData resets all its visuals.
        FixtureCellView fixtureCellView = scroller.GetCellView(this.fixtureCellView) as FixtureCellView;
        fixtureCellView.SetData(this.listOfCellData[dataIndex]);
        return fixtureCellView;
    }
}
