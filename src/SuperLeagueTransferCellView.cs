/*
 * Displays one transfer row, either a sold player with club kit, price and skill circles, or a
 * show-more row that asks the owning slide for further entries. Skill values arrive as text and
 * are parsed to integers here, and the player id is kept so a 3D player card can be spawned later.
 */
using UnityEngine;
using TMPro;
using EnhancedUI.EnhancedScroller;
using static SkillCircleConfig;
using Privelia;

public class SuperLeagueTransferCellView : EnhancedScrollerCellView
{
    /// <summary>
    /// Assigned by the scroller controller after each SetData, and read when the show-more button
    /// is clicked.
    /// </summary>
    [HideInInspector]
    public SuperLeagueTransfers_Slide slideParent;
    public GameObject playerObject;
    public GameObject showMoreObject;
    public MainButton showMoreButton;
    public TextMeshProUGUI playerNameText;
    public TextMeshProUGUI clubNameText;
    public CircleSkill defenseCircle;
    public CircleSkill midCircle;
    public CircleSkill attackCircle;
    public CircleSkill keeperCircle;
    public TextMeshProUGUI soldAmountText;

    private string playerID;

    public PhotoShootRequester playerProfileTexture;
    public PhotoShootRequester shirtTexture;

    public CalendarIcon calIcon;


    private void OnEnable()
    {
        // Assigned rather than added, so re-enabling a reused cell leaves a single handler.
        showMoreButton.ButtonClick = delegate ()
        {
            slideParent.LoadNextEntries();
        };
    }

    public void SetData(SuperLeagueTransferCellData data)
    {
        if (!data.isShowMoreButton)
        {
            playerObject.SetActive(true);
            showMoreObject.SetActive(false);
            playerProfileTexture.SetTexture(data.playerData, true);
            shirtTexture.SetTexture(data.clubData.kit, true);

            playerID = data.id;

            playerNameText.text = data.name;
            clubNameText.text = data.clubName;
            soldAmountText.text = "<sprite=3>" + UtilityFunctions.CashToString(data.soldAmount, false, null);

            //Converting Skills to Int
            int[] skills;
            // Only the strings matching isAKeeper are parsed; an outfield player becomes {attack,
            // mid, defense, 0} and a keeper {0, 0, 0, keeper}, so keeper skill "80" gives {0, 0,
            // 0, 80}.
            if(!data.isAKeeper)
            {
                int defense = int.Parse(data.defenseSkill);
                int mid = int.Parse(data.midSkill);
                int attack = int.Parse(data.attackSkill);

                skills = new int[] { attack, mid, defense, 0 };
            }
            else
            {
                int goalKeeper = int.Parse(data.keeperSkill);

                skills = new int[] { 0, 0, 0, goalKeeper };
            }
            SkillCircleSetup.SetSkillCirclesFixed(skills, defenseCircle, midCircle, attackCircle, keeperCircle, SkillCircleConfig.SkillCircleType.PLAYER, true, 0f);
        }
        else
        {
            playerObject.SetActive(false);
            showMoreObject.SetActive(true);
        }
    }

    public void SpawnPlayerCard()
    {
        // Uses the id stored by the last SetData; the null is cast to ClubKit to select that
        // overload.
        PlayerCard.GeneratePlayerCard3D(playerID, (ClubKit)null);
    }
}

public class SuperLeagueTransferCellData
{
    public Player playerData;
    public Club clubData;
    public string id;
    public string name;
    public string clubName;
    public string attackSkill;
    public string midSkill;
    public string defenseSkill;
    public string keeperSkill;
    public bool isAKeeper;
    /// <summary>
    /// Marks a placeholder row with no player data, shown as the show-more button.
    /// </summary>
    public bool isShowMoreButton;
    public long soldDate;
    public long soldAmount;
}
