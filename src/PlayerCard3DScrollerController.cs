using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using Privelia;
using UnityEngine;

/// <summary>
/// The history side of the 3D player card: one row per season entry of the player's transfer
/// history, newest season first.
/// </summary>
public class PlayerCard3DScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    public EnhancedScroller historyScroller;
    public PlayerCard3DHistoryCellView historyCellView;
    public GameObject noHistoryLabel;
    public float cellSize = 60f;

    private List<PlayerTransfer> _listData = new List<PlayerTransfer>();

    /// <summary>
    /// history is the holder Player.playerTransfer; its transferList carries the entries. A player
    /// without history shows the no-history label instead of rows.
    /// </summary>
    public void FillData(PlayerTransfer history)
    {
        _listData = history != null && history.transferList != null
            ? new List<PlayerTransfer>(history.transferList)
            : new List<PlayerTransfer>();
        // Stable for equal seasons, so entries of one season keep the server's order.
        List<PlayerTransfer> sorted = new List<PlayerTransfer>();
        foreach (PlayerTransfer entry in _listData)
        {
            int index = sorted.FindIndex(e => e.season < entry.season);
            if (index < 0)
            {
                sorted.Add(entry);
            }
            else
            {
                sorted.Insert(index, entry);
            }
        }
        _listData = sorted;

        noHistoryLabel.SetActive(_listData.Count == 0);
        historyScroller.Delegate = this;
        historyScroller.ReloadData();
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _listData.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return cellSize;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        PlayerCard3DHistoryCellView cellView = scroller.GetCellView(historyCellView) as PlayerCard3DHistoryCellView;
        cellView.SetData(_listData[dataIndex], dataIndex);
        return cellView;
    }
}
