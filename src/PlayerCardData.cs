/*
 * Data for one row of the player card scroller: five card slots, left null when unfilled, each
 * holding the player and display strings for one card.
 */
using Privelia;

public class PlayerCardData
{
     public PlayerCardInfoClass[] listOfCardsInfo = new PlayerCardInfoClass[5];
}

public class PlayerCardInfoClass
{
    public int rarity;
    public string playerID = string.Empty;
    public string countryID = string.Empty;
    public string firstName = string.Empty;
    public string lastName = string.Empty;
    /// <summary>
    /// Text fields default to "0"; the card scroller sets only playerForCard and cardPrice.
    /// </summary>
    public string cardFirstName = "0";
    public string cardLastName = "0";
    public string cardAge = "0";
    public string cardPrice = "0";
    public string cardAttack = "0";
    public string cardMidfield = "0";
    public string cardDefense = "0";
    public string cardGoalKeeper = "0";

    public Player playerForCard;
}
