/*
 * Drives a transfer-search screen: it seeds four position skill circles (attack, midfield,
 * defence, goalkeeper) from a reference player, lets the user set minimum skill, age range,
 * rarity, player types and a price cap through value modals, and posts those filters to the
 * transfer-list endpoint. OnEnable wires the button handlers, and OnShow localises labels,
 * animates the panels in, then either starts the first tutorial step or loads the reference player
 * through LoadData or a delayed OnDataSuccess. OnDataSuccess picks the reference player, selects
 * the dominant position and restores any filters saved in DataManager's transfer parameters.
 * SearchForPlayers builds the request and saves the same filters back as TransferSearchParameters;
 * PlayersFound and OpenResultsPage show the results, and LoadAdditionalEntries pages through more
 * of them using those saved parameters. The canOnlyClick flags and tutorial events decide which
 * controls respond during each tutorial step.
 */
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using System.Collections.Generic;
using I2.Loc;
using Privelia;
public class Transfer_Slide : Slide
{
	/// <summary>
	/// Set to true by OpenResultsPage once a result view is shown; being static it is shared by
	/// every instance, and nothing in this class resets it.
	/// </summary>
	public static bool searchResultHappend = false;

	//Settings
	public float tweenTime = 0.2f;


	/// <summary>
	/// Which filter the currently open value modal edits; each Activate...Modal method sets it
	/// before showing its modal, and ClickValueButton branches on it to decide which skill receives
	/// the picked value.
	/// </summary>
	CurrentValueToAlterEnum currentValueToAlter;

	//Objects
	[Header("Toggle")]
   public GameObject[] togglePositions;

	[Header("Main Windows")]
	public GameObject framesWindow;
	public GameObject buttonsWindow;
	public GameObject cardWindow;
	public GameObject advancedSorting;
	public GameObject backgroundFrame;
	public GameObject slideContent;

	[Header("Results")]
	public GameObject resultsObject;
	public GameObject binderObject;
	public Binder binder;
	public GameObject resultsAttributes;
	public GameObject resultsNoPlayers;
	/// <summary>
	/// True when the reference player came from the stored comparison or the server's first
	/// transfer; while it is true SearchForPlayers sends skill values unchanged instead of one
	/// lower. Picking a skill in the value modal or calling ResetTypes clears it.
	/// </summary>
	bool weakestLinkActivated;
	/// <summary>
	/// Set by TutorialTransferPartTwo; like weakestLinkActivated, it makes SearchForPlayers send
	/// skill values without the minus-one adjustment.
	/// </summary>
	bool tutorialpart2SearchMode;
	/// <summary>
	/// Set by TutorialTransferPartOne; has the same effect on the skill arguments as the part-two
	/// flag.
	/// </summary>
	bool tutorialpart1SearchMode;

	public AttributesScrollerController attributesScrollerController;

	[Header("Advanced Sorting Elements")]
	public GameObject advancedSortingButton;
	public Sprite buttonIconOpen;
	public Sprite buttonIconClose;
	/// <summary>
	/// Set to true in OnEnable when the advanced buttons are wired; OpenResultsPage checks it
	/// together with the display-by toggles to choose between the attribute list and the card
	/// binder.
	/// </summary>
	public bool advancedSortingStatus;
	public TextMeshProUGUI labelForMinAge;
	public TextMeshProUGUI labelForMaxAge;
	public TextMeshProUGUI labelForPriceValue;
	public TextMeshProUGUI labelForMinRarity;
	public TextMeshProUGUI labelForPlayerTypes;
	public Toggle displayByPlayerCards;
	public Toggle displayByAttributes;
	/// <summary>
	/// Chosen player type ids, sent comma-joined as player_types. ClickValueButtonTypes and
	/// LoadAdditionalEntries replace it with the incoming list object, while ResetTypes empties it
	/// in place with Clear.
	/// </summary>
	List<int> playerTypesToLookFor = new List<int>();

	[Header("Skillcircle Fade")]
	public GameObject attackSkill;
	public GameObject defenseSkill;
	public GameObject midfieldSkill;
	public GameObject goalkeeperSkill;
	/// <summary>
	/// Current minimum skill for each position, taken from the reference player, from saved
	/// parameters or from a modal pick; SearchForPlayers only sends the ones whose clicked flag is
	/// set.
	/// </summary>
	private int attackValue;
	private int defenseValue;
	private int midfieldValue;
	private int goalkeeperValue;
	/// <summary>
	/// Which position is selected for the search. Toggle and modal handlers set the chosen flag and
	/// clear the others; SearchForPlayers adds a skill argument for every flag that is true.
	/// </summary>
	private bool attClicked;
	private bool midClicked;
	private bool defClicked;
	private bool goaClicked;

	[Header("Value Modal")]
	public int searchValue;
	/// <summary>
	/// One-shot markers telling ClickValueButtonAge whether the pending value is the minimum or the
	/// maximum age; that method clears both after every call.
	/// </summary>
	bool minAgeSet;
	bool maxAgeSet;
	/// <summary>
	/// Whether the min and max age bounds are applied to the search and saved in the parameters.
	/// </summary>
	bool ageValueMinSet;
	bool ageValueMaxSet;
	/// <summary>
	/// Whether the rarity, player-type and price filters are sent with the search; ClearFilters
	/// resets the rarity and price ones and ResetTypes resets the type one.
	/// </summary>
	bool minRaritySet;
	bool playerTypeSet;
	bool priceValueSet;
	/// <summary>
	/// When true, the player-types modal opens with playerTypesToLookFor preselected.
	/// </summary>
	bool hasSavedTypes;

	public MainButton searchButton;

	///HELPERS
	private int qualitySkillCapHigh;

	/// <summary>
	/// Ages are 0 when unset; the age modals map an age to a list index as age - 17, so age 21 is
	/// index 4.
	/// </summary>
	private int minAgeValue;
	private int maxAgeValue;
	/// <summary>
	/// long.MaxValue means any price, 1 means the affordable option, and any other value is the
	/// max_price cap sent with the search.
	/// </summary>
	long priceValue = long.MaxValue;
	/// <summary>
	/// Copied from priceValue (always 1 when it is written) when the affordable option is searched;
	/// saved into the parameters so the affordable label can be restored.
	/// </summary>
	private int isAffordable;
	private int minRarity;

	JObject transferData;
	[HideInInspector]
	public JObject transferListData;

	/// <summary>
	/// Reference player passed in through the page options under "player"; when the flag below is
	/// set, OnDataSuccess uses it unless a stored comparison player exists.
	/// </summary>
	Player playerFromTransferSelect;
	bool gotPlayerFromTransferSelect;



	//Modals
	public ScrollRect scrollRectMain;
	public GameObject expandedContentTransferpage;

	// All text labels are hardcoded into the prefab,
	// but we reference them here to easily localise them
	public TextMeshProUGUI textForCurrentPlayer;
	[Header("Text Labels")]
	public TextMeshProUGUI noSearchResults;
	public TextMeshProUGUI noSearchResultsGoBackText;
	public TextMeshProUGUI noSearchResultBackButton;
	public TextMeshProUGUI buttonAttackLabel;
	public TextMeshProUGUI buttonMidfieldLabel;
	public TextMeshProUGUI buttonDefenseLabel;
	public TextMeshProUGUI buttonGoalkeeperLabel;
	public TextMeshProUGUI buttonMinAgeLabel;
	public TextMeshProUGUI buttonMaxAgeLabel;
	public TextMeshProUGUI buttonSearchLabel;
	public TextMeshProUGUI displayByLabel;
	public TextMeshProUGUI playerCardsLabel;
	public TextMeshProUGUI attributesLabel;
	public TextMeshProUGUI minMaxAgeLabel;
	public TextMeshProUGUI setMaxPriceLabel;
	public TextMeshProUGUI qualityLabel;
	public TextMeshProUGUI typeLabel;

	[Header("Modal")]
	public TransferSelectValue_ModalContent modalSelectValue;
	string modalHeader;
	string modalDescription;
	/// <summary>
	/// Index the next value modal opens with, so the previous choice is preselected.
	/// </summary>
	int lastIndexValue;
	/// <summary>
	/// Skill value for the opened modal, clamped to 5..200 before it becomes an index.
	/// </summary>
	int statValue;
	/// <summary>
	/// Price modal index: 0 affordable, 1 to 5 the fixed caps, 6 any price; OnDataSuccess derives
	/// it from the saved maxPrice and the price modal callback updates it.
	/// </summary>
	int lastPriceValueIndex;

	// Buttons
	[Header("Buttons")]
	public MainButton buttonSearch;
	public MainButton buttonSearchAdvanced;
	public MainButton buttonOpenAdvancedSearch;
	public MainButton buttonAttackSort;
	public MainButton buttonMidfieldSort;
	public MainButton buttonDefenseSort;
	public MainButton buttonGoalKeeperSort;
	public MainButton buttonMinAge;
	public MainButton buttonMaxAge;
	public MainButton buttonMaxPrice;
	public MainButton buttonBackToSearch;
	public MainButton buttonRarity;
	public MainButton buttonPlayerType;

	
	GameObject tutorialHandGameObject;

	// Tutorial
	bool swipeTutorialHasBeenCompleted;
	[Header("Tutorial Stuff")]
	public GameObject tutorialArrow;
	public GameObject selectPlayerText;
	public GameObject TutorialArrowSearch;
	/// <summary>
	/// Tutorial gates: with canOnlyClickTransferSelect only the player card is usable, with
	/// canOnlyClickSearch only Search, and with canOnlyClickMidfield only the midfield button;
	/// handlers check these before acting.
	/// </summary>
	bool canOnlyClickTransferSelect,canOnlyClickSearch, canOnlyClickMidfield;
	/// <summary>
	/// Card created by OnDataSuccess; the tutorial steps disable its Button, so they need
	/// OnDataSuccess to have run before them.
	/// </summary>
	PlayerCardController2D generatedPlayerCard;
	public GameObject midfieldTutorialArrow;
	bool showArrowOnSearchMidfieldTutorial;

