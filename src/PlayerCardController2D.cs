using Privelia;
using TMPro;
using UnityEngine;

/// <summary>
/// The flat player card: photo, name, rarity and the skill circles of one player, with an
/// optional price tag and "new" mark. PlayerCard.GeneratePlayerCard2D places it.
/// </summary>
public class PlayerCardController2D : MonoBehaviour
{
    public PhotoShootRequester playerPhoto;
    public TextMeshProUGUI playerNameLabel;
    public TextMeshProUGUI rarityLabel;

    [Header("Skill circles")]
    public CircleSkill highCircle;
    public CircleSkill mediumCircle;
    public CircleSkill lowCircle;
    public CircleSkill goalCircle;

    [Header("Marks")]
    public GameObject newPlayerMark;
    public GameObject priceLabel;
    public TextMeshProUGUI priceLabelText;

    /// <summary>
    /// Set once the player on this card is sold.
    /// </summary>
    public bool hasBeenSold = false;

    /// <summary>
    /// The player the card shows.
    /// </summary>
    public Player CardInfo { get; private set; }

    /// <summary>
    /// Shows the player: photo, name, rarity and skill circles. The price tag and the "new" mark
    /// are cleared; callers set them again when they want them.
    /// </summary>
    public void RefreshPlayerCard(Player player)
    {
        CardInfo = player;
        hasBeenSold = false;
        if (player == null)
        {
            return;
        }

        if (playerPhoto != null)
        {
            playerPhoto.SetTexture(player);
        }
        if (playerNameLabel != null && player.name != null)
        {
            playerNameLabel.text = player.name.fullName;
        }
        if (rarityLabel != null)
        {
            rarityLabel.text = Pro11Helper.GetPlayerRarityName(Mathf.Clamp(player.rarity, 0, 6));
        }

        if (player.skillSum != null)
        {
            int[] skills = player.skillSum.goalkeeper != 0
                ? new int[] { 0, 0, 0, player.skillSum.goalkeeper }
                : new int[] { player.skillSum.attack, player.skillSum.midfield, player.skillSum.defense, 0 };
            SkillCircleSetup.SetSkillCircles(skills, highCircle, mediumCircle, lowCircle, goalCircle, SkillCircleConfig.SkillCircleType.PLAYER, false, 0f);
        }

        if (newPlayerMark != null)
        {
            newPlayerMark.SetActive(false);
        }
        DeactivatePriceLabel();
    }

    /// <summary>
    /// Shows the "new" mark on a player who joined since the squad was last seen.
    /// </summary>
    public void CheckForNewPlayerAndMark()
    {
        if (newPlayerMark != null)
        {
            newPlayerMark.SetActive(CardInfo != null && CardInfo.is_new);
        }
    }

    /// <summary>
    /// A tap on the card (its Button) opens the player's 3D card.
    /// </summary>
    public void OpenPlayerCard3D()
    {
        if (CardInfo != null)
        {
            PlayerCard.GeneratePlayerCard3D(CardInfo.id + string.Empty);
        }
    }

    public void SetPriceLabel(long price)
    {
        if (priceLabel != null)
        {
            priceLabel.SetActive(true);
        }
        if (priceLabelText != null)
        {
            priceLabelText.text = "<sprite=3>" + UtilityFunctions.CashToString(price);
        }
    }

    public void DeactivatePriceLabel()
    {
        if (priceLabel != null)
        {
            priceLabel.SetActive(false);
        }
    }

    /// <summary>
    /// The listed price dropped by amount: the tag shows the lower price with a shake.
    /// </summary>
    public void PriceReduction(long amount)
    {
        if (CardInfo == null || CardInfo.transfer == null)
        {
            return;
        }
        long priceBefore = CardInfo.transfer.price;
        CardInfo.transfer.price -= amount;
        if (priceLabelText != null)
        {
            Pro11Helper.ShakeIt(amount, priceBefore, priceLabelText.gameObject, 5);
        }
    }

    /// <summary>
    /// Pops the circles by the given gains (high, medium, low, goalkeeper), as after a training.
    /// </summary>
    public void AnimateSkillCircleGains(int highGain, int mediumGain, int lowGain, int goalkeeperGain)
    {
        PopCircle(highCircle, highGain);
        PopCircle(mediumCircle, mediumGain);
        PopCircle(lowCircle, lowGain);
        PopCircle(goalCircle, goalkeeperGain);
    }

    private void PopCircle(CircleSkill circle, int gain)
    {
        if (circle == null || gain <= 0)
        {
            return;
        }
        circle.transform.localScale = Vector3.one;
        LeanTween.scale(circle.gameObject, Vector3.one * 1.25f, 0.25f).setEase(LeanTweenType.easeOutQuad).setLoopPingPong(1);
    }

    /// <summary>
    /// Confetti over the card for a rare find (rarity 3, super rare, and above).
    /// </summary>
    public void ActivateConfetti(int rarity)
    {
        if (rarity < 3 || ConfigManager.Instance.prefabConfig.conffettiSpawn == null)
        {
            return;
        }
        GameObject confetti = Instantiate(ConfigManager.Instance.prefabConfig.conffettiSpawn, transform, false);
        confetti.SetActive(true);
    }
}
