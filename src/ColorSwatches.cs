/*
 * Provides fixed colors for UI text and backgrounds as static members. The numbered text presets
 * live in the colorPreSets array. GetTextColor turns a TextColorPresets value into an index into
 * that array, and ColorPreSetNames lists the entries' names in the same order. The other named
 * colors are read-only properties that build their value on every read, either from byte channels
 * or by passing a hex string to UtilityFunctions.HexToColor. DefendingBlue also depends on the
 * current Config.GAME.
 */
using UnityEngine;

// This is a class that allows you to preset colors, to be used when coloring text
public static class ColorSwatches
{
    /// <summary>
    /// Maps each enum member to a hard-coded position in colorPreSets, so the array order and this
    /// switch must change together; for example RED reads index 3, the "3. Red" entry (255, 0, 0,
    /// 255). Any enum value without a case falls back to index 0, default white.
    /// </summary>
    public static Color32 GetTextColor(TextColorPresets textColorPresets)
    {
        switch (textColorPresets)
        {
            case TextColorPresets.DEFAULT_WHITE:
                return colorPreSets[0].color;
            case TextColorPresets.BLACK:
                return colorPreSets[1].color;
            case TextColorPresets.YELLOW:
                return colorPreSets[2].color;
            case TextColorPresets.RED:
                return colorPreSets[3].color;
            case TextColorPresets.GREEN:
                return colorPreSets[4].color;
            case TextColorPresets.GREY:
                return colorPreSets[5].color;
            case TextColorPresets.LIGHTGREY:
                return colorPreSets[6].color;
            case TextColorPresets.BLUE:
                return colorPreSets[7].color;
            case TextColorPresets.DRIBBLE_GAME_BLUE:
                return colorPreSets[8].color;
            case TextColorPresets.DRIBBLE_GAME_PULSE:
                return colorPreSets[9].color;
            case TextColorPresets.LIGHTERGREY:
                return colorPreSets[10].color;
            default:
                return colorPreSets[0].color;
        }
    }
    /// <summary>
    /// Eleven entries, indices 0 to 10, whose numeric name prefixes match the indices used by
    /// GetTextColor. The field is public and writable, so code that replaces or reorders the array
    /// changes what both GetTextColor and ColorPreSetNames return.
    /// </summary>
    public static ColorPreSetTMP[] colorPreSets = new ColorPreSetTMP[]
    {
        new ColorPreSetTMP("0. Default White", new Color32(255, 255, 255, 255)),
        new ColorPreSetTMP("1. Black", new Color32(0, 0, 0, 255)),
        new ColorPreSetTMP("2. Yellow", new Color32(255, 255, 55, 255)),
        new ColorPreSetTMP("3. Red", new Color32(255, 0, 0, 255)),
		new ColorPreSetTMP("4. Green", new Color32(0, 255, 0, 255)),
		new ColorPreSetTMP("5. Grey", new Color32(100, 100, 100, 255)),
		new ColorPreSetTMP("6. Light Grey", new Color32(165, 165, 165, 255)),
		new ColorPreSetTMP("7. Blue", new Color32(76, 124, 186, 255)),
        new ColorPreSetTMP("8. Dribble_Game_Blue", new Color32(41, 169, 224, 255)),
        new ColorPreSetTMP("9. Dribble_Game_Pulse", new Color32(255, 188, 70, 255)),
		new ColorPreSetTMP("10 Ligther Grey", new Color32(210, 210, 210, 255))
    };

    public static string[] ColorPreSetNames
    {
        get 
        { 
            // Builds a new array on every read with one name per preset at the same index, so
            // position i in the result names colorPreSets[i]; editing the returned array does not
            // rename any preset.
            string[] newList = new string[colorPreSets.Length];

            for (int i = 0; i < colorPreSets.Length; i++)
            {
                newList[i] = colorPreSets[i].colorName;
            }

            return newList;
        }
    }

