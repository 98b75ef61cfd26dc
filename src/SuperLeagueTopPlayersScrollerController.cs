/*
 * Feeds the top-players scroller. Each page of stats from the reply becomes rows that are merged
 * into one list and sorted by value from high to low. A show-more row follows when the page was
 * full. The scroller reads row count, heights and cell views from that list through the delegate
 * methods.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;
using Privelia;
using System.Linq;

public class SuperLeagueTopPlayersScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
	public SuperLeagueTopPlayersCellView SuperleagueTopPlayersCellView;
	public EnhancedScroller myReportScroller;
	public SuperLeagueTopPlayers_Slide superleagueTopPlayersSlide;
	List<SuperLeagueTopPlayersData> listData = new List<SuperLeagueTopPlayersData>();

	private int amountType;
	/// <summary>
	/// Track whether the stat kind is already chosen and whether the last row is currently the
	/// show-more marker.
	/// </summary>
	private bool firstPageAlreadySpawned = false;
	private bool showMoreButtonSpawned = false;

	public void FillData(Newtonsoft.Json.Linq.JToken data, string dataTypeToLoad)
	{
		if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["stats"]) == true)
        {
            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["stats"][dataTypeToLoad]) == true)
            {
				var players = Player.PlayersFromToken(data["data"]["stats"][dataTypeToLoad]);

				if (firstPageAlreadySpawned == false)
				{

					// amountType is chosen only on the first page; an unknown stat name leaves it
					// at 0, which reads values as ratings.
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
						default:

							break;
					}
					firstPageAlreadySpawned = true;
				}
				else if (showMoreButtonSpawned == true)
				{
					// The old show-more row is dropped before new players are added, so it is not
					// sorted into the middle of the list.
					listData.RemoveAt(listData.Count - 1);
					showMoreButtonSpawned = false;
				}


				foreach (var player in players)
				{
					SuperLeagueTopPlayersData newData = new SuperLeagueTopPlayersData();

					newData.player = player;

					if (amountType == 1)
					{
						newData.amount = player.stats.goals;
					}
					else if (amountType == 2)
					{
						newData.amount = player.stats.assists;
					}
					else
					{

						newData.amount = newData.player.stats.avg_rating;
						newData.showDecimal = true;
                    }

					listData.Add(newData);
				}

				// The whole list is re-sorted on every page, so rows from earlier pages can move.
				listData.Sort(delegate (SuperLeagueTopPlayersData x, SuperLeagueTopPlayersData y)
				{
					//sort from largest to smallest
					return y.amount.CompareTo(x.amount);
				});

				// A full page of 10 gets a show-more row: 10 goal rows become 11 rows. A later
				// page of 4 gets none, and the list ends at 14.
				if (players.Count == superleagueTopPlayersSlide.EntriesToLoad)
				{
					AddShowMoreButton();
				}

				myReportScroller.Delegate = this;
                myReportScroller.RefreshActiveCellViews();
			}
            else if (showMoreButtonSpawned == true)
            {
                // A reply without this stat removes the show-more row so the list ends there.
                listData.RemoveAt(listData.Count - 1);
                showMoreButtonSpawned = false;
                myReportScroller.Delegate = this;
            }
		}
        else if (showMoreButtonSpawned == true)
        {
            listData.RemoveAt(listData.Count - 1);
            showMoreButtonSpawned = false;
            myReportScroller.Delegate = this;
        }


    }

	private void AddShowMoreButton()
	{
		SuperLeagueTopPlayersData newData = new SuperLeagueTopPlayersData();
		newData.isShowMoreButton = true;
		listData.Add(newData);
		showMoreButtonSpawned = true;
	}

	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		return listData.Count;
	}

	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		if (listData.Count > 0 && listData[dataIndex].isShowMoreButton == true)
		{
			return 110f;
		}
		else
		{
			return 75f;
		}
		
	}

	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		SuperLeagueTopPlayersCellView cellView = scroller.GetCellView(SuperleagueTopPlayersCellView) as SuperLeagueTopPlayersCellView;

		cellView.slideParent = superleagueTopPlayersSlide;

		cellView.SetData(listData[dataIndex]);

		return cellView;
	}
}
