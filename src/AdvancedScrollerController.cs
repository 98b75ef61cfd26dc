/*
 * Builds and sorts the rows of the advanced squad list and serves them to an EnhancedScroller.
 * FillSquadAdvancedData orders the players by the saved DataManager sorting option, then lays out
 * every non-goalkeeper, one goalkeeper header row and every goalkeeper, in that order. The
 * scroller then pulls rows through the three IEnhancedScrollerDelegate methods. While the
 * component is enabled, a static Binder.PlayerCardSold delegate points at PlayerSoldNumber, so a
 * sale rebuilds the list from the last player list given.
 */
using System;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using Privelia;

using Newtonsoft.Json.Linq;

/// <summary>
/// Orders players by FieldPosToInt descending, then by GetBestQualityVal descending; positions 3
/// and 1 put the 3 first, and equal positions with qualities 80 and 70 put the 80 first.
/// </summary>
public class SquadPlayerSort : IComparable<SquadPlayerSort>
{
	public Player player;
	public int CompareTo(SquadPlayerSort other)
	{
		if( this.player.FieldPosToInt() < other.player.FieldPosToInt())
		{
			return 1;
		}
		else if(this.player.FieldPosToInt() > other.player.FieldPosToInt())
		{
			return -1;
		}
		else
		{
			if(this.player.GetBestQualityVal() < other.player.GetBestQualityVal())
			{
				return 1;
			}
			else if(this.player.GetBestQualityVal() > other.player.GetBestQualityVal())
			{
				return -1;
			}
			else
			{
				return 0;
			}
		}
	}
}

public class AdvancedScrollerController : MonoBehaviour, IEnhancedScrollerDelegate {

	public AdvancedCellView advancedCellView;

	private List<AdvancedScrollerData> listOfCellData;

	public EnhancedScroller advancedSquadScroller; 

	private List<SquadPlayerSort> binderPlayers = new List<SquadPlayerSort>(); 

	private List<Player> playerContainer = new List<Player>(); 

	private List<Player> listHeader = new List<Player>();

	private List<Player> listOfPlayers;

	/// <summary>
	/// Static, so it is reachable without a reference to this component; it is set only while the
	/// component is enabled and null otherwise.
	/// </summary>
	public static Binder.PlayerCardSold _playerCardSoldDel;

	private void OnEnable ()
	{
		_playerCardSoldDel = new Binder.PlayerCardSold (PlayerSoldNumber);
	}

	private void OnDisable ()
	{
		_playerCardSoldDel = null;
	}

	/// <summary>
	/// The sold id is not used; the whole list is rebuilt from playerContainer.
	/// </summary>
	public void PlayerSoldNumber (long playerID) {
		FillSquadAdvancedData (playerContainer);
	}

	public void FillSquadAdvancedData (List<Player> playerList) {

		if (listHeader != null) {
			listHeader.Clear ();
		}

		// With no scroller or a null list nothing is rebuilt and the previous rows stay.
		if (advancedSquadScroller != null && playerList != null) {
			playerContainer = playerList;
			listOfCellData = new List<AdvancedScrollerData> ();

			// listOfPlayers and playerContainer are the same list object as playerList, so the
			// sort below reorders the caller's list in place.
			listOfPlayers = playerContainer;

			SortPlayers (DataManager.Instance.SquadSortingOption);

			foreach (Player player in listOfPlayers) {
				if (!player.isGoalkeeper) {
					var cellData = new AdvancedScrollerData ();
					cellData.playerData = player;
					cellData.isGoalkeeper = player.isGoalkeeper;
					cellData.isRetiring = player.is_retired;

					cellData.finishing = player.skills.finishing;
					cellData.strength = player.skills.strength;
					cellData.stamina = player.skills.stamina;
					cellData.pacing = player.skills.pacing;
					cellData.tackling = player.skills.tackling;
					cellData.heading = player.skills.heading;
					cellData.positioning = player.skills.positioning;
					cellData.crossing = player.skills.crossing;
					cellData.passing = player.skills.passing;
					cellData.technique = player.skills.technique;

					listOfCellData.Add (cellData);
				}
			}

			// The header row is added even when there are no goalkeepers, so on this path the cell
			// count is the player count plus one.
			var cellHeaderData = new AdvancedScrollerData ();
			cellHeaderData.headerGK = true;
			listOfCellData.Add (cellHeaderData);

			foreach (Player player in listOfPlayers) {
				if (player.isGoalkeeper) {
					var cellData = new AdvancedScrollerData ();
					cellData.playerData = player;
					cellData.isGoalkeeper = player.isGoalkeeper;

					cellData.finishing = player.skills.finishing;
					cellData.strength = player.skills.strength;
					cellData.stamina = player.skills.stamina;
					cellData.pacing = player.skills.pacing;
					cellData.tackling = player.skills.tackling;
					cellData.heading = player.skills.heading;
					cellData.positioning = player.skills.positioning;
					cellData.crossing = player.skills.crossing;
					cellData.passing = player.skills.passing;
					cellData.technique = player.skills.technique;

					listOfCellData.Add (cellData);
				}
			}
			binderPlayers.Sort();
			advancedSquadScroller.Delegate = this;
			advancedSquadScroller.ReloadData ();
			PageManager.Instance.RestartCanvases();
		}
	}

