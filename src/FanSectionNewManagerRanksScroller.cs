/*
 * Turns the new_clubs array of a ranking response into row data and serves it to an
 * EnhancedScroller as that scroller's delegate. FillData must run before the scroller asks for
 * cells, because the count and the rows come from the list it fills. Each cell view then renders
 * one entry through SetData.
 */
using EnhancedUI.EnhancedScroller;
using I2.Loc;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FanSectionNewManagerScrollerData
{
    public String managerPosAndName;
    public long userId;
    public long clubId;
    public string countryId;
    public string managerName;
    public string clubName;
    public bool isOwnClub;
    public long signUpDateLong;
}

public class FanSectionNewManagerScroller : MonoBehaviour, IEnhancedScrollerDelegate
{
    public FanSectionNewManagerRanksCellView fanClubManagerRanksCellView;
    public EnhancedScroller fanClubManagerRanksScroller;

    public Action<string> OnCellClick;
    List<FanSectionNewManagerScrollerData> listData = new List<FanSectionNewManagerScrollerData>();

    [HideInInspector]
    public bool isClubManagerRanking;

    bool playerClubIsOnList;
    bool showMoreButtonAdded;
    FanSectionNewManagerScrollerData substitutedCellData;

    public void FillData(JObject data)
    {
        var newClubs = data["data"]["new_clubs"].ToObject<JArray>();
        listData.Clear();
        // Returns the view to the first row before the list is rebuilt, so a refill starts from
        // the top.
        fanClubManagerRanksScroller.JumpToDataIndex(0);
        playerClubIsOnList = false;
        for (var i = 0; i < newClubs.Count; i++)
        {
            var rowData = new FanSectionNewManagerScrollerData();
            Privelia.Club club = Privelia.Club.ClubFromToken(newClubs[i]);
            rowData.signUpDateLong = club.created;
            rowData.managerName = club.managerName;
            rowData.clubName = club.nameMed + InlineFlags.getFlag(club.country);

            // Rank comes from array order, not from a field: index 0 gives "1.  " followed by the
            // manager name.
            rowData.managerPosAndName = (i + 1) + ".  " + club.managerName;
            rowData.clubId = club.id;
            rowData.userId = club.userId;
            rowData.countryId = club.managerCountry;
            rowData.isOwnClub = club.isOwnClub;
            listData.Add (rowData);
        }
        // Registering as delegate lets the scroller read the count, the sizes and the views from
        // listData.
        fanClubManagerRanksScroller.Delegate = this;
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return listData.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Every row has the same fixed height of 75.
        return 75;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        FanSectionNewManagerRanksCellView cellView = scroller.GetCellView(fanClubManagerRanksCellView) as FanSectionNewManagerRanksCellView;
        cellView.SetData(listData[dataIndex]);
        return cellView;
    }
}
