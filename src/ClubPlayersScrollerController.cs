/*
 * Turns a club's squad JSON into sorted rows for an enhanced scroller and answers the scroller's
 * delegate calls from that list. FillData parses the players and gives each one a single position
 * from its largest skill sum. It also hands the strongest player found per position to the parent
 * slide. It then registers itself as the delegate so GetNumberOfCells and GetCellView read the
 * finished list.
 */
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using EnhancedUiScroller;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using I2.Loc;

public class ClubPlayersScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
	public ClubPlayers_Slide slideParent;
	public ClubPlayersCellView clubPlayersCellView;
	public  EnhancedScroller enchancedScroller;
	private List<ClubPlayersScrollerData> listOfCellData = new List<ClubPlayersScrollerData>();

	/// <summary>
	/// Best skill per position seen so far. A player only replaces the slide's card when strictly
	/// higher, so on a tie the earlier player keeps it.
	/// </summary>
	private int bestGoalKeeperStat;
	private int bestDefenderStat;
	private int bestMidfielderStat;
	private int bestAttackerStat;

	public RectTransform mask;

	public void FillData(JObject data)
	{
		if (enchancedScroller != null)
		{
			listOfCellData = new List<ClubPlayersScrollerData>();
			// Expects the player array under data.players.
			List<Privelia.Player> fullSquad = Privelia.Player.PlayersFromToken(data["data"]["players"]);
			
			for (int i = 0; i < fullSquad.Count; i++)
			{
				ClubPlayersScrollerData playerCellData = new ClubPlayersScrollerData();
				if (fullSquad [i].isGoalkeeper)
				{
					playerCellData.isAKeeper = true;
					playerCellData.keeperSkill = fullSquad [i].skillSum.goalkeeper;
				}
				else
				{
					playerCellData.attackSkill = fullSquad [i].skillSum.attack;
					playerCellData.midSkill = fullSquad [i].skillSum.midfield;
					playerCellData.defenceSkill = fullSquad [i].skillSum.defense;
				}
				playerCellData.isRetiring = fullSquad[i].is_retired;
				playerCellData.countryID = fullSquad [i].country;
				playerCellData.potentialValue = fullSquad [i].rarity;
				playerCellData.playerData = fullSquad [i];
				playerCellData.gamesPlayed = fullSquad [i].matches;

				// Keepers are classified by flag alone. Outfield players go to the first branch
				// whose skill is at least both others, so ties favour attack, then midfield. For
				// example, attack 50, mid 50 and defence 40 gives Attacker.
				if (playerCellData.isAKeeper)
				{
					playerCellData.playerPosition = (int)Privelia.PlayerPosition.Goalkeeper;
					playerCellData.highestQuality = fullSquad [i].skillSum.goalkeeper;
					if (playerCellData.highestQuality > bestGoalKeeperStat)
					{
						bestGoalKeeperStat = playerCellData.highestQuality;
						slideParent.cardGoalKeeper = playerCellData.playerData;
					}
				}
				else if (playerCellData.attackSkill >= playerCellData.midSkill && playerCellData.attackSkill >= playerCellData.defenceSkill)
				{
					playerCellData.playerPosition = (int)Privelia.PlayerPosition.Attacker;
					playerCellData.highestQuality = fullSquad [i].skillSum.attack;
					if (playerCellData.highestQuality > bestAttackerStat)
					{
						bestAttackerStat = playerCellData.highestQuality;
						slideParent.cardAttacker = playerCellData.playerData;
					}
				}		

				else if (playerCellData.midSkill >= playerCellData.defenceSkill && playerCellData.midSkill >= playerCellData.attackSkill)
				{
					playerCellData.playerPosition = (int)Privelia.PlayerPosition.Midfielder;
					playerCellData.highestQuality = fullSquad [i].skillSum.midfield;
					if (playerCellData.highestQuality > bestMidfielderStat)
					{
						bestMidfielderStat = playerCellData.highestQuality;
						slideParent.cardMidfield = playerCellData.playerData;
					}
				}

				else if (playerCellData.defenceSkill >= playerCellData.midSkill && playerCellData.defenceSkill >= playerCellData.attackSkill)
				{
					playerCellData.playerPosition = (int)Privelia.PlayerPosition.Defender;
					playerCellData.highestQuality = fullSquad [i].skillSum.defense;
					if (playerCellData.highestQuality > bestDefenderStat)
					{
						bestDefenderStat = playerCellData.highestQuality;
						slideParent.cardDefence = playerCellData.playerData;
					}
				}
				listOfCellData.Add(playerCellData);
			}

			// Ordering comes from ClubPlayersScrollerData's own comparison.
			listOfCellData.Sort();
			// Assigned only after the list is complete, so the scroller never reads a half-built
			// list.
			enchancedScroller.Delegate = this;
		}
		// Runs even when no scroller is set.
		MoveContainer();
	}

	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		return listOfCellData.Count;
	}

	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		// Every row has the same fixed height.
		return 75f;
	}
	void MoveContainer()
	{		
		// Throws if there is no direct child named Container, because Find returns null.
		transform.Find("Container").SetParent(mask);
	}

	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		// Reuses a recycled cell of the given prefab type before filling it with this row's data.
		ClubPlayersCellView cellView = scroller.GetCellView(clubPlayersCellView) as ClubPlayersCellView;

		cellView.SetData(listOfCellData[dataIndex]);
		return cellView;
	}
}
