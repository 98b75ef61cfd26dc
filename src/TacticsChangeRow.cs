using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One choice in the live attacking-style or focus list. value and rowType are what the list
/// reports when the row is tapped; the style the club plays now is marked and its text coloured.
/// </summary>
public class TacticsChangeRow : EnhancedScrollerCellView
{
    public TextMeshProUGUI label;
    public GameObject selectedMark;
    public Image backGroundShade;

    [HideInInspector] public int value;
    [HideInInspector] public Tactics.TacticsChangeType rowType;

    /// <summary>
    /// Rows are recycled, so every part is set again, including the mark of an unselected row.
    /// Every second row (odd index) gets the shaded background.
    /// </summary>
    public void SetRow(LiveTacticsChangeList.TacticsLiveChange data, int index)
    {
        value = data.value;
        rowType = data.type;

        if (rowType == Tactics.TacticsChangeType.ATTACK)
        {
            label.text = LocalizeHelper.AttackingStyle(value);
        }
        else
        {
            label.text = LocalizeHelper.FocusSide(value);
        }

        selectedMark.SetActive(data.selected);
        label.color = data.selected ? (Color)ColorSwatches.GetTextColor(TextColorPresets.YELLOW) : (Color)ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);

        Color shade = ConfigManager.Instance.colorConfig.rowShadeUsed;
        backGroundShade.color = index % 2 == 1 ? shade : new Color(shade.r, shade.g, shade.b, 0f);
    }
}
