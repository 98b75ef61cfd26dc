/*
 * Fills one recycled row of a ranking list from a FanClubManagerRanksScrollerData record. SetData
 * picks one of three looks: a lone show-more button, a standard row with club name, shirt and
 * flag, or a simple row with a combined position-and-name label. Every branch then sets the four
 * skill circles, the background, and a yellow or white text tint for the player's own club. The
 * row keeps the user and club ids as strings so the scroller controller's click handler can read
 * clubId when the row is pressed. FanClubManagerRanksScrollerData is the plain record the
 * controller builds for each row.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class FanClubManagerRanksCellView : EnhancedScrollerCellView
{
    public GameObject standardCell;
    public GameObject showMoreButton;
    public TextMeshProUGUI managerName;
    public TextMeshProUGUI leagueLevel;
    public MainButton buttonShowMore;
    public MainButton buttonStandardCell;
    public Image nationality;
    public Image nationalitySimple;
    public TextMeshProUGUI positionAndClubname;
    public TextMeshProUGUI managerPosAndName;
    public Image cellBackground;
    /// <summary>
    /// Both ids are set by SetData on data rows only; the controller's click handler reads clubId
    /// from this view at the moment of the press.
    /// </summary>
    [HideInInspector]
    public string userId;
    [HideInInspector]
    public string clubId;
    public ProfilePicture profilePicture;
    public Image managerIcon;
    public int managerNameLenght;
    public GameObject clubShirtObject;
    public GameObject teamName;
    public Image leagueTypeIcon;
    public CircleSkill defenseCircle;
    public CircleSkill midCircle;
    public CircleSkill attackCircle;
    public CircleSkill keeperCircle;
    public PhotoShootRequester pictureForTshirt;
    public GameObject simpleLayoutObjects;
    public bool simpleLayout;
    private bool showFlag;
    /// <summary>
    /// The scroller reuses cell views, so each call overwrites what the previous record set. The
    /// branches are tested in order, so a show-more record never reaches the data branches.
    /// </summary>
    public void SetData(FanClubManagerRanksScrollerData data)
    {
        showFlag = data.showFlag;

        // Show-more records carry no club data, so only the button is switched on and the text
        // fields keep whatever an earlier record left.
        if (data.isShowMoreButton)
        {
            standardCell.SetActive(false);
            showMoreButton.SetActive(true);
        }
        else if (!data.isSimpleLayout)
        {
            standardCell.SetActive(true);
            showMoreButton.SetActive(false);
            managerName.text = data.managerName;
            // With a league type, the icon and division text come from the league helpers. Without
            // one, only the raw division number is shown (3 becomes "3") and the icon is left as
            // it was.
            if (data.hasLeagueType)
            {
                leagueTypeIcon.GetComponent<Image>().sprite = Privelia.Club.ClubLeagueTypeIconFromToken(data.leagueLevelType);
                leagueLevel.text = Privelia.Club.GetLeagueDivisionText(data.leagueLevelType, data.leagueLevel);
            }
            else
            {
                leagueLevel.text = data.leagueLevel + "";
            }
            userId = data.userId + "";
            clubId = data.clubId + "";
            profilePicture.SetPicture(data.userId);
            positionAndClubname.text = data.rankPosition + ". " + data.clubName;
            if (showFlag)
            {
                nationality.sprite = ConfigManager.Instance.flagConfig.GetFlagSprite(data.countryId);
                // The flag sits after the rendered name: its x is the name's preferred width minus
                // 170, so a name 200 units wide puts the flag at x 30.
                nationality.transform.localPosition = new Vector3(managerName.preferredWidth - 170, -16.4f, 0);
            }
            else
            {
                nationality.gameObject.SetActive(false);
            }
            // The shirt texture is replaced only when the record asks for it; otherwise the reused
            // view keeps its previous texture.
            if (data.showShirt)
            {
                pictureForTshirt.SetTexture(data.clubKitForTshirt);
            }

        }
        else if (data.isSimpleLayout)
        {
            standardCell.SetActive(true);
            showMoreButton.SetActive(false);
            // The simple layout hides the shirt and team name and shows its own objects, with the
            // rank already folded into managerPosAndName.
            clubShirtObject.SetActive(false);
            teamName.SetActive(false);
            simpleLayoutObjects.SetActive(true);
            if (data.hasLeagueType)
            {
                leagueTypeIcon.GetComponent<Image>().sprite = Privelia.Club.ClubLeagueTypeIconFromToken(data.leagueLevelType);
                leagueLevel.text = Privelia.Club.GetLeagueDivisionText(data.leagueLevelType, data.leagueLevel);
            }
            else
            {
                leagueLevel.text = data.leagueLevel + "";
            }
            profilePicture.SetPicture(data.userId);
            clubId = data.clubId + "";
            userId = data.userId + "";
            managerPosAndName.text = data.managerPosAndName;
            if (showFlag)
            {
                nationalitySimple.sprite = ConfigManager.Instance.flagConfig.GetFlagSprite(data.countryId);
                // This uses the same placement as the standard flag, but measured from the
                // combined label, with an offset of 75 and a fixed y of 2.
                nationalitySimple.transform.localPosition = new Vector3(managerPosAndName.preferredWidth -75f, 2, 0);
            }           
        }

        // These calls run for all three kinds of record, so a show-more record gets circles built
        // from zero skill values.
        defenseCircle.SetupSkillCircle(3, data.defenseSkill, false, SkillCircleConfig.SkillCircleType.CLUB);
        midCircle.SetupSkillCircle(2, data.midSkill, false, SkillCircleConfig.SkillCircleType.CLUB);
        attackCircle.SetupSkillCircle(1, data.attackSkill, false, SkillCircleConfig.SkillCircleType.CLUB);
        keeperCircle.SetupSkillCircle(4, data.keeperSkill, false, SkillCircleConfig.SkillCircleType.CLUB);
        cellBackground.sprite = ConfigManager.Instance.colorConfig.buttonGreen;

        // The tint is written in both cases because a reused view may still carry the yellow from
        // an earlier own-club row.
        if (data.isOwnClub)
        {
            managerName.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
            positionAndClubname.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
            managerIcon.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
            managerPosAndName.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
        }
        else
        {
            managerName.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
            positionAndClubname.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
            managerIcon.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
            managerPosAndName.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
        }

    }
}

/// <summary>
/// Plain per-row record built by the scroller controller; the show-more and own-club flags default
/// to false.
/// </summary>
public class FanClubManagerRanksScrollerData
{
    public string managerPosAndName;
    public string clubName;
    public string managerName;
    /// <summary>
    /// The rank is kept as text and joined to the club name as "N. Club" by the cell view.
    /// </summary>
    public string rankPosition;
    public int leagueLevel;
    public bool hasLeagueType;
    public Privelia.Club.LeaguelLevelType leagueLevelType;
    public long userId;
    public long clubId;
    public string countryId;
    public int attackSkill;
    public int midSkill;
    public int defenseSkill;
    public int keeperSkill;
    public Privelia.ClubKit clubKitForTshirt;
    public bool isShowMoreButton = false;
    public bool isOwnClub = false;
    public bool showFlag;
    public bool showShirt;
    public bool isSimpleLayout;


}
