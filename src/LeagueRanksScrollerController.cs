/*
 * Turns the clubs in a league response into rows for a ranking scroller, ordered by total team
 * strength. FillData builds one row per club from its four strength values, its manager, its name
 * with a country flag and its division. It sorts the rows strongest first, registers itself as the
 * scroller's delegate and reloads the scroller. The scroller then calls the three delegate methods
 * to size and fill each recycled cell from that list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Privelia;
using EnhancedUI.EnhancedScroller;

/// <summary>
/// Display values for one ranks row. The skills are stored as text, while the total stays an int so
/// that rows can be sorted.
/// </summary>
public class LeagueRanksScrollerData
{
	public bool isAKeeper;
	public string managerName;
	public string skills;
	public string leagueLevel;
	public string clubName;
	public string attackSkill;
	public string midSkill;
	public string defenseSkill;
	public string keeperSkill;
	public int totalTeamStrenght;
	public long playerID;
}

public class LeagueRanksScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
	public LeagueRanksCellView leagueRanksCellView;

	List<LeagueRanksScrollerData> listOfCellData;

	public EnhancedScroller leagueRanksScroller;

	public void FillData(JObject data)
	{
		// With no scroller assigned, nothing is rebuilt and the previous list stays.
		if (leagueRanksScroller != null)
		{
			listOfCellData = new List<LeagueRanksScrollerData>();
			JToken dataToken = data["data"]["clubs"];
			JToken[] clubTokens = dataToken.ToObject<JToken[]>();

			foreach (JToken clubToken in clubTokens)
			{
				Club clubData = Club.ClubFromToken(clubToken);
				LeagueRanksScrollerData singleClubData = new LeagueRanksScrollerData();

				int clubGKAverage = clubData.strenght.goalkeeping;
				int clubDefAverage = clubData.strenght.defending;
				int clubMidAverage = clubData.strenght.midfeilding;
				int clubAttAverage = clubData.strenght.attacking;
				string managerName = clubData.managerName;

				string clubName = clubData.name + InlineFlags.getFlag(clubData.country);
				string leagueLevel = clubData.league_division + "";

				singleClubData.attackSkill = clubAttAverage + "";
				singleClubData.midSkill = clubMidAverage + "";
				singleClubData.defenseSkill = clubDefAverage + "";
				singleClubData.keeperSkill = clubGKAverage + "";
				// The total is the plain sum of the four values, so 60, 55, 50 and 40 give 205.
				singleClubData.totalTeamStrenght = clubAttAverage + clubMidAverage + clubDefAverage + clubGKAverage;
				singleClubData.clubName = clubName;
				singleClubData.managerName = managerName + "";
				singleClubData.leagueLevel = leagueLevel;

				listOfCellData.Add(singleClubData);
			}

			// The parameters are named in reverse, so comparing x to y sorts in descending order,
			// and a row totalling 205 comes before one totalling 190.
			listOfCellData.Sort(delegate (LeagueRanksScrollerData y, LeagueRanksScrollerData x)
			{
				return x.totalTeamStrenght.CompareTo(y.totalTeamStrenght);
			});
			leagueRanksScroller.Delegate = this;
			leagueRanksScroller.ReloadData();
		}
	}

	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		return listOfCellData.Count;
	}

	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		return 90f;
	}

	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		LeagueRanksCellView cellView = scroller.GetCellView(leagueRanksCellView) as LeagueRanksCellView;

		cellView.SetData(listOfCellData[dataIndex]);

		return cellView;
	}


}
