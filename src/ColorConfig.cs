/*
 * Holds UI colours and button sprites in one ScriptableObject asset that is edited in the
 * Inspector and read through public fields. It has no methods, so every value comes from the
 * asset. Several groups keep a base value beside _WSL and Privelia (or PRIVELIA) variants, and
 * choosing among them is left to whoever reads the fields.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AchievementConfig", menuName = "Trophy Slug/AchievementConfig", order = 1)]
public class ColorConfig : ScriptableObject
{
    [Header("PhotoShoot Row Circles")]
    public Color photoShootBackgroundGreen;
    public Color photoShootBackgroundGrey;
    public Color photoShootBackgroundRed;
    public Color photoShootBackgroundYellow;
    public Color photoShootBackgroundBlue;
    /// <summary>
    /// The _WSL and _Privelia variants sit beside the base colours so callers can pick a themed set;
    /// each variant needs its own value in the asset.
    /// </summary>
    public Color photoShootBackgroundGreen_WSL;
    public Color photoShootBackgroundGreen_Privelia;

    [Header("Button Sprites")]
    public Sprite buttonGreen;
    public Sprite buttonGreenSpecial;
    public Sprite buttonGreenActive;
    public Sprite buttonGreenHighlight;
    public Sprite buttonGreenHighLightWin;
    public Sprite buttonGrey;
    public Sprite buttonOrange;
    public Sprite buttonOrangeActive;
    public Sprite buttonRed;
    public Sprite buttonBlue;
    public Sprite buttonBlueActive;
    public Sprite buttonBlack;
    public Sprite buttonWhite;
    public Sprite buttonYellow;
    public Sprite buttonCornerBlue;
    public Sprite buttonCornerRed;

    [Header("Attribute Colors")]
    public Color32 attributeTier1;
    public Color32 attributeTier2;
    public Color32 attributeTier3;
    public Color32 attributeTier4;
    public Color32 attributeTier5;
    /// <summary>
    /// The tier colours come in three sets of five (base, _WSL and _PRIVELIA), and each set is
    /// filled in separately in the asset.
    /// </summary>
    public Color32 attributeTier1_WSL;
    public Color32 attributeTier2_WSL;
    public Color32 attributeTier3_WSL;
    public Color32 attributeTier4_WSL;
    public Color32 attributeTier5_WSL;
    public Color32 attributeTier1_PRIVELIA;
    public Color32 attributeTier2_PRIVELIA;
    public Color32 attributeTier3_PRIVELIA;
    public Color32 attributeTier4_PRIVELIA;
    public Color32 attributeTier5_PRIVELIA;

    [Header("League-Table Boxes")]
    public Color leagueTableBoxWin;
    public Color leagueTableBoxDraw;
    public Color leagueTableBoxLoss;

    [Header("StepColor")]
    public Color stepActive;
    public Color stepPending;

    [Header("Top Bar Slider")]
    public Color topBarSliderDefault;
    public Color topBarSliderActive;
    public Color topBarSliderDefault_WSL;
    public Color topBarSliderActive_WSL;
    public Color topBarSliderDefault_Privelia;
    public Color topBarSliderActive_Privelia;

    [Header("Tactics Position Colors")]
    public Color selectedPlayerColor;
    public Color orangePositionColor;
    public Color yellowPositionColor;
    public Color greenPositionColor;
    public Color redPositionColor;

    [Header("Row shading")]
    public Color privelia_RowShade;
    public Color wsl_RowShade;
    /// <summary>
    /// Nothing in this class copies a themed shade into rowShadeUsed or use_SliderBarColoring; like
    /// every field here, they hold whatever the asset or a caller assigns.
    /// </summary>
    public Color rowShadeUsed;

    [Header("Sliderbar coloring")]
    public Color privelia_SliderBarColoring;
    public Color wsl_SliderBarColoring;
    public Color use_SliderBarColoring;
}
