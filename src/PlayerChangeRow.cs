/*
 * Renders one pending live order as a scroller row, with the two player last names on either side
 * and an icon for the order type. SetRow fills the texts from player1 and player2, then AddIcon
 * picks the sprite from iconsConfig. A substitution gets round arrows and a position change
 * between two players gets a double arrow. A one-player position change, a tactic change or any
 * other type gets a single arrow.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;
using TMPro;

public class PlayerChangeRow : EnhancedScrollerCellView{
    public TextMeshProUGUI text;

    [Header("Parent Slide")]
    public Transform mentalityRect;
    public TextMeshProUGUI leftText;
    public TextMeshProUGUI rightText;
    public Transform grapicHolder;
    public Image icon;

    /// <summary>
    /// Views are recycled, so a missing player clears the previous row's name.
    /// </summary>
    public void SetRow(LiveTacticsList.LiveOrder data) {
        if (data.player1 != null) {
            leftText.text = data.player1.name.lastName;
        } else {
            leftText.text = string.Empty;
        }
        if (data.player2 != null) {
            rightText.text = data.player2.name.lastName;
        } else {
            rightText.text = string.Empty;
        }

        // Every branch of AddIcon assigns a sprite, so a reused row never keeps the previous
        // order's icon.
        AddIcon(data);

    }

    private void AddIcon(LiveTacticsList.LiveOrder data) {
        // Set on every call so each sprite keeps its proportions inside the icon rect.
        icon.preserveAspect = true;
        switch (data.type) {
            case LiveTacticsList.LiveOrderType.MENTALITY:
            case LiveTacticsList.LiveOrderType.ATTACKING_STYLE:
            case LiveTacticsList.LiveOrderType.FOCUS:
                icon.sprite = ConfigManager.Instance.iconsConfig.singleArrow;
                break;
            case LiveTacticsList.LiveOrderType.SUBSTITUTION:
                icon.sprite = ConfigManager.Instance.iconsConfig.roundArrows;
                break;
            case LiveTacticsList.LiveOrderType.POSITION_CHANGE:
                // A position change without player2 is the one-player case, where LiveTacticsList
                // stored position1 instead.
                if (data.player2 != null) {
                    icon.sprite = ConfigManager.Instance.iconsConfig.doubleArrow;
                }
                else {
                    icon.sprite = ConfigManager.Instance.iconsConfig.singleArrow;
                }
                break;
            default:
                icon.sprite = ConfigManager.Instance.iconsConfig.singleArrow;
                break;
        }
    }
}
