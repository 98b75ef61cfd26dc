using EnhancedUI.EnhancedScroller;
using Privelia;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// A club row in the franchise pick lists: the club's name and shirt. A tap hands the club to the
/// controller, which opens the confirmation.
/// </summary>
public class ClubCreateCellView : EnhancedScrollerCellView
{
    public TextMeshProUGUI clubNameText;
    public PhotoShootRequester photoForShirt;
    public Image background;
    public MainButton buttonSelectClub;

    ClubCreateScrollerController scrollerController;
    Franchise clubInfo;

    /// <summary>
    /// Cells are recycled, so every field and the click handler are set again from the data.
    /// </summary>
    public void SetData(ClubCreateScrollerData data, ClubCreateScrollerController controller)
    {
        scrollerController = controller;
        clubInfo = data.clubInfo;
        clubNameText.text = data.clubName;
        background.sprite = ConfigManager.Instance.colorConfig.buttonGreen;
        buttonSelectClub.ButtonClick = () => { SelectClub(); };
        photoForShirt.SetTexture(clubInfo.kit, true);
    }

    void SelectClub()
    {
        scrollerController.SelectClub(clubInfo);
    }
}
