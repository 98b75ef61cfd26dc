/*
 * Fills one league-ranks row with club, manager and league text, four skill circles, and a button
 * that opens the player's card.
 */
using Privelia;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine.UI;

public class LeagueRanksCellView : EnhancedScrollerCellView
{
    public TextMeshProUGUI managerName;
    public TextMeshProUGUI leagueLevel;
    public TextMeshProUGUI clubName;
    public TextMeshProUGUI playerID;

    public CircleSkill defenseCircle;
    public CircleSkill midCircle;
    public CircleSkill attackCircle;
    public CircleSkill keeperCircle;
    public MainButton buttonShowPlayerCard;

    /// <summary>
    /// The click handler is replaced on each call, because scroller cells are reused.
    /// </summary>
    public void SetData(LeagueRanksScrollerData data)
    {
        buttonShowPlayerCard.ButtonClick = delegate {
            ShowPlayerCard ();
        };   

        managerName.text = data.managerName;
        leagueLevel.text = data.leagueLevel;
        clubName.text = data.clubName;
        playerID.text = data.playerID + "";

        // Skill values arrive as strings; float.Parse reads them with the current culture and
        // throws on text that is not a number.
        defenseCircle.scoreValue = float.Parse(data.defenseSkill);
        defenseCircle.StartCircles(SkillCircleConfig.SkillCircleType.CLUB, false);

        midCircle.scoreValue = float.Parse(data.midSkill);
        midCircle.StartCircles(SkillCircleConfig.SkillCircleType.CLUB, false);

        attackCircle.scoreValue = float.Parse(data.attackSkill);
        attackCircle.StartCircles(SkillCircleConfig.SkillCircleType.CLUB, false);

        keeperCircle.scoreValue = float.Parse(data.keeperSkill);
        keeperCircle.StartCircles(SkillCircleConfig.SkillCircleType.CLUB, false);
    }

    /// <summary>
    /// Requests the player card using the id text shown in the row, with null as the second
    /// argument.
    /// </summary>
    void ShowPlayerCard () 
    {
        PlayerCard.GeneratePlayerCard3D (playerID.text, null); 
    }
}
