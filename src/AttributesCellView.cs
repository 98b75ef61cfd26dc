/*
 * Fills one scroller cell with a player's name, age, ten attribute values, price and photo,
 * tinting each attribute's background from its numeric value, and lets a button in the cell spawn
 * a 3D player card for that player. SetData has to run before the button is pressed, because it
 * stores the player id that the click handler later reads.
 */
using UnityEngine;
using TMPro;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;
using Privelia;

public class AttributesCellView : EnhancedScrollerCellView
{
    public TextMeshProUGUI playerNameText;

    public TextMeshProUGUI playerAgeText;

    public TextMeshProUGUI strength;
    public TextMeshProUGUI stamina;
    public TextMeshProUGUI pacing;
    public TextMeshProUGUI tackling;
    public TextMeshProUGUI positioning;
    public TextMeshProUGUI passing;
    public TextMeshProUGUI crossing;
    public TextMeshProUGUI technique;
    public TextMeshProUGUI heading;
    public TextMeshProUGUI finishing;
    public TextMeshProUGUI priceTag;

    public Image strengthBackground;
    public Image staminaBackground;
    public Image pacingBackground;
    public Image tacklingBackground;
    public Image positioningBackground;
    public Image passingBackground;
    public Image crossingBackground;
    public Image techniqueBackground;
    public Image headingBackground;
    public Image finishingBackground;

    string playerId;

    public PhotoShootRequester photoForFace;

    public MainButton buttonSpawnPlayerCard;

    public CircleSkill playerSkillCircle;
    Player playerData;

    public void SetData(AttributeScrollerData data)
    {
        // Links the data item back to this cell view through its dataForPrices field.
        data.dataForPrices = this;

        // Plain assignment, not +=, so a recycled cell given new data replaces its earlier click
        // action instead of stacking one more per SetData call.
        buttonSpawnPlayerCard.ButtonClick = () => {
            this.SpawnPlayerCard();
        };

        // Kept for SpawnPlayerCard, which runs later on click.
        playerId = data.playerId;

        playerNameText.text = data.firstName + " " + data.lastName;
        playerAgeText.text = data.age;

        playerData = data.playerForPhoto;

        // The skill circle comes from the player object's field position and best quality value,
        // not from the attribute strings below.
        playerSkillCircle.SetupSkillCircle(playerData.FieldPosToInt(), playerData.GetBestQualityVal(), false, SkillCircleConfig.SkillCircleType.PLAYER);

        strength.text = data.strength;
        // Each attribute arrives as text; int.Parse throws if it is null or not a plain integer
        // such as "73", so every attribute field must hold numeric text before SetData is called.
        strengthBackground.color = AttributeColor.ParseAColor(int.Parse(data.strength));

        stamina.text = data.stamina;
        staminaBackground.color = AttributeColor.ParseAColor(int.Parse(data.stamina));

        pacing.text = data.pacing;
        pacingBackground.color = AttributeColor.ParseAColor(int.Parse(data.pacing));

        tackling.text = data.tackling;
        tacklingBackground.color = AttributeColor.ParseAColor(int.Parse(data.tackling));

        positioning.text = data.positioning;
        positioningBackground.color = AttributeColor.ParseAColor(int.Parse(data.positioning));

        passing.text = data.passing;
        passingBackground.color = AttributeColor.ParseAColor(int.Parse(data.passing));

        crossing.text = data.crossing;
        crossingBackground.color = AttributeColor.ParseAColor(int.Parse(data.crossing));

        technique.text = data.technique;
        techniqueBackground.color = AttributeColor.ParseAColor(int.Parse(data.technique));

        heading.text = data.heading;
        headingBackground.color = AttributeColor.ParseAColor(int.Parse(data.heading));

        finishing.text = data.finishing;
        finishingBackground.color = AttributeColor.ParseAColor(int.Parse(data.finishing));

        priceTag.text = data.price;

        photoForFace.SetTexture(data.playerForPhoto);
    }

    /// <summary>
    /// Uses the id stored by the last SetData call and passes null as the second argument.
    /// </summary>
    void SpawnPlayerCard()
    {
        PlayerCard.GeneratePlayerCard3D(playerId, null);
    }
}
