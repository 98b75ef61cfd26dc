using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A stat number on a coloured tile, as in the set-piece taker lists: a skill gets its tier
/// colour (AttributeColor), a plain number such as routine or age only its text.
/// </summary>
[RequireComponent(typeof(Image))]
public class SkillNumbers : MonoBehaviour
{
    public TextMeshProUGUI valueLabel;

    public void SetSkill(int skill)
    {
        valueLabel.text = skill + string.Empty;
        GetComponent<Image>().color = AttributeColor.ParseAColor(skill);
    }

    public void SetValueWithString(string value)
    {
        valueLabel.text = value;
    }
}
