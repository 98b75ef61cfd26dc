using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using TMPro;

/// <summary>
/// This is the view of the cell. The scroller calls GetCellView
/// per cell and will reuse cell views. This shows how to set
/// the cell view.
/// </summary>
public class ClubTransfer_CellView : EnhancedScrollerCellView
{
    /// <summary>
    /// This is a reference to the game object that holds the player data
    /// </summary>
    public GameObject playerObject;
    /// <summary>
    /// This is a reference to the game object for show more button
    /// </summary>
    public GameObject showMoreObject;
    /// <summary>
    /// This is a reference to the slide parent, used for using references that is not available on this script
    /// </summary>
    [HideInInspector]
    public ClubTransfer_Slide slideParent;
    /// <summary>
    /// GameObject for the show more (load more) button
    /// </summary>
    public MainButton showMoreButton;
    /// <summary>
    /// button for spawning player card in 3D
    /// </summary>
    public MainButton buttonSpawnPlayerCard;
    /// <summary>
    /// Player name
    /// </summary>
    public TextMeshProUGUI playerNameText;
    /// <summary>
    /// Defense skill circle visualized
    /// </summary>
    public CircleSkill defenseCircle;
    /// <summary>
    /// Mid skill circle visualized
    /// </summary>
    public CircleSkill midCircle;
    /// <summary>
    /// attack circle visualized
    /// </summary>
    public CircleSkill attackCircle;

    /// <summary>
    /// keeper circle visualized
    /// </summary>
    public CircleSkill keeperCircle;
    /// <summary>
    /// Amount of transfer fee sold
    /// </summary>
    public TextMeshProUGUI soldAmountText;
    /// <summary>
    /// Id of the player, used to spawn the player card
    /// </summary>
    private string playerID;
    /// <summary>
    /// Reference to the player icon class
    /// </summary>
    public PhotoShootRequester playerProfileTexture;
    /// <summary>
    /// Calendar icon showing the transfer date
    /// </summary>
    public CalendarIcon calIcon;

    /// <summary>
    /// Add listeners on object spawning or reusing
    /// </summary>
    void OnEnable()
    {
        //Add show player and load more functions
        showMoreButton.ButtonClick = delegate
        {
            // slideParent is assigned by the scroller controller after SetData, so it is read at
            // click time rather than at enable time.
            slideParent.LoadNextEntries();
        };
        buttonSpawnPlayerCard.ButtonClick = delegate
        {
            SpawnPlayerCard();
        };
    }

    /// <summary>
    /// This function sets all the data for the cell view
    /// </summary>
    /// <param name="data">the scroller data that the cell is representing</param>
    public void SetData(ClubTransfer_ScrollerData data)
    {
        //Check if it is loading next entries "show more" button, if it is, disable the player object and enable show more object
        //If its loading player card, then enable the player object and disable show more
        if (data.isShowMoreButton)
        {
            // Reused cell views can switch between a player row and the load-more row, so both
            // objects are always set explicitly.
            playerObject.SetActive(false);
            showMoreObject.SetActive(true);
        }
        else
        {
            //Set active the player objects and disable show more
            playerObject.SetActive(true);
            showMoreObject.SetActive(false);

            playerProfileTexture.SetTexture(data.playerData, true);

            // Stored so the card button spawns the player this view currently shows, since the
            // view may be recycled.
            playerID = data.id; 

            playerNameText.text = data.name;
            // soldAmount is formatted by CashToString and prefixed with a TMP inline sprite tag.
            soldAmountText.text = "<sprite=3>" + UtilityFunctions.CashToString(data.soldAmount);

            calIcon.SetDate(Pro11Helper.TimeConverter(data.soldDate, Pro11Helper.TimeConvertOptionsEnum.DayNumber));
            calIcon.SetMonth(Pro11Helper.TimeConverter(data.soldDate, Pro11Helper.TimeConvertOptionsEnum.MonthAbbrOnly, true));

            //Setup skills circle and check if this player is a keeper or not
            int[] skills;
            // Skill strings come from the scroller data as text, so int.Parse throws if a field is
            // empty or not numeric.
            if (!data.isAKeeper)
            {
                var defenseSkill = int.Parse(data.defenseSkill);
                var midSkill = int.Parse(data.midSkill);
                var attackSkill = int.Parse(data.attackSkill);
                // Order is attack, mid, defense, keeper; a field player gets 0 for keeper.
                skills = new int[4] { attackSkill, midSkill, defenseSkill, 0 };
            }
            else
            {
                var goalkeeperSkill = int.Parse(data.keeperSkill);
                // A keeper gets 0 for the three field skills and only the keeper slot filled.
                skills = new int[4] { 0, 0, 0, goalkeeperSkill};
            }
            SkillCircleSetup.SetSkillCirclesFixed(skills, defenseCircle, midCircle, attackCircle, keeperCircle, SkillCircleConfig.SkillCircleType.PLAYER, true, 0);
        }
    }

    /// <summary>
    /// Spawns the 3D player card for this player
    /// </summary>
    void SpawnPlayerCard()
    {
        PlayerCard.GeneratePlayerCard3D(playerID);
    }
}
