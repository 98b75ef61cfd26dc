using UnityEngine;

using System;
using System.Collections.Generic;

using Newtonsoft.Json.Linq;

using EnhancedUI.EnhancedScroller;

using Privelia;

/// <summary>
/// Collects every loaded page of one stat into listData, sorted high to low, with a show-more row
/// at the end while pages come back full.
/// </summary>
public class LeagueTopPlayersScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{

	public LeagueTopPlayersCellView leagueTopPlayersCellView;
	public EnhancedScroller myReportScroller;

	public LeagueTopPlayers_Slide leagueTopPlayersSlide;

	List<LeagueTopPlayersData> listData = new List<LeagueTopPlayersData>();

	int amountType = 0;

	bool firstPageAlreadySpawned = false;

    bool showMoreButtonSpawned = false;

	public void FillData(JToken data, string dataTypeToLoad) {	
		if (JsonUtilityFunctions.CheckIfJTokenExists (data ["data"] ["stats"]) && JsonUtilityFunctions.CheckIfJTokenExists (data ["data"] ["stats"] [dataTypeToLoad])) {

			// Only load new 
			List<Player> loadedData = Player.PlayersFromToken(data ["data"] ["stats"] [dataTypeToLoad]);
			// The stat is mapped only on the first page. Any name other than goals or assists
			// leaves amountType unset and is read as rating.
			if (!firstPageAlreadySpawned) {
				switch (dataTypeToLoad)
				{
				case "goals":
					amountType = 1;
					break;
				case "assists":
					amountType = 2;
					break;
				case "rating":
					amountType = 3;
					break;
				}
				firstPageAlreadySpawned = true;
			} else {
                // If show more button was spawned before then remove it from list
                if (showMoreButtonSpawned)
                {
                    // The old show-more row is dropped before new entries are appended, so it
                    // always stays last.
                    listData.RemoveAt(listData.Count - 1);
                    showMoreButtonSpawned = false;
                }
            }

			// Create ListData and Sort
			foreach (Player plInfo in loadedData) {
				LeagueTopPlayersData newData = new LeagueTopPlayersData ();
				newData.player = plInfo;
				if (amountType == 1) {
					newData.amount = plInfo.stats.goals;
				} else if (amountType == 2) {
					newData.amount = plInfo.stats.assists;
				} else {
					newData.amount = newData.player.stats.avg_rating;
					newData.showDecimal = true;
				}
				listData.Add (newData);
			}

			// The whole list is sorted again, so rows from a later page can move above earlier
			// ones.
			listData.Sort (delegate (LeagueTopPlayersData x, LeagueTopPlayersData y) {
				return y.amount.CompareTo (x.amount);
			});

            // Add ShowMoreButton if amount of loaded entries is equal to the max entries per page (in this case 10)
            if (loadedData.Count == leagueTopPlayersSlide.EntriesToLoad)
            {
                // A shorter page leaves no show-more row, so paging stops there.
                AddShowMoreButton();
            }

			// Add PlayerInfo Entries
			myReportScroller.Delegate = this;
			myReportScroller.RefreshActiveCellViews();
		} else {
            // Remove any showMore Buttons if there are no more entries coming from the API
            if (showMoreButtonSpawned && listData.Count > 0)
            {
                // Remove last Element of List (in this case show more button)
                listData.RemoveAt(listData.Count - 1);
                showMoreButtonSpawned = false;

                // Add PlayerInfo Entries
                myReportScroller.Delegate = this;
            }
		}
	}

    private void AddShowMoreButton()
    {
        LeagueTopPlayersData showMoreButtonEntry = new LeagueTopPlayersData();
        showMoreButtonEntry.isShowMoreButton = true;
        listData.Add(showMoreButtonEntry);
        showMoreButtonSpawned = true;
    }

    // Settings for ScrollerFunction
    public int GetNumberOfCells(EnhancedScroller scroller) {
		// Number of items to Display
		return listData.Count;
	}

	/// <summary>
	/// Show-more rows are 110 high and player rows 75.
	/// </summary>
	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex) {
		if (listData.Count > 0 && listData [dataIndex].isShowMoreButton) {
			return 110f;
		}
		
		return 75f;
		
	}

	// Information per Cell
	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) {
		// init cell
		LeagueTopPlayersCellView cellView = scroller.GetCellView (leagueTopPlayersCellView) as LeagueTopPlayersCellView;

		// Set on every fetch because cells are pooled and reused.
		cellView.slideParent = this.leagueTopPlayersSlide;

		cellView.SetData (listData [dataIndex]);

		// Return cellView
		return cellView;
	}

}
