/*
 * Builds standings rows from the clubs in a league response and serves them to a scroller as its
 * delegate. Clubs keep the server's order, and each club's position is its index plus one. Each
 * row copies the club's identity, league record, kit and last five results. FillData only assigns
 * the delegate and does not reload the scroller itself.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using System;
using Privelia;
using EnhancedUI.EnhancedScroller;

/// <summary>
/// Per-row values ready for display; the goals pair and the goal difference are already formatted
/// as strings.
/// </summary>
public class LeagueTableCellData
{
	public int position;
	public string clubName;
	public string clubOwner;
	public int gamesPlayed;
	public int wins;
	public int draws;
	public int losses;
	public string goalsForAgainst;
	public string goalDifference;
	public int points;
	public Club.outcome rec1;
	public Club.outcome rec2;
	public Club.outcome rec3;
	public Club.outcome rec4;
	public Club.outcome rec5;
	public long userId;
	public long clubId;
	public ClubKit clubkit;
}

public class LeagueTableScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
	public LeagueTableCellView leagueTableCellView;

	public EnhancedScroller myReportScroller;

	List<LeagueTableCellData> listData = new List<LeagueTableCellData>();

	int goalDifference;
	int standingPos;

	public void FillData(JObject data)
	{
		// The list is cleared before the scroller check, so with no scroller it stays empty.
		listData = new List<LeagueTableCellData>();
		if (myReportScroller != null)
		{
			JToken tournamentData = data["data"]["clubs"];
			// The position counter restarts on each fill, so the third club gets position 3.
			standingPos = 1;

			JToken[] tournamentTokens = tournamentData.ToObject<JToken[]>();
			foreach (var clubToken in tournamentTokens)
			{
				LeagueTableCellData cell = new LeagueTableCellData();
				Club clubData = Club.ClubFromToken(clubToken);
				cell.position = standingPos;
				standingPos++;
				cell.clubName = clubData.name + InlineFlags.getFlag(clubData.country);
				cell.clubOwner = clubData.managerName;
				cell.userId = clubData.userId;
				cell.clubId = clubData.id;
				cell.gamesPlayed = clubData.league_info.games_played;
				cell.wins = clubData.league_info.won;
				cell.draws = clubData.league_info.drawn;
				cell.losses = clubData.league_info.lost;
				cell.clubkit = clubData.kit;
				// Shown as scored-conceded, so 14 scored and 9 conceded gives "14-9".
				cell.goalsForAgainst = clubData.league_info.goals + "-" + clubData.league_info.goals_against;

				goalDifference = clubData.league_info.goals - clubData.league_info.goals_against;
				// Only positive differences get a sign: 5 becomes "+5", 0 stays "0", and -3
				// already reads "-3".
				if (goalDifference > 0)
				{
					cell.goalDifference = "+" + goalDifference;
				}
				else
				{
					cell.goalDifference = goalDifference + "";
				}
				cell.points = clubData.league_info.points;
				cell.rec1 = clubData.club_form.Match1;
				cell.rec2 = clubData.club_form.Match2;
				cell.rec3 = clubData.club_form.Match3;
				cell.rec4 = clubData.club_form.Match4;
				cell.rec5 = clubData.club_form.Match5;

				listData.Add(cell);
			}
			myReportScroller.Delegate = this;
		}
	}

	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		return listData.Count;
	}

	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		return 75f;
	}

	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		LeagueTableCellView cellView = scroller.GetCellView(leagueTableCellView) as LeagueTableCellView;

		cellView.SetData(listData[dataIndex]);

		return cellView;
	}
}
