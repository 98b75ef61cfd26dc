/*
 * Shows one row of the live-matches list, either a header or a match. SetData switches between the
 * two layouts and fills in short team names and kit textures. The row's button opens the match
 * redirect page for the stored match id.
 */
using EnhancedUI.EnhancedScroller;
using Privelia;
using TMPro;
using UnityEngine;

public class TopBarLiveMatchesCellView : EnhancedScrollerCellView
{
    public GameObject    cellObject;
    public GameObject    headerObject;
    public TextMeshProUGUI labelA;
    public TextMeshProUGUI labelB;

    public PhotoShootRequester shirtA;
    public PhotoShootRequester shirtB;

    private long matchID;

    public MainButton goToMatchButton;

    private bool thisIsAHeader;
    public void SetData(TopBarLiveMatchesCellData data)
    {
        goToMatchButton.ButtonClick = GoToLiveMatch;

        // Sets local Z to zero for the cell, keeping its X and Y.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);

        thisIsAHeader = data.isHeader;

        headerObject.SetActive(thisIsAHeader);
        cellObject.SetActive(!thisIsAHeader);
        if (data.isHeader)
        {
            return;
        }

        matchID = data.thisMatchId;

        labelA.text = data.homeName;
        // Names longer than 3 characters are cut and upper-cased, so "Rovers" becomes "ROV". Names
        // of 3 characters or fewer are shown as given.
        if (labelA.text.Length > 3)labelA.text = data.homeName.Substring(0, 3).ToUpper();
        labelB.text = data.awayName;
        if (labelB.text.Length > 3)labelB.text = data.awayName.Substring(0, 3).ToUpper();
        shirtA.SetTexture(data.homeKit, true);
        shirtB.SetTexture(data.awayKit, true);
    }
    
    void GoToLiveMatch()
    {
        // Headers and id 0 do nothing. An open burger menu is closed first, and then the match
        // page opens.
        if (!thisIsAHeader && matchID != 0)
        {
            if (PageManager.Instance.burgerMenu.MenuIsOpen)
            {
                PageManager.Instance.burgerMenu.CloseMenuPanel(true);
            }
            PageManager.Instance.ShowPage(PageState.Page_MatchRedirect, PageOptions.GetInstance("matchId", matchID), true, 0);
        }
    }
}

/// <summary>
/// Row data for the live-matches list. When isHeader is true the other fields are left unset.
/// </summary>
public class TopBarLiveMatchesCellData
{
    public bool             isHeader;
    public ClubKit homeKit;
    public ClubKit awayKit;
    public string           homeName;
    public string           awayName;
    public long             thisMatchId;
}
