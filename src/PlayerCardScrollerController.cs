/*
 * Fills the player card scroller from a transfer response. Players are sorted by ascending price,
 * and those with a positive price are packed five per row. The controller then registers itself as
 * the scroller delegate before reloading.
 */
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Privelia;

public class PlayerCardScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    public PlayerCardCellView playerCardCellView;
    
    private List<PlayerCardData> listOfCellData;

    public EnhancedUI.EnhancedScroller.EnhancedScroller playerCardScroller;
    
    /// <summary>
    /// Fills the scroll view with player card info associated with the current team.
    /// </summary>
    /// <param name="data">HTTP response data received from API end point</param>
    public void FillPlayerCardData(JObject data)
    {
        if (playerCardScroller != null)
        {
            listOfCellData = new List<PlayerCardData>();
            var players = Player.PlayersFromToken(data["data"]["transfers"]);
            players.Sort((x, y) => x.transfer.price.CompareTo(y.transfer.price));

            // counter is the 1-based slot for the next card; when it reaches 6 the row is full, so
            // it is added and a fresh row starts.
            int counter = 1;
            PlayerCardData cellDataForFive = new PlayerCardData();
            for (int i = 0; i < players.Count; i++)
            {
                if (players.Count > 0 && players[i].transfer.price > 0)
                {
                    cellDataForFive.listOfCardsInfo[counter -1] = new PlayerCardInfoClass();
                    cellDataForFive.listOfCardsInfo[counter -1].playerForCard = players[i];
                    // Unlike the attributes list, this price text carries no sprite tag.
                    cellDataForFive.listOfCardsInfo[counter -1].cardPrice = UtilityFunctions.CashToString(players[i].transfer.price);
                    counter++;
                }

                if (counter > 5)
                {
                    listOfCellData.Add(cellDataForFive);
                    counter = 1;
                    cellDataForFive = new PlayerCardData();
                }
            }
            // A partly filled last row is kept: 12 priced players give rows of 5, 5 and 2, and the
            // last row's three empty slots stay null for the cell view to hide.
            if(counter != 1)
            {
                listOfCellData.Add(cellDataForFive);
            }
            
            playerCardScroller.Delegate = this;
            playerCardScroller.ReloadData();
        }
    }

    public int GetNumberOfCells(EnhancedUI.EnhancedScroller.EnhancedScroller scroller)
    {
        return listOfCellData.Count;
    }

    public float GetCellViewSize(EnhancedUI.EnhancedScroller.EnhancedScroller scroller, int dataIndex)
    {
        // Each row of five cards is a fixed 342 units tall.
        return 342f;
    }
    
    public EnhancedScrollerCellView GetCellView(EnhancedUI.EnhancedScroller.EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // Pooled cell views keep their card controllers, so SetData refreshes existing cards
        // instead of building new ones.
        PlayerCardCellView cellView = scroller.GetCellView(playerCardCellView) as PlayerCardCellView;
        cellView.SetData(listOfCellData[dataIndex]);

        return cellView;
    }
}
