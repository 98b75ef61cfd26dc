/*
 * One row of the player picker: Init sets the name, the photo and the id, and picks two stats to
 * show from the modal type. Corner shows crossing and technique, free kicks finishing and
 * technique, penalty finishing and routine, captain routine and age.
 */
using UnityEngine;
using Privelia;

public class TacticsPlayerSelectButton : MonoBehaviour
{
    public PhotoShootRequester playerCircle;
    public SkillNumbers value1;
    public SkillNumbers value2;
    public MainButton thisButton;

    /// <summary>
    /// Read by the picker's click handler to report which player was chosen.
    /// </summary>
    public long id;

    public void Init(MatchPlayer player, TacticsPlayerSelect_ModalContent.TacticsPlayerModalType type)
    {
        thisButton.SetLabel(player.name.fullName);
        playerCircle.SetTexture(player);
        id = player.id;

        switch (type)
        {
            case TacticsPlayerSelect_ModalContent.TacticsPlayerModalType.CORNER:
                value1.SetSkill(player.skills.crossing);
                value2.SetSkill(player.skills.technique);
                break;
            case TacticsPlayerSelect_ModalContent.TacticsPlayerModalType.FREEKICKS:
                value1.SetSkill(player.skills.finishing);
                value2.SetSkill(player.skills.technique);
                break;
            case TacticsPlayerSelect_ModalContent.TacticsPlayerModalType.PENALTY:
                value1.SetSkill(player.skills.finishing);
                // Routine and age are shown as plain text through SetValueWithString rather than
                // as skills.
                value2.SetValueWithString(player.routine + string.Empty);      
                break;
            case TacticsPlayerSelect_ModalContent.TacticsPlayerModalType.CAPTAIN:
                value1.SetValueWithString(player.routine + string.Empty);
                value2.SetValueWithString(player.age.ageInYears + string.Empty);

                // The alpha of 0 makes both value images fully transparent for captain rows.
                value1.GetComponent<UnityEngine.UI.Image>().color = new Color(0.37f, 0.75f, 131f, 0f);
                value2.GetComponent<UnityEngine.UI.Image>().color = new Color(0.37f, 0.75f, 131f, 0f);
                break;
            default:
                break;
        }
    }
}
