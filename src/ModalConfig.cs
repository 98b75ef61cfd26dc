/*
 * Opens modal dialogs by cloning a prefab held in one of the fields and handing the clone's
 * GameObject to the shared Modal or Modal_Staff singleton with SetContent, then Show. Data reaches
 * the clone before Show, right after Show, or inside an OnBeforeShow delegate stored on the
 * singleton. OnBeforeShow and OnHide are assigned with =, so each call replaces whatever handler
 * the last caller left on that singleton. Button handlers are put on the fresh clone only.
 * PopErrorMessage is the only opener that returns its content.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ModalConfig", menuName = "Trophy Slug/ModalConfig", order = 1)]
public class ModalConfig : ScriptableObject
{
    [Header("Staff Modal")]
    public StaffModal_ModalContent staffModal;

    [Header("Staff NoButton Modal")]
    public StaffModalNoButton_ModalContent staffModalNoButton;

    [Header("Error Modal")]
    public DataError_MoadalContent errorMsgModal;

    [Header("Lost Connection Modal")]
    public LostConnectionError_ModalContent lostConnectionModel;

    [Header("Pro Modal")]
    public BuyPro_ModalContent proModal;

    [Header("Cash Modal")]
    public CashInjection_ModalContent cashModal;

    [Header("Confirm Modal")]
    public ConfirmModal_ModalContent confirmModal;

    [Header("AchievementGift Modal")]
    public AchievementGift_ModalContent achModal;

    [Header("Achievement Unlocked Modal")]
    public AchievementUnlocked_ModalContent achUnlockedModal;

    [Header("Live Tactics")]
    public LiveTactics_ModalContent tacticsModal;

    [Header("Cash Modal")]
    public ComingSoon_ModalContent comingSoonModal;

    [Header("Invite Friends Modal")]
    public InviteFriends_ModalContent inviteFriendsModal;

    [Header("Invite Friends Modal")]
    public BonusPacks_ModalContent bonusPacksClaimedModal;

    [Header("Select Club Modal")]
    public SelectClub_ModalContent selectClubModal;

    [Header("Super League Table Modal")]
    public SuperLeagueTable_ModalContent superLeagueModal;

    [Header("League Level Up Modal")]
    public LeagueLevelUp_ModalContent leagueLevelModal;

    [Header("Retention Reward Modal")]
    public RetentionReward_ModalContent retentionModal;

    /// <summary>
    /// These three fields have no Header of their own, so the Inspector shows them under the
    /// Retention Reward Modal heading above them.
    /// </summary>
    public LoginReward_ModalContent loginRewardModal;
    public LoginReward2t4_ModalContent loginRewardModalDay2To4;
    public LoginReward5t11_ModalContent loginRewardModalDay5to11;

    [Header("Cancel Quest Prompt")]
    public CancelQuestModal_ModalContent cancelQuestModal;

    [Header("Sales Offer Modal")]
    public SalesOffers_ModalContent salesOfferModal;

    [Header("Help Modal")]
    public Helpshift_ModalContent helpModal;

    [Header("Quit Modal")]
    public ExitApp_ModalContent quitAppModal;

    [Header("Search Club")]
    public SearchClub_ModalContent searchClubModal;

    [Header("Search Club")]
    public Report_ModalContent reportModal;

    [Header("Color Picker")]
    public ColorPicker_ModalContent colorPickerModal;

    [Header("Club Info")]
    public ClubInfoEdit_ModalContent clubInfoModal;

    [Header("Franchise Fan")]
    public FranchiseFan_ModalContent franchiseFanModal;

    [Header("Franchise Fan")]
    public ClubCountrySelect_ModalContent clubCountryModal;

    [Header("Tactics Preset Modal")]
    public TacticsPresetSelect_Modal tacticsPresetSelect_Modal;
    /// <summary>
    /// OnBeforeShow fills the clone with the staff type, texts, optional page link and slide
    /// number. OnHide may send the player on to the tactics page when the modal closes.
    /// </summary>
    public void PopStaffModal(PersonnelTypes personnelType, string mainText, string buttonText, PageState pageStateLink = PageState.Page_Empty, int slideNumber = 0)
    {
        // Instantiate on a component clones the prefab's whole GameObject and returns the matching
        // component of the copy, so each call works on a fresh dialog.
        StaffModal_ModalContent content = Instantiate(staffModal);

        Modal_Staff.Instance.OnBeforeShow = () =>
        {
            content.Set(personnelType, mainText, buttonText, pageStateLink, slideNumber);
        };

        Modal_Staff.Instance.OnHide = () =>
        {
            // Hiding on Page_Transfer with transfer tutorial steps 1, 2 and 3 completed but step 4
            // not yet completed shows Page_Tactics. If any of steps 1 to 3 is missing, or another
            // page is current, hiding does nothing here.
            if (PageManager.Instance.CurrentPageState == PageState.Page_Transfer)
                if (!TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_4)){
                    if (TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_3)){
                        if (TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_2)){
                            if (TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_1)){
                                PageManager.Instance.ShowPage(PageState.Page_Tactics);
                            }
                        }
                    }
                }
        };
        Modal_Staff.Instance.SetContent(content.gameObject).Show();
    }

    /// <summary>
    /// Leaves OnHide as the last caller set it, so a redirect set by the other overload can still
    /// run when this modal closes.
    /// </summary>
    public void PopStaffModal(PersonnelTypes personnelType, string mainText, string buttonText, MainButton.ButtonClickEvent buttonClick)
    {
        StaffModal_ModalContent content = Instantiate(staffModal);

        Modal_Staff.Instance.OnBeforeShow = () =>
        {
            content.Set(personnelType, mainText, buttonText);
            // The button is set inside OnBeforeShow after content.Set, and = replaces any handler
            // already on it. A null buttonClick gets a handler that only hides Modal_Staff, so the
            // button closes the modal by default.
            if (buttonClick != null)
                content.mainButton.ButtonClick = buttonClick;
            else
                content.mainButton.ButtonClick = () =>
                {
                    Modal_Staff.Instance.Hide();
                };
        };
        Modal_Staff.Instance.SetContent(content.gameObject).Show();
    }
    /// <summary>
    /// Fills the message before showing, then adds handlers to the clone's buttons. Cancel and
    /// close both run cancelClick, and a null action makes that button run nothing of its own.
    /// </summary>
    public void PopConfirmModal(string msg, System.Action buttonClick, System.Action cancelClick = null)
    {
        ConfirmModal_ModalContent content = Instantiate(confirmModal);
        content.SetContent(msg);
        content.confirmButton.ButtonClick += () =>
        {
            if (buttonClick != null)
                buttonClick();
        };
        
		content.cancelButton.ButtonClick += () =>
		{
			if (cancelClick != null)
				cancelClick();
		};
        
		content.closeButton.ButtonClick += () =>
		{
			if (cancelClick != null)
				cancelClick();
		};

		Modal.Instance.SetContent(content.gameObject).Show();
    }
    
    /// <summary>
    /// Replaces OnHide with an empty handler, so a transfer-tutorial redirect left by PopStaffModal
    /// does not run when this modal closes.
    /// </summary>
    public void PopStaffModalNoButton(PersonnelTypes personnelType, string mainText, bool deletedOldClub = false)
    {
        StaffModalNoButton_ModalContent content = Instantiate(staffModalNoButton);

        Modal_Staff.Instance.OnBeforeShow = () =>
        {
            content.Set(personnelType, mainText, deletedOldClub);
        };

        Modal_Staff.Instance.OnHide = () =>
        {
        };

        Modal_Staff.Instance.SetContent(content.gameObject).Show();
    }

    public void PopCashInjection()
    {
        CashInjection_ModalContent content = Instantiate(cashModal);
        Modal.Instance.SetContent(content.gameObject).Show(true);
        content.Show();
    }

    /// <summary>
    /// SetSales runs after Show, so the sales data is filled in while the modal is already up.
    /// </summary>
    public void PopBonusOffer(Newtonsoft.Json.Linq.JToken dataFromSales)
    {
        SalesOffers_ModalContent content = Instantiate(salesOfferModal);
        Modal.Instance.SetContent(content.gameObject).Show();
        content.SetSales(dataFromSales);
    }
    public void PopCancelQuestModal(GameObject obj)
    {
        CancelQuestModal_ModalContent content = Instantiate(cancelQuestModal);
        Modal.Instance.SetContent(content.gameObject).Show(true);
        content.Show(obj);
    }

    public void PopSuperLeagueTableModal(Newtonsoft.Json.Linq.JToken divisionInfo, SuperLeagueTable_Slide slide)
    {
        SuperLeagueTable_ModalContent content = Instantiate(superLeagueModal);
        Modal.Instance.SetContent(content.gameObject).Show();
        content.Show(divisionInfo, slide);
    }

    /// <summary>
    /// No data is set on this one; the prefab's GameObject is cloned and shown as is.
    /// </summary>
    public void PopLeagueLevelUp()
    {
        GameObject content = Instantiate(leagueLevelModal.gameObject);
        Modal.Instance.SetContent(content).Show();
    }

    public void PopBuyPro()
    {
        BuyPro_ModalContent content = Instantiate(proModal);
        Modal.Instance.SetContent(content.gameObject).Show();
        content.Show();
    }

    /// <summary>
    /// Sets controller.tacticsModalOpen only after the modal is shown and filled; nothing in this
    /// class clears it again.
    /// </summary>
    public void PopLiveTactics(MatchController controller, bool reset = false)
    {
        Debug.Log("IN pop");
        LiveTactics_ModalContent content = Instantiate(tacticsModal);
        Modal.Instance.SetContent(content.gameObject).Show();
        content.SetLiveTactics(controller, reset);
        controller.tacticsModalOpen = true;
    }
    public void PopComingSoon()
    {
        ComingSoon_ModalContent content = Instantiate(comingSoonModal);
        Modal.Instance.SetContent(content.gameObject).Show();
    }

    /// <summary>
    /// The defaults pass straight through to SpawnGift: with no arguments it receives 3, 0 and
    /// null.
    /// </summary>
    public void PopAchievementGift(int giftAmount = 3, int giftRarity = 0, Newtonsoft.Json.Linq.JObject data = null)
    {
        AchievementGift_ModalContent content = Instantiate(achModal);
        Modal.Instance.SetContent(content.gameObject).Show();
        content.SpawnGift(giftAmount, giftRarity, data);
    }


    
    /// <summary>
    /// Returns the clone so the caller can keep working with the error content that is on screen.
    /// </summary>
    public DataError_MoadalContent PopErrorMessage(string error, bool addRedirect = false)
    {
        DataError_MoadalContent content = Instantiate(errorMsgModal);
        content.SetErrorMessge(error, addRedirect);
        Modal.Instance.SetContent(content.gameObject).Show();
        return content;
    }
    public void PopLostConnection()
    {
        LostConnectionError_ModalContent content = Instantiate(lostConnectionModel);
        Modal.Instance.SetContent(content.gameObject).Show();
    }

    /// <summary>
    /// Hides whatever Modal.Instance currently shows, not only an error message.
    /// </summary>
    public void HideErrorMessage()
    {
        Modal.Instance.Hide();
    }

    /// <summary>
    /// The loading overlay is hidden so it does not cover the quit prompt; the cast requires the
    /// current page to be a TalbeTo.
    /// </summary>
    public void PopQuitApp()
    {
        ExitApp_ModalContent content = Instantiate(quitAppModal);
        content.SetModal();
        Modal.Instance.SetContent(content.gameObject).Show();
        // When no PageManager exists, the loading overlay is left alone.
        if(PageManager.IsInstantiated)
        {
            ((TalbeTo)PageManager.Instance.CurrentPage).HideLoadingOverlay();
        }
    }

    public void PopSearchClubModal()
    {
        SearchClub_ModalContent content = Instantiate(searchClubModal);
        content.SetContent();
        Modal.Instance.SetContent(content.gameObject).Show(true);
    }

    public void PopReportModal(long reportedClubId)
    {
        Report_ModalContent content = Instantiate(reportModal);
        content.SetContent(reportedClubId);
        Modal.Instance.SetContent(content.gameObject).Show(true);
    }

    /// <summary>
    /// The club data, account and isFB flag reach the clone in OnBeforeShow, which replaces any
    /// earlier OnBeforeShow on Modal.Instance.
    /// </summary>
    public void PopSelectClub(Newtonsoft.Json.Linq.JToken dataForClubs, string userAccount = "", bool isFB = false)
    {
        SelectClub_ModalContent content = Instantiate(selectClubModal);

        Modal.Instance.OnBeforeShow = () =>
        {
            content.Set(dataForClubs, userAccount, isFB);
        };

        Modal.Instance.SetContent(content.gameObject).Show();
    }

    public void PopInviteFriends()
    {
        InviteFriends_ModalContent content = Instantiate(inviteFriendsModal);
        content.Set();
        Modal.Instance.SetContent(content.gameObject).Show(true);
    }

    public void PopBonusPacksClaimed(Newtonsoft.Json.Linq.JToken bonusPacks, bool shouldCountDown = true)
    {
        BonusPacks_ModalContent content = Instantiate(bonusPacksClaimedModal);
        Modal.Instance.SetContent(content.gameObject).Show();
        content.Show(bonusPacks, shouldCountDown);
    }

    public void PopHelpModal()
    {
        Helpshift_ModalContent content = Instantiate(helpModal);
        content.SetContent();
        Modal.Instance.SetContent(content.gameObject).Show();
    }

    /// <summary>
    /// Unlike the login reward openers, this one uses Modal_Staff and sets no data on the clone.
    /// </summary>
    public void PopRetentionRewardModal()
    {
        RetentionReward_ModalContent content = Instantiate(retentionModal);
        Modal_Staff.Instance.SetContent(content.gameObject).Show();
    }

    public void PopLoginRewardModal(string rewardType)
    {
        LoginReward_ModalContent content = Instantiate(loginRewardModal);
        content.SetRewardType(rewardType);
        Modal.Instance.SetContent(content.gameObject).Show();
    }
    public void PopLoginRewardModalDay2To4(string rewardType, int whichDay,long timeLeft)
    {
        LoginReward2t4_ModalContent content = Instantiate(loginRewardModalDay2To4);
        content.SetData(rewardType, whichDay, timeLeft);
        Modal.Instance.SetContent(content.gameObject).Show();
    }

    public void PopAchievementUnlockedModal(string type, int reachedLevel)
    {
        AchievementUnlocked_ModalContent content = Instantiate(achUnlockedModal);
        Modal.Instance.SetContent(content.gameObject).Show();
        content.SetData(type, reachedLevel);
    }

    public void PopColorPickerModal(System.Action<string, int> colorCallback, Color initColor, int palletNum, KitSelectonPanel.KIT_PANEL_TYPE type, Privelia.Player p)
    {
        ColorPicker_ModalContent content = Instantiate(colorPickerModal);
        Modal.Instance.SetContent(content.gameObject).Show();
        content.SetData(colorCallback, initColor, palletNum, type, p);
    }
    public void PopClubInfoModal(System.Action<Newtonsoft.Json.Linq.JToken> callback, ClubInfoEdit_ModalContent.CLUB_INFO_TYPE type, string inputPlaceholder, string secondary)
    {
        ClubInfoEdit_ModalContent content = Instantiate(clubInfoModal);
        Modal.Instance.SetContent(content.gameObject).Show();
        content.SetData(callback, type, inputPlaceholder, secondary);
    }
    public void PopFranchiseFanModal(System.Action<Privelia.Franchise> callback)
    {

        FranchiseFan_ModalContent content = Instantiate(franchiseFanModal);
        Modal.Instance.SetContent(content.gameObject).Show();
        content.SetData(callback);
    }

    /// <summary>
    /// This overload takes a club, a price and a JToken callback. The one below takes the current
    /// country code and a string callback, and fills the clone through SetDataCountryCode instead.
    /// </summary>
    public void PopClubCountryModal(List<string> countries, Privelia.Club club, System.Action<Newtonsoft.Json.Linq.JToken> callback, int price)
    {
        ClubCountrySelect_ModalContent content = Instantiate(clubCountryModal);
        Modal.Instance.SetContent(content.gameObject).Show();
        content.SetData(countries, club, callback, price);
    }

    public void PopClubCountryModal(List<string> countries, string current, System.Action<string> callback)
    {
        ClubCountrySelect_ModalContent content = Instantiate(clubCountryModal);
        Modal.Instance.SetContent(content.gameObject).Show();
        content.SetDataCountryCode(countries, current, callback);
    }

    /// <summary>
    /// The last entry of each list is the current formation or line-up. applied gets the content
    /// once Apply has checked the choice and hidden the modal (its fields are still readable
    /// until the end of the frame); closing it applies nothing.
    /// </summary>
    public void PopTacticsPreset(List<List<Privelia.MatchPlayer.FieldPositions>> formations, List<List<long>> lineUps, System.Action<TacticsPresetSelect_Modal> applied)
    {
        TacticsPresetSelect_Modal content = Instantiate(tacticsPresetSelect_Modal);
        Modal.Instance.SetContent(content.gameObject).Show();
        content.SetContent(formations, lineUps);
        // Added with += after SetContent, so any handlers already on the button run first. applied
        // is called only if the modal is no longer visible by then; a click that leaves it open
        // does nothing here.
        content.applyTacticsButton.ButtonClick += () =>
        {
            if (!Modal.Instance.IsVisible)
            {
                applied(content);
            }
        };
    }
}
