/*
 * Stores skill circle display settings as a ScriptableObject asset: one colour per playing
 * position, label and body colours, alternative defence colours and three SkillCircleType choices.
 */
using UnityEngine;

public class SkillCircleConfig : ScriptableObject
{
    /// <summary>
    /// Members start at 1, so a field still holding the enum default of 0 matches none of them.
    /// </summary>
    public enum SkillCircleType
    {
        PLAYER = 1,
        CLUB = 2,
        TEAM = 3,
    }

    public Color32 attackColor = new Color32(228, 43, 43, 255);
    public Color32 midfieldColor = new Color32(255, 116, 0, 255);
    public Color32 defenceColor = new Color32(0, 203, 255, 255);
    public Color32 goalkeeperColor = new Color32(99, 60, 255, 255);

    public Color skillCircleTextLabelDominant;
    public Color skillCircleTextLabelNonDominant;
    public Color skillCircleBodyColorNonDominating;

    /// <summary>
    /// Alternative defence colours; the Privelia default has the same RGB value as defenceColor.
    /// </summary>
    public Color32 defenceColor_WSL = new Color32(9, 208, 9, 255);
    public Color32 defenceColor_Privelia = new Color32(0, 203, 255, 255);
    public SkillCircleType skillCircleClub;
    public SkillCircleType skillCircleTeam;
    public SkillCircleType skillCirclePlayer;

}