	[Header("WageHandler")]
	public GameObject wageHandlerObjectBinder;
	public WageHandler wageHandlerScriptBinder;
	public WageHandler wageHandlerScriptAttributes;

    public TextMeshProUGUI attributeQuality;
    public TextMeshProUGUI attributeAge;
    public TextMeshProUGUI attributeStrength;
    public TextMeshProUGUI attributeStamina;
    public TextMeshProUGUI attributePace;
    public TextMeshProUGUI attributeTackling;
    public TextMeshProUGUI attributeHeading;
    public TextMeshProUGUI attributePositioning;
    public TextMeshProUGUI attributeCrossing;
    public TextMeshProUGUI attributePassing;
    public TextMeshProUGUI attributeTechnique;
    public TextMeshProUGUI attributeFinishing;
    public TextMeshProUGUI attributeName;

    private static MainButton.ButtonClickEvent asc;
    #region Show/Hide
    /// <summary>
    /// Calls when the game object gets disabled
    /// </summary>
    protected override void OnDisable()
	{
		// The base slide runs its own disable handling first, then the wage handler object is
		// destroyed.
		base.OnDisable();

		if (wageHandlerObjectBinder!=null){
			Destroy(wageHandlerObjectBinder);
		}
	}

		

		/// <summary>
		/// Calls when the game object gets enabled
		/// </summary>
		protected override void OnEnable()
	{
		base.OnEnable();

		// The wage handler is placed out of the top modal view and set to local position (0, 10,
		// 0) each time the slide is enabled.
		Pro11Helper.SetModalInTopView(wageHandlerObjectBinder ,false);
		wageHandlerObjectBinder.transform.localPosition = new Vector3( 0, 10, 0 );
		// Handlers are assigned with = rather than +=, so enabling the slide again replaces them
		// instead of stacking duplicate callbacks.
		buttonOpenAdvancedSearch.ButtonClick = () =>
		{
			// The advanced-search page stays closed while a tutorial step restricts input to
			// Search or to Midfield.
			if(!canOnlyClickSearch && !canOnlyClickMidfield){
				PageManager.Instance.ShowPage(PageState.Page_TransferSelectSuggestedPlayer, true, 0);
			}
		};
		buttonSearch.ButtonClick = () =>
		{
			// Blocked only in the midfield tutorial step; SearchForPlayers applies its own gate on
			// top of this.
			if(!canOnlyClickMidfield){
				SearchForPlayers();
			}
		};
		// When the post-tutorial alert is pending but neither its staff-modal step nor its
		// completion is recorded, the earlier transfer tutorial events are marked done, so OnShow
		// and OnDataSuccess do not start tutorial parts one or two on top of it.
		if ((TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_SHOW_ALERT)) && 
			(!TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_STEP_1_STAFFMODALDONE)) && 
			(!TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_COMPLETED))) {
				
			TutorialProgress.MarkEventAsCompleted(TutorialEvent.TRANSFER_EVENT);
			TutorialProgress.MarkEventAsCompleted(TutorialEvent.TRANSFER_SELECT);
			TutorialProgress.MarkEventAsCompleted(TutorialEvent.TRANSFER_TUTORIAL_1);
			TutorialProgress.MarkEventAsCompleted(TutorialEvent.TRANSFER_TUTORIAL_2);
			TutorialProgress.MarkEventAsCompleted(TutorialEvent.TRANSFER_TUTORIAL_3);
			TutorialProgress.MarkEventAsCompleted(TutorialEvent.TRANSFER_TUTORIAL_4);

		} 
		// The filter buttons are wired when the transfer-select and first-tutorial events are both
		// done, when the tactics long-press tutorial is not yet done, or when tutorial events 1
		// and 2 are both done. If none of these holds, the buttons keep whatever handlers they had
		// and the scroll rect keeps its state.
		if ((TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_SELECT) && 
			 TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_1)) 
			 || (!TutorialProgress.IsEventCompleted(TutorialEvent.TACTICS_LONGPRESS_TUTORIAL_A) ||
			 (TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_1) &&
			  TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_2)))) {			
			scrollRectMain.enabled = true;

			// Lets OpenResultsPage honour the display-by toggles; the tutorial search modes are
			// cleared so searches use the minus-one skill adjustment again.
			advancedSortingStatus = true;
			tutorialpart1SearchMode = false;
			tutorialpart2SearchMode = false;
			// Advanced Sorting Sliders
			buttonSearchAdvanced.ButtonClick = () =>
			{
				if(!canOnlyClickSearch && !canOnlyClickMidfield){
					// Clearing filters also reloads the reference player, so the Search-advanced
					// button acts as a reset.
					ClearFilters();
				}
				
			};
			buttonAttackSort.ButtonClick = () =>
			{
				if (!canOnlyClickSearch && !canOnlyClickMidfield)
				{
					ActivateValueModal("Attack");
				}
			};
			buttonMidfieldSort.ButtonClick = () =>
			{
				// Unlike the other skill buttons, Midfield leaves out the canOnlyClickMidfield
				// check, so it stays usable in the midfield tutorial step.
				if (!canOnlyClickSearch)
				{
					ActivateValueModal("Midfield");
				}
			};
			buttonDefenseSort.ButtonClick = () =>
			{
				if (!canOnlyClickSearch && !canOnlyClickMidfield)
				{
					ActivateValueModal("Defence");
				}
			};
			buttonGoalKeeperSort.ButtonClick = () =>
			{
				if (!canOnlyClickSearch && !canOnlyClickMidfield)
				{
					ActivateValueModal("Goalkeeper");
				}
			};
			buttonMinAge.ButtonClick = () =>
			{
				if (!canOnlyClickSearch && !canOnlyClickMidfield)
				{
					ActivateMinAgeModal();
				}
			};
			buttonMaxAge.ButtonClick = () =>
			{
				if (!canOnlyClickSearch && !canOnlyClickMidfield)
				{
					ActivateMaxAgeModal();
				}
			};
			buttonMaxPrice.ButtonClick = () =>
			{
				if (!canOnlyClickSearch && !canOnlyClickMidfield)
				{
					ActivatePriceModal();
				}
			};
			buttonRarity.ButtonClick = () =>
			{
				if (!canOnlyClickSearch && !canOnlyClickMidfield)
				{
					ActivateRarityModal();
				}
			};
			buttonPlayerType.ButtonClick = () =>
			{
				if (!canOnlyClickSearch && !canOnlyClickMidfield)
				{
					ActivatePlayerTypesModal();
				}
			};

			// Reopens the transfer page itself, which brings the user back from the results view
			// to the search controls.
			buttonBackToSearch.ButtonClick = () =>
			{
				PageManager.Instance.ShowPage(PageState.Page_Transfer, true, 0);
			};
			// Load more binder
			binder.OnAdditionalPlayersRequest = () =>
			{
				LoadAdditionalEntries();
			};
		}
    }
    #endregion

    /// <summary>
    /// Function to clear the filter
    /// </summary>
    private void ClearFilters()
	{
		// The overlay stays up until OnDataSuccess hides it after the reload.
		ShowLoadingOverlay(true);

		// Clears the chosen player types and weakestLinkActivated before the other filters are
		// reset.
		ResetTypes();

		buttonMinAgeLabel.text = ScriptLocalization.Get("Players/Transfer/minage");
		buttonMaxAgeLabel.text = ScriptLocalization.Get("Players/Transfer/maxage");
		labelForPriceValue.text = ScriptLocalization.Get("Players/Transfer/Any");
		labelForMinRarity.text = ScriptLocalization.Get("Players/Rarity/Common");
		textForCurrentPlayer.text = ScriptLocalization.Get("Players/Transfer/weakestlink");

		// Resets every filter to its unset state: ages 0, price long.MaxValue with index 6 (any),
		// rarity 0.
		minAgeValue = 0;
		maxAgeValue = 0;
		ageValueMinSet = false;
		ageValueMaxSet = false;
		priceValueSet = false;
		priceValue = long.MaxValue;
		minRarity = 0;
		minRaritySet = false;
		lastPriceValueIndex = 6;
		// Dropping the stored comparison player and parameters makes the following OnDataSuccess
		// take the server's first transfer as reference and derive skills from it rather than from
		// saved filters.
		DataManager.Instance.SetTransferSearchComparison(null);
		DataManager.Instance.SetTransferParameters(null);
		// Without this, OnDataSuccess would keep using the player passed in from the
		// transfer-select page.
		gotPlayerFromTransferSelect = false;
		LoadData();
	}

	/// <summary>
	/// Tutorial showing how Transfer works in general
	/// </summary>
	public void TutorialTransferPartOne()
	{
		// The card window is hidden and the arrow shown, so only the tutorial arrow and staff
		// modal are visible in this step.
		cardWindow.SetActive(false);
		tutorialArrow.SetActive(true);
		selectPlayerText.SetActive(false);
		canOnlyClickTransferSelect = true;

		// Ping-pong looping with -1 repeats the arrow bounce without end; TutorialTransferPartTwo
		// shows a different arrow rather than stopping this one.
		LeanTween.moveLocal(tutorialArrow, new Vector3(-70f, -70f, 0f), 0.6f).setLoopPingPong(-1);

		ConfigManager.Instance.modalConfig.PopStaffModal(
			PersonnelTypes.SPORTING_DIRECTOR,
			ScriptLocalization.Get("Staff/Staff_modals/We need better players to win matches"),
			ScriptLocalization.Get("Misc/Buttons/Okay"),
			PageState.Page_Empty
		);

		// Part one is recorded as done as soon as it starts, so showing the slide again will not
		// start it a second time.
		TutorialProgress.MarkEventAsCompleted(TutorialEvent.TRANSFER_TUTORIAL_1);
		attClicked = false;
		midClicked = false;
		defClicked = false;
		goaClicked = false;

		// All four skill circles are blanked with false, so no reference values are drawn during
		// this step.
		attackSkill.GetComponent<CircleSkill>().BlankCircles(false);
		midfieldSkill.GetComponent<CircleSkill>().BlankCircles(false);
		defenseSkill.GetComponent<CircleSkill>().BlankCircles(false);
		goalkeeperSkill.GetComponent<CircleSkill>().BlankCircles(false);
		tutorialpart1SearchMode = true;
		// Every filter, the Search buttons, the toggles and scrolling are disabled, leaving only
		// the player card route open.
		if (canOnlyClickTransferSelect)
		{
			buttonAttackSort.IsInteractable = false;
			buttonMidfieldSort.IsInteractable = false;
			buttonDefenseSort.IsInteractable = false;
			buttonGoalKeeperSort.IsInteractable = false;
			buttonSearchAdvanced.IsInteractable = false;
			buttonSearch.IsInteractable = false;
			for (int i = 0; i < togglePositions.Length; i++)
			{
				togglePositions[i].GetComponent<Toggle>().interactable = false;
			}

			scrollRectMain.enabled = false;
		}
	}


	/// <summary>
	/// Tutorial showing how to search specifically for MIDFIELDS
	/// </summary>
	public void TutorialTransferPartTwo()
	{
		// Moves the tutorial gate from the player card to the Search button.
		canOnlyClickTransferSelect = false;
		canOnlyClickSearch = true;

		ConfigManager.Instance.modalConfig.PopStaffModal(
			PersonnelTypes.SPORTING_DIRECTOR,
			ScriptLocalization.Get("Staff/Staff_modals/Now search for a replacement"),
			ScriptLocalization.Get("Misc/Buttons/Got It"),
			PageState.Page_Empty
		);

		TutorialArrowSearch.SetActive(true);
		// Same bounce as part one, aimed at the Search button position.
		LeanTween.moveLocal(TutorialArrowSearch, new Vector3(-214.2f, 48.9f, 0f), 0.6f).setLoopPingPong(-1);
		tutorialpart2SearchMode = true;
		if (canOnlyClickSearch)
		{
			buttonAttackSort.IsInteractable = false;
			buttonMidfieldSort.IsInteractable = false;
			buttonDefenseSort.IsInteractable = false;
			buttonGoalKeeperSort.IsInteractable = false;
			buttonSearchAdvanced.IsInteractable = false;
			buttonOpenAdvancedSearch.IsInteractable = false;
			for (int i = 0; i < togglePositions.Length; i++)
			{
				togglePositions[i].GetComponent<Toggle>().interactable = false;
			}

			scrollRectMain.enabled = false;
			// Needs generatedPlayerCard, which OnDataSuccess creates before it calls this method.
			generatedPlayerCard.GetComponent<Button>().interactable = false;
		}
	}

	#region Events


    protected override void OnShow()
	{
		// The overlay is hidden either in the tutorial branch below or in OnDataSuccess.
		ShowLoadingOverlay(true);
		textForCurrentPlayer.text = ScriptLocalization.Get("Players/Transfer/weakestlink");
		// A player in the page options means the user arrived from the transfer-select page with a
		// chosen reference player.
		if(PageManager.Instance.GetPageOptions().GetObject("player", null)!=null)
		{
			playerFromTransferSelect = (Player)PageManager.Instance.GetPageOptions().GetObject("player", null);
			gotPlayerFromTransferSelect = true;
			textForCurrentPlayer.text = ScriptLocalization.Get("Players/Transfer/selectedplayer");
		}
		// Localise text
		buttonAttackLabel.text = ScriptLocalization.Get("Players/Quality/Attack");
		buttonMidfieldLabel.text = ScriptLocalization.Get("Players/Quality/Midfield");
		buttonDefenseLabel.text = ScriptLocalization.Get("Players/Quality/Defense");
		buttonGoalkeeperLabel.text = ScriptLocalization.Get("Players/Quality/Goalkeeper");
		// The sprite tag inserts an inline icon before the localised Search text.
		buttonSearchLabel.text = "<sprite=11> " + ScriptLocalization.Get("Players/Transfer/Search");
		
		displayByLabel.text = ScriptLocalization.Get("Players/Transfer/displayby");
		playerCardsLabel.text = ScriptLocalization.Get("Players/Transfer/playercards");
		attributesLabel.text = ScriptLocalization.Get("Players/Transfer/attributes");
		minMaxAgeLabel.text = ScriptLocalization.Get("Players/Transfer/minmaxage");
		setMaxPriceLabel.text = ScriptLocalization.Get("Players/Transfer/maxprice");
		buttonMinAgeLabel.text = ScriptLocalization.Get("Players/Transfer/minage");
		buttonMaxAgeLabel.text = ScriptLocalization.Get("Players/Transfer/maxage");
		labelForPriceValue.text = ScriptLocalization.Get("Players/Transfer/Any");
		qualityLabel.text = ScriptLocalization.Get("Players/Transfer/minrarity");
		typeLabel.text = ScriptLocalization.Get("Players/Transfer/playertypes");
		labelForMinRarity.text = ScriptLocalization.Get("Players/Rarity/Common");
		labelForPlayerTypes.text = ScriptLocalization.Get("Players/Transfer/all");
		// Each panel is set fully transparent and then faded in over 0.2 s; the card window starts
		// 0.3 s later so it appears after the frames and buttons.
		framesWindow.GetComponent<CanvasGroup>().alpha = 0;
		buttonsWindow.GetComponent<CanvasGroup>().alpha = 0;
		cardWindow.GetComponent<CanvasGroup>().alpha = 0;
		backgroundFrame.GetComponent<CanvasGroup>().alpha = 0;

		LeanTween.alphaCanvas(backgroundFrame.GetComponent<CanvasGroup>(), 1, 0.2f).setEase(LeanTweenType.easeInCirc);
		LeanTween.alphaCanvas(framesWindow.GetComponent<CanvasGroup>(), 1, 0.2f).setEase(LeanTweenType.easeInCirc);
		LeanTween.alphaCanvas(buttonsWindow.GetComponent<CanvasGroup>(), 1, 0.2f).setEase(LeanTweenType.easeInCirc);
		LeanTween.alphaCanvas(cardWindow.GetComponent<CanvasGroup>(), 1, 0.2f).setEase(LeanTweenType.easeInCirc).setDelay(0.3f);

		// Panels slide to local x 0; the card slides in last, after the same 0.3 s delay as its
		// fade.
		LeanTween.moveLocalX(backgroundFrame, 0f, 0.1f).setDelay(0.1f);
		LeanTween.moveLocalX(framesWindow, 0f, 0.1f).setDelay(0.1f);
		LeanTween.moveLocalX(buttonsWindow, 0f, 0.1f).setDelay(0.1f);
		LeanTween.moveLocalX(cardWindow, 0f, 0.2f).setDelay(0.3f);

        // First-time flow: when the tactics long-press tutorial is done but neither
        // transfer-select nor tutorial part one is, part one starts and no data is loaded.
        if (!TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_1) && 
			!TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_SELECT) && 
			TutorialProgress.IsEventCompleted(TutorialEvent.TACTICS_LONGPRESS_TUTORIAL_A))
		{
			HideLoadingOverlay();
			TutorialTransferPartOne();
		}
		else
		{
			// Send API call to fetch the player data for the transfer search comparison
			if(!gotPlayerFromTransferSelect)
			{
				// No reference player was passed, so the first transfer from the server becomes
				// the reference.
				LoadData();
			}
			else
			{
				// Invoke finds the method by its name string, so renaming
				// DelayIfDataFromTransferSelect breaks this call without a compile error.
				Invoke("DelayIfDataFromTransferSelect", 0.5f);
			}
		}
	}
	#endregion

    /// <summary>
    /// This method handles loading data,
    /// </summary>
    private void LoadData()
	{
		Dictionary<string, string> args = new Dictionary<string, string>();
		// Offset 0 asks for the first page of transfers; OnDataSuccess only reads the first entry
		// as reference.
		args["offset"] = "0";
		// Send api call and handle success
		APICallManager.Instance.Post(args,"transfer/get-transfer", OnDataSuccess);
	}

	private void DelayIfDataFromTransferSelect()
	{
		// An empty object has no "data" key, so OnDataSuccess skips the quality-cap update and
		// uses playerFromTransferSelect, or the stored comparison player if one exists.
		OnDataSuccess(new JObject());
	}

    /// <summary>
    /// Handles success on send API call on loading data
    /// </summary>
    /// <param name="data">the returned data from api call</param>
    private void OnDataSuccess(JObject data)
	{
		// The quality search cap is only updated when the response contains data; its
		// max_potential field must then exist and be an integer.
		if(data!=null && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]))
		{
			DataManager.Instance.SetQualitySearchCap(data["data"]["max_potential"].ToObject<int>());
		}

		HideLoadingOverlay();

		// Holds skill values in the order attack, midfield, defence, goalkeeper; entries that are
		// not filled stay 0 and draw empty circles.
		int[] skillArray = new int[4];
		Player player;

		// Does the player come from the transfer select slide
		if (DataManager.Instance.CURRENTTRANSFERSEARCHCOMPARISON!=null)
        {
			textForCurrentPlayer.text = ScriptLocalization.Get("Players/Transfer/selectedplayer");
			player = DataManager.Instance.CURRENTTRANSFERSEARCHCOMPARISON;
			weakestLinkActivated = true;
		}
		else if(!gotPlayerFromTransferSelect)
        {
			player = Player.PlayerFromToken(data["data"]["transfers"][0]);
			weakestLinkActivated = true;
		}
		else
		{
			player = playerFromTransferSelect;
		}

		// All circles are reset to the non-dominant colour before the dominant position is
		// recoloured below.
		attackSkill.GetComponent<CircleSkill>().skillCircleBodySprite.color = ConfigManager.Instance.skillCircleConfig.skillCircleBodyColorNonDominating;
		midfieldSkill.GetComponent<CircleSkill>().skillCircleBodySprite.color = ConfigManager.Instance.skillCircleConfig.skillCircleBodyColorNonDominating;
		defenseSkill.GetComponent<CircleSkill>().skillCircleBodySprite.color = ConfigManager.Instance.skillCircleConfig.skillCircleBodyColorNonDominating;
		goalkeeperSkill.GetComponent<CircleSkill>().skillCircleBodySprite.color = ConfigManager.Instance.skillCircleConfig.skillCircleBodyColorNonDominating;

		// If not goalkeeper, send calculations to slider sign on how many slots to fill for each skill.
		if (!player.isGoalkeeper && DataManager.Instance.CURRENT_TRANSFER_PARAMETERS == null ||
		   (!player.isGoalkeeper && DataManager.Instance.CURRENT_TRANSFER_PARAMETERS != null && DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.goalkeeperValue <=0))
		{
			skillArray[0] = player.skillSum.attack;
			skillArray[1] = player.skillSum.midfield;
			skillArray[2] = player.skillSum.defense;
			
			attackValue = skillArray[0];
      		defenseValue = skillArray[2];
      		midfieldValue = skillArray[1];
		  
			
			// Saved search parameters override the reference player's skills, so returning to the
			// slide restores the last searched values.
			if (DataManager.Instance.CURRENT_TRANSFER_PARAMETERS != null) {
				skillArray[0] = DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.attackValue;
				skillArray[1] = DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.midfieldValue;
				skillArray[2] = DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.defenseValue;

				attackValue = skillArray[0];
				defenseValue = skillArray[2];
				midfieldValue = skillArray[1];
			}
			
			
			// The dominant position wins strictly over one rival and at least ties the other.
			// Example: attack 30, midfield 30, defence 20 selects attack through the second clause
			// (30 >= 30 and 30 > 20). Midfield 30, defence 30, attack 20 selects midfield. All
			// three equal, such as 10, 10, 10, or all zero, selects no position.
			if ((attackValue > 0 && attackValue > midfieldValue && attackValue >= defenseValue) ||
				 (attackValue >= midfieldValue && attackValue > defenseValue))
			{
				
				togglePositions[0].GetComponent<Toggle>().isOn = true;
				
				attackSkill.GetComponent<CircleSkill>().skillCircleBodySprite.color = ConfigManager.Instance.skillCircleConfig.attackColor;
				attClicked = true;
			}
			else if  ((midfieldValue > 0 && midfieldValue > attackValue && midfieldValue >= defenseValue) ||
			 			(midfieldValue >= attackValue && midfieldValue > defenseValue))
			{
				
				togglePositions[1].GetComponent<Toggle>().isOn = true;
				
				midfieldSkill.GetComponent<CircleSkill>().skillCircleBodySprite.color = ConfigManager.Instance.skillCircleConfig.midfieldColor;
				midClicked = true;
			}
			else if ((defenseValue > 0 && defenseValue > attackValue && defenseValue >= midfieldValue) ||
			 			(defenseValue >= attackValue && defenseValue > midfieldValue))
			{
				
				togglePositions[2].GetComponent<Toggle>().isOn = true;
				
				defenseSkill.GetComponent<CircleSkill>().skillCircleBodySprite.color = ConfigManager.Instance.skillCircleConfig.defenceColor;
				defClicked = true;
			}
			goalkeeperSkill.GetComponent<CircleSkill>().skillCircleBodySprite.color = ConfigManager.Instance.skillCircleConfig.skillCircleBodyColorNonDominating;
			// Switching from goalkeeper mode to an outfield position clears the chosen player
			// types.
			if(goaClicked){
				ResetTypes();
			}
			goaClicked = false;
			
		}
		// If goalkeeper, send calculation to slider sign on how many slots to fill for that skill
		else
		{
			// Only the goalkeeper slot is filled here, so the three outfield circles draw from 0.
			skillArray[3] = player.skillSum.goalkeeper;
			goalkeeperValue = skillArray[3];

			if (DataManager.Instance.CURRENT_TRANSFER_PARAMETERS != null)
			{
				skillArray[3] = DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.goalkeeperValue;
				goalkeeperValue = skillArray[3];
			}
			
			togglePositions[3].GetComponent<Toggle>().isOn = true;
			
			goalkeeperSkill.GetComponent<CircleSkill>().skillCircleBodySprite.color = ConfigManager.Instance.skillCircleConfig.goalkeeperColor;
			attackSkill.GetComponent<CircleSkill>().skillCircleBodySprite.color = ConfigManager.Instance.skillCircleConfig.skillCircleBodyColorNonDominating;
			midfieldSkill.GetComponent<CircleSkill>().skillCircleBodySprite.color = ConfigManager.Instance.skillCircleConfig.skillCircleBodyColorNonDominating;
			defenseSkill.GetComponent<CircleSkill>().skillCircleBodySprite.color = ConfigManager.Instance.skillCircleConfig.skillCircleBodyColorNonDominating;
			// Switching from an outfield position to goalkeeper clears the chosen player types,
			// the same rule the toggles follow.
			if(attClicked ||midClicked || defClicked){
				ResetTypes();
			}
			goaClicked = true;
			attClicked = false;
			midClicked = false;
			defClicked = false; 
		}
		
		// Handle skillcircles that will appear based on the sent calculations
		
		attackSkill.GetComponent<CircleSkill>().scoreValue = skillArray[0];
		attackSkill.GetComponent<CircleSkill>().StartCirclesNoColors(!attClicked);
		midfieldSkill.GetComponent<CircleSkill>().scoreValue = skillArray[1];
		midfieldSkill.GetComponent<CircleSkill>().StartCirclesNoColors(!midClicked);
		defenseSkill.GetComponent<CircleSkill>().scoreValue = skillArray[2];
		defenseSkill.GetComponent<CircleSkill>().StartCirclesNoColors(!defClicked);
		goalkeeperSkill.GetComponent<CircleSkill>().scoreValue = skillArray[3];
		goalkeeperSkill.GetComponent<CircleSkill>().StartCirclesNoColors(!goaClicked);
		
		// Handle the weakest link card
		PlayerCard.GeneratePlayerCard2D(new Vector2(281, 26), 0.82f, cardWindow.transform, player, out generatedPlayerCard);

		// Tutorial part two follows once the transfer-select page and part one are done; it needs
		// the card created just above.
		if (!TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_2) &&
			TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_1) &&
			TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_SELECT))
		{
			TutorialTransferPartTwo();
		}

		// With a stored comparison player but no saved parameters, every circle except the
		// selected one is blanked.
		if (!gotPlayerFromTransferSelect && DataManager.Instance.CURRENT_TRANSFER_PARAMETERS == null && DataManager.Instance.CURRENTTRANSFERSEARCHCOMPARISON != null)
		{
			if (!midClicked)
			{
				SetMidfielderToBlank(true);
			}

			if (!defClicked)
			{
				SetDefenderToBlank(true);
			}

			if (!goaClicked)
			{
				SetGoalKeeperToBlank(true);
			}

			if (!attClicked)
			{
				SetAttackerBlank(true);
			}

		}

        // Saved filters are restored one by one; for each of them 0 means not set, so a saved
        // rarity of 0 is not restored.
        if (DataManager.Instance.CURRENT_TRANSFER_PARAMETERS!=null)
        {

            if (DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.rarityValue != 0)
            {
                minRaritySet = true;

                ClickValueButtonRarity(DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.rarityValue);
            }

            if (DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.savedTypes)
            {
                playerTypeSet = true;
                hasSavedTypes = DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.savedTypes;
                ClickValueButtonTypes(DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.typesValues);
            }

            if (DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.minAge != 0)
            {
                // The one-shot minAgeSet flag routes this call to the minimum branch;
                // ClickValueButtonAge clears it, and the maximum is handled next so its clamp can
                // use the restored minimum.
                minAgeSet = true;
                ageValueMinSet = true;
                ClickValueButtonAge(DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.minAge);
            }

            if (DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.maxAge != 0)
            {
                maxAgeSet = true;
                ageValueMaxSet = true;
                ClickValueButtonAge(DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.maxAge);
            }

            if (DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.maxPrice != 0)
            {
                priceValueSet = true;
                priceValue = DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.maxPrice;
                // A saved cap above 100,000,000, such as long.MaxValue, is labelled as any price.
                if (priceValue > 100000000L)
                {
                    labelForPriceValue.text = ScriptLocalization.Get("Players/Transfer/Any");
                }
                else
                {
                    labelForPriceValue.text = UtilityFunctions.CashToString(priceValue);
                }
            }

            // The affordable option is saved as isAffordable = 1 with maxPrice 0, so this replaces
            // any price restored above with 1 and the affordable label.
            if (DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.isAffordable != 0)
            {
                priceValueSet = true;
                priceValue = DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.isAffordable;
                labelForPriceValue.text = ScriptLocalization.Get("Players/Transfer/affordable");
            }

        }

        if (DataManager.Instance.CURRENT_TRANSFER_PARAMETERS != null) {
			// Maps the saved cap back to the price modal index, mirroring the switch in
			// ActivatePriceModal; both must change together. A cap of 20,000,000 gives index 3,
			// long.MaxValue falls to index 6, and 0, which the affordable option saves, gives
			// index 0.
			switch (DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.maxPrice) {
				case 0:
                    lastPriceValueIndex = 0;
				    break;

				case 5000000:
					lastPriceValueIndex = 1;
					break;

				case 10000000:
					lastPriceValueIndex = 2;
					break;
					
				case 20000000:
					lastPriceValueIndex = 3;
					break;

				case 50000000:
					lastPriceValueIndex = 4;
					break;

				case 100000000:
					lastPriceValueIndex = 5;
					break;

				default:
					lastPriceValueIndex = 6;
					break;
			}
		} else {
			// If no price is set, show 'any price' as the last price filter
			lastPriceValueIndex = 6;
		}

		// The absolute time difference from the creation date is divided by 3600 and compared with
		// 72; for example 270000 / 3600 = 75, which exceeds 72 and hides the transfer
		// notification.
		if (Mathf.Abs(Pro11Helper.TimeDifferenceDates(DataManager.Instance.CREATED_DATE)) / 3600 > 72)
		{
			Alerts.HideTransferNotif();
		}

		// Post-tutorial flow: if the staff-modal step is not recorded yet, the gift modal is
		// shown; once it is recorded but the flow is not completed, the midfield step starts
		// directly.
		if (TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_SHOW_ALERT) &&
			!TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_STEP_1_STAFFMODALDONE) &&
			!TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_COMPLETED))
		{

			string msg = ScriptLocalization.Get("Staff/Messages/MSG_87");
			// The [amount] placeholder in the message becomes the formatted 3,000,000 followed by
			// sprite 4.
			msg = msg.Replace("[amount]", UtilityFunctions.CashToString(3000000) + "<sprite=4>");
			SpawnStaffGiftModal(
				PersonnelTypes.SPORTING_DIRECTOR,
				msg,
				ScriptLocalization.Get("Misc/Buttons/Okay"),
				PageState.Page_Empty
			);

		}
		else if (TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_SHOW_ALERT) &&
			TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_STEP_1_STAFFMODALDONE) &&
			!TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_COMPLETED))
		{
			TransferAfterTutPart2();
		}
		
	}

	/// <summary>
	/// Builds a staff modal flagged to call the gift API and shows it through the shared staff
	/// modal instance.
	/// </summary>
	private void SpawnStaffGiftModal(PersonnelTypes personnelType, string mainText, string buttonText, PageState pageStateLink = PageState.Page_Empty, int slideNumber = 0)
	{
		StaffModal_ModalContent staffModal = Instantiate(ConfigManager.Instance.modalConfig.staffModal);
		staffModal.showCallGiftApi = true;
		staffModal.Set(personnelType, mainText, buttonText, pageStateLink, slideNumber);
		// OnHide is assigned on the shared instance, replacing any earlier handler; it only moves
		// on when the staff-modal step has been recorded by the time the modal closes.
		Modal_Staff.Instance.OnHide = () =>
		{
			if ((TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_SHOW_ALERT)) &&
			(TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_STEP_1_STAFFMODALDONE)) &&
			(!TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_COMPLETED)))
			{
				Trophy_DeltaDNA.SendTutEvent("tut_transferGift");
				// Invoke calls by method name, so TransferAfterTutPart2 must keep this exact name.
				Invoke("TransferAfterTutPart2", 0.5f);
			}
		};
		Modal_Staff.Instance.SetContent(staffModal.gameObject).Show();
	}

	/// <summary>
	/// Puts the slide into the midfield-only tutorial step: the arrow points at Midfield and every
	/// other control is disabled. It needs generatedPlayerCard to exist.
	/// </summary>
	private void TransferAfterTutPart2()
	{
		//search for midfield player tutorial
		midfieldTutorialArrow.SetActive(true);
		LeanTween.moveLocalX(midfieldTutorialArrow, 68, 0.6f).setLoopPingPong(-1);
		// MidfieldToggle and the Midfield button leave this flag out of their checks, so they stay
		// usable in this step.
		canOnlyClickMidfield = true;
		buttonAttackSort.IsInteractable = false;
		generatedPlayerCard.GetComponent<Button>().interactable = false;
		buttonDefenseSort.IsInteractable = false;
		buttonGoalKeeperSort.IsInteractable = false;
		buttonSearchAdvanced.IsInteractable = false;
		buttonSearch.IsInteractable = false;
		buttonOpenAdvancedSearch.IsInteractable = false;
		for (int i = 0; i < togglePositions.Length; i++)
		{
			togglePositions[i].GetComponent<Toggle>().interactable = false;
		}

		scrollRectMain.enabled = false;
		
	}

	/// <summary>
	/// Called when pressing on a skill to open a value modal for that skill
	/// </summary>
	/// <param name="valueType">Which skill that has been pressed</param>
	public void ActivateValueModal(string valueType)
	{
		// A second modal is not opened while one is visible, and an inactive slide opens none.
		if (!Modal.Instance.IsVisible)
		{
			if(base.gameObject.activeSelf){
				// An unrecognised valueType keeps the previous header, target and stat value.
				if (valueType == "Attack")
				{
					modalHeader = ScriptLocalization.Get("Players/Quality/Attack");
					currentValueToAlter = CurrentValueToAlterEnum.attack;
					statValue = attackValue;
				}
				else if (valueType == "Midfield")
				{
					modalHeader = ScriptLocalization.Get("Players/Quality/Midfield");
					currentValueToAlter = CurrentValueToAlterEnum.midfield;
					statValue = midfieldValue;
				}
				else if (valueType == "Defence")
				{
					modalHeader = ScriptLocalization.Get("Players/Quality/Defense");
					currentValueToAlter = CurrentValueToAlterEnum.defense;
					statValue = defenseValue;
				}
				else if (valueType == "Goalkeeper")
				{
					modalHeader = ScriptLocalization.Get("Players/Quality/Goalkeeper");
					currentValueToAlter = CurrentValueToAlterEnum.goalkeeper;
					statValue = goalkeeperValue;
				}
				// Choosing a skill by hand switches SearchForPlayers to sending the picked value
				// minus one.
				weakestLinkActivated = false;

				modalDescription = ScriptLocalization.Get("Players/Transfer/Select minimum skill");

				// Clamping to 5..200 keeps the index in 0..39; the modal offers skills in steps of
				// 5.
				if (statValue < 5)
				{
					statValue = 5;
				}

				if (statValue > 200)
				{
					statValue = 200;
				}

				// Example: a stat of 37 gives 37 / 5 = 7 in integer division, so index 6; picking
				// index 6 yields (6 + 1) * 5 = 35, so stats snap down to a multiple of 5.
				lastIndexValue = (statValue / 5) - 1;
				if (Config.DEBUG)
				{
					Debug.Log("open");
				}


				TransferSelectValue_ModalContent value_modal = Instantiate(modalSelectValue);
				value_modal.Set(TransferSelectValue_ModalContent.SelectionType.VALUE, lastIndexValue, modalHeader, modalDescription);
				value_modal.OnValue = (index) =>
				{
					ClickValueButton((index + 1) * 5);
				};

				Modal.Instance.SetContent(value_modal.gameObject).Show();
			}
		}
	}

	/// <summary>
	/// To handle value click from modal
	/// </summary>
	/// <param name="Value">The value that has been clicked</param>
	private void ClickValueButton(int Value)
	{
		// The four checks are separate ifs, but currentValueToAlter holds one value, so at most
		// one of them runs.
		if (currentValueToAlter == CurrentValueToAlterEnum.attack)
		{
			// Picking an outfield skill always clears player types, then makes attack the only
			// selected position.
			ResetTypes();
			if (!togglePositions[0].GetComponent<Toggle>().isOn)
			{
				togglePositions[0].GetComponent<Toggle>().isOn = true;
			}
			attClicked = true;
			defClicked = false;
			midClicked = false;
			goaClicked = false;

			// The other outfield circles are blanked with false and the goalkeeper circle with
			// true, matching how the outfield toggles treat them.
			SetDefenderToBlank(false);
			SetMidfielderToBlank(false);
			SetGoalKeeperToBlank(true);
			attackSkill.GetComponent<CircleSkill>().scoreValue = Value;
			attackValue = Value;
			attackSkill.GetComponent<CircleSkill>().StartCircles(SkillCircleConfig.SkillCircleType.PLAYER, true);

		}
		if (currentValueToAlter == CurrentValueToAlterEnum.midfield)
		{
			ResetTypes();
			if (!togglePositions[1].GetComponent<Toggle>().isOn)
			{
				togglePositions[1].GetComponent<Toggle>().isOn = true;
			}
			midClicked = true;
			attClicked = false;
			defClicked = false;
			goaClicked = false;

			SetAttackerBlank(false);
			SetDefenderToBlank(false);
			SetGoalKeeperToBlank(true);
			midfieldSkill.GetComponent<CircleSkill>().scoreValue = Value;
			midfieldValue = Value;
			midfieldSkill.GetComponent<CircleSkill>().StartCircles(SkillCircleConfig.SkillCircleType.PLAYER, true);
			// In the post-tutorial midfield step, choosing a midfield value moves the gate to
			// Search and moves the arrow onto the Search button.
			if (TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_SHOW_ALERT) &&
				TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_STEP_1_STAFFMODALDONE) &&
				!TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_COMPLETED))
			{
				midfieldTutorialArrow.SetActive(false);
				canOnlyClickMidfield = false;
				canOnlyClickSearch = true;
				buttonSearch.IsInteractable = true;
				buttonMidfieldSort.IsInteractable = false;
				TutorialArrowSearch.SetActive(true);
				LeanTween.moveLocal(TutorialArrowSearch, new Vector3(-214.2f, 48.9f, 0f), 0.6f).setLoopPingPong(-1);
			}
		}
		if (currentValueToAlter == CurrentValueToAlterEnum.defense)
		{
			ResetTypes();
			if (!togglePositions[2].GetComponent<Toggle>().isOn)
			{
				togglePositions[2].GetComponent<Toggle>().isOn = true;
			}
			defClicked = true;
			attClicked = false;
			midClicked = false;
			goaClicked = false;

			SetAttackerBlank(false);
			SetMidfielderToBlank(false);
			SetGoalKeeperToBlank(true);
			defenseSkill.GetComponent<CircleSkill>().scoreValue = Value;
			defenseValue = Value;
			defenseSkill.GetComponent<CircleSkill>().StartCircles(SkillCircleConfig.SkillCircleType.PLAYER, true);

		}
		if (currentValueToAlter == CurrentValueToAlterEnum.goalkeeper)
		{
			// Goalkeeper only clears player types when coming from an outfield position, so
			// re-picking a goalkeeper value keeps them.
			if(attClicked ||midClicked || defClicked){
				ResetTypes();
			}
			if (!togglePositions[3].GetComponent<Toggle>().isOn)
			{
				togglePositions[3].GetComponent<Toggle>().isOn = true;
			}
			goaClicked = true;
			attClicked = false;
			midClicked = false;
			defClicked = false;

			// All three outfield circles are blanked with true while goalkeeper is selected.
			SetAttackerBlank(true);
			SetDefenderToBlank(true);
			SetMidfielderToBlank(true);
			goalkeeperSkill.GetComponent<CircleSkill>().scoreValue = Value;
			goalkeeperValue = Value;
			goalkeeperSkill.GetComponent<CircleSkill>().StartCircles(SkillCircleConfig.SkillCircleType.PLAYER, true);
		}

	}

	/// <summary>
	/// Called when pressing on player rarity label to open the rarity modal
	/// </summary>
	public void ActivateRarityModal()
	{
		if (!Modal.Instance.IsVisible)
		{
			if(base.gameObject.activeSelf){
				currentValueToAlter = CurrentValueToAlterEnum.rarity;

				modalHeader = ScriptLocalization.Get("Players/Transfer/minrarity");
				modalDescription = ScriptLocalization.Get("Players/Transfer/selectminimumrarity");
				// The rarity value is used as the modal index directly, and the picked index is
				// stored back as the rarity.
				lastIndexValue = minRarity;


				TransferSelectValue_ModalContent value_modal = Instantiate(modalSelectValue);
				value_modal.Set(TransferSelectValue_ModalContent.SelectionType.RARITY, lastIndexValue, modalHeader, modalDescription);
				value_modal.OnValue = (index) =>
				{
					minRaritySet = true;
					ClickValueButtonRarity(index);
				};

				Modal.Instance.SetContent(value_modal.gameObject).Show();
			}
		}
	}

	/// <summary>
	/// Called when pressing on the player types to open the player types modal
	/// </summary>
	public void ActivatePlayerTypesModal()
	{
		if (!Modal.Instance.IsVisible)
		{
			if(base.gameObject.activeSelf){
				currentValueToAlter = CurrentValueToAlterEnum.player_type;

				modalHeader = ScriptLocalization.Get("Players/Transfer/playertypes");
				modalDescription = ScriptLocalization.Get("Players/Transfer/selectplayertypes");
				// Player types are a multi-selection, so the index is always 0; the callback
				// receives a list through OnValueList.
				lastIndexValue = 0;

				TransferSelectValue_ModalContent value_modal = Instantiate(modalSelectValue);
				if (hasSavedTypes) {
					// The saved list is passed for preselection only when types were chosen
					// before; goaClicked is passed in both cases.
					value_modal.Set(TransferSelectValue_ModalContent.SelectionType.PLAYER_TYPE, lastIndexValue, modalHeader, modalDescription, true, playerTypesToLookFor, goaClicked);
				} else {
					value_modal.Set(TransferSelectValue_ModalContent.SelectionType.PLAYER_TYPE, lastIndexValue, modalHeader, modalDescription, false, null, goaClicked);
				}

				value_modal.OnValueList = (index) =>
				{
					playerTypeSet = true;
					ClickValueButtonTypes(index);
				};

				Modal.Instance.SetContent(value_modal.gameObject).Show();
			}
		}
	}

	/// <summary>
	/// Activate modal on pressing to set min age
	/// </summary>
	public void ActivateMinAgeModal()
	{
		if (!Modal.Instance.IsVisible)
		{
			if(base.gameObject.activeSelf){
				currentValueToAlter = CurrentValueToAlterEnum.minAge;

				modalHeader = ScriptLocalization.Get("Players/Headers/Age");
				modalDescription = ScriptLocalization.Get("Players/Transfer/selectminage");
				// Ages map to list indexes with an offset of 17, for example age 20 is index 3;
				// the callback adds 17 back.
				lastIndexValue = minAgeValue - 17;
				TransferSelectValue_ModalContent value_modal = Instantiate(modalSelectValue);
				value_modal.Set(TransferSelectValue_ModalContent.SelectionType.AGE, lastIndexValue, modalHeader, modalDescription);
				value_modal.OnValue = (index) =>
				{
					// The flag must be set before ClickValueButtonAge runs so that the value lands
					// in the minimum.
					minAgeSet = true;
					ClickValueButtonAge(index + 17);
				};

				Modal.Instance.SetContent(value_modal.gameObject).Show();
			}
		}
	}

	/// <summary>
	/// Activate modal on pressing to set max age
	/// </summary>
	public void ActivateMaxAgeModal()
	{
		if (!Modal.Instance.IsVisible)
		{
			if(base.gameObject.activeSelf){
				currentValueToAlter = CurrentValueToAlterEnum.maxAge;

				modalHeader = ScriptLocalization.Get("Players/Headers/Age");
				modalDescription = ScriptLocalization.Get("Players/Transfer/selectmaxage");
				lastIndexValue = maxAgeValue - 17;
				TransferSelectValue_ModalContent value_modal = Instantiate(modalSelectValue);
				value_modal.Set(TransferSelectValue_ModalContent.SelectionType.AGE, lastIndexValue, modalHeader, modalDescription);
				value_modal.OnValue = (index) =>
				{
					// Same as the minimum modal, but the flag routes the value to the maximum.
					maxAgeSet = true;
					ClickValueButtonAge(index + 17);
				};

				Modal.Instance.SetContent(value_modal.gameObject).Show();
			}
		}
	}

	/// <summary>
	/// When a new min or max age has been clicked
	/// </summary>
	/// <param name="Value">Value has been pressed</param>
	private void ClickValueButtonAge(int Value)
	{
		// The minimum is clamped to a set maximum: with max 25, picking 30 stores 25. A maximum of
		// 0 means unset and does not clamp.
		if (minAgeSet)
		{
			ageValueMinSet = true;
			minAgeValue = Value;
			if (minAgeValue > maxAgeValue && maxAgeValue > 0)
			{
				minAgeValue = maxAgeValue;
			}

			labelForMinAge.text = minAgeValue + string.Empty;
		}
		else if (maxAgeSet)
		{
			ageValueMaxSet = true;
			maxAgeValue = Value;
			// The maximum is raised to a set minimum: with min 22, picking 19 stores 22.
			if (minAgeValue > maxAgeValue && minAgeValue > 0)
			{
				maxAgeValue = minAgeValue;
			}
			
			labelForMaxAge.text = maxAgeValue + string.Empty;
		}
		// Both markers are cleared, so a call without one set first changes nothing.
		minAgeSet = false;
		maxAgeSet = false;
	}

	/// <summary>
	/// When a new rarity is clicked
	/// </summary>
	/// <param name="Value">Value has been pressed</param>
	private void ClickValueButtonRarity(int Value)
	{
		minRarity = Value;
		// The label shows the rarity name for the value, the same text whether set from the modal
		// or restored from saved parameters.
		labelForMinRarity.text = Pro11Helper.GetPlayerRarityName(minRarity);
	}

	/// <summary>
	/// When a new type has been clicked
	/// </summary>
	/// <param name="Value">Value has been pressed</param>
	private void ClickValueButtonTypes(List<int> Value)
	{
		// The incoming list object itself is kept, not its items.
		playerTypesToLookFor = Value;
		hasSavedTypes = true;
		labelForPlayerTypes.text = ScriptLocalization.Get("Players/Transfer/amountchosen");
		// The localised text carries an [amount] placeholder; choosing 3 types replaces it with
		// "3".
		labelForPlayerTypes.text = labelForPlayerTypes.text.Replace("[amount]", playerTypesToLookFor.Count  + string.Empty);
	}

	/// <summary>
	/// To clear the list of choosen player types if open player type modal and press CLEAR
	/// </summary>
	private void ResetTypes()
	{
		playerTypesToLookFor.Clear();
		hasSavedTypes = false;
		playerTypeSet = false;
		// Clearing types also ends the weakest-link mode, so the next search sends skill values
		// minus one.
		weakestLinkActivated = false;
		labelForPlayerTypes.text = ScriptLocalization.Get("Players/Transfer/all");
	}

	/// <summary>
	/// Activate modal on pressing to set price filter
	/// </summary>
	public void ActivatePriceModal()
	{
		// Same guard as the other modals: one modal at a time, and only while the slide is active.
		if (!Modal.Instance.IsVisible)
		{
			if(base.gameObject.activeSelf){
				currentValueToAlter = CurrentValueToAlterEnum.price;

				modalHeader = ScriptLocalization.Get("Players/Transfer/price");
				modalDescription = ScriptLocalization.Get("Players/Transfer/selectmaxprice");
				lastIndexValue = lastPriceValueIndex;
				TransferSelectValue_ModalContent modal = Instantiate(modalSelectValue);
				modal.Set(TransferSelectValue_ModalContent.SelectionType.PRICE, lastIndexValue, modalHeader, modalDescription);
				// The first and last price buttons are relabelled as affordable and any; the
				// callback copies the chosen button's label into the filter label.
				modal.buttonsPrice[0].labelText.text = ScriptLocalization.Get("Players/Transfer/affordable");
				modal.buttonsPrice[modal.buttonsPrice.Length - 1].labelText.text = ScriptLocalization.Get("Players/Transfer/Any");
				modal.OnValue = (index) =>
				{
					lastPriceValueIndex = index;
					labelForPriceValue.text = modal.buttonsPrice[index].labelText.text;
					priceValueSet = true;
					// Index-to-cap mapping: 0 gives the affordable marker 1, 1 to 5 give 5, 10,
					// 20, 50 and 100 million, and 6 gives long.MaxValue for any price;
					// OnDataSuccess reverses this mapping.
					switch (index)
					{
						case 0:
							priceValue = 1;
							break;
						case 1:
							priceValue = 5000000;
							break;
						case 2:
							priceValue = 10000000;
							break;
						case 3:
							priceValue = 20000000;
							break;
						case 4:
							priceValue = 50000000;
							break;
						case 5:
							priceValue = 100000000;
							break;
						case 6:
							priceValue = long.MaxValue;
							break;

					}
				};

				Modal.Instance.SetContent(modal.gameObject).Show();
			}
		}
	}
	#region Toggle clicks
	/// <summary>
	/// Click handling on attack toggle button
	/// </summary>
	public void AttackToggle()
	{
		// Ignored in every tutorial step; the first click selects attack and a second click
		// deselects it.
		if(!canOnlyClickTransferSelect && !canOnlyClickSearch && !canOnlyClickMidfield){
			if (!attClicked)
			{
				// The circle is faded back to full opacity in 0.1 s in case it was dimmed.
				LeanTween.alphaCanvas(attackSkill.GetComponent<CanvasGroup>(), 1, 0.1f);
				if(goaClicked){
					ResetTypes();
				}

				// Circles are only redrawn and the toggle turned on when attack has a value; the
				// other toggles are turned off either way.
				if (attackValue != 0)
				{
					attackSkill.GetComponent<CircleSkill>().scoreValue = attackValue;
					attackSkill.GetComponent<CircleSkill>().StartCircles(SkillCircleConfig.SkillCircleType.PLAYER, true);
					togglePositions[0].GetComponent<Toggle>().isOn = true;
				}
				togglePositions[3].GetComponent<Toggle>().isOn = false;
				togglePositions[1].GetComponent<Toggle>().isOn = false;
				togglePositions[2].GetComponent<Toggle>().isOn = false;

				attackSkill.GetComponent<CircleSkill>().ActivateRim();
				attClicked = true;
				midClicked = false;
				defClicked = false;
				goaClicked = false;
			}
			else
			{
				// Deselecting turns the toggle off, blanks the circle with false and removes its
				// rim.
				togglePositions[0].GetComponent<Toggle>().isOn = false;
				SetAttackerBlank(false);
				attClicked = false;
				attackSkill.GetComponent<CircleSkill>().DeactivateRim();
			}
		}
	}
	/// <summary>
	/// Click handling on midfield toggle button
	/// </summary>
	public void MidfieldToggle()
	{
		// This check leaves out canOnlyClickMidfield, so the toggle keeps working in the midfield
		// tutorial step.
		if(!canOnlyClickTransferSelect && !canOnlyClickSearch){
			if (!midClicked)
			{
				LeanTween.alphaCanvas(midfieldSkill.GetComponent<CanvasGroup>(), 1, 0.1f);
				if(goaClicked){
					ResetTypes();
				}

				if (midfieldValue != 0)
				{
					midfieldSkill.GetComponent<CircleSkill>().scoreValue = midfieldValue;
					midfieldSkill.GetComponent<CircleSkill>().StartCircles(SkillCircleConfig.SkillCircleType.PLAYER, true);
					togglePositions[1].GetComponent<Toggle>().isOn = true;
				}
				togglePositions[3].GetComponent<Toggle>().isOn = false;
				togglePositions[0].GetComponent<Toggle>().isOn = false;
				togglePositions[2].GetComponent<Toggle>().isOn = false;

				midfieldSkill.GetComponent<CircleSkill>().ActivateRim();
				midClicked = true;
				attClicked = false;
				defClicked = false;
				goaClicked = false;


			}
			else
			{
				
				togglePositions[1].GetComponent<Toggle>().isOn = false;
				SetMidfielderToBlank(false);
				midClicked = false;
				midfieldSkill.GetComponent<CircleSkill>().DeactivateRim();
			}
		}
	}
	/// <summary>
	/// Click handling on defense toggle button
	/// </summary>
	public void DefenseToggle()
	{
		// Same select and deselect behaviour as AttackToggle, applied to defence.
		if(!canOnlyClickTransferSelect && !canOnlyClickSearch && !canOnlyClickMidfield){
			if (!defClicked)
			{
				LeanTween.alphaCanvas(defenseSkill.GetComponent<CanvasGroup>(), 1, 0.1f);
				if(goaClicked){
					ResetTypes();
				}

				if (defenseValue != 0)
				{
					defenseSkill.GetComponent<CircleSkill>().scoreValue = defenseValue;
					defenseSkill.GetComponent<CircleSkill>().StartCircles(SkillCircleConfig.SkillCircleType.PLAYER, true);
					togglePositions[2].GetComponent<Toggle>().isOn = true;
				}
				togglePositions[0].GetComponent<Toggle>().isOn = false;
				togglePositions[1].GetComponent<Toggle>().isOn = false;
				togglePositions[3].GetComponent<Toggle>().isOn = false;

				defenseSkill.GetComponent<CircleSkill>().ActivateRim();
				defClicked = true;
				attClicked = false;
				midClicked = false;
				goaClicked = false;
			}
			else
			{
				togglePositions[2].GetComponent<Toggle>().isOn = false;
				SetDefenderToBlank(false);
				defClicked = false;
				defenseSkill.GetComponent<CircleSkill>().DeactivateRim();
			}
		}
	}
	/// <summary>
	/// Click handling on goalkeeper toggle button
	/// </summary>
	public void GoalkeeperToggle()
	{
		// Selecting goalkeeper clears types only when an outfield position was selected, and
		// blanks all three outfield circles with true.
		if(!canOnlyClickTransferSelect && !canOnlyClickSearch && !canOnlyClickMidfield){
			if (!goaClicked)
			{
				LeanTween.alphaCanvas(goalkeeperSkill.GetComponent<CanvasGroup>(), 1, 0.1f);
				if(attClicked ||midClicked || defClicked){
					ResetTypes();
				}

				if (goalkeeperValue != 0)
				{
					goalkeeperSkill.GetComponent<CircleSkill>().scoreValue = goalkeeperValue;
					goalkeeperSkill.GetComponent<CircleSkill>().StartCircles(SkillCircleConfig.SkillCircleType.PLAYER, true);
					togglePositions[3].GetComponent<Toggle>().isOn = true;
				}
				goaClicked = true;
				togglePositions[0].GetComponent<Toggle>().isOn = false;
				togglePositions[1].GetComponent<Toggle>().isOn = false;
				togglePositions[2].GetComponent<Toggle>().isOn = false;
				SetDefenderToBlank(true);
				SetAttackerBlank(true);
				SetMidfielderToBlank(true);

				goalkeeperSkill.GetComponent<CircleSkill>().ActivateRim();
				attClicked = false;
				midClicked = false;
				defClicked = false;
			}
			else
			{
				// Deselecting goalkeeper blanks its circle with true, unlike the outfield toggles,
				// which pass false.
				togglePositions[3].GetComponent<Toggle>().isOn = false;
				SetGoalKeeperToBlank(true);
				goaClicked = false;
				goalkeeperSkill.GetComponent<CircleSkill>().DeactivateRim();
			}
		}
	}


	#endregion

	#region Methods, toggle checks
	/// <summary>
	/// Thin wrappers that pass nilValue to the circle's BlankCircles; callers pass true for
	/// goalkeeper-related blanking and false otherwise.
	/// </summary>
	public void SetGoalKeeperToBlank(bool nilValue = false)
	{
		goalkeeperSkill.GetComponent<CircleSkill>().BlankCircles(nilValue);
	}

	public void SetAttackerBlank(bool nilValue = false)
	{
		attackSkill.GetComponent<CircleSkill>().BlankCircles(nilValue);
	}

	public void SetMidfielderToBlank(bool nilValue = false)
	{
		midfieldSkill.GetComponent<CircleSkill>().BlankCircles(nilValue);
	}

	public void SetDefenderToBlank(bool nilValue = false)
	{
		defenseSkill.GetComponent<CircleSkill>().BlankCircles(nilValue);
	}
	#endregion

	#region Load search results

	/// <summary>
	/// When search button has been pressed
	/// </summary>
	public void SearchForPlayers()
	{
		// Blocked in the transfer-select tutorial step unless the search-only gate is active
		// without the midfield gate; outside tutorials this condition is true.
		if (!canOnlyClickTransferSelect || (canOnlyClickSearch && !canOnlyClickMidfield))
		{
			ShowLoadingOverlay(true);
			Dictionary<string, string> args = new Dictionary<string, string>();

			// If search player comparison was chosen, or the tutorial part1 or tutorial part2 has been opened
			// use current skill values instead of adjusting by -1
			// Set values if any skill has been changed
			if (weakestLinkActivated || tutorialpart2SearchMode || tutorialpart1SearchMode)
			{
				if (attClicked)
				{
					args["att_skill"] = attackValue + string.Empty;
				}
				if (midClicked)
				{
					args["mid_skill"] = midfieldValue + string.Empty;
				}
				if (defClicked)
				{
					args["def_skill"] = defenseValue + string.Empty;
				}
				if (goaClicked)
				{
					args["gk_skill"] = goalkeeperValue + string.Empty;
				}
			}
			else
			{
				if (attClicked)
				{
					args["att_skill"] = (attackValue - 1) + string.Empty;
				}
				if (midClicked)
				{
					args["mid_skill"] = (midfieldValue - 1) + string.Empty;
				}
				if (defClicked)
				{
					args["def_skill"] = (defenseValue - 1) + string.Empty;
				}
				if (goaClicked)
				{
					args["gk_skill"] = (goalkeeperValue - 1) + string.Empty;
				}
			}
			

			if (ageValueMinSet)
			{
				args["min_age"] = minAgeValue + string.Empty;
			}
			if (ageValueMaxSet)
			{
				args["max_age"] = maxAgeValue + string.Empty;
			}

			if (minRaritySet)
			{
				args["min_rarity"] = minRarity + string.Empty;
			}

			// Types are joined with commas and no trailing comma, so [3, 7, 9] becomes "3,7,9".
			if (playerTypeSet)
			{
				string playerTypesParam = string.Empty;
				for (int i = 0; i < playerTypesToLookFor.Count; i++)
				{
					if (i == 0)
					{
						playerTypesParam += string.Empty + playerTypesToLookFor[i] + string.Empty;
					}
					else
					{
						playerTypesParam += "," + playerTypesToLookFor[i] + string.Empty;
					}
				}
				args["player_types"] = playerTypesParam;
			}

			// The affordable marker 1 sends affordable=1 with max_price 0; any other chosen cap is
			// sent as max_price, including long.MaxValue for any price.
			if (priceValue == 1)
			{
				if (priceValueSet)
				{
					args["affordable"] = priceValue + string.Empty;
					isAffordable = (int)priceValue;
					args["max_price"] = "0";
				}
			}
			else
			{
				if (priceValueSet)
				{
					isAffordable = 0;
					args["max_price"] = priceValue + string.Empty;
				}
			}

			// If search all middle positions
			if (!attClicked && !midClicked && !defClicked && !goaClicked && !ageValueMinSet && !ageValueMaxSet && !priceValueSet)
			{
				midfieldValue = 1;
				args["mid_skill"] = "1";
			}

			// Saved parameters mirror the request, with 0 for each unset filter; OnDataSuccess and
			// LoadAdditionalEntries read them back.
			TransferSearchParameters transferParameter = new TransferSearchParameters();
			if (attClicked)
			{
				transferParameter.attackValue = attackValue;
			}
			else
			{
				transferParameter.attackValue = 0;
			}
			if (midClicked)
			{
				transferParameter.midfieldValue = midfieldValue;
			}
			else
			{
				transferParameter.midfieldValue = 0;
			}
			if (defClicked)
			{
				transferParameter.defenseValue = defenseValue;
			}
			else
			{
				transferParameter.defenseValue = 0;
			}
			if (goaClicked)
			{
				transferParameter.goalkeeperValue = goalkeeperValue;
			}
			else
			{
				transferParameter.goalkeeperValue = 0;
			}
			if (ageValueMinSet)
			{
				transferParameter.minAge = minAgeValue;
			}
			else
			{
				transferParameter.minAge = 0;
			}
			if (ageValueMaxSet)
			{
				transferParameter.maxAge = maxAgeValue;
			}
			else
			{
				transferParameter.maxAge = 0;
			}
			// With no price chosen, priceValue stays long.MaxValue, so the saved maxPrice is
			// long.MaxValue, which OnDataSuccess later restores as any price; affordable saves
			// maxPrice 0.
			if (priceValue > 1)
			{
				transferParameter.maxPrice = priceValue;
			}
			else
			{
				transferParameter.maxPrice = 0;
			}

            if (minRaritySet)
            {
                transferParameter.rarityValue = minRarity;
            }
            else
            {
                transferParameter.rarityValue = 0;
            }

            if (playerTypeSet)
            {
                transferParameter.savedTypes = true;
                // The same list object is saved, not a copy of its items.
                transferParameter.typesValues = playerTypesToLookFor;
            }
            else
            {
                transferParameter.typesValues = null;
            }

            if (priceValue == 1)
			{
				transferParameter.isAffordable = isAffordable;
			}
			else
			{
				transferParameter.isAffordable = 0;
			}

			DataManager.Instance.SetTransferParameters(transferParameter);

			// Searching completes the post-tutorial flow and raises the stadium notification.
			if (TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_SHOW_ALERT) &&
				TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_STEP_1_STAFFMODALDONE) &&
				!TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_COMPLETED))
			{
				Alerts.ShowStadiumNotif();
				TutorialProgress.MarkEventAsCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_COMPLETED);
			}

			// Now do the post for the search request
			APICallManager.Instance.Post(args,"transfer/get-transfer-list",PlayersFound);
		}
	}

	/// <summary>
	/// Called when additional players should be loaded because if we scroll down in transferlist
	/// </summary>
	private void LoadAdditionalEntries()
	{
		// Needs saved parameters, which SearchForPlayers stores before any result page exists;
		// every filter is sent, with 0 for unset ones.
		ShowLoadingOverlay(true);
		Dictionary<string, string> args = new Dictionary<string, string>();
		args["att_skill"] = DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.attackValue + string.Empty;
		args["mid_skill"] = DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.midfieldValue + string.Empty;
		args["def_skill"] = DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.defenseValue + string.Empty;
		args["gk_skill"] = DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.goalkeeperValue + string.Empty;
		args["min_age"] = DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.minAge + string.Empty;
		args["max_age"] = DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.maxAge + string.Empty;
		args["affordable"] = DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.isAffordable + string.Empty;
		args["max_price"] = DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.maxPrice + string.Empty;
		args["min_rarity"] = DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.rarityValue + string.Empty;
		if (DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.savedTypes)
		{
			// The saved type list replaces the current one before it is joined, the same way
			// SearchForPlayers joins it.
			playerTypesToLookFor = DataManager.Instance.CURRENT_TRANSFER_PARAMETERS.typesValues;

			string playerTypesParam = string.Empty;
			for (int i = 0; i < playerTypesToLookFor.Count; i++)
			{
				if (i == 0)
				{
					playerTypesParam += string.Empty + playerTypesToLookFor[i] + string.Empty;
				}
				else
				{
					playerTypesParam += "," + playerTypesToLookFor[i] + string.Empty;
				}
			}
			args["player_types"] = playerTypesParam;
		}
		// The offset is the binder's current player count, so with 20 players loaded the next page
		// starts at 20.
		args["offset"] = binder.CurrentPlayersInBinder + string.Empty;

		// Now do the post for the search request
		APICallManager.Instance.Post(args, "transfer/get-transfer-list", OnAdditionalPlayersLoadSuccess);
	}
	/// <summary>
	/// Handling result from search
	/// </summary>
	/// <param name="data">the returned search results</param>
	private void PlayersFound(JObject data)
	{
		// A response with an error key only hides the overlay and leaves the search controls on
		// screen.
		if (data != null && !JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
		{
			HideLoadingOverlay();
			transferListData = data;
			OpenResultsPage();
		}
		else
		{
			HideLoadingOverlay();
		}
	}

	/// <summary>
	/// Put resultdata into correct UI depending on number of results
	/// </summary>
	private void OpenResultsPage()
	{

		resultsObject.SetActive(true);
		PageManager.Instance.GetTopBar().pageTitle.text = ScriptLocalization.Get("Players/Transfer/Transfer List");

		// An empty transfers array serialises to "[]", which switches to the no-players view with
		// its back button.
		if (string.Concat(transferListData["data"]["transfers"], string.Empty) == "[]")
		{
			resultsAttributes.SetActive(false);
			binderObject.SetActive(false);
			resultsNoPlayers.SetActive(true);
			noSearchResults.text = ScriptLocalization.Get("Players/Transfer/NoPlayersFound_TransferSearch");
			noSearchResultsGoBackText.text = ScriptLocalization.Get("Players/Transfer/GobackToAdjust");
			noSearchResultBackButton.text = "<size=25><sprite=9></size>"+ScriptLocalization.Get("Misc/Buttons/Back");
            
		}
		else
		{
			// The attribute list is used when advanced sorting is on and display by attributes is
			// checked; otherwise the card binder shows the players unsorted.
			if (advancedSortingStatus && displayByAttributes.isOn)
			{
				binderObject.SetActive(false);
				resultsAttributes.SetActive(true);
                TranslateAttributesList();
                attributesScrollerController.FillSquadAttributeData(transferListData, 0.0f);
				// Budget stats are only shown when the response has maximum_budget; a maximum of 0
				// or less is flagged so the wage handler can treat the budgets as zero.
				if (JsonUtilityFunctions.CheckIfJTokenExists(transferListData["data"]["maximum_budget"]))
				{
					float maximum_budget = transferListData["data"]["maximum_budget"].ToObject<float>();
					float current_budget = transferListData["data"]["current_budget"].ToObject<float>();
					bool budgetsIsZero = false;
					if(maximum_budget <= 0){
						budgetsIsZero = true;
					}
					wageHandlerScriptAttributes.SetWagesStats(maximum_budget,current_budget,budgetsIsZero);
				}
            }
			else if ((advancedSortingStatus && displayByPlayerCards) || !advancedSortingStatus)
			{
				resultsAttributes.SetActive(false);
				binderObject.SetActive(true);

				List<Player> players = Player.PlayersFromToken(transferListData["data"]["transfers"]);
				binder.Activate(players, Binder.SortingOption.DONT_SORT);
				if (JsonUtilityFunctions.CheckIfJTokenExists(transferListData["data"]["maximum_budget"]))
				{
					float maximum_budget = transferListData["data"]["maximum_budget"].ToObject<float>();
					float current_budget = transferListData["data"]["current_budget"].ToObject<float>();
					wageHandlerObjectBinder.SetActive(true);
					bool budgetsIsZero = false;
					if(maximum_budget <= 0){
						budgetsIsZero = true;
					}
					wageHandlerScriptBinder.SetWagesStats(maximum_budget,current_budget,budgetsIsZero);
				}
			}
		}

		// The search controls are hidden while the results view is shown.
		searchResultHappend = true;
		slideContent.SetActive(false);
	}

    private void TranslateAttributesList()
    {
        attributeName.text = I2.Loc.ScriptLocalization.Get("Players/Headers/Name");
        // The quality column header is the literal "Q" and is not localised.
        attributeQuality.text = "Q";
        attributeAge.text = I2.Loc.ScriptLocalization.Get("Players/Headers/Age");
        attributeStrength.text = I2.Loc.ScriptLocalization.Get("Players/Attributes/Strength.abbr");
        attributePace.text = I2.Loc.ScriptLocalization.Get("Players/Attributes/Pace.abbr");
        attributeTackling.text = I2.Loc.ScriptLocalization.Get("Players/Attributes/Tackling.abbr");
        attributePositioning.text = I2.Loc.ScriptLocalization.Get("Players/Attributes/Positioning.abbr");
        attributePassing.text = I2.Loc.ScriptLocalization.Get("Players/Attributes/Passing.abbr");
        attributeCrossing.text = I2.Loc.ScriptLocalization.Get("Players/Attributes/Crossing.abbr");
        attributeTechnique.text = I2.Loc.ScriptLocalization.Get("Players/Attributes/Technique.abbr");
        attributeHeading.text = I2.Loc.ScriptLocalization.Get("Players/Attributes/Heading.abbr");
        attributeFinishing.text = I2.Loc.ScriptLocalization.Get("Players/Attributes/Finishing.abbr");
    }

	/// <summary>
	/// Load additional players from asking for more in transferlist
	/// </summary>
	/// <param name="data">the loaded data from API call</param>
	private void OnAdditionalPlayersLoadSuccess(JObject data)
	{
		// The overlay is hidden before the checks, so a failed or empty page also clears it.
		HideLoadingOverlay();
		if (data != null && ! JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]))
		{
			List<Player> players = Player.PlayersFromToken(data["data"]["transfers"]);

			// The new page is handed to the binder, which already holds the earlier players.
			binder.UpdatePlayersData(players);
		}
	}
	#endregion

	/// <summary>
	/// Target of the open value modal; ClickValueButton only acts on the four skill members, while
	/// the age, rarity, type and price callbacks apply their values directly.
	/// </summary>
	private enum CurrentValueToAlterEnum
	{
		attack,
		midfield,
		defense,
		goalkeeper,
		minAge,
		maxAge,
		price,
		rarity,
		player_type
	}
}
