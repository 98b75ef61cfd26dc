/*
 * Builds the squad wage list. FillWagesData turns the players array of a response into rows sorted
 * by daily wage, reloads the scroller it feeds as delegate, and returns the daily and season
 * totals as one comma-separated string. Each PlayerWagesCellView shows one row and opens the
 * player's 3D card when pressed.
 */
using System;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class PlayerWagesCellView : EnhancedScrollerCellView
{
    public TMPro.TextMeshProUGUI playerNameText;
    public TMPro.TextMeshProUGUI playerWageDayText;
    public TMPro.TextMeshProUGUI playerWageSeasonText;
    public PhotoShootRequester playerProfileTexture;
    public MainButton buttonShowPlayerCard;
    public string playerID;

    public void SetData(PlayerWagesData data)
    {
        // Assigned rather than added, so a reused cell drops the handler of its previous row.
        buttonShowPlayerCard.ButtonClick = () =>
        {
            ShowPlayerCard();
        };

        playerProfileTexture.SetTexture(data.playerData, true);
        // Kept as a string for ShowPlayerCard, which reads it when the button is pressed.
        playerID = data.playerData.id + "";
        playerNameText.text = data.playerData.name.fullName;
        playerWageDayText.text = UtilityFunctions.CashToString(data.wagePerDay, false);
        playerWageSeasonText.text = UtilityFunctions.CashToString(data.wagePerSeason, false);

    }

    void ShowPlayerCard()
    {
        PlayerCard.GeneratePlayerCard3D(playerID);
    }
}

public class PlayerWagesController : MonoBehaviour, IEnhancedScrollerDelegate
{
    public PlayerWagesCellView playerWageCellView;
    List<PlayerWagesData> playerWageData;
    public EnhancedScroller myReportScroller;

    public string FillWagesData(JObject data)
    {
        // A new list is made on each call, replacing rows from any earlier fill.
        playerWageData = new List<PlayerWagesData>();

        if (myReportScroller != null)
        {
            var players = Privelia.Player.PlayersFromToken(data["data"]["players"]);

            long totalWage = 0;
            long totalWageSeason = 0;

            foreach(var player in players)
            {
                var tempWageData = new PlayerWagesData();

                tempWageData.playerData = player;
                tempWageData.wagePerDay = player.wage;
                tempWageData.wagePerSeason = player.wagePerSeason;

                playerWageData.Add(tempWageData);

                totalWage += tempWageData.wagePerDay;
                totalWageSeason += tempWageData.wagePerSeason;
            }
            // The parameters are named in reverse, so comparing x to y sorts from the highest
            // daily wage down. List.Sort is not stable, so players with equal wages may change
            // order.
            playerWageData.Sort(delegate (PlayerWagesData y, PlayerWagesData x)
            {
                return x.wagePerDay.CompareTo(y.wagePerDay);
            });
            myReportScroller.Delegate = this;
            myReportScroller.ReloadData();
            // Totals are joined as "daily,season": daily wages of 100 and 250 with season wages of
            // 3000 and 7500 give "350,10500".
            return "" + totalWage + "," + totalWageSeason + "";
            
        }

        // Without a scroller, no rows are built and the totals come back as "0,0".
        return "" + 0 + "," + 0 + "";
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return playerWageData.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return 75;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        PlayerWagesCellView cellView = scroller.GetCellView(playerWageCellView) as PlayerWagesCellView;
        cellView.SetData(playerWageData[dataIndex]);
        return cellView;
    }
}

public class PlayerWagesData
{
    public Privelia.Player playerData;
    public long wagePerDay;
    public long wagePerSeason;
}
