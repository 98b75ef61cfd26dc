using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One skill circle: the skill's value in the middle of a body tinted in the skill's colour
/// (attack red, midfield orange, defence blue, goalkeeping purple, from SkillCircleConfig). A
/// dominant circle, the player's or club's best skill, shows its colour; the others are greyed.
/// </summary>
public class CircleSkill : MonoBehaviour
{
    /// <summary>
    /// The skill a circle shows, numbered as circleSkillType; NONE shows no circle.
    /// </summary>
    public enum SkillCircleType
    {
        NONE = 0,
        ATTACK = 1,
        MIDFIELD = 2,
        DEFENSE = 3,
        GOALKEEPER = 4
    }

    /// <summary>1 attack, 2 midfield, 3 defence, 4 goalkeeping.</summary>
    public int circleSkillType;
    public float scoreValue;

    public TextMeshProUGUI scoreLabel;
    public Image skillCircleBodySprite;
    /// <summary>The highlight ring shown around a selected circle.</summary>
    public GameObject rim;

    public SkillCircleConfig.SkillCircleType CircleType { get; private set; }
    public bool IsDominant { get; private set; }

    /// <summary>
    /// Shows value for the skill numbered skillType. animate pops the circle in after delay
    /// seconds instead of showing it at once.
    /// </summary>
    public void SetupSkillCircle(int skillType, int value, bool animate, SkillCircleConfig.SkillCircleType circleType, float delay = 0f)
    {
        circleSkillType = skillType;
        scoreValue = value;
        StartCircles(circleType, animate, delay);
    }

    /// <summary>
    /// Shows scoreValue in the skill's colour, as a dominant circle.
    /// </summary>
    public void StartCircles(SkillCircleConfig.SkillCircleType circleType, bool animate = true)
    {
        StartCircles(circleType, animate, 0f);
    }

    private void StartCircles(SkillCircleConfig.SkillCircleType circleType, bool animate, float delay)
    {
        CircleType = circleType;
        ShowValue();
        SetColors(true);

        if (animate)
        {
            transform.localScale = Vector3.zero;
            LeanTween.scale(gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack).setDelay(delay);
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Shows scoreValue; with noColors the body is greyed as a non-dominant circle, otherwise it
    /// takes the skill's colour.
    /// </summary>
    public void StartCirclesNoColors(bool noColors)
    {
        ShowValue();
        SetColors(!noColors);
    }

    /// <summary>
    /// Dominant: the skill's colour and the dominant label colour; otherwise the greyed body and
    /// the non-dominant label colour.
    /// </summary>
    public void SetColors(bool dominant)
    {
        IsDominant = dominant;
        SkillCircleConfig config = ConfigManager.Instance.skillCircleConfig;
        if (skillCircleBodySprite != null)
        {
            skillCircleBodySprite.color = dominant ? SkillColor(config) : config.skillCircleBodyColorNonDominating;
        }
        if (scoreLabel != null)
        {
            scoreLabel.color = dominant ? config.skillCircleTextLabelDominant : config.skillCircleTextLabelNonDominant;
        }
    }

    /// <summary>
    /// An empty, greyed circle (a search with no skill picked yet); showValue keeps the number.
    /// </summary>
    public void BlankCircles(bool showValue)
    {
        if (scoreLabel != null)
        {
            scoreLabel.text = showValue ? FormatValue() : string.Empty;
        }
        SetColors(false);
        DeactivateRim();
    }

    public void ActivateRim()
    {
        if (rim != null)
        {
            rim.SetActive(true);
        }
    }

    public void DeactivateRim()
    {
        if (rim != null)
        {
            rim.SetActive(false);
        }
    }

    private void ShowValue()
    {
        if (scoreLabel != null)
        {
            scoreLabel.text = FormatValue();
        }
    }

    private string FormatValue()
    {
        return Mathf.RoundToInt(scoreValue).ToString();
    }

    private Color SkillColor(SkillCircleConfig config)
    {
        switch (circleSkillType)
        {
            case 1:
                return config.attackColor;
            case 2:
                return config.midfieldColor;
            case 3:
                return Config.GAME == Config.GAMES.WSM ? config.defenceColor_WSL : config.defenceColor;
            case 4:
                return config.goalkeeperColor;
            default:
                return config.skillCircleBodyColorNonDominating;
        }
    }
}
