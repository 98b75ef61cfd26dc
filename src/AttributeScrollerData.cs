/*
 * One row of the attributes scroller: the player's name, id, age, ten skill ratings and price as
 * display strings, plus the source Player and the cell view that shows its price.
 */
using Privelia;

public class AttributeScrollerData
{
    public string playerId;
    public string firstName;
    public string lastName;
    public string age;
    public string strength;
    public string stamina;
    public string pacing;
    public string tackling;
    public string positioning;
    public string passing;
    public string crossing;
    public string technique;
    public string heading;
    public string finishing;
    public string price;

    public Player playerForPhoto;

    public AttributesCellView dataForPrices;
}
