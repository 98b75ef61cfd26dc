/*
 * Draws one entry of the league transfer list, which is either a player sale or a closing show
 * more button. For a sale it shows the player and shirt images, names, the price and the skill
 * circles. The show more button asks the parent slide for the next batch, and SpawnPlayerCard
 * opens a card for the last player set.
 */
using Privelia;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using I2.Loc;

public class LeagueTransferCellView : EnhancedScrollerCellView
{
    /// <summary>
    /// The scroller controller assigns this after each SetData, and the button handler reads it
    /// when clicked.
    /// </summary>
    [HideInInspector]
    public LeagueTransfers_Slide slideParent;

    public GameObject playerObject;
    public GameObject showMoreObject;
    public MainButton showMoreButton;
    public TMPro.TextMeshProUGUI playerNameText;
    public TMPro.TextMeshProUGUI clubNameText;

    public CircleSkill defenseCircle;
    public CircleSkill midCircle;
    public CircleSkill attackCircle;
    public CircleSkill keeperCircle;

    public TMPro.TextMeshProUGUI soldAmountText;

    string playerID;

    public PhotoShootRequester playerProfileTexture;
    public PhotoShootRequester shirtTexture;
    public CalendarIcon calIcon;

    void OnEnable()
    {
        // The lambda reads slideParent at click time, not when it is set, so a parent assigned
        // after enabling is still used.
        showMoreButton.ButtonClick = () => { slideParent.LoadNextEntries(); };
    }

    public void SetData(LeagueTransferCellData data)
    {
        if (data.isShowMoreButton)
        {
            playerObject.SetActive(false);
            showMoreObject.SetActive(true);
        }
        else
        {
            playerObject.SetActive(true);
            showMoreObject.SetActive(false);

            playerProfileTexture.SetTexture(data.playerData, true);
            shirtTexture.SetTexture(data.clubData.kit, true);

            playerID = data.id;
            playerNameText.text = data.name;
            clubNameText.text = data.clubName;

            soldAmountText.text = "<sprite=3>" + UtilityFunctions.CashToString(data.soldAmount);

            // Skills are ordered attack, mid, defense, keeper. A keeper fills only the last slot,
            // so keeper 80 gives {0,0,0,80}, and the field skill strings must parse as integers.
            int[] fixedSkillArray;

            if (!data.isAKeeper)
            {
                int defense = int.Parse(data.defenseSkill);
                int mid = int.Parse(data.midSkill);
                int attack = int.Parse(data.attackSkill);
                fixedSkillArray = new int[] { attack, mid, defense, 0 };
            }
            else
            {
                int keeper = int.Parse(data.keeperSkill);
                fixedSkillArray = new int[] { 0, 0, 0, keeper};
            }

            SkillCircleSetup.SetSkillCirclesFixed(fixedSkillArray, defenseCircle, midCircle, attackCircle, keeperCircle, SkillCircleConfig.SkillCircleType.PLAYER);
        }
    }

    public void SpawnPlayerCard()
    {
        PlayerCard.GeneratePlayerCard3D(playerID);
    }
}
