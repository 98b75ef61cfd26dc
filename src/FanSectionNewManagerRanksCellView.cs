/*
 * Fills one recycled row of the new-manager ranking list from a FanSectionNewManagerScrollerData
 * entry: avatar, rank-and-name text, a flag placed right after the name, a formatted sign-up date,
 * and two click handlers. The scroller reuses cell views, so every visual property and handler is
 * set again on each SetData call rather than only once.
 */
using Newtonsoft.Json.Linq;
using System;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

public class FanSectionNewManagerRanksCellView : EnhancedScrollerCellView
{
    public MainButton buttonStandardCell;
    //mail button
    public MainButton sendMessage;
    public TMPro.TextMeshProUGUI managerPosAndName;
    public TMPro.TextMeshProUGUI signUpDate;
    public Image nationality;
    public ProfilePicture profilePicture;

    public void SetData(FanSectionNewManagerScrollerData data)
    {
        profilePicture.SetPicture(data.userId);

        managerPosAndName.text = data.managerPosAndName + "";

        if (!String.IsNullOrEmpty(data.countryId))
        {
            nationality.gameObject.SetActive(true);
            nationality.sprite = ConfigManager.Instance.flagConfig.GetFlagSprite(data.countryId);
            // Keeps the flag just right of the visible name. It uses the text's preferred width
            // when the name fits and the box width when it does not. With a 200-wide box, a
            // 140-wide name puts the flag at x=162 and a 260-wide name puts it at x=222.
            if (managerPosAndName.preferredWidth < managerPosAndName.rectTransform.sizeDelta.x)
            {
                nationality.transform.localPosition = new Vector3(managerPosAndName.preferredWidth + 22, 0,0);
            }
            else
            {
                nationality.transform.localPosition = new Vector3(managerPosAndName.rectTransform.sizeDelta.x + 22, 0, 0);
            }
        }
        else
        {
            // Hidden explicitly so a reused cell does not keep a flag from an earlier row.
            nationality.gameObject.SetActive(false);
        }

        signUpDate.text = Pro11Helper.TimeConverter(data.signUpDateLong, Pro11Helper.TimeConvertOptionsEnum.DateMonthAbbrYear) + "";

        if (data.isOwnClub)
        {
            managerPosAndName.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
        }
        else
        {
            managerPosAndName.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
        }

        sendMessage.ButtonClick = () =>
        {
            PageOptions options = new PageOptions();
            options.Add("player_id", data.userId);
            options.Add("club_name", data.managerName + " / " + data.clubName);
            options.Add("club_id", data.clubId);

            PageManager.Instance.ShowPage(PageState.Page_InboxCompose, options);
        };

        buttonStandardCell.ButtonClick = () => {
            PageManager.Instance.ShowPage(PageState.Page_Club, PageOptions.GetInstance("club_id", data.clubId));
        };
    }
}
