/*
 * Shows transfer-listed players as rows of skill ratings in an EnhancedScroller and, while it is
 * active, lowers the price of one visible row from time to time. FillSquadAttributeData builds the
 * row list from the response, sorted by ascending price and without unpriced players. It then
 * registers itself as the scroller delegate, reloads, and schedules ReducePrices. ReducePrices
 * picks a random visible row and reduces that player's price once, by an amount computed from the
 * time elapsed since the data arrived or since the previous reduction, then reschedules itself.
 * The scroller pulls rows back through GetNumberOfCells and GetCellView.
 */
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using Newtonsoft.Json.Linq;
using Privelia;
using UnityEngine;

public class AttributesScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    public AttributesCellView attributesCellView;
    
    private List<AttributeScrollerData> listOfCellData;

    public EnhancedUI.EnhancedScroller.EnhancedScroller attributeScroller;

    /// <summary>
    /// Time reference for price reductions: first the data's arrival time, then reset to Time.time
    /// at each reduction attempt so the next amount covers only the interval since then.
    /// </summary>
    private float savedTime = 0;
    
    
    private void OnDisable()
    {
        // Stops the pending reduction so it cannot fire while the object is inactive; the next
        // fill schedules it again.
        CancelInvoke("ReducePrices");
    }

    public void FillSquadAttributeData(JObject data, float timeDataGotten = 0f)
    {
        savedTime = timeDataGotten;
        if (attributeScroller != null)
        {
            if (Config.DEBUG)
            {
                Debug.Log(data);
            }
            listOfCellData = new List<AttributeScrollerData>();
            // Expects the transfers array at data.data.transfers in the response.
            var players = Player.PlayersFromToken(data["data"]["transfers"]);
            players.Sort((x, y) => x.transfer.price.CompareTo(y.transfer.price));

            foreach (var player in players)
            {
                // Players with a price of zero or below get no row.
                if (player.transfer.price > 0)
                {
                    AttributeScrollerData attribData = new AttributeScrollerData();
                    attribData.playerForPhoto = player;
                    attribData.firstName = player.name.firstName;
                    attribData.lastName = player.name.lastName;
                    // Appending string.Empty turns numbers into their text form, e.g. an id of 42
                    // becomes "42".
                    attribData.playerId = player.id + string.Empty;
                    attribData.age = player.age.ageInYears + string.Empty;

                    attribData.finishing = player.skills.finishing + string.Empty;
                    attribData.strength = player.skills.strength + string.Empty;
                    attribData.stamina = player.skills.stamina + string.Empty;
                    attribData.pacing = player.skills.pacing + string.Empty;
                    attribData.tackling = player.skills.tackling + string.Empty;
                    attribData.heading = player.skills.heading + string.Empty;
                    attribData.positioning = player.skills.positioning + string.Empty;
                    attribData.crossing = player.skills.crossing + string.Empty;
                    attribData.passing = player.skills.passing + string.Empty;
                    attribData.technique = player.skills.technique + string.Empty;
                    if (player.transfer.price <= 0)
                    {
                        attribData.price = "0";
                    }
                    else
                    {
                        // Price text is a TextMeshPro sprite tag followed by the cash amount as
                        // formatted by CashToString.
                        attribData.price = "<sprite=3>" + UtilityFunctions.CashToString(player.transfer.price);
                    }
                    
                    
                    listOfCellData.Add(attribData);
                }
            }
            
            // The delegate must be set before ReloadData, which calls back into GetNumberOfCells
            // and GetCellView.
            attributeScroller.Delegate = this;
            attributeScroller.ReloadData();
            // Cancelling first keeps a single reduction chain pending even when the data is filled
            // again.
            CancelInvoke("ReducePrices");
            // The first reduction comes 2 to 8 seconds after a fill.
            float rand = UnityEngine.Random.Range(2f, 8f);
            Invoke("ReducePrices", rand);
        }
    }

    /// <summary>
    /// This function reduces the price of a player
    /// </summary>
    void ReducePrices()
    {
        // While a modal, the staff modal or the 3D player card is showing, no price changes and
        // the check retries in 4.5 to 10.5 seconds.
        if (Modal.Instance.IsVisible || Modal_Staff.Instance.IsVisible || PlayerCard.playerCard3DIsActive)
        {
            Invoke("ReducePrices", UnityEngine.Random.Range(4.5f, 10.5f));
            return;
        }
        if (listOfCellData.Count > 0)
        {
            // The integer Range excludes its maximum, so the +1 lets the last visible row be
            // picked: visible rows 3 to 7 give an index from 3 through 7.
            int item =
                (int) UnityEngine.Random.Range(attributeScroller.StartDataIndex, attributeScroller.EndDataIndex + 1);

            if (!listOfCellData[item].playerForPhoto.hasBeenReduced)
            {
                // The elapsed time since savedTime and the player's transfer go to the helper,
                // which returns the amount to subtract; savedTime is reset even when that amount
                // is zero.
                var amountToReduce = Pro11Helper.AmountPlayePriceHasBeenReduced(Time.time - savedTime,listOfCellData[item].playerForPhoto.transfer);
                savedTime = Time.time;
                
                if (amountToReduce > 0)
                {
                    // Animates the price tag with the price before subtraction and the amount,
                    // reaching the tag through the cell view stored in dataForPrices.
                    Pro11Helper.ShakeIt(amountToReduce, listOfCellData[item].playerForPhoto.transfer.price,  listOfCellData[item].dataForPrices.priceTag.gameObject, 5);
                    listOfCellData[item].playerForPhoto.transfer.price -= amountToReduce;
                    // The price text is rebuilt the same way as at fill time, showing "0" once the
                    // price drops to zero or below.
                    listOfCellData[item].price = listOfCellData[item].playerForPhoto.transfer.price <= 0 ? "0" : "<sprite=3>" + UtilityFunctions.CashToString(listOfCellData[item].playerForPhoto.transfer.price);
                    // Set only when something was subtracted, so a row whose amount came out as
                    // zero can be picked again later.
                    listOfCellData[item].playerForPhoto.hasBeenReduced = true;
                }
                Invoke("ReducePrices", UnityEngine.Random.Range(4.5f, 10.5f));
            }
            
            else
            {
                // When the picked row was already reduced, the visible rows are searched. If one
                // is still unreduced, the method retries at once with a new random pick; otherwise
                // nothing is scheduled and reductions stop until the next fill.
                var visibleCells = listOfCellData.GetRange(attributeScroller.StartDataIndex, attributeScroller.EndDataIndex - attributeScroller.StartDataIndex + 1);
                if (visibleCells.Find(match => !match.playerForPhoto.hasBeenReduced) != null)
                {
                    ReducePrices();
                }
            }
        }
    }

    public int GetNumberOfCells(EnhancedUI.EnhancedScroller.EnhancedScroller scroller)
    {
        // The list is created by FillSquadAttributeData, which must run before the scroller asks
        // for cells.
        return listOfCellData.Count;
    }

    public float GetCellViewSize(EnhancedUI.EnhancedScroller.EnhancedScroller scroller, int dataIndex)
    {
        // Every row is a fixed 76 units tall.
        return 76f;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedUI.EnhancedScroller.EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // Takes a pooled cell view of the prefab's type when the scroller has one, so SetData must
        // overwrite everything a previous row showed.
        AttributesCellView cellView = scroller.GetCellView(attributesCellView) as AttributesCellView;
        cellView.SetData(listOfCellData[dataIndex]);

        return cellView;
    }
}
