/// <summary>
/// The look of a generic club player shown on the club page, in the terms of a player's
/// appearance (PlayerAppearance): hair style, head type, facial hair, skin colour, boots pattern,
/// long sleeves, hair band and its type, gloves.
/// </summary>
public class PlayerModelData
{
    public int hairStyle;
    public int headType;
    public int facialHair;
    public int skinColor;
    public int bootsPattern;
    public bool longSleeves;
    public bool hasHairBand;
    public bool hasGloves;
    public int bandType;

    public PlayerModelData(int hairStyle, int headType, int facialHair, int skinColor, int bootsPattern,
        bool longSleeves, bool hasHairBand, bool hasGloves, int bandType)
    {
        this.hairStyle = hairStyle;
        this.headType = headType;
        this.facialHair = facialHair;
        this.skinColor = skinColor;
        this.bootsPattern = bootsPattern;
        this.longSleeves = longSleeves;
        this.hasHairBand = hasHairBand;
        this.hasGloves = hasGloves;
        this.bandType = bandType;
    }
}
