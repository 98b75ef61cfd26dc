/*
 * Builds ranking rows from the clubs in the server JSON, sums each club's four strength values and
 * sorts the rows by that total in descending order. The scroller then shows them as 90-unit cells.
 * When no scroller is assigned, FillData does nothing and listOfCellData stays unset.
 */
using UnityEngine;
using System.Collections.Generic;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using Newtonsoft.Json.Linq;
using Privelia;

public class SuperLeagueRanksScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
	public SuperLeagueRanksCellView leagueRanksCellView;
	/// <summary>
	/// Stays null until FillData runs with a scroller assigned; GetNumberOfCells reads it directly.
	/// </summary>
	private List<SuperLeagueRanksScrollerData> listOfCellData;
	public EnhancedScroller leagueRanksScroller;
	
	public void FillData(JObject data)
	{
		if(leagueRanksScroller != null)
        {
			listOfCellData = new List<SuperLeagueRanksScrollerData>();
			foreach (JToken cell in data["data"]["clubs"].ToObject<JToken[]>())
			{
				Club team = Club.ClubFromToken(cell);

				//Skills
				int teamStrenghtGoalkeeping = team.strenght.goalkeeping;
				int teamStrenghtDefending = team.strenght.defending;
				int teamStrenghtMidfeilding = team.strenght.midfeilding;
				int teamStrenghtAttacking = team.strenght.attacking;

				//Managaer
				string managerName = team.managerName;
				string clubName = team.name;
				string leagueLevel = team.league_division + string.Empty;


				//Cell Data
				var item = new SuperLeagueRanksScrollerData();
				item.attackSkill = teamStrenghtAttacking + string.Empty;
				item.midSkill = teamStrenghtMidfeilding + string.Empty;
				item.defenseSkill = teamStrenghtDefending + string.Empty;
				item.keeperSkill = teamStrenghtGoalkeeping + string.Empty;

				// For example, strengths of 70, 65, 60 and 55 give a total of 250.
				item.totalTeamStrenght = (teamStrenghtAttacking + teamStrenghtMidfeilding + teamStrenghtDefending + teamStrenghtGoalkeeping);

				item.clubName = clubName + string.Empty;
				item.managerName = managerName + string.Empty;
				item.leagueLevel = leagueLevel;

				listOfCellData.Add(item);
			}

			// Sort By Team Strenght
			listOfCellData.Sort(delegate (SuperLeagueRanksScrollerData y, SuperLeagueRanksScrollerData x)
			{
				return x.totalTeamStrenght.CompareTo(y.totalTeamStrenght);
			});

			leagueRanksScroller.Delegate = this;
			// ReloadData makes the scroller query the delegate methods below for the new rows.
			leagueRanksScroller.ReloadData();
		}

	}


	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		return listOfCellData.Count;
	}

	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		// Every ranking row uses the same fixed 90-unit height.
		return 90f;
	}

	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		SuperLeagueRanksCellView cellView = scroller.GetCellView(this.leagueRanksCellView) as SuperLeagueRanksCellView;
		cellView.SetData(this.listOfCellData[dataIndex]);
		return cellView;
	}
}
