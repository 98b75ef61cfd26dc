/*
 * Builds the league transfer list one batch at a time and serves it to a scroller. Each FillData
 * call drops the trailing show more entry, turns up to entriesToLoad transfers into rows, sorts
 * that batch newest first and appends it. It adds a new show more entry when the response held
 * exactly a full batch. Earlier rows stay, so the list grows with each batch.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using System;
using Privelia;
using EnhancedUI.EnhancedScroller;

/// <summary>
/// One list entry. isShowMoreButton marks the trailing button row, which carries no other data;
/// keepers get only keeperSkill, and other players get only the three field skills.
/// </summary>
public class LeagueTransferCellData
{
	public Player playerData;
	public Club clubData;
	public string id;
	public string name;
	public string clubName;
	public string attackSkill;
	public string midSkill;
	public string defenseSkill;
	public string keeperSkill;
	public bool isAKeeper;
	public bool isShowMoreButton;
	public long soldDate;
	public long soldAmount;
}

public class LeagueTransferScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
	public LeagueTransfers_Slide leagueTransfersSlide;
	public LeagueTransferCellView leagueTransferCellView;
	/// <summary>
	/// Working list for the batch being built, cleared at the start of each call.
	/// </summary>
	List<LeagueTransferCellData> newListOfCellData = new List<LeagueTransferCellData>();
	List<LeagueTransferCellData> listOfCellData = new List<LeagueTransferCellData>();
	public EnhancedScroller myReportScroller;

	public TMPro.TextMeshProUGUI noTransfersLabel;

	bool showMoreButtonIsPresent;
	bool isFirstLoad = true;

	public void FillData(JObject data)
	{
		JArray dataTokens = data["data"]["transfers"].ToObject<JArray>();
		newListOfCellData.Clear();

		// Checked before isFirstLoad is cleared, so later empty batches leave the label as it is.
		if (isFirstLoad && dataTokens.Count == 0)
        {
			noTransfersLabel.gameObject.SetActive(true);
			noTransfersLabel.text = I2.Loc.ScriptLocalization.Get("Game/Error/NoTransfers");
        }

		isFirstLoad = false;

		if (showMoreButtonIsPresent)
		{
			// The show more entry is always the last item, so removing it keeps the earlier
			// transfers.
			listOfCellData.Remove(listOfCellData[listOfCellData.Count - 1]);
			showMoreButtonIsPresent = false;
		}

		for (int i = 0; i < dataTokens.Count && i < leagueTransfersSlide.entriesToLoad; i++)
		{
			// Entries without player data are skipped, so a batch can yield fewer rows than
			// entries.
			if (JsonUtilityFunctions.CheckIfJTokenExists(dataTokens[i]["player"]) && dataTokens[i]["player"].HasValues)
			{
				LeagueTransferCellData singleEventData = new LeagueTransferCellData();

				Player playerdata = Player.PlayerFromToken(dataTokens[i]["player"]);
				Club clubdata = Club.ClubFromToken(dataTokens[i]["club"]);

				singleEventData.playerData = playerdata;

				singleEventData.name = playerdata.name.fullName;
				singleEventData.soldAmount = dataTokens[i]["price"].ToObject<long>();
				singleEventData.soldDate = dataTokens[i]["time"].ToObject<long>();
				singleEventData.id = playerdata.id + "";
				singleEventData.clubName = clubdata.nameMed + InlineFlags.getFlag(clubdata.country);
				singleEventData.clubData = clubdata;

				if (playerdata.skillSum.goalkeeper > 0)
				{
					singleEventData.isAKeeper = true;
					singleEventData.keeperSkill = playerdata.skillSum.goalkeeper + "";
				}
				else
				{
					singleEventData.attackSkill = playerdata.skillSum.attack + "";
					singleEventData.midSkill = playerdata.skillSum.midfield + "";
					singleEventData.defenseSkill = playerdata.skillSum.defense + "";
				}
				newListOfCellData.Add(singleEventData);
			}
		}

		// The reversed parameter names make this sort descending by sale time. Only the new batch
		// is sorted, and earlier batches keep their place.
		newListOfCellData.Sort(delegate (LeagueTransferCellData y, LeagueTransferCellData x)
		{
			return x.soldDate.CompareTo(y.soldDate);
		});

		listOfCellData.AddRange(newListOfCellData);

		// Counts raw entries, including skipped ones. With entriesToLoad 20, a reply of 20 adds
		// the button and a reply of 19 does not.
		if (dataTokens.Count == leagueTransfersSlide.entriesToLoad)
		{
			AddShowMoreButton();
		}

		myReportScroller.Delegate = this;
	}

	void AddShowMoreButton()
	{
		LeagueTransferCellData singleEventData = new LeagueTransferCellData();
		singleEventData.isShowMoreButton = true;
		listOfCellData.Add(singleEventData);
		showMoreButtonIsPresent = true;
	}

	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		return listOfCellData.Count;
	}

	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		return 75f;
	}

	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		LeagueTransferCellView cellView = scroller.GetCellView(leagueTransferCellView) as LeagueTransferCellView;

		cellView.SetData(listOfCellData[dataIndex]);
		cellView.slideParent = leagueTransfersSlide;

		return cellView;
	}
}
