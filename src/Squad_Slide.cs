/*
 * Shows the club's squad from the server, either as a paged binder (BOOK) or as an advanced
 * scrolling list (LIST), with a filter modal for changing the sort order and the display mode.
 * OnEnable decides whether a tutorial sort order applies, based on account age, the pending squad
 * alert and tutorial progress. It also hooks 3D player card spawn and destroy events to hide and
 * restore a swipe tutorial hand, and OnDisable unhooks them. OnShow calls LoadData, and the
 * response fills savedPlayerList and activates whichever view the stored display option names.
 * Sort and display choices are always written both to DataManager and to this slide's own fields.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using Newtonsoft.Json.Linq;
using Privelia;

public class Squad_Slide : Slide
{
	/// <summary>
	/// BOOK selects the binder view and LIST the advanced scroller list; the choice is persisted in
	/// DataManager.Instance.SquadDisplayOption.
	/// </summary>
	public enum DisplayOption
	{ 
		BOOK,
		LIST,
	}

	public GameObject squadListView;
	public GameObject squadListAdvancedView;
	public GameObject binderView;
	public GameObject binderObj;

	public GameObject bottomHolder;
    public Canvas bottomHolderCanvas;
	public MainButton buttonFilter;
	public SquadFilter_ModalContent modalFilter;

    /// <summary>
    /// Sort order currently used by the binder and handed to the filter modal; ViewHandler and
    /// SetBinderSettingAfterTutorial keep it equal to DataManager.Instance.SquadSortingOption.
    /// </summary>
    private Binder.SortingOption binderFilterSetting;
    private DisplayOption displayBySetting;

	public SimpleScrollerController simpleScrollerController;
	public AdvancedScrollerController advancedScrollerController;
	public Binder binder;
    /// <summary>
    /// Filled through the out parameter of SpawnTutorialHand; RemoveTutorialHand only hands it to
    /// PageManager and does not null it.
    /// </summary>
    private GameObject tutorialHandGameObject;
    /// <summary>
    /// Set once the swipe tutorial event is found completed or CompleteTutorial runs, after which
    /// the hand is no longer spawned.
    /// </summary>
    private bool swipeTutorialHasBeenCompleted;

    [Header("Button Objects")]
	public Image theButton;
	public Image theIcon;
	public Sprite toolsUncrossed;
	public Sprite toolsCrossed;
	/// <summary>
	/// Tells the filter button whether a click should open or close the filter modal.
	/// </summary>
	bool viewSelectionOpen = false;
    /// <summary>
    /// True when OnEnable picked a tutorial sort order; while it is set, SetupTutorialHand spawns
    /// no swipe hand.
    /// </summary>
    private bool tutInProgress = false;
	/// <summary>
	/// Points at this instance's RemovePlayerElementFromData only while the slide is enabled, and
	/// is cleared in OnDisable.
	/// </summary>
	public static Binder.PlayerCardSold _playerCardSoldDel;
    private JObject savedData;
    /// <summary>
    /// Last player list received from the server, reused by DisplayByHandler when switching views
    /// without a new request.
    /// </summary>
    private List<Player> savedPlayerList;

    public override string GetSlideName() { return string.Empty; }

	protected override void OnEnable()
	{
		base.OnEnable();
		_playerCardSoldDel = RemovePlayerElementFromData;
		ShowLoadingOverlay(true);

		buttonFilter.ButtonClick = () =>
        {
            if (!viewSelectionOpen)
                OpenFilter();

            else
                CloseFilter();
        };

		// Get the created time, if a player joined the game more than an hour ago then the tut will load and
		// if the player has not seen any of the tutorial, it will start on the sell player point, 
		// unless sell player is already complete then it will do the post training point. Otherwise sort by quality will remain as normal. 
		int hourOfTutGoing = 1;
		int hourLimitForTut = 72; // this is 3 days in hours

		// The time difference is divided by 3600 to compare it in hours. For example, a difference
		// of 7200 gives 2, which is above 1, and because 2 is under 72 the tutorial checks below
		// run. A CREATED_DATE of 0 and a missing squad alert both skip to the normal sort setting.
		if ( (Mathf.Abs(Pro11Helper.TimeDifferenceDates(DataManager.Instance.CREATED_DATE)) / 3600) > hourOfTutGoing
			&& DataManager.Instance.CREATED_DATE != 0
			&& Alerts.currentAlerts.Contains(Alerts.AlertType.Squad))
		{
			// The squad alert is cleared whenever the first condition holds, even when the 72 hour
			// limit below is exceeded.
			Alerts.RemoveSquadNotif();
			if ( (Mathf.Abs(Pro11Helper.TimeDifferenceDates(DataManager.Instance.CREATED_DATE)) / 3600) < hourLimitForTut)
			{
                // Sell Player Tut
                if (!TutorialProgress.IsEventCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_EVENT) // This is for the first part of tut when the player has not seen any tut
					&& !TutorialProgress.IsEventCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_EVENT_OPENCARD)
					&& !TutorialProgress.IsEventCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_NOTIF))
				{
                    tutInProgress = true;
					// Marking only the notification event means the next enable takes the else
					// branch, which completes both sell-player events.
					TutorialProgress.MarkEventAsCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_NOTIF);
					binderFilterSetting = Binder.SortingOption.TUTORIAL_QUALITY;
                    DataManager.Instance.SquadSortingOption = Binder.SortingOption.TUTORIAL_QUALITY;
                    if (tutorialHandGameObject != null) // This removes tut hand from swipe tut, if the filter is changed this becomes null
                        tutorialHandGameObject.gameObject.SetActive(false);
				}
				else // this is the second part of the tut
				{
					// Completing both events here lets the post-training check below pass within
					// the same call.
					TutorialProgress.MarkEventAsCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_EVENT);
					TutorialProgress.MarkEventAsCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_EVENT_OPENCARD);
				}

                // Post Training Tut
                if (TutorialProgress.IsEventCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_EVENT)
                && TutorialProgress.IsEventCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_EVENT_OPENCARD)
                && !TutorialProgress.IsEventCompleted(TutorialEvent.SQUAD_CHECK_PT_EVENT)
                && !TutorialProgress.IsEventCompleted(TutorialEvent.SQUAD_CHECK_PT_EVENT_OPENCARD)
                && !TutorialProgress.IsEventCompleted(TutorialEvent.PERSONAL_TRAINING_DONE))
                {
                    tutInProgress = true;
                    TutorialProgress.MarkEventAsCompleted(TutorialEvent.SQUAD_CHECK_PT_NOTIF);
                    binderFilterSetting = Binder.SortingOption.TUTORIAL_QUALITY_TRAINING;
                    DataManager.Instance.SquadSortingOption = Binder.SortingOption.TUTORIAL_QUALITY_TRAINING;
                }
                else
                {
                    SetBinderSettingAfterTutorial();
                }
            }
		}
		else
		{
            SetBinderSettingAfterTutorial();
		}

        // The display mode comes only from DataManager; the player list for it is loaded later in
        // OnShow.
        displayBySetting = DataManager.Instance.SquadDisplayOption;

        Pro11Helper.SetModalInTopView(bottomHolder.gameObject, false);
        bottomHolder.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;

        // A 3D card appearing hides the hand and its removal restores it. OnDisable removes both
        // handlers, so they are not added twice across enables.
        PlayerCard.OnPlayerCard3DSpawn += RemoveTutorialHand;
        PlayerCard.OnPlayerCard3DDestroy += SetupTutorialHand;

        // The first page turn ends the swipe tutorial, and the assistant manager modal is shown
        // only until SQUAD_EVENT is marked.
        this.binder.OnGoToNextPage = () =>
        {
            if (!swipeTutorialHasBeenCompleted)
                CompleteTutorial();

            if (!TutorialProgress.IsEventCompleted(TutorialEvent.SQUAD_EVENT))
            {
                ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.ASSISTANT_MANAGER,
                                                             ScriptLocalization.Get("Staff/Staff_modals/Improve team by transfer or youth"),
                                                             ScriptLocalization.Get("Misc/Buttons/Got It"));
                TutorialProgress.MarkEventAsCompleted(TutorialEvent.SQUAD_EVENT);
            }
        };
	}


    /// <summary>
    /// If either the local or the stored sort order is one of the two tutorial options, both are
    /// replaced with QUALITY; otherwise the local field adopts the stored option.
    /// </summary>
    private void SetBinderSettingAfterTutorial()
    {
        if (binderFilterSetting == Binder.SortingOption.TUTORIAL_QUALITY_TRAINING || binderFilterSetting == Binder.SortingOption.TUTORIAL_QUALITY
            || DataManager.Instance.SquadSortingOption == Binder.SortingOption.TUTORIAL_QUALITY || DataManager.Instance.SquadSortingOption == Binder.SortingOption.TUTORIAL_QUALITY_TRAINING)
        {
            DataManager.Instance.SquadSortingOption = Binder.SortingOption.QUALITY;
            binderFilterSetting = DataManager.Instance.SquadSortingOption;
        }
        else
            binderFilterSetting = DataManager.Instance.SquadSortingOption;
    }


	/// <summary>
	/// Undoes the OnEnable setup: clears the static delegate, removes the hand and unsubscribes the
	/// card events.
	/// </summary>
	protected override void OnDisable()
	{
        base.OnDisable();

        _playerCardSoldDel = null;
		if(bottomHolder != null) Destroy(bottomHolder.gameObject);
        this.RemoveTutorialHand();
        PlayerCard.OnPlayerCard3DSpawn -= RemoveTutorialHand;
        PlayerCard.OnPlayerCard3DDestroy -= SetupTutorialHand;
	}

	void OpenFilter()
	{
        // The filter opens while the binder allows page changes (no 3D card is shown) or when the
        // list view is active.
        if (binder.IsAllowedToChangePage || !binderView.activeSelf)
        {
            theButton.sprite = ConfigManager.Instance.colorConfig.buttonCornerRed;
            theIcon.sprite = toolsCrossed;
            viewSelectionOpen = true;
            // The bottom holder canvas is drawn at order 200 while the modal is open and returns
            // to 80 in CloseFilter.
            bottomHolderCanvas.sortingOrder = 200;

            var modal = Instantiate(modalFilter);

            // The modal is set up just before it shows: the hand is removed, the current sort and
            // display values are passed in, and its callbacks are routed to this slide's handlers.
            Modal.Instance.OnBeforeShow = () => {
                this.RemoveTutorialHand();
                modal.Set(binderFilterSetting, displayBySetting);
                modal.OnFilterSelect = (Binder.SortingOption sortMethod) => ViewHandler(sortMethod);
                modal.OnDisplaySelect = (DisplayOption dispMethod) => DisplayByHandler(dispMethod);
                modal.OnClose = () => CloseFilter();
            };
            Modal.Instance.SetContent(modal.gameObject).Show();
            // Hiding the modal by any route runs CloseFilter, so the button icon and colour are
            // reset.
            Modal.Instance.OnHide = () => CloseFilter();
        }
	}

	/// <summary>
	/// Restores the hand only in BOOK mode, resets the button to blue and uncrossed, and hides the
	/// modal only if one has been instantiated.
	/// </summary>
	void CloseFilter()
	{
        if (displayBySetting == DisplayOption.BOOK)
        {
            this.SetupTutorialHand();
        }

		theButton.sprite = ConfigManager.Instance.colorConfig.buttonCornerBlue;
		theIcon.sprite = toolsUncrossed;
		viewSelectionOpen = false;
        bottomHolderCanvas.sortingOrder = 80;

        if (Modal.IsInstantiated)
        {
            Modal.Instance.Hide();
        }
	}

    /// <summary>
    /// Drops the player with the given id from savedPlayerList, so a later view switch no longer
    /// shows a sold player.
    /// </summary>
    void RemovePlayerElementFromData(long playerID)
    {
        int index = savedPlayerList.FindIndex(x => x.id == playerID);
        savedPlayerList.RemoveAt(index);
    }

	protected override void OnShow()
	{
        LoadData();
    }

    /// <summary>
    /// Requests the players of the current club; the response goes to OnDataSuccess.
    /// </summary>
    private void LoadData()
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();

        parameters["club_id"] = DataManager.Instance.CLUBID + string.Empty;
        APICallManager.Instance.Post(parameters, "player/get-players",
                                     new Action<JObject>(this.OnDataSuccess));
    }

    /// <summary>
    /// When the response has no "data" entry, savedPlayerList and the views stay unchanged, but the
    /// loading overlay is still hidden.
    /// </summary>
    private void OnDataSuccess(JObject data)
    {
        if (data["data"] != null)
        {
            this.savedPlayerList = Player.PlayersFromToken(data["data"]["players"]);

            if (DataManager.Instance.SquadDisplayOption == DisplayOption.BOOK)
            {
                this.binderView.SetActive(true);
                this.binder.Activate(this.savedPlayerList, DataManager.Instance.SquadSortingOption);
                // The hand is spawned half a second after the binder is activated.
                LeanTween.delayedCall(0.5f, () => this.SetupTutorialHand());
            }

            else
            {
                this.squadListAdvancedView.SetActive(true);
                this.advancedScrollerController.FillSquadAdvancedData(this.savedPlayerList);
            }
        }

        HideLoadingOverlay();
    }

	/// <summary>
	/// Persists the new sort order. The binder re-sorts in place, while the list view is refilled
	/// through DisplayByHandler with the current display mode.
	/// </summary>
	void ViewHandler(Binder.SortingOption sortOpt)
	{
        DataManager.Instance.SquadSortingOption = sortOpt;
        this.binderFilterSetting = sortOpt;

        if (binderView.activeSelf)
        {
            binder.SortPlayers(sortOpt, true);
        }

		else
        {
            this.DisplayByHandler(this.displayBySetting);
        }
	}

	/// <summary>
	/// Persists the display mode. Switching to BOOK rebuilds the binder only when it was hidden.
	/// LIST always scrolls to the top and refills the list from savedPlayerList.
	/// </summary>
	void DisplayByHandler(DisplayOption displayOption)
	{
		DataManager.Instance.SquadDisplayOption = displayOption;
        this.displayBySetting = displayOption;

        if (displayOption == DisplayOption.BOOK)
		{
			if (!binderView.activeSelf)
			{
				binderView.SetActive(true);
				binderObj.SetActive(true);
                // The list is scrolled back to its first entry before it is hidden.
                advancedScrollerController.advancedSquadScroller.JumpToDataIndex(0, 0, 0, true, EnhancedUI.EnhancedScroller.EnhancedScroller.TweenType.immediate, 0f);
				squadListAdvancedView.SetActive(false);
				binder.Activate(savedPlayerList, DataManager.Instance.SquadSortingOption);
			}
		}
        else if (displayOption == DisplayOption.LIST)
		{
			if (binderView.activeSelf)
			{
				binderObj.SetActive(false);
				binderView.SetActive(false);
				squadListAdvancedView.SetActive(true);
			}

            advancedScrollerController.advancedSquadScroller.JumpToDataIndex(0, 0, 0, true, EnhancedUI.EnhancedScroller.EnhancedScroller.TweenType.immediate, 0f);
            advancedScrollerController.FillSquadAdvancedData(savedPlayerList);
            advancedScrollerController.advancedSquadScroller.ReloadData();
		}
	}

    /// <summary>
    /// Spawns the swipe-right hand at (300, 0) only when no sort tutorial is running, the swipe
    /// tutorial is not done and no hand exists yet. If the swipe event is already completed, the
    /// flag is cached instead.
    /// </summary>
    private void SetupTutorialHand()
    {
        if (!this.tutInProgress && !this.swipeTutorialHasBeenCompleted)
        {
            if (!TutorialProgress.IsEventCompleted(TutorialEvent.SQUAD_BINDER_SWIPE_TUTORIAL))
            {
                if (this.tutorialHandGameObject == null) // Incase it spawned before page is shown
                    ConfigManager.Instance.prefabConfig.SpawnTutorialHand(
                        new Vector2(300f, 0),
                        TutorialHandController.TutorialHandState.SWIPE_RIGHT, out this.tutorialHandGameObject);
            }
            else
            {
                this.swipeTutorialHasBeenCompleted = true;
            }
        }
    }

    /// <summary>
    /// Passes the hand to PageManager's effect layer removal; calling it again with the same
    /// reference is not guarded.
    /// </summary>
    private void RemoveTutorialHand()
    {
        if (this.tutorialHandGameObject != null)
        {
            PageManager.Instance.RemoveObjectFromEffectLayer(this.tutorialHandGameObject);
        }
    }

    /// <summary>
    /// Removes the hand, sets the local flag and persists SQUAD_BINDER_SWIPE_TUTORIAL, so later
    /// enables go straight to the cached-flag branch of SetupTutorialHand.
    /// </summary>
    private void CompleteTutorial()
    {
        this.RemoveTutorialHand();
        this.swipeTutorialHasBeenCompleted = true;
        TutorialProgress.MarkEventAsCompleted(TutorialEvent.SQUAD_BINDER_SWIPE_TUTORIAL);
    }
}
