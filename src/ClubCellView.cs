/*
 * A scroller row that shows one club's name and kit image on a green background, and passes that
 * club back to the team-selection controller when its button is pressed.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine.UI;
using Privelia;

public class ClubCellView : EnhancedScrollerCellView
{
    public TextMeshProUGUI clubNameText;
    public PhotoShootRequester photoForShirt;
    public Image background;
    string clubName;

    TeamSelectScrollerController teamSelectScrollerController;
    Franchise clubInfo;

    public MainButton buttonSelectClub;

    public void SetData(TeamSelectScrollerData data, TeamSelectScrollerController teamSelectScrollerControllerSent)
    {
        // Assigning with = replaces the previous handler, so a cell view bound again to another
        // row still fires only once per click, and SelectClub reads the clubInfo from the latest
        // SetData.
        buttonSelectClub.ButtonClick = () => { SelectClub(); };
        background.sprite = ConfigManager.Instance.colorConfig.buttonGreen;
        clubInfo = data.clubInfo;
        clubName = data.clubName;
        clubNameText.text = clubName;
        teamSelectScrollerController = teamSelectScrollerControllerSent;
        photoForShirt.SetTexture(clubInfo.kit, true);
    }

    void SelectClub()
    {
        // Relies on SetData having stored the controller and club first; it forwards the Franchise
        // object as it was passed in.
        teamSelectScrollerController.SelectClub(clubInfo);
    }
}
