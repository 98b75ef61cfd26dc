/*
 * Builds fan-league rows from a standings response and feeds them to an EnhancedScroller. FillData
 * reads data.data.standings, makes one FanLeagueCellData per entry, then sets this object as the
 * delegate and reloads. The scroller's callbacks return the row count, a fixed height, and a
 * recycled FanLeagueCellView filled from the row.
 */
using System;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using Newtonsoft.Json.Linq;
using Privelia;
using UnityEngine;

public class FanLeagueScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    public FanLeagueCellView fanLeagueCellView;
    public EnhancedScroller myReportScroller;
    private int goalDifference;
    private int standingPos;
    private int clubNumber;

    List<FanLeagueCellData> listData = new List<FanLeagueCellData>();

    // Parses the league standings from the JSON data and builds the list of FanLeagueCellData objects
    public void FillData(JObject data)
    {
        // Nothing is parsed or loaded when no scroller is assigned.
        if (myReportScroller != null)
        {
            JToken standings = data["data"]["data"]["standings"];

            if (Config.DEBUG) Debug.Log("clubInfo: " + standings);

            JToken[] arr = standings.ToObject<JToken[]>();

            foreach (var element in arr)
            {
                FanLeagueCellData myData = new FanLeagueCellData();

                // The identity fields and the kit come from the Club parsed from this element.
                // Match counts, rank and reputation are read from the element's own keys.
                Club team = Club.ClubFromToken(element);

                myData.thisSeasonsGoal = element["season_goal"].ToObject<int>();
                myData.id = team.id;
                myData.name = team.name;
                myData.kitForTshirt = team.kit;
                myData.won = element["won"].ToObject<int>();
                myData.draw = element["draw"].ToObject<int>();
                // Points are kept as a string and shown as received.
                myData.points = element["p"].ToObject<string>();
                myData.rank = element["rank"].ToObject<int>();
                myData.reputation = element["reputation"].ToObject<int>();
                myData.fanScore = element["fan_score"] + string.Empty;
                clubNumber++;
                listData.Add(myData);
            }

            myReportScroller.Delegate = this;
            myReportScroller.ReloadData();
        }
    }

    // ENHANCED SCROLLER HANDELING


    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return listData.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Every row is 75 units tall.
        return 75;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        FanLeagueCellView cellView = scroller.GetCellView(fanLeagueCellView) as FanLeagueCellView;

        cellView.SetData(listData[dataIndex]);

        return cellView;
    }
}
