/*
 * Builds the scrollable squad list beside the tactics board and feeds it to an EnhancedScroller
 * through IEnhancedScrollerDelegate. SetPlayerList stores the players and calls FillListData,
 * which sorts them and moves new non-youth signings to the top behind a splitter entry.
 * FillListData lists only players who are not on the field. The scroller then asks
 * GetNumberOfCells, GetCellViewSize and GetCellView for rows. Each row gets one click listener,
 * which passes the clicked player to OnPlayerClickedOnList while the list is collapsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EnhancedUI.EnhancedScroller;
using Privelia;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;

public class TacticsPlayerList : MonoBehaviour, IEnhancedScrollerDelegate
{
	public EnhancedScroller tacticsScroller;
	public TacticsPlayerRow tacticsRow;
	public Transform headerGk; 
	public Transform header;
	/// <summary>
	/// Rows in display order. Each entry is a player, a header or a splitter; splitters carry no
	/// player.
	/// </summary>
	public List<TacticsPlayerListData> listData = new List<TacticsPlayerListData>();

	public List<MatchPlayer> players;
	
	public MainButton button_ListOpenClose;
	[Header("Expandable View")]
	public RectTransform listContainer;
	public GameObject openCloseArrows;

	public bool opened;

	/// <summary>
	/// Called with the row's player on click. While it is null, clicks do nothing.
	/// </summary>
	public Action<MatchPlayer> OnPlayerClickedOnList;

	private bool panelAnimating;
	private int goalyCount;
	private bool runOnce = true;
	/// <summary>
	/// Rows that already have a click listener. The scroller reuses row views, so without this set
	/// every reuse would add another listener.
	/// </summary>
	private HashSet<TacticsPlayerRow> clickWiredRows = new HashSet<TacticsPlayerRow>();

	public void SetPlayerList(List<MatchPlayer> playersList)
	{
		if (players != null)
		{
			listData.Clear();
		}
		

		players = playersList;

		// The first call with a scroller wires the delegate and the layout spacing. Later calls
		// refill the list, reload it and scroll to the top (normalized position 1). Until that
		// first setup, this method only stores the players.
		if (tacticsScroller!=null && runOnce)
		{
			runOnce = false;
			FillListData();
			tacticsScroller.Delegate = this;
			VerticalLayoutGroup laygroup =  tacticsScroller.transform.GetComponent<Pro11ScrollRect>().content.GetComponent<VerticalLayoutGroup>();
			laygroup.spacing = 5;
			laygroup.padding.left = 10;
			laygroup.padding.right = 10;
			laygroup.padding.top = 7;
		}
		else if(!runOnce)
		{
			FillListData();
			tacticsScroller.ReloadData();
			tacticsScroller.ScrollRect.verticalNormalizedPosition = 1;
		}
    }

	private void CheckHeaderState(EnhancedScrollerCellView cellView)
	{
		TacticsPlayerRow row = (TacticsPlayerRow) cellView;
		// Scrolling with negative velocity past a header shows the goalkeeper header. Positive
		// velocity with a header just above the first visible index shows the other header.
		// ElementAtOrDefault returns null for index -1 at the start of the list.
		if (tacticsScroller.LinearVelocity < 0 && row.data.isHeader == true)
		{
			headerGk.gameObject.SetActive(true);
			header.gameObject.SetActive(false);
		}
		else if (tacticsScroller.LinearVelocity > 0 && listData.ElementAtOrDefault(tacticsScroller.StartDataIndex -1)!= null && listData[tacticsScroller.StartDataIndex - 1].isHeader == true)
		{
			headerGk.gameObject.SetActive(false);
			header.gameObject.SetActive(true);
		}
	}
	/// <summary>
	/// SortDef, SortMid and SortFor return a skill only when it is the dominant one, and 0
	/// otherwise. For defense 60, midfield 55 and attack 50, SortDef gives 60 and SortMid gives 0,
	/// so among players with equal goalkeeping this one ranks with the defenders.
	/// </summary>
	private int SortDef(MatchPlayer p)
	{
		return p.skillSum.defense > p.skillSum.attack && p.skillSum.defense > p.skillSum.midfield ? p.skillSum.defense : 0;
	}
	private int SortMid(MatchPlayer p)
	{
		return p.skillSum.midfield > p.skillSum.attack && p.skillSum.midfield >= p.skillSum.defense ? p.skillSum.midfield : 0;
	}
	private int SortFor(MatchPlayer p)
	{
		return p.skillSum.attack >= p.skillSum.midfield && p.skillSum.attack > p.skillSum.defense ? p.skillSum.attack : 0;
	}
	public void FillListData()
	{
		bool skipGoalies = false;
		listData.Clear();
		if (players != null && players.Count > 0)
		{
			// Sort order, all descending: goalkeeping, then dominant defense, then dominant
			// midfield, then raw attack.
			players = players
						.OrderByDescending(p => p.skillSum.goalkeeper)
						.ThenByDescending(p => SortDef(p))
						.ThenByDescending(p => SortMid(p))
						.ThenByDescending(p => p.skillSum.attack)
						.ToList();
			int splitterPos = 0;
			int count = 0;
			bool hasNewSignings = false;
			// Only a new non-youth player who is off the field and not a sub starts the split, but
			// then every new non-youth player is moved to the front.
			if (players.Any(x => x.is_new && !x.is_youth && !x.onField && !x.IsSub()))
			{
				hasNewSignings = true;
				List<MatchPlayer> newSignings = new List<MatchPlayer>();
				newSignings = players.Where(x => x.is_new && !x.is_youth).ToList();
				newSignings = newSignings
					.OrderByDescending(p => p.skillSum.goalkeeper)
					.ThenByDescending(p => SortDef(p))
					.ThenByDescending(p => SortMid(p))
					.ThenByDescending(p => p.skillSum.attack)
					.ToList();
				for (int i = 0; i < newSignings.Count; i++)
				{
					players.Remove(newSignings[i]);
				}
				players.InsertRange(0,newSignings);
				// The +1 places the splitter just before the first player after the new signings.
				// With 2 signings it is 3, so the splitter is added when count reaches 3. count
				// also counts on-field players, even though they are left out of the list.
				splitterPos = newSignings.Count + 1;
			}
			foreach (var player in players)
			{
				count++;
				TacticsPlayerListData data = new TacticsPlayerListData();
                #region Retention Day
				// During the retention event, the saved player is put at the top once.
				// Decrementing count keeps the splitter position where it was.
				if (TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISON) && !TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISDONE) && DataManager.Instance.SAVEDPLAYER != null)
                {
					if (player.id == DataManager.Instance.SAVEDPLAYER.id)
                    {
						if (listData.Find(x => x.player != null && x.player.id == player.id) == null)
						{
							data.player = player;
							listData.Insert(0, data);
							count = count - 1;
							continue;
						}
                    }
                }
                #endregion
				else if (TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_3) && !(TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_4)))
				{

					// This branch runs only when the retention condition is false. In this
					// tutorial stage the list holds just the first sorted player, and the loop
					// stops there.
					data.player = player;
					listData.Add(data);
					break;
				}

				if (hasNewSignings && splitterPos == count && players.Count > 1)
				{
					hasNewSignings = false;
					data.isYouthSplitter = true;
					listData.Add(data);
					data = new TacticsPlayerListData();
				}
				if (player.isGoalkeeper && !player.IsSub())
				{
					goalyCount++;
					data.player = player;
				}
				else
				{
					if (!skipGoalies)
					{
						skipGoalies = true;
					}

					data.player = player;
				}
				// Players on the field, and any player whose id is already listed, are left out.
				if (!player.onField && (listData.Find(x => x.player != null ? x.player.id == player.id : false) == null))
				{
					listData.Add(data);
				}
			}
		}
	}

	public void RefreshListData()
	{
		tacticsScroller.RefreshActiveCellViews();
	}

	public int GetOnFieldCount()
	{
		int ct = 0;
		int onFieldNewCount = 0;
		foreach (var player in players)
		{
			if (player.onField)
			{
				if (!player.IsSub())
				{
					ct++;
				}
				if(player.is_new && !player.is_youth && !player.IsSub())
                {
					onFieldNewCount++;
                }
			}

		}
		return ct;
	}

	#region Scroller Methods
	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		return listData.Count;
	}

	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		// Player rows are 75 high; headers and splitters are 30.
		if (!listData[dataIndex].isHeader && !listData[dataIndex].isYouthSplitter)
		{
			return 75f;
		}
		else
        {
			return 30f;
        }
		
	}

	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		TacticsPlayerRow row = scroller.GetCellView(tacticsRow) as TacticsPlayerRow;
		// Passing opened lets the row decide how many skill circles to show.
		row.SetRow(listData[dataIndex], opened);
		
		#region Player selection
		AddButtonClick(row);
		#endregion

		return row;
	}
	#endregion
	


	/// <summary>
	/// A listener is added once per row. Clicks do nothing while the list is expanded or when the row
	/// is a splitter.
	/// </summary>
	private void AddButtonClick(TacticsPlayerRow row)
	{
		if (!clickWiredRows.Add(row))
			return;
		row.GetComponent<Button>().onClick.AddListener(delegate
		{
			#region MyRegion
			// row.player is read when the click happens, so a reused row reports the player it
			// currently shows.
			if(!opened && OnPlayerClickedOnList != null && !row.isYouthSplitterPublic)
            {
				OnPlayerClickedOnList(row.player);
            }
			#endregion
		});
	}


	#region Nested type: PlayerListData
	public class TacticsPlayerListData
	{
		public MatchPlayer player { get; set; }
		public bool isHeader { get; set; }
		public bool isYouthSplitter { get; set; }
	}
	#endregion
}
