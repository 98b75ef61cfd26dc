using System.Collections.Generic;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using Newtonsoft.Json.Linq;
using TMPro;
using System;
using I2.Loc;
using Newtonsoft.Json;

/// <summary>
/// Feeds the stadium facility list to the EnhancedScroller and tracks which row is selected.
/// </summary>
public class StadiumUpgradeScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    public StadiumUpgradeCellView stadiumUpgradeCellView;
    public EnhancedScroller myReportScroller;

    private List<StadiumUpgradeCellData> listData = new List<StadiumUpgradeCellData>();
    /// <summary>
    /// -1 means no row is selected yet.
    /// </summary>
    public int currentSelectionID = -1;
    private JObject facilitiesData;
    private int currentStadiumLevel;

    public bool buildingInProgress = false;

    private int maxCounter = 0;

    /// <summary>
    /// Display order of facilities; values start at 1 so that value minus one is the row index once
    /// the list is sorted.
    /// </summary>
    public enum StadiumSortingOrder
    {
        seats = 1,
        food = 2,
        toilets = 3,
        parking = 4,
        merchandise = 5,
        vipbooth = 6,
        pitch = 7,
        roof = 8,
        floodlight = 9,
        medicalcenter = 10
    }

    public void FillData(JObject data, string type = "", long updateTime = 0)
    {
		// With a type given, only that facility is marked as building; the outer loop just repeats
		// the same update once per facility.
		if (type != string.Empty && facilitiesData.Count != 0)
		{
			foreach (var item in facilitiesData)
			{
				for (int i = 0; i < listData.Count; i++)
				{
                    if (listData[i].type == type)
                    {
						listData[i].buildingTimer = updateTime;
						listData[i].cellStatus = "building";
					}
				}				
			}
		}
		else if (myReportScroller != null)
        {
			// A full load appends to listData without clearing it, so calling it twice duplicates
			// the rows.
			facilitiesData = data["data"]["stadium"]["facilities"].ToObject<JObject>();
			currentStadiumLevel = data["data"]["stadium"]["level"].ToObject<int>();

			// Current Unix time in whole seconds, stored as the start time of any build found in
			// progress.
			long nowtimestamp = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;

			foreach (var item in facilitiesData)
			{
				StadiumUpgradeCellData cell = new StadiumUpgradeCellData();
				cell.type = item.Key;
				cell.isSelected = false;
				cell.stadiumLevel = data["data"]["stadium"]["level"].ToObject<int>();
				cell.level = item.Value["level"].ToObject<int>();
				cell.canUpgrade = item.Value["can_upgrade"].ToObject<bool>();
				cell.scrollerController = this;
				cell.minLevel = item.Value["min_level"].ToObject<int>();

				if (Enum.IsDefined(typeof(StadiumSortingOrder), item.Key))
				{
					cell.sortPos = (int)Enum.Parse(typeof(StadiumSortingOrder), item.Key);
				}
				else
				{
					// Unknown facility types sort after all known ones.
					cell.sortPos = 99;
				}

				cell.boost = item.Value["boost"].ToObject<float>();
                // next_boost is read as a bool first; false means no further level, stored as -1.
                if(item.Value["next_boost"].ToObject<bool>() == false)
                {
					cell.nextBoost = -1;
				}
                else
                {
					cell.nextBoost = item.Value["next_boost"].ToObject<float>();
				}

                if (JsonUtilityFunctions.CheckIfJTokenExists(item.Value["upgrade_cost"]))
                {
					cell.upgradeCost = item.Value["upgrade_cost"].ToObject<long>();
				}
                else
                {
					//the cell is updating, completed, or locked
					cell.buildingTimer = item.Value["upgrade_finished"].ToObject<long>();
					// No upgrade cost means the facility is building if it has a finish time,
					// locked if its level is 0, and otherwise maxed.
					if (cell.buildingTimer != 0)
					{
						cell.completionTime = nowtimestamp;
						cell.cellStatus = "building";
						buildingInProgress = true;
					}
					else if (cell.level == 0)
					{
						cell.upgradeCost = -1;
						cell.isLocked = true;
						cell.cellStatus = "locked";
					}
					else
					{
						cell.cellStatus = "max";
						maxCounter++;
					}
				}
				listData.Add(cell);
			}
			listData.Sort((StadiumUpgradeCellData x, StadiumUpgradeCellData y) => x.sortPos.CompareTo(y.sortPos));

			myReportScroller.Delegate = this;
			myReportScroller.ReloadData();

            foreach (var item in listData)
            {
                if(item.cellStatus == "building")
                {
					// Jump index is the row of this facility in the sorted list.
					int jumpPos = listData.IndexOf(item);

					myReportScroller.JumpToDataIndex(jumpPos, 0f, 0f, true, EnhancedScroller.TweenType.immediate, 0f, () =>
					{
						// The short delay lets the scroller bind the cell view before it is
						// pressed.
						LeanTween.delayedCall(.1f, () => {
							item.ownCellView.ButtonPress();
						});
					});
					break;
				}
            }

            // When all ten facilities are maxed, the first row is selected so the info box is not
            // empty.
            if (maxCounter == 10)
            {
				listData[0].ownCellView.ButtonPress();
			}
		}
	}

	private void OnEnable()
	{
		// Recycled rows re-apply their highlight when they scroll back into view.
		myReportScroller.cellViewVisibilityChanged += CellUpdater;
	}
	private void OnDisable()
	{
		myReportScroller.cellViewVisibilityChanged -= CellUpdater;
	}

	public void CellUpdater(EnhancedScrollerCellView cell)
	{
		cell.gameObject.GetComponent<StadiumUpgradeCellView>().ChangeButtonColor();
    }

    public void ConditionUpdateOnUpgradeSuccess()
    {
		buildingInProgress = true;
		for (int i = 0; i < listData.Count; i++)
		{
			// Only the selected row is switched to building, and its dots are then redrawn.
			if (i == currentSelectionID)
			{
				listData[i].cellStatus = "building";
				listData[i].ownCellView.ConditionHandler(listData[i].level);
			}
        }
    }

    public void ColorUpdater()
    {
        foreach (StadiumUpgradeCellData dataItem in listData)
        {
            if (dataItem.ownCellView != null)
            {
				if (dataItem.isSelected == true)
				{
					dataItem.ownCellView.background.sprite = ConfigManager.Instance.colorConfig.buttonBlueActive;
				}
				else if (dataItem.ownCellView.isLocked == true && dataItem.isSelected == false)
				{
					dataItem.ownCellView.background.sprite = ConfigManager.Instance.colorConfig.buttonGrey;
				}
				else if (dataItem.ownCellView.isLocked == false && dataItem.isSelected == false)
				{
					dataItem.ownCellView.background.sprite = ConfigManager.Instance.colorConfig.buttonGreen;
				}
			}
        }
    }

    /// <summary>
    /// This tells the scroller the number of cells that should have room allocated. This should be the length of your data array.
    /// </summary>
    /// <param name="scroller">The scroller that is requesting the data size</param>
    /// <returns>The number of cells</returns>
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return listData.Count;
    }

    /// <summary>
    /// This tells the scroller what the size of a given cell will be. Cells can be any size and do not have
    /// to be uniform. For vertical scrollers the cell size will be the height. For horizontal scrollers the
    /// cell size will be the width.
    /// </summary>
    /// <param name="scroller">The scroller requesting the cell size</param>
    /// <param name="dataIndex">The index of the data that the scroller is requesting</param>
    /// <returns>The size of the cell</returns>
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return 75f;
    }

    /// <summary>
    /// Gets the cell to be displayed.
    /// </summary>
    /// <param name="scroller">The scroller requesting the cell</param>
    /// <param name="dataIndex">The index of the data that the scroller is requesting</param>
    /// <param name="cellIndex">The index of the list. This will likely be different from the dataIndex if the scroller is looping</param>
    /// <returns>The cell for the scroller to use</returns>
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // first we try to find a recyclable view, otherwise a new one is created from the prefab
        StadiumUpgradeCellView cellView = scroller.GetCellView(stadiumUpgradeCellView) as StadiumUpgradeCellView;

        // pass the data to the cell's view which will update its UI
        cellView.SetData(listData[dataIndex]);
        
        // return the cell to the scroller
        return cellView;
    }
}