    /// <summary>
    /// Each of these properties creates its value at the moment it is read rather than caching it,
    /// so the HexToColor calls below run again on every access.
    /// </summary>
    public static Color32 TextWhite => new Color32(255, 255, 255, 255);
    public static Color32 TextBlack => new Color32(51, 51, 51, 255);
    public static Color32 TextRed => new Color32(193, 39, 45, 255);
    public static Color32 TextBlue => UtilityFunctions.HexToColor("16beee");
	public static Color32 TextPurple => UtilityFunctions.HexToColor("8c37ae");
	public static Color32 TextOrange => UtilityFunctions.HexToColor("ff9900");
	public static Color32 TextGreen => UtilityFunctions.HexToColor("8cc63f");
	public static Color32 TextSubtleOnLight => UtilityFunctions.HexToColor("808080");
	public static Color32 TextSubtleOnDark => UtilityFunctions.HexToColor("999999");
	public static Color32 TextCashGreen => UtilityFunctions.HexToColor("39b54a");
	/// <summary>
	/// The fourth channel is alpha on a 0 to 255 scale; 191 here gives about 75 percent opacity
	/// (191 / 255), and BGDark's 178 gives about 70 percent.
	/// </summary>
	public static Color32 BGWhite => new Color32(255, 255, 255, 191);
	public static Color32 BGWhiteZebra => new Color32(222, 222, 222, 198);
    public static Color32 BGWhiteLowAlpha => new Color32(255, 255, 255, 26);
	public static Color32 BGWhiteZebraDarkOverlay => new Color32(0, 0, 0, 25);
	public static Color32 BGWhiteHighlightRow => new Color32(210, 105, 255, 191);
	public static Color32 BGDark => new Color32(0, 0, 0, 178);
	public static Color32 BGDarkZebra => new Color32(36, 36, 36, 186);
	public static Color32 BGDarkZebraLightOverlay => new Color32(255, 255, 255, 25);
	public static Color32 BGDarkHighlightRow => new Color32(86, 0, 120, 191);
	public static Color32 BGProYellow => new Color32(221, 184, 12, 255);
	public static Color32 BGCashGreen => new Color32(131, 183, 92, 255);
	public static Color32 BGSignatureYellow => new Color32(232, 217, 170, 255);
	public static Color32 BGSignatureYellowLight => new Color32(237, 225, 187, 255);
	/// <summary>
	/// White color channels with zero alpha, so it is fully invisible, and a color interpolated
	/// toward it moves its channels toward white rather than black.
	/// </summary>
	public static Color32 Transparent => new Color32(255, 255, 255, 0);
	public static Color32 BGGreen => new Color32(131, 183, 92, 200);
	public static Color32 BGGreenLowAlpha => new Color32(131, 183, 92, 60);
	public static Color32 BGRed => new Color32(217, 72, 0, 200);
	public static Color32 BGRedReal => new Color32(217, 0, 0, 200);
	public static Color32 BGWhiteFullAlpha => new Color32(255, 255, 255, 255);
	public static Color32 BGRedFullAlpha => new Color32(217, 72, 0, 255);
	public static Color32 BGOrangeFullAlpha => new Color32(255, 153, 0, 255);
	public static Color32 BGYellowFullAlpha => new Color32(255, 214, 41, 255);
	public static Color32 BGYellowLowAlpha => new Color32(255, 214, 41, 60);
	public static Color32 BGGreenFullAlpha => new Color32(131, 183, 92, 255);
	public static Color32 BGDarkGreenFullAlpha => new Color32(77, 144, 31, 255);
	public static Color32 BGDkGray => new Color32(105, 105, 105, 255);
	public static Color32 BGDkDarkGray => new Color32(44, 44, 44, 255);
	public static Color32 BGPurple => new Color32(140, 55, 174, 255);
	public static Color32 FavPosGk => new Color32(58, 153, 41, 255);
	public static Color32 FavPosF => new Color32(226, 54, 14, 255);
	public static Color32 FavPosD => new Color32(36, 121, 198, 255);
	public static Color32 FavPosM => new Color32(224, 204, 16, 255);
	public static Color32 FavPosSide => new Color32(102, 102, 102, 255);
	public static Color32 DotActive => UtilityFunctions.HexToColor("16beee");
	public static Color32 DotInactive => new Color32(255, 255, 255, 80);
    public static Color32 DotHighlight => UtilityFunctions.HexToColor("ee6827");
	public static Color32 TransferBoughtBG => new Color32(99, 198, 68, 191);
	public static Color32 TransferLostBG => new Color32(187, 50, 50, 191);
	public static Color32 TopBarSlideMarker => UtilityFunctions.HexToColor("FFFFFFFF");
	public static Color32 TopBarSlideMarkerActive => UtilityFunctions.HexToColor("3FA9F5FF");
	public static Color32 MatchYellowCardBG => UtilityFunctions.HexToColor("ffff00");
	public static Color32 MatchRedCardBG => UtilityFunctions.HexToColor("ff0000");

    public static Color32 AttackingRed => new Color32(244, 27, 27, 255);
    public static Color32 MidfieldingYellow => new Color32(255, 173, 0, 255);
    public static Color32 DefendingBlue
    {
        get
        {
            // Read each time the property is accessed, so a change to Config.GAME takes effect on
            // the next read; CRICKET gets a light blue, and every other game value gets the green
            // (9, 208, 9) below.
            switch (Config.GAME)
            {
                case Config.GAMES.CRICKET:
                    return new Color32(0, 203, 255, 255);
                default:
                    return new Color32(9, 208, 9, 255);
            }
        }
    }
    public static Color32 GoalkeepingPurple => new Color32(97, 47, 255, 255);
    public static Color32 GoalkeepingPurpleDescription => new Color32(171, 145, 255, 255);
}

/// <summary>
/// Mutable pair of a display name and a color; the constructor copies both arguments into the
/// public fields with no checks, so a null name is stored as null.
/// </summary>
public class ColorPreSetTMP
{
    public string colorName;
    public Color32 color;
    public ColorPreSetTMP(string _colorName, Color32 _color)
    {
        this.colorName = _colorName;
        this.color = _color;
    }
}
