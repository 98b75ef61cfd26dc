using System.Collections.Generic;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using Privelia;

/// <summary>
/// One search result row. empty = true marks the single "No clubs found" placeholder, whose other
/// fields stay unset.
/// </summary>
public class ClubSearch_ScrollerData
{
	public int leagueDivision;
	public string leagueType;
	public string managerName;
	public string teamName;
	public long franchiseID;
	public long id;
	public long userID;
	public ClubKit clubKit;
	public string nationality;
	public int rank;
	public bool empty;
}

public class ClubSearch_ScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
	public ClubSearchRow clubSearchCellView;
	public EnhancedScroller myReportScroller = null;
	private List<ClubSearch_ScrollerData> _data = new List<ClubSearch_ScrollerData>();

	/// <summary>
	/// Rebuilds the rows from data, which must not be null. Null clubs are skipped, and nothing
	/// happens when no scroller is assigned.
	/// </summary>
	public void FillClubs(List<Club> data)
	{
		if (myReportScroller != null)
		{
			_data.Clear();
			foreach (Club club in data)
			{
				if (club != null)
				{
					ClubSearch_ScrollerData currentClubData = new ClubSearch_ScrollerData();
					currentClubData.leagueDivision = club.league_division;
					currentClubData.managerName = club.managerName;
					// The shown team name carries the country's inline flag appended to the medium
					// name.
					currentClubData.teamName = club.nameMed + InlineFlags.getFlag(club.country);
					currentClubData.id = club.id;
					currentClubData.franchiseID = club.franchiseId;
					currentClubData.userID = club.userId;
					currentClubData.leagueType = club.LeagueLevelTypeAbbr;
					currentClubData.clubKit = club.kit;
					currentClubData.nationality = club.country;
					currentClubData.rank = club.ranks.world;
					_data.Add(currentClubData);
				}
			}
			// An empty input, or one holding only nulls, still yields one placeholder row, so the
			// list shows a message instead of nothing.
			if(_data.Count == 0)
			{
				ClubSearch_ScrollerData currentClubData = new ClubSearch_ScrollerData();
				currentClubData.empty = true;
				_data.Add(currentClubData);
			}
			myReportScroller.ReloadData();
			myReportScroller.Delegate = this;
		}
	}

	#region EnhancedScroller Handlers

	/// <summary>
	/// This tells the scroller the number of cells that should have room allocated. This should be the length of your data array.
	/// </summary>
	/// <param name="scroller">The scroller that is requesting the data size</param>
	/// <returns>The number of cells</returns>
	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		return _data.Count;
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
		// Every row, the placeholder included, is a fixed 65 units tall.
		return 65f;
	}

	/// <summary>
	/// Gets a cell from the scroller at a given index. Before returning the cell the code should set whatever
	/// data is needed for that cell.
	/// </summary>
	/// <param name="scroller">The scroller that is requesting the cell</param>
	/// <param name="dataIndex">The index of the data that the scroller is requesting</param>
	/// <param name="cellIndex">The index of the cell that the scroller is requesting. Note this will not always
	/// match the data index.</param>
	/// <returns>The cell for the scroller to use</returns>
	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		// fetch a cell from the scroller
		ClubSearchRow cellView = scroller.GetCellView(clubSearchCellView) as ClubSearchRow;

		// Cell views are recycled, so SetData must set every visible field again.
		cellView.SetData(_data[dataIndex]);

		// return the cell to the scroller
		return cellView;
	}

	#endregion
}