	/// <summary>
	/// Each comparer puts the larger value first, so potential 90 comes before 75, while DONT_SORT
	/// keeps the incoming order. List.Sort is not stable, so players with equal values may swap.
	/// </summary>
	public void SortPlayers (Binder.SortingOption sortOption) {
		switch (sortOption) {
		case Binder.SortingOption.AGE:
			listOfPlayers.Sort (delegate (Player x, Player y) {
				return y.born_seconds.CompareTo (x.born_seconds);
			});
			break;
		case Binder.SortingOption.POSITION:
			SortByPosition();
			break;
		case Binder.SortingOption.POTENTIAL:
			listOfPlayers.Sort (delegate (Player x, Player y) {
				return y.potential.CompareTo (x.potential);
			});
			break;
		case Binder.SortingOption.QUALITY:
			listOfPlayers.Sort (delegate (Player x, Player y) {
				return y.GetBestQualityVal ().CompareTo (x.GetBestQualityVal ());
			});
			break;
		case Binder.SortingOption.VALUE:
			listOfPlayers.Sort (delegate (Player x, Player y) {
				return y.sellPrice.CompareTo (x.sellPrice);
			});
			break;
		case Binder.SortingOption.DONT_SORT:
			break;
		}
	}

	/// <summary>
	/// Wraps each player so the SquadPlayerSort comparer can be used, then writes the sorted
	/// players back into the same list and empties the wrapper list for the next call.
	/// </summary>
	private void SortByPosition () {

		foreach (Player player in listOfPlayers) {
			SquadPlayerSort PlayerToSort = new SquadPlayerSort();
			PlayerToSort.player = player;
			binderPlayers.Add (PlayerToSort);
		}
		listOfPlayers.Clear ();
		binderPlayers.Sort();
		foreach (SquadPlayerSort player in binderPlayers) {
			listOfPlayers.Add (player.player);
		}
		binderPlayers.Clear ();
	}

	public void ClearCellData () {
		if (listOfCellData != null) {
			listOfCellData.Clear ();
		}
		if (listOfPlayers != null) {
			listOfPlayers.Clear ();
		}
		FillSquadAdvancedData (playerContainer);
	}

	public int GetNumberOfCells (EnhancedScroller scroller) {
		return listOfCellData.Count;
	}

	/// <summary>
	/// Every row, header included, has the same 75-unit height.
	/// </summary>
	public float GetCellViewSize (EnhancedScroller scroller, int dataIndex) {
		return 75f;
	}

	public EnhancedScrollerCellView GetCellView (EnhancedScroller scroller, int dataIndex, int cellIndex) {

		// The scroller may return a recycled view, so SetData must overwrite everything the view
		// shows.
		var cellView = scroller.GetCellView (advancedCellView) as AdvancedCellView;

		cellView.SetData (listOfCellData [dataIndex]);

		return cellView;
	}
}

public class AdvancedScrollerData {
	public int strength;
	public int stamina;
	public int pacing;
	public int tackling;
	public int positioning;
	public int passing;
	public int crossing;
	public int technique;
	public int heading;
	public int finishing;

	public bool headerGK;

	public bool isGoalkeeper;
	public bool isRetiring;

	public Player playerData;
}
