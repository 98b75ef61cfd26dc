/*
 * Builds the simple squad list from a JSON response and feeds it to an EnhancedScroller.
 * FillSquadSimpleData parses the players under data.players, copies names, age, match stats and
 * skill sums into SimpleScrollerData rows, and sorts them by games played. SimpleCellView.SetData
 * then writes one row into a pooled view and sets up the skill circles.
 */
using System;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using Privelia;

using Newtonsoft.Json.Linq;

public class SimpleCellView : EnhancedScrollerCellView
{
	public MainButton buttonSpawnPlayerCard;
	public TMPro.TextMeshProUGUI playerNameText;
	public TMPro.TextMeshProUGUI playerAgeText;
	public CircleSkill defenseCircle;
	public CircleSkill midCircle;
	public CircleSkill attackCircle;
	public CircleSkill keeperCircle;

	public TMPro.TextMeshProUGUI gamesPlayedText;
	public TMPro.TextMeshProUGUI goalText;
	public TMPro.TextMeshProUGUI assistText;
	public TMPro.TextMeshProUGUI manOfMatchText;
	public TMPro.TextMeshProUGUI averageRatingText;
	public TMPro.TextMeshProUGUI cardsText;

	public long playerID;

	public PhotoShootRequester playerProfileTexture;

	public void SetData (SimpleScrollerData data)
	{
		buttonSpawnPlayerCard.ButtonClick = delegate {ShowPlayerCard(); };
		playerProfileTexture.SetTexture(data.playerData);
		playerNameText.text = data.firstName + " " + data.lastName;
		playerAgeText.text = data.age;

		gamesPlayedText.text = "" + data.gamesPlayed;
		goalText.text = "" + data.goals;
		manOfMatchText.text = "" + data.manOfMatch;
		assistText.text = "" + data.assists;
		averageRatingText.text = "" + data.averageRating;
		cardsText.text = "" + data.cards;

		playerID = data.playerID;

		// Skill slots are ordered attack, midfield, defence, keeper; a field player gets 0 in the
		// keeper slot and a keeper gets 0 in the other three.
		int[] skills;

		if (!data.isAKeeper) {

			// The controller built these strings from ints, so int.Parse reads them back; a keeper
			// row leaves these fields null, which is why only the matching branch parses.
			int defenseSkill = int.Parse(data.defenseSkill);
			int midSkill = int.Parse(data.midSkill);
			int attackSkill = int.Parse(data.attackSkill);

			skills = new int[] {attackSkill, midSkill, defenseSkill, 0};
		} else {
			int keeperSkill = int.Parse(data.keeperSkill);
			skills = new int[] {0, 0, 0, keeperSkill};
		}

		SkillCircleSetup.SetSkillCirclesFixed (skills, defenseCircle, midCircle, attackCircle, keeperCircle, SkillCircleConfig.SkillCircleType.PLAYER, true, 0f);
	}

	private void ShowPlayerCard() {
		PlayerCard.GeneratePlayerCard3D(playerID+"");
	}
}



public class SimpleScrollerController : MonoBehaviour, IEnhancedScrollerDelegate {

	public SimpleCellView simpleCellView;

	private List<SimpleScrollerData> listOfCellData = new List<SimpleScrollerData>();

	public EnhancedScroller simpleSquadScroller;

	public void FillSquadSimpleData (JObject data) {

		List<Player> playerList = Player.PlayersFromToken(data["data"]["players"]);

		foreach (Player player in playerList) {

			var cellData = new SimpleScrollerData ();

			cellData.playerData = player;

			// Field players store attack, midfield and defence sums as strings; goalkeepers store
			// only the goalkeeper sum, leaving the others null.
			if (!player.isGoalkeeper) {
				cellData.isAKeeper = false;
				int attackSkill = player.skillSum.attack;
				int midSkill = player.skillSum.midfield;
				int defenseSkill = player.skillSum.defense;

				cellData.attackSkill = "" + attackSkill;
				cellData.midSkill = "" + midSkill;
				cellData.defenseSkill = "" + defenseSkill;
			} else {
				cellData.isAKeeper = true;
				int keeperSkill = player.skillSum.goalkeeper;

				cellData.keeperSkill = "" + keeperSkill;
			}

			cellData.firstName = player.name.firstName;
			cellData.lastName = player.name.lastName;
			cellData.age = "" + player.age.ageInYears;
			cellData.gamesPlayed = player.matches;
			cellData.goals = player.goals;
			cellData.assists = player.assists;
			cellData.manOfMatch = player.mom;
			cellData.averageRating = player.averageRating;
			cellData.cards = player.cards;
			cellData.playerID = player.id;

			listOfCellData.Add (cellData);
		}

		// The parameters are named in reverse, so x.CompareTo(y) sorts by games played descending:
		// for rows with 10 and 4 games the comparer returns -1, putting the 10 first.
		listOfCellData.Sort(delegate (SimpleScrollerData y, SimpleScrollerData x) {
			return x.gamesPlayed.CompareTo (y.gamesPlayed);
		});

		simpleSquadScroller.Delegate = this;
		simpleSquadScroller.ReloadData ();
	}

	public int GetNumberOfCells (EnhancedScroller scroller) {
		return listOfCellData.Count;
	}

	/// <summary>
	/// All rows share a fixed 75-unit height.
	/// </summary>
	public float GetCellViewSize (EnhancedScroller scroller, int dataIndex) {
		return 75f;
	}

	public EnhancedScrollerCellView GetCellView (EnhancedScroller scroller, int dataIndex, int cellIndex) {
		
		// Views may be recycled, so SetData rewrites every text, the button handler and the
		// circles.
		var cellView = scroller.GetCellView (simpleCellView) as SimpleCellView;

		cellView.SetData (listOfCellData [dataIndex]);

		return cellView;
	}
}

public class SimpleScrollerData {
	public Player playerData;
	public string firstName;
	public string lastName;
	public string age;
	public string attackSkill;
	public string midSkill;
	public string defenseSkill;
	public string gainSkill;
	public string keeperSkill;
	public bool isAKeeper;
	public int gamesPlayed;
	public int goals;
	public int assists;
	public int manOfMatch;
	public float averageRating;
	public int cards;
	public long playerID;
}
