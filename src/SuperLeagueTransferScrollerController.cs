/*
 * Accumulates pages of transfer entries for a recycling scroller, appending each page after the
 * earlier ones and ending the list with a show-more placeholder while full pages keep arriving.
 * Each FillData call drops the previous placeholder, converts at most the slide's page size of
 * entries into row data, sorts that page newest first and appends it.
 */
using System;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using JetBrains.Annotations;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Privelia;

public class SuperLeagueTransferScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    public SuperLeagueTransfers_Slide superLeagueTransfersSlide;
    public SuperLeagueTransferCellView superLeagueTransferCellView;
    public EnhancedScroller myReportScroller;
    /// <summary>
    /// Holds only the page being converted; listOfCellData keeps every row shown so far.
    /// </summary>
    private List<SuperLeagueTransferCellData> newListOfCellData = new List<SuperLeagueTransferCellData>();
    private List<SuperLeagueTransferCellData> listOfCellData = new List<SuperLeagueTransferCellData>();
    [CanBeNull] public TMPro.TextMeshProUGUI noTransfersLabel;
    private bool showMoreButtonIsPresent;

    /// <summary>
    /// The no-transfers label is shown only when the first page is empty; later empty pages leave
    /// it as it is.
    /// </summary>
    private bool isFirstLoad = true;
    public void FillData(JObject data)
    {
        JArray dataArray = data["data"]["transfers"].ToObject<JArray>();

        newListOfCellData.Clear();

        if (isFirstLoad && dataArray.Count == 0)
        {
            noTransfersLabel.gameObject.SetActive(true);
            noTransfersLabel.text = I2.Loc.ScriptLocalization.Get("Game/Error/NoTransfers");
        }

        isFirstLoad = false;

        // The placeholder is always the last row, so it is removed before new rows are appended
        // and added again at the end when needed.
        if (showMoreButtonIsPresent)
        {
            listOfCellData.Remove(listOfCellData[listOfCellData.Count - 1]);
            showMoreButtonIsPresent = false;
        }

        // Stops at entriesToLoad even if more came back, and skips entries without a non-empty
        // player object.
        for (int i = 0; i < dataArray.Count && i < superLeagueTransfersSlide.entriesToLoad; i++)
        {
            if (JsonUtilityFunctions.CheckIfJTokenExists(dataArray[i]["player"]) && dataArray[i]["player"].HasValues)
            {
                SuperLeagueTransferCellData cellData = new SuperLeagueTransferCellData();
                Player playerData = Player.PlayerFromToken(dataArray[i]["player"]);
                Club clubData = Club.ClubFromToken(dataArray[i]["club"]);
                
                cellData.playerData = playerData;
                cellData.name = playerData.name.fullName;
                cellData.soldAmount = dataArray[i]["price"].ToObject<long>();
                cellData.soldDate = dataArray[i]["time"].ToObject<long>();
                cellData.id = playerData.id + "";
                cellData.clubName = clubData.nameMed + InlineFlags.getFlag(clubData.country);
                cellData.clubData = clubData;
                // Any goalkeeper skill above zero marks a keeper and stores only the keeper skill;
                // otherwise the three outfield skills are stored.
                if (playerData.skillSum.goalkeeper > 0)
                {
                    cellData.isAKeeper = true;
                    cellData.keeperSkill = playerData.skillSum.goalkeeper + "";
                }
                else
                {
                    cellData.attackSkill = playerData.skillSum.attack + "";
                    cellData.midSkill = playerData.skillSum.midfield + "";
                    cellData.defenseSkill = playerData.skillSum.defense + "";
                }

                newListOfCellData.Add(cellData);
            }
        }
        
        // Comparing x to y with the arguments swapped sorts by sold time descending, but only
        // within this page, so earlier pages stay ahead.
        newListOfCellData.Sort((y, x) => x.soldDate.CompareTo(y.soldDate));

        listOfCellData.AddRange(newListOfCellData);

        // The test counts raw entries, skipped ones included: with 20 per page, 20 returned
        // entries add the placeholder and 15 do not.
        if (dataArray.Count == superLeagueTransfersSlide.entriesToLoad)
        {
            AddShowMoreButton();
        }
        myReportScroller.Delegate = this;
    }

    private void AddShowMoreButton()
    {
        SuperLeagueTransferCellData cellData = new SuperLeagueTransferCellData();
        cellData.isShowMoreButton = true;
        listOfCellData.Add(cellData);
        showMoreButtonIsPresent = true;
    }

    #region EnhancedScroller Handlers

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return listOfCellData.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return 75;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        SuperLeagueTransferCellView cellView = scroller.GetCellView(superLeagueTransferCellView) as SuperLeagueTransferCellView;

        cellView.SetData(listOfCellData[dataIndex]);
        // Set after SetData so the show-more row can reach the slide when clicked.
        cellView.slideParent = superLeagueTransfersSlide;
        return cellView;
    }
    #endregion
}
