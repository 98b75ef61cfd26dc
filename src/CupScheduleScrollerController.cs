/*
 * Supplies one knockout round column to an EnhancedScroller and forwards drag events to
 * KnockOutScroller so that columns scroll together. FillData turns the round's JSON into
 * CupScheduleMatchCellData entries, registers this object as the scroller delegate and reloads.
 * The scroller then calls GetNumberOfCells, GetCellViewSize and GetCellView, and GetCellView hands
 * a recycled view its slide and data.
 */
using EnhancedUI.EnhancedScroller;
using Newtonsoft.Json.Linq;
using Privelia;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class CupScheduleScrollerController : MonoBehaviour, IEnhancedScrollerDelegate, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public KnockOutScroller knockOutScroller;
    public Cup_Schedule_Slide cupScheduleSlide;

    public CupScheduleMatchCellView cupScheduleMatchCellView;

    public EnhancedScroller enhancedScroller;

    List<CupScheduleMatchCellData> listOfCellData = new List<CupScheduleMatchCellData>();
    #region SwapButtonMethods

    public void OnBeginDrag(PointerEventData eventData)
    {
        // The Pro11ScrollRect is taken from the dragged object, so that object must carry one for
        // KnockOutScroller to sync against.
        knockOutScroller.StartSyncDrag(eventData.pointerDrag.GetComponent<Pro11ScrollRect>());
    }

    public void OnDrag(PointerEventData eventData)
    {
        knockOutScroller.OnDrag(eventData);
    }


    public void OnEndDrag(PointerEventData eventData)
    {
        knockOutScroller.OnEndDrag(eventData);
    }

    #endregion SwapButtonMethods

    public void FillData(JToken data, string columnIndexJson, int cellAmount)
    {
        // The list is cleared first so that refilling a column replaces its matches rather than
        // appending to them.
        listOfCellData.Clear();

        if (JsonUtilityFunctions.CheckIfJTokenExists(data[columnIndexJson]))
        {
            // Matches are read under the string keys "0", "1", and so on up to cellAmount - 1. For
            // example, a cellAmount of 4 reads "0" to "3".
            for (int i = 0; i < cellAmount; i++)
            {
                CupScheduleMatchCellData matchCellData = new CupScheduleMatchCellData();

                matchCellData.clubNames = new string[2];
                matchCellData.managerNames = new string[2];
                matchCellData.results = new int[2];
                matchCellData.clubIDs = new long[2];
                matchCellData.franchiseIDs = new long[2];

                // A side counts as present only if its team object has child values. Otherwise the
                // slot keeps its defaults and the cell shows it as empty.
                if (data[columnIndexJson][i + string.Empty]["home_team_info"].HasValues)
                {
                    var team = Club.ClubFromToken(data[columnIndexJson][i + string.Empty]["home_team_info"]);

                    matchCellData.homeTeamPresent = true;
                    matchCellData.clubNames[0] = team.nameMed;
                    matchCellData.managerNames[0] = team.managerName;
                    matchCellData.clubIDs[0] = team.id;
                    // The franchise slot takes the club's id, and SetData uses that value as the
                    // key into the shirt cache.
                    matchCellData.franchiseIDs[0] = team.id;
                }

                if (data[columnIndexJson][i + string.Empty]["away_team_info"].HasValues)
                {
                    var team = Club.ClubFromToken(data[columnIndexJson][i + string.Empty]["away_team_info"]);

                    matchCellData.awayTeamPresent = true;
                    matchCellData.clubNames[1] = team.nameMed;
                    matchCellData.managerNames[1] = team.managerName;
                    matchCellData.clubIDs[1] = team.id;
                    matchCellData.franchiseIDs[1] = team.id;
                }

                // Scores are read only when both sides exist and show_score is present and true.
                // Otherwise the cell keeps its "X" placeholders.
                if (matchCellData.homeTeamPresent && matchCellData.awayTeamPresent
                  && JsonUtilityFunctions.CheckIfJTokenExists(data[columnIndexJson][i + string.Empty]["show_score"])
                    && data[columnIndexJson][i + string.Empty]["show_score"].ToObject<bool>())
                {
                    matchCellData.matchHasBeenPlayed = true;
                    matchCellData.results[0] = data[columnIndexJson][i + string.Empty]["home_score"].ToObject<int>();
                    matchCellData.results[1] = data[columnIndexJson][i + string.Empty]["away_score"].ToObject<int>();
                }

                // A column with a single match is the final, so its cell hides the next-round
                // arrow.
                if (cellAmount == 1)
                {
                    matchCellData.isLastDivision = true;
                }

                listOfCellData.Add(matchCellData);
            }
        }
        else
        {
            // Without column data, cellAmount blank entries with null arrays are made, so the
            // column keeps its count of cells and each cell shows the reset state.
            for (int i = 0; i < cellAmount; i++)
            {
                CupScheduleMatchCellData matchCellData = new CupScheduleMatchCellData();

                if (cellAmount == 1)
                {
                    matchCellData.isLastDivision = true;
                }

                listOfCellData.Add(matchCellData);
            }
        }

        // The delegate is set before ReloadData so that the reload queries this controller's new
        // list.
        enhancedScroller.Delegate = this;
        enhancedScroller.ReloadData();
    }



    // ENHANCED SCROLLER HANDELING


    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return listOfCellData.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Every match cell has the same height, taken from KnockOutScroller's matchCellSize.
        return knockOutScroller.matchCellSize.y;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        CupScheduleMatchCellView cellView = scroller.GetCellView(cupScheduleMatchCellView) as CupScheduleMatchCellView;

        // This must come before SetData, which reads the slide's renderedShirts cache.
        cellView.slideParent = cupScheduleSlide;
        cellView.SetData(listOfCellData[dataIndex]);

        return cellView;
    }
}
