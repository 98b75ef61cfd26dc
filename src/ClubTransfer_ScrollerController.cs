using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using Privelia;


/// <summary>
/// This is a simple implementation of EnhancedScroller that creates a list of cell view data
/// and then acts as the delegate to populate the scroller with data.
/// </summary>
public class ClubTransfer_ScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    #region Public management
    /// <summary>
    /// reference to the enhanced scroller object
    /// </summary>
    public EnhancedScroller myReportScroller;

    #endregion

    #region Private management

    /// <summary>
    /// Reference to the slide that owns this scroller
    /// </summary>
    public ClubTransfer_Slide clubTransferSlide;

    /// <summary>
    /// The cell view to set the link for the cellView
    /// </summary>
    public ClubTransfer_CellView clubCellView;

    /// <summary>
    /// This is the data for our scroller.
    /// </summary>
    private List<ClubTransfer_ScrollerData> newListOfCellData = new List<ClubTransfer_ScrollerData>();

    /// <summary>
    /// Holds every loaded row plus at most one trailing load-more row; this is what the scroller
    /// reads.
    /// </summary>
    private List<ClubTransfer_ScrollerData> listOfCellData = new List<ClubTransfer_ScrollerData>();

    /// <summary>
    /// True while the last entry of listOfCellData is the load-more placeholder.
    /// </summary>
    private bool showMoreButtonIsPresent = false;

    #endregion

    /// <summary>
    /// This function fill the data needed on the data list for the cell view considering we can load more entries,
    /// so it doesnt add the same entries and just adds the new entries from the API request
    /// </summary>
    /// <param name="data">data retrieved from the API request</param>
    public void FillClubTransfers(JObject data)
    {
        //Get the players array
        JArray playersArray = data["data"]["transfers"].ToObject<JArray>();

        //Clear the array for new entries
        newListOfCellData.Clear();
        //if show more button is present, then remove one object from the end of the list to continue filling the list
        //and because its repeated data
        if(showMoreButtonIsPresent)
        {
            // The placeholder is always the last item, so it is dropped before new rows are
            // appended and re-added at the end if needed.
            var itemToRemove = listOfCellData[listOfCellData.Count - 1];
            listOfCellData.Remove(itemToRemove);
            //after removing, the button is no longer present
            showMoreButtonIsPresent = false;
        }


        //Fill the data
        for (int i = 0; i < playersArray.Count; i++)
        {
            //get the number of entries to load in the slide and only fill according to how many entries per loading
            if(i >= clubTransferSlide.entriesToLoad)
            {
                // Only entriesToLoad rows are added per call; with entriesToLoad 10 and 11 players
                // returned, 10 rows are added and the load-more row appears.
                break;
            }

            //fill the list
            ClubTransfer_ScrollerData cellData = new ClubTransfer_ScrollerData();
            // Each token must have name.full_name, id, transfer_history.time and .price, and
            // skill_sum; a missing object path throws.
            cellData.playerData = Player.PlayerFromToken(playersArray[i]);

            cellData.name = playersArray[i]["name"]["full_name"].ToObject<string>();
            cellData.id = playersArray[i]["id"].ToObject<string>();
            cellData.soldDate = playersArray[i]["transfer_history"]["time"].ToObject<long>();

            cellData.soldAmount = playersArray[i]["transfer_history"]["price"].ToObject<long>();
            //Add a condition to add a goalkeeper skills in case the player is a goalkeeper
            //force the goalkeeper to show the circles correspondly
            if (JsonUtilityFunctions.CheckIfJTokenExists(playersArray[i]["skill_sum"]["g"]))
            {
                // A player with a "g" skill sum is treated as a keeper and the a, m and d values
                // are ignored.
                cellData.isAKeeper = true;
                // Concatenating with "" turns the JToken into its text form for the string field.
                cellData.keeperSkill = playersArray[i]["skill_sum"]["g"] + "";
            }
            else
            {
                cellData.attackSkill = playersArray[i]["skill_sum"]["a"] + "";
                cellData.midSkill = playersArray[i]["skill_sum"]["m"] + "";
                cellData.defenseSkill = playersArray[i]["skill_sum"]["d"] + "";
            }

            newListOfCellData.Add(cellData);
        }

        //Order by most recent transfers
        newListOfCellData.Sort(delegate (ClubTransfer_ScrollerData x, ClubTransfer_ScrollerData y)
        {
            // Sorts descending by soldDate, so the newest transfer comes first; only the new batch
            // is sorted, not rows already loaded.
            return y.soldDate.CompareTo(x.soldDate);
        });

        //Add the new entries to the list
        listOfCellData.AddRange(newListOfCellData);
        //Create the show more button if there are more entries than loaded
        if (playersArray.Count > clubTransferSlide.entriesToLoad)
        {
            // The extra entry beyond entriesToLoad is only used to detect that more exist.
            AddShowMoreButton();
        }

        //add the data to the scroller
        myReportScroller.Delegate = this;
    }

    /// <summary>
    /// Add the show more (load more) button
    /// </summary>
    void AddShowMoreButton()
    {
        ClubTransfer_ScrollerData cellData = new ClubTransfer_ScrollerData();
        //set its value to true to show the button object in the cell view
        cellData.isShowMoreButton = true;
        //append to the list
        listOfCellData.Add(cellData);

        showMoreButtonIsPresent = true;
    }

    /// <summary>
    /// The function that will retrieve the number of cells
    /// </summary>
    /// <param name="scroller"></param>
    /// <returns>number of entries in the cell data list</returns>
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return listOfCellData.Count;
    }

    /// <summary>
    /// This function will retrieve the scroller size on the UI
    /// </summary>
    /// <param name="scroller">scroller object on the scene</param>
    /// <param name="dataIndex">index of the element in the list</param>
    /// <returns></returns>
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Every cell, including the load-more row, has the same fixed height.
        return 75f;
    }

    /// <summary>
    /// Call to populate the cell data with the function available on the ClubTransfer_CellView to
    /// set the data.
    /// </summary>
    /// <param name="scroller">The scroller requesting the cell view.</param>
    /// <param name="dataIndex">The index of the data source that the cell represents.</param>
    /// <param name="cellIndex">Because cell views are reused from recycled cells, this index represents the number
    /// of times a cell view has been recycled.</param>
    /// <returns>A populated cell ready for use.</returns>
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // first we get our cell from the pool. This is a typical call on the scroller's delegate
        // function GetCellView. After the cell instance is created we cast it as an ClubTransfer_CellView
        // because this is the type of cell to be created for this example
        var cellView = scroller.GetCellView(clubCellView) as ClubTransfer_CellView;

        // let the cell view display the appropriate data
        cellView.SetData(listOfCellData[dataIndex]);
        // Set after SetData; the button delegates read it only on click.
        cellView.slideParent = clubTransferSlide;        

        return cellView;
    }
}

/// <summary>
/// This is the data class that the scroller uses to populate cells.
/// </summary>
public class ClubTransfer_ScrollerData
{
    public Player playerData;
    public string id;
    public int rarity;
    public string country;
    public string name;
    public string attackSkill;
    public string midSkill;
    public string defenseSkill;
    public string keeperSkill;
    public bool isAKeeper;

    public bool isShowMoreButton;

    public long soldDate;
    public long soldAmount;
}
