/// <summary>
/// Text colours ColorSwatches.GetTextColor hands out; the order follows ColorSwatches.colorPreSets.
/// </summary>
public enum TextColorPresets
{
    DEFAULT_WHITE,
    BLACK,
    YELLOW,
    RED,
    GREEN,
    GREY,
    LIGHTGREY,
    BLUE,
    DRIBBLE_GAME_BLUE,
    DRIBBLE_GAME_PULSE,
    LIGHTERGREY
}
