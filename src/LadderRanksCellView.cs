/*
 * Renders one row of the ladder ranks scroller: either a "show more" cell or a club row with rank,
 * points, kit, league and prize. The show-more button changes paging fields on the current slide's
 * LadderRanks_Slide and then reloads with its current sort type. A row click opens that club's
 * page using the id stored by SetData.
 */
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Privelia;

public class LadderRanksCellView : EnhancedScrollerCellView
{
    public GameObject showMore;
    public GameObject cellObj;
    
    public TextMeshProUGUI positionText;
    public TextMeshProUGUI pointsText;
    public PhotoShootRequester pictureForTshirt;
    public TextMeshProUGUI clubName;
    public TextMeshProUGUI managerName;
    public TextMeshProUGUI leagueLevel;
    public TextMeshProUGUI prizeText;
    public Image nationality;
    
    public Image cellBackground;
    public Image managerIcon;
    public Image leagueTypeIcon;
    
    public MainButton showMoreBtn;
    public MainButton cellBtn;

    /// <summary>
    /// Club id of the row currently shown, set in SetData and used by the row's click handler.
    /// </summary>
    private long id;
    private bool showFlag; 

    /// <summary>
    /// Handlers are reassigned each time the cell is enabled.
    /// </summary>
    private void OnEnable()
    {
        showMoreBtn.ButtonClick = delegate
        {
            // The first press keeps the offset unchanged and later presses advance it by 20: at
            // press count 0 the offset stays put, and at count 1 it grows by 20. The press count
            // rises in either case.
            if (PageManager.Instance.CurrentSlide.GetComponent<LadderRanks_Slide>().showMorePresses >= 1)
            {
                PageManager.Instance.CurrentSlide.GetComponent<LadderRanks_Slide>().offset += 20;
            }
            PageManager.Instance.CurrentSlide.GetComponent<LadderRanks_Slide>().showMorePresses += 1;
            PageManager.Instance.CurrentSlide.GetComponent<LadderRanks_Slide>().isFirstLoad = false;
            string type = PageManager.Instance.CurrentSlide.GetComponent<LadderRanks_Slide>().sortType;
            PageManager.Instance.CurrentSlide.GetComponent<LadderRanks_Slide>().Load(type, 1);
        };

        cellBtn.ButtonClick = delegate
        {
            // Shows the loading overlay before navigating to the club page.
            PageManager.ShowLoadingOverlay(true);

            PageManager.Instance.ShowPage(PageState.Page_Club, PageOptions.GetInstance("club_id", id));
        };
    }
    
    /// <summary>
    /// A data entry flagged as the show-more button shows only the show-more cell. Otherwise the
    /// club row is filled in, and the prize shows only when it is above zero.
    /// </summary>
    public void SetData(LadderRanksScrollerData data)
    {
        if (!data.isShowMoreButton)
        {
            showMore.SetActive(false);
            cellObj.SetActive(true);
            
            managerName.text = data.managerName;
            pictureForTshirt.SetTexture(data.clubKitForTshirt);
            positionText.text = data.rankPosition + string.Empty;
            clubName.text = data.clubName;
            pointsText.text = data.clubRating + " pts";
            leagueLevel.text = Club.GetLeagueDivisionText(data.leagueType, data.leagueLevel);
            leagueTypeIcon.sprite = Club.ClubLeagueTypeIconFromToken(data.leagueType);
            id = data.clubID;

            if (data.rewardAmount > 0)
            {
                prizeText.text = data.rewardAmount + "<sprite=5>";
            }
            else
            {
                prizeText.text = string.Empty;
            }
            

            cellBackground.sprite = ConfigManager.Instance.colorConfig.buttonGreen;

            // Both branches set every color and the background, so a cell the scroller reuses
            // never keeps an earlier row's yellow highlight.
            if (data.isOwnClub)
            {
                cellBackground.sprite = ConfigManager.Instance.colorConfig.buttonGreenActive;
                managerName.color = (ColorSwatches.GetTextColor(TextColorPresets.YELLOW));
                clubName.color = (ColorSwatches.GetTextColor(TextColorPresets.YELLOW));
                managerIcon.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
                pointsText.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
                positionText.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
            }
            else
            {
                cellBackground.sprite = ConfigManager.Instance.colorConfig.buttonGreen;
                managerName.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
                clubName.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
                managerIcon.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
                pointsText.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
                positionText.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
                
            }
        }
        else
        {
            showMore.SetActive(true);
            cellObj.SetActive(false);
            
        }
    }

}
