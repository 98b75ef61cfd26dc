/*
 * Feeds the live-matches scroller. FillData turns a JSON array of matches into a header row
 * followed by one row per match and makes itself the scroller's delegate. The delegate methods
 * give row count, heights and recycled views. When all rows fit inside the viewport, the content
 * is centred with top padding and scrolling is turned off.
 */
using UnityEngine;
using System.Collections.Generic;

using EnhancedUI.EnhancedScroller;
using EnhancedUI;
using Newtonsoft.Json.Linq;

public class TopBarLiveMatchesScrollerController : MonoBehaviour, IEnhancedScrollerDelegate {
    private List<TopBarLiveMatchesCellData> listData = new List<TopBarLiveMatchesCellData>();
    
    public TopBarLiveMatchesCellView topBarLiveMatchesCellView;
    public EnhancedScroller          scroller;
    
    public void FillData(JArray data)
    {
        // Without a scroller the call does nothing, and the earlier list stays as it was.
        if (scroller != null)
        {
            listData.Clear();
            // The header always goes first, which is why GetCellViewSize treats index 0 as the 70
            // px header.
            AddHeaderCell();
            for (int i = 0; i < data.Count; i++)
            {
                TopBarLiveMatchesCellData listItem = new TopBarLiveMatchesCellData();
                // Reads match_id, shirts.home/away and names.home/away.name_short from each
                // element.
                listItem.thisMatchId = data[i]["match_id"].ToObject<long>();
                listItem.homeKit = Privelia.ClubKit.FromJToken(data[i]["shirts"]["home"]);
                listItem.awayKit = Privelia.ClubKit.FromJToken(data[i]["shirts"]["away"]);
                listItem.awayName = data[i]["names"]["away"]["name_short"].ToObject<string>();
                listItem.homeName = data[i]["names"]["home"]["name_short"].ToObject<string>();
                listData.Add(listItem);
                
            }
            scroller.Delegate = this;

            AdjustCellPositions(data.Count);
        }
    }

    void AddHeaderCell()
    {
        TopBarLiveMatchesCellData listItem = new TopBarLiveMatchesCellData();
        listItem.isHeader = true;
        listData.Add(listItem);
    }

    void AdjustCellPositions(int cellAmount)
    {
        // For example, 2 matches with spacing 10 give 70 + 10 + 160 + 10 + 160 = 410. In a 600 px
        // viewport that sets top padding to (600 - 410) / 2 = 95 and disables scrolling.
        if (CalculateTotalCellHeight(cellAmount) < scroller.ScrollRectSize)
        {
            scroller.padding.top = (int)((scroller.ScrollRectSize - CalculateTotalCellHeight(cellAmount)) / 2);
            scroller.ScrollRect.enabled = false;
        }
        else
        {
            scroller.ScrollRect.enabled = true;
        }
    }

    /// <summary>
    /// Uses the same heights as GetCellViewSize: 70 for the header and 160 for each match, with
    /// spacing after the header and between matches but not after the last one.
    /// </summary>
    float CalculateTotalCellHeight(int cellAmount)
    {
        float totalHeight = 70 + scroller.spacing;
        
        for (int i = 0; i < cellAmount; i++)
        {
            totalHeight += 160;
            if (i != (cellAmount - 1))
            {
                totalHeight += scroller.spacing;
            }
        }

        return totalHeight;
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return listData.Count;
    }
    
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        if (dataIndex == 0)
        {
            return 70;
        }
        else
        {
            return 160;
        }
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // Gets a pooled or new view from the prefab. SetData rewrites every field, so nothing is
        // left over from the row it showed before.
        TopBarLiveMatchesCellView cellView = scroller.GetCellView(topBarLiveMatchesCellView) as TopBarLiveMatchesCellView;
        cellView.SetData(listData[dataIndex]);
        return cellView;
    }
}
