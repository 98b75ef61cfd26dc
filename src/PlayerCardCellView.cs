/*
 * Shows one scroller row of up to five player cards with prices. It creates each 2D card the first
 * time its slot is filled and refreshes that card with the new player when the recycled row is
 * reused; slots without a non-empty price are hidden.
 */
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;

public class PlayerCardCellView : EnhancedScrollerCellView
{
    public TextMeshProUGUI[] pricesForPlayers;
    public GameObject[] playerCardsObjects;
    public GameObject[] PriceLabels;
    
    /// <summary>
    /// Card controllers persist between SetData calls, so a slot's card is built once and
    /// afterwards only refreshed.
    /// </summary>
    public PlayerCardController2D[] cardController = new PlayerCardController2D[5];
    
    public void SetData(PlayerCardData data)
    {
        // The label, card and price arrays are indexed alongside the data's five slots and need at
        // least that many entries.
        for (int i = 0; i < data.listOfCardsInfo.Length; i++)
        {
            if (cardController[i] == null && data.listOfCardsInfo[i] != null && data.listOfCardsInfo[i].cardPrice != null && data.listOfCardsInfo[i].cardPrice.Length > 0)
            {
                PriceLabels[i].SetActive(true);
                playerCardsObjects[i].SetActive(true);
                // The card is placed at the slot's origin at scale 0.55, as a child of the slot
                // object.
                PlayerCard.GeneratePlayerCard2D(Vector2.zero, 0.55f, playerCardsObjects[i].transform,
                    data.listOfCardsInfo[i].playerForCard,
                    out PlayerCardController2D playerCardController);
                cardController[i] = playerCardController;
                pricesForPlayers[i].text = data.listOfCardsInfo[i].cardPrice;
            }
            else if (cardController[i] != null && data.listOfCardsInfo[i] != null && data.listOfCardsInfo[i].cardPrice != null && data.listOfCardsInfo[i].cardPrice.Length > 0)
            {
                PriceLabels[i].SetActive(true);
                playerCardsObjects[i].SetActive(true);
                cardController[i].RefreshPlayerCard(data.listOfCardsInfo[i].playerForCard);
                pricesForPlayers[i].text = data.listOfCardsInfo[i].cardPrice;
            }
            else
            {
                PriceLabels[i].SetActive(false);
                playerCardsObjects[i].SetActive(false);
            }
        }
    }
}
