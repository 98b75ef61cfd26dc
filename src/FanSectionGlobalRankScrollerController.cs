/*
 * Turns a fan league standings reply into franchise row records for an EnhancedScroller. FillData
 * starts a fresh list on a new page load or, on a follow-up page, drops the trailing show-more row
 * and any appended own-franchise row. It then appends the active franchises, capped by the slide's
 * resultsPerLoad. The player's franchise from the 'own' entry is appended when it did not appear,
 * and every row is then renumbered from 1, with the first row's reputation as the maximum. A
 * show-more row is added when the reply held more entries than the page size and the extra entry
 * is active.
 */
using System;
using System.Collections.Generic;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class FanSectionGlobalRankScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    public FanSectionGlobalRankCellView fanSectionGlobalRankCellView;
    public FanSectionClubFranchiseRank_Slide fanSectionClubFranchiseRankSlide;
    public EnhancedScroller myReportScroller;
    List<FanSectionGlobalRankCellData> listData = new List<FanSectionGlobalRankCellData>();
    private bool playerFranchiseIsOnList;
    /// <summary>
    /// This counter sets pos while rows are added; the final positions are reassigned after the
    /// list is built.
    /// </summary>
    private int numberOfCells = 1;
    /// <summary>
    /// Kept from the last reply that had an 'own' entry.
    /// </summary>
    private Privelia.Franchise ownFranchise;
    public void FillData(JObject data, bool isNewPageLoad, string countrySuffix)
    {
        JToken franchises = data["data"]["franchises"];

        if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["own"]))
        {
            ownFranchise = Privelia.Franchise.FranchiseFromToken(data["data"]["own"]);
        }

        if (isNewPageLoad)
        {
            listData.Clear();
            playerFranchiseIsOnList = false;
            myReportScroller.JumpToDataIndex(0, 0, 0, true, EnhancedScroller.TweenType.immediate, 0, null);
        }
        else
        {
            // On a follow-up page the last cell and any appended own-entry row are removed so new
            // rows follow the previous page's rows. The show-more cell is only ever appended last.
            listData.RemoveAt(listData.Count - 1);
            if (!playerFranchiseIsOnList && listData.Count > 0 && listData[listData.Count - 1].franchiseID == DataManager.Instance.CLUBFRANCHISEID)
                listData.RemoveAt(listData.Count - 1);
        }

        // Inactive franchises get no row and don't advance the counter, but the loop still counts
        // them toward the page cap.
        for (int i = 0; i < franchises.ToObject<JToken[]>().Length && i < fanSectionClubFranchiseRankSlide.resultsPerLoad; i++)
        {
            Privelia.Franchise franchise = Privelia.Franchise.FranchiseFromToken(franchises.ToObject<JToken[]>()[i]);
            FanSectionGlobalRankCellData someFranchiseCellData = new FanSectionGlobalRankCellData();
            if (franchise.active)
            {
                someFranchiseCellData.clubKit = franchise.kit;
                someFranchiseCellData.franchiseName = franchise.name;
                someFranchiseCellData.franchiseReputation = franchise.reputation;
                // An empty suffix means the global view, so the world rank is shown; otherwise the
                // country rank is used.
                if (string.IsNullOrEmpty(countrySuffix))
                {
                    someFranchiseCellData.franchiseReputationRank = franchise.world_rank;
                }
                else
                {
                    someFranchiseCellData.franchiseReputationRank = franchise.country_rank;
                }

                someFranchiseCellData.franchiseID = franchise.id;
                someFranchiseCellData.pos = numberOfCells;
                someFranchiseCellData.activeManagers = franchise.reputation;
                someFranchiseCellData.wins = franchise.won;
                someFranchiseCellData.draws = franchise.draw;
                someFranchiseCellData.totalFanScore = franchise.fan_score;
                listData.Add(someFranchiseCellData);
                numberOfCells++;
            }

            // The record's id is set only for active entries, so only an active entry can mark the
            // player's franchise as listed.
            if (someFranchiseCellData.franchiseID == DataManager.Instance.CLUBFRANCHISEID)
                playerFranchiseIsOnList = true;
        }

        // The own row is added only when the reply has an 'own' entry, the player's franchise was
        // not listed, the country matches or is empty, and the franchise is active.
        if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["own"]) && !playerFranchiseIsOnList)
        {
            if (countrySuffix == ownFranchise.country || countrySuffix == String.Empty)
            {
                FanSectionGlobalRankCellData rankingRepData = new FanSectionGlobalRankCellData();              
                if (ownFranchise.active)
                {
                    rankingRepData.clubKit = ownFranchise.kit;
                    rankingRepData.franchiseName = ownFranchise.name;
                    rankingRepData.franchiseReputation = ownFranchise.reputation;
                    if (string.IsNullOrEmpty(countrySuffix))
                    {
                        rankingRepData.franchiseReputationRank = ownFranchise.world_rank;
                    }
                    else
                    {
                        rankingRepData.franchiseReputationRank = ownFranchise.country_rank;
                    }
                    rankingRepData.franchiseID = ownFranchise.id;
                    rankingRepData.activeManagers = ownFranchise.reputation;
                    rankingRepData.wins = ownFranchise.won;
                    rankingRepData.draws = ownFranchise.draw;
                    rankingRepData.totalFanScore = ownFranchise.fan_score;
                    listData.Add(rankingRepData);
                }
            }
        }

        //put rank in cell start with 1
        for (int i = 0; i < listData.Count; i++)
        {
            // Every row is scaled against the first row's reputation, and pos runs 1, 2, 3 in list
            // order. An appended own row therefore gets the next number after the ranked rows,
            // while franchiseReputationRank keeps its rank from the reply.
            listData[i].franchiseReputationMax = listData[0].franchiseReputation;
            listData[i].pos = (i + 1);
        }

        // For example, 21 entries with a page size of 20 add show-more only if the 21st entry is
        // active.
        if (franchises.ToObject<JToken[]>().Length > fanSectionClubFranchiseRankSlide.resultsPerLoad && franchises.ToObject<JToken[]>()[franchises.ToObject<JToken[]>().Length - 1]["active"].ToObject<bool>())
        {
            AddShowMoreButton();
        }

        myReportScroller.Delegate = this;
    }

    private void AddShowMoreButton()
    {
        FanSectionGlobalRankCellData showMoreButtonRankingRepData = new FanSectionGlobalRankCellData();
        showMoreButtonRankingRepData.isShowMoreButton = true;
        listData.Add(showMoreButtonRankingRepData);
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
        FanSectionGlobalRankCellView cellView = scroller.GetCellView(fanSectionGlobalRankCellView) as FanSectionGlobalRankCellView;
        cellView.SetData(listData[dataIndex]);
        // Each reused row gets a reference back to the slide.
        cellView.slideParent = fanSectionClubFranchiseRankSlide;
        return cellView;
    }
}
