/*
 * Collects the icon sprites for league levels, match events, panel toggles, live tactics,
 * boosters, achievements, chests and staff in one asset that other code reads through public
 * fields.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IconsConfig", menuName = "Trophy Slug/IconsConfig", order = 1)]
public class IconsConfig : ScriptableObject
{
    [Header("League Levels")]
    public Sprite normalLeague;
    public Sprite superLeagueBronze;
    public Sprite superLeagueSilver;
    public Sprite premierLeague;

    [Header("Match Icons")]
    public Sprite matchRed;
    public Sprite matchYellow;
    public Sprite matchYellowRed;
    public Sprite matchSubOut;
    public Sprite matchSubIn;
    public Sprite matchGoal;
    public Sprite matchInjury;
    public Sprite matchMom;
    public Sprite matchPenalty;
    public Sprite matchPenaltyMiss;
    public Sprite matchShotON;
    public Sprite matchShotOFF;

    [Header("Expand Panel Icons")]
    public Sprite expandPanelExpand;
    public Sprite expandPanelCollapse;

    [Header("Live Match Tactics Icons")]
    public Sprite singleArrow;
    public Sprite doubleArrow;
    public Sprite roundArrows;

    [Header("Match Boosters")]
    public Sprite defenceCard;
    public Sprite midCard;
    public Sprite attackCard;

    [Header("Achievements")]
    public Sprite[] achievements;
    public Sprite[] achievementsBorder;
    public Sprite[] achievementsBorderSolo;

    [Header("Chests")]
    public Sprite[] chests;

    [Header("Staff")]
    public Sprite[] staff;
    public Sprite[] staffSmall;
}
