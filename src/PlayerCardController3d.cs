/*
 * Drives a four-sided 3D player card. LoadData asks the server for one player, and OnDataSuccess
 * builds a Player, classifies it as owned, for sale or unavailable, fills the front and three back
 * sides, and tweens the card in. Drag deltas or the slide buttons call CardTurn, which moves
 * currentCardSide between 1 and 4 and runs a two-phase rotation, swapping the visible side's
 * planes and GUI at the half-way angle. Train, sell, buy and search-for-similar actions post to
 * the server and react to the reply with effects, modals and tutorial progress. Shared flags such
 * as allowedToAnimate, allowedToDrag, canTurn and canClose gate input while a tween or request is
 * in flight, and Invoke timers count down offers and transfer prices.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Newtonsoft.Json.Linq;
using Privelia;
using UnityEngine.EventSystems;

public class PlayerCardController3D : MonoBehaviour, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// init is the status until OnDataSuccess classifies the player; after a failed load it stays
    /// init, which matches no case in the switches that route button presses.
    /// </summary>
    private enum CardStatus { owned, unownedButAvailable, unownedAndUnavailable, init }
    /// <summary>
    /// Index of the side now shown: 1 is the portrait front, 2 to 4 are the landscape back sides.
    /// CardTurn changes it by exactly one per accepted turn.
    /// </summary>
    private int currentCardSide = 1;
    /// <summary>
    /// Upper bound CardTurn checks before turning forward; turning back is bounded by 1.
    /// </summary>
    private const int AMOUNT_OF_SIDES = 4;

    // BOOLS FOR FLEWIBLE STUFF
    private bool allowedToAnimate = false;
    /// <summary>
    /// Cleared by CardTurn when a turn starts, so one drag gesture, which fires OnDrag many times,
    /// turns the card at most once; OnEndDrag and the flip and sway callbacks set it again.
    /// </summary>
    private bool allowedToDrag = true;
    /// <summary>
    /// Cleared during a training request, after a purchase and by AnimatePlayerCardAway;
    /// ClosePlayerCard and CardTurn both refuse to act while it is false.
    /// </summary>
    private bool canClose = true;
    /// <summary>
    /// Cleared while a training reply is handled, after a purchase and on load failure; CardTurn
    /// needs it true.
    /// </summary>
    private bool canTurn = true;
    /// <summary>
    /// Lets the delayed call in AnchorAnimationA turn the card to side 2 on its own once; any
    /// manual first turn (FrontToMiddleA) clears it so the auto turn does not follow.
    /// </summary>
    private bool autoSwipeOnce = true;
    /// <summary>
    /// Set only by OnDataFail; keeps the slide button hidden and stops the sway callbacks from
    /// re-enabling drag.
    /// </summary>
    private bool cardHasDataError = false;
    private CardStatus cardStatus = CardStatus.init;

    /// <summary>
    /// Placeholder until Awake replaces it with a fraction of the screen width.
    /// </summary>
    private float dragThreshold = 10f;
    /// <summary>
    /// Time.time at which the transfer price was last brought up to date; ReducePrices measures the
    /// elapsed time since this value and then resets it.
    /// </summary>
    private float savedTimeForPriceReduction;

    [Header("Base References")]
    public Canvas canvas;
    /// <summary>
    /// Scaled from zero on entry and back to zero on exit, and swayed around Y while the front is
    /// shown; the flip rotations act on cardHolder instead.
    /// </summary>
    public GameObject cardHolderAnchor;
    /// <summary>
    /// Rotated by the flip methods to move between sides and scaled between portrait and landscape
    /// size.
    /// </summary>
    public GameObject cardHolder;

    /// <summary>
    /// Each side has a planes object and a GUI object; every flip callback turns off the pair being
    /// left and turns on the pair being entered.
    /// </summary>
    public GameObject frontCoverPlanes;
    public GameObject frontCoverGui;

    public GameObject backSidePlanes1;
    public GameObject backSideGui1;

    public GameObject backSidePlanes2;
    public GameObject backSideGui2;

    public GameObject backSidePlanes3;
    public GameObject backSideGui3;

    [Header("Card Rarity")]
    public Material backgroundFoilMaterial;
    public Material frameMaterialFront;
    public Material frameMaterialBack;

    /// <summary>
    /// Only one group gets text for a given rarity: lows for 0 to 1, mids for 2 to 4, highs for 5
    /// to 6, as chosen in ApplyRarity.
    /// </summary>
    public TextMeshProUGUI[] rarityLabelLows;
    public TextMeshProUGUI[] rarityLabelMids;
    public TextMeshProUGUI[] rarityLabelHighs;

    [Header("Animation")]
    public LeanTweenType startEaseType;
    /// <summary>
    /// Length of the entry scale tween that StartAnimatingCard runs on cardHolderAnchor.
    /// </summary>
    public float startTimeIn = 0.5f;
    /// <summary>
    /// Delay before the entry tween; the first side's skill circles also get this delay in
    /// SetupSkillCircles so they appear with the card.
    /// </summary>
    public float startDelay = 0.0f;

    /// <summary>
    /// First half of every flip, to the edge-on angle where the sides are swapped.
    /// </summary>
    public float animationTimeIn = 0.5f;
    /// <summary>
    /// Second half of a flip; a quarter of it is also the wait before AllowAnimation accepts the
    /// next turn.
    /// </summary>
    public float animationTimeOut = 0.5f;

    public LeanTweenType easeTypeIn;
    public LeanTweenType easeTypeOut;
    public LeanTweenType easeTypeScale;

    /// <summary>
    /// Uniform scale of cardHolder while the front is shown; cardLandScapeSize applies on the back
    /// sides.
    /// </summary>
    public float cardPortraitSize = 1.0f;
    public float cardLandScapeSize = 1.5f;

    /// <summary>
    /// Sway amplitude in degrees: AnchorAnimationA rotates to +angle and then ping-pongs to -angle,
    /// each leg lasting anchorAnimationTime.
    /// </summary>
    public float anchorAnimationAngle = 20.0f;
    public float anchorAnimationTime = 2.0f;
    public LeanTweenType anchorEaseTypeLoop;
    public LeanTweenType anchorEaseTypeStart;

    public LeanTweenType exitEaseType;
    public float exitTime = 1f;
    /// <summary>
    /// Seconds after the sway starts before the single automatic turn to side 2 is attempted.
    /// </summary>
    public float autoSwipeOnceTimer = 0.625f;

    /// <summary>
    /// Origin of the cash particles after a sale; the two SideBuy objects and the two signed
    /// elements serve a purchase, picked by whether back side 1 is showing.
    /// </summary>
    public GameObject cashExplosion;
    public GameObject signedElement;

    public GameObject cashExplosionSideBuy;
    public GameObject signedElementA;
    public GameObject cashExplosionSideBuyA;

    [Header("GUI General References")]
    public RectTransform[] guiTimeOutSpriteRedCards;
    public RectTransform[] guiTimeOutSpriteInjuries;
    public TextMeshProUGUI[] guiTimeOutCounterLabels;
    public GameObject[] retiredPlayerIcon;
    /// <summary>
    /// Gaps in local units placed after the surname (icons), after the icon (counter) and after the
    /// age label (retired icon).
    /// </summary>
    public float guiTimeOutIconOffset = 10f;
    public float guiTimeOutCounterOffset = 10f;
    public float guiRetiredOffset = 10f;

    public TextMeshProUGUI[] guiPlayerFirstNameLabels;
    public TextMeshProUGUI[] guiPlayerSurnameLabels;
    public Image[] guiPlayerFlags;
    public TextMeshProUGUI[] guiPlayerAgeLabels;
    public TextMeshProUGUI[] guiSkillDescriptions;
    /// <summary>
    /// One CircleSkill per side in each array; GenerateBaseCardInfo's circles use indices 0 to 3,
    /// and index 1 is the target for training particles.
    /// </summary>
    public CircleSkill[] circleSkillsHighs;
    public CircleSkill[] circleSkillMediums;
    public CircleSkill[] circleSkillsLows;

    public CircleSkill[] circleSkillGoalKeepers;
    /// <summary>
    /// Set by SetupSkillCircles from a non-zero goalkeeper sum and read by UpdateSkillDescription
    /// to pick text, colour and positions.
    /// </summary>
    private bool isGoalkeeper;

    private string rarityNameHolder;

    public MainButton buttonSlideLeft;
    public MainButton buttonSlideRight;

    /// <summary>
    /// Swipe hand spawned on the effect layer; removed in OnDisable, CompleteTutorial or after a
    /// credit failure.
    /// </summary>
    private GameObject tutorialHandGameObject;
    /// <summary>
    /// Once true, MiddleToFinalA no longer calls CompleteTutorial.
    /// </summary>
    private bool tutorialHasBeenCompleted = false;
    /// <summary>
    /// Stops a second hand from spawning, and makes OnDisable mark the swipe tutorial complete.
    /// </summary>
    private bool hasSpawnedHand = false;

    /// <summary>
    /// Currency label that ReducePrices shakes, chosen by CardTurn: the stats buy button on side 2,
    /// the details buy button on side 3.
    /// </summary>
    private GameObject priceToShakeObj;
    private Transform priceTransformParent;

    public MainButton statTrainButton;
    public MainButton statTrainProButton;
    public MainButton statBuyButton;
    /// <summary>
    /// Indexed in parallel with the player's skillsArray, so both must be at least that long.
    /// </summary>
    public Image[] statBoxes;
    public TextMeshProUGUI[] statLabels;
    public TextMeshProUGUI statRoutineLabel;
    public TextMeshProUGUI minPriceLabelStat;
    public GameObject uiContentStats;
    public Transform effectHolder;

    [Header("GUI Stats")]
    private bool trainingIsFree = true;



    [Header("GUI Details")]
    public MainButton detailsSellPlayerButton;
    public MainButton detailsBuyButton;
    public TextMeshProUGUI detailsPlayerTitleLabel;
    public TextMeshProUGUI detailsCurrentXpLabel;
    public TextMeshProUGUI detailsWageLabel;
    public TextMeshProUGUI detailsValueLabel;
    public TextMeshProUGUI detailsPlayerIdLabel;
    public RectTransform xpBarMaxSprite;
    public RectTransform xpBarCurrentSprite;
    public TextMeshProUGUI minPriceLabelDetails;


    [Header("GUI History")]
    public PlayerCard3DScrollerController scrollerController;
    public GameObject historyListArrow;

    public GameObject TooManyPlayers;

    /// <summary>
    /// Player built from the get-player reply; every action and page generator reads it, so any
    /// call before a successful load touches a null reference.
    /// </summary>
    private Player thisCardsPlayerObject;

    // Data variables
    private Player trainingPlayer;
    /// <summary>
    /// Seconds of injury left, counted down in FixedUpdate; while positive the injury icon and
    /// counter are shown.
    /// </summary>
    private double timeUntilInjuryEnd;
    /// <summary>
    /// Transfer expiry from the player data, used each physics step to show time until the minimum
    /// price.
    /// </summary>
    private double timeOfExpiry;

    [Header("FlexManAnimation")]
    public GameObject flexMan;
    /// <summary>
    /// Script on the flex animation instance spawned for the current training reply.
    /// </summary>
    private TrainingFlexPlayer flexManScript;
    public TextMeshProUGUI skillCircleGain1;
    public TextMeshProUGUI skillCircleGain2;
    public TextMeshProUGUI skillCircleGain3;
    public TextMeshProUGUI skillCircleGain4;
    public GameObject skillCircleGain1GameObject;
    public GameObject skillCircleGain2GameObject;
    public GameObject skillCircleGain3GameObject;
    public GameObject skillCircleGain4GameObject;
    public Image skillCircleGain1Image;
    public Image skillCircleGain2Image;
    public Image skillCircleGain3Image;
    public Image skillCircleGain4Image;
    /// <summary>
    /// Gain label objects that had a non-zero gain in the latest training reply; TrainPlayer clears
    /// it and FlexManQualityGains shows each entry.
    /// </summary>
    private List<GameObject> listOfSkillsAndGains = new List<GameObject>();
    /// <summary>
    /// skillGainLabels and skillGainLabelsText are indexed by the position in the reply's
    /// training_gains array; skillNameLabels entries 3 to 9 are renamed for goalkeepers or outfield
    /// players.
    /// </summary>
    public GameObject[] skillGainLabels;
    public TextMeshProUGUI[] skillGainLabelsText;
    public TextMeshProUGUI[] skillNameLabels;

    [Header("3D Player Model")]

    PlayerModel playerModel;
    /// <summary>
    /// Parent and spawn point for the model instantiated in Awake.
    /// </summary>
    public GameObject playerModelHolder;                // empty for spawning the model
    private GameObject spawnedPlayerModel;              // prefab model
    public GameObject playerBallObj;                    // main model ball
    public Camera playerModelCam;
    public RawImage[] playerImageComponents;
    /// <summary>
    /// Taken in Awake and given back in OnDestroy; both the model camera and every RawImage in
    /// playerImageComponents share it.
    /// </summary>
    private RenderTexture playerModelRenderTexture = null;
    /// <summary>
    /// Animation names chosen once per load from the model's pose arrays: the tall pose for the
    /// portrait front, the wide pose for the back sides.
    /// </summary>
    private string tallPose, widePose;
    /// <summary>
    /// Time passed with the tall pose to FreezePose, taken from the same rarity index as the pose.
    /// </summary>
    private float freezeTallPoseTime;

    [Header("TransferTutorialSTuff")]
    public GameObject tutorialArrow, tutorialArrow2;
    /// <summary>
    /// Set on a successful purchase; OnDisable then finishes the third transfer tutorial step.
    /// </summary>
    private bool boughtPlayer = false;

    [Header("Offers")]
    public GameObject offerTimerObject;

    public GameObject extraTi;
    public RectTransform theRedLine;
    /// <summary>
    /// Undiscounted training price fed to UpdateTrainingCostDiscountOffer.
    /// </summary>
    public long currentTrainingCosts;
    /// <summary>
    /// Offer length in seconds from the reply's expires_in; copied into offerTimeBeforeReset when
    /// the countdown starts.
    /// </summary>
    public long timerAmount;
    /// <summary>
    /// Offer node from the get-player reply; its type is either training_price (uses price_off) or
    /// training_ti (uses ti.before and ti.after).
    /// </summary>
    private JToken offerData;
    private bool isDiscountActivated = false;
    [Space]
    public TextMeshProUGUI discountNewPrice;
    public TextMeshProUGUI discountOldPrice;
    public TextMeshProUGUI discountOriginalPrice;
    /// <summary>
    /// Percentage off the training price; for example 25 turns a cost of 200 into 150.
    /// </summary>
    public float discountAmount;
    private long newTrainingCostHolder;
    /// <summary>
    /// Seconds left on the offer, reduced by one on each OfferCountdownTimer tick.
    /// </summary>
    private float offerTimeBeforeReset;
    private int hours;
    private int minutes;
    private int seconds;
    private string stringDays;
    private string stringHours;
    private string stringMinutes;
    private string stringSeconds;
    /// <summary>
    /// Guards against starting a second OfferCountdownTimer repeat; reset when the countdown ends.
    /// </summary>
    public bool timerHasBeenSet = false;
    [Space]
    public TextMeshProUGUI expiresInLabel;
    public TextMeshProUGUI timerLabel;
    [Space]
    public TextMeshProUGUI extraTiOldGainLabel;
    public TextMeshProUGUI extraTiNewGainLabel;
    public int oldTiValue;
    public int newTiValue;
    /// <summary>
    /// Gain figure shown on the flex animation label: 3 normally, or the offer's ti.after while an
    /// extra gain offer runs.
    /// </summary>
    public int flexManGains = 3;

    /// <summary>
    /// Kit passed to LoadData; when set it replaces the loaded player's kit before the model is
    /// dressed.
    /// </summary>
    private ClubKit preLoadedKitForPlayer = null;

    /// <summary>
    /// Each drag event is judged alone by its horizontal delta. Moving right by more than the
    /// threshold turns back one side and moving left turns forward. Example: on a 1080 px wide
    /// screen the threshold is 27 px, so an event with delta.x 30 calls CardTurn(-1) and one with
    /// -10 does nothing.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if (allowedToDrag)
        {
            if (eventData.delta.x > dragThreshold)
            {
                CardTurn(-1);
            }
            else if (eventData.delta.x < -dragThreshold)
            {
                CardTurn(1);
            }
        }
    }

    /// <summary>
    /// Re-arms dragging after the gesture ends, so the next drag can turn again even if the turn
    /// just started cleared the flag.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        allowedToDrag = true;
    }

    /// <summary>
    /// Sets up the 3D model preview: instantiates the configured player model under the holder,
    /// moves it onto layer 14 so the dedicated camera can render it, links the ball for its
    /// animations, and points that camera and every preview RawImage at one shared 1024 by 1024
    /// temporary texture with a 16 bit depth buffer.
    /// </summary>
    private void Awake()
    {
        spawnedPlayerModel = Instantiate(ConfigManager.Instance.prefabConfig.playerModel, playerModelHolder.transform.position, playerModelHolder.transform.rotation, playerModelHolder.transform);
        UtilityFunctions.ChangeLayersRecursively(spawnedPlayerModel.transform, 14);
        spawnedPlayerModel.transform.position = playerModelHolder.transform.position;
        playerModel = spawnedPlayerModel.GetComponent<PlayerModel>();
        playerModel.playerBall = playerBallObj;
        playerModel.SetAnimBall();

        // A temporary texture must be handed back with ReleaseTemporary, which OnDestroy does.
        playerModelRenderTexture = RenderTexture.GetTemporary(1024, 1024, 16);
        playerModelCam.targetTexture = playerModelRenderTexture;

        foreach (RawImage image in playerImageComponents)
        {
            image.texture = playerModelRenderTexture;
            image.enabled = true;
        }

        // Scales the swipe sensitivity to the device: 2.5 percent of the screen width in pixels.
        dragThreshold = Screen.width * 0.025f;
    }

    /// <summary>
    /// Prepares the card before data arrives: the canvas stays hidden until OnDataSuccess or
    /// OnDataFail enables it, button callbacks are (re)assigned, and the anchor is scaled to zero
    /// so StartAnimatingCard can grow it in.
    /// </summary>
    private void OnEnable()
    {
        canvas.enabled = false;
        PageManager.Instance.RestartCanvases();
        PageManager.BlockSliding(false);


        // The free and the pro train buttons share one handler; ButtonStatsPageTrain decides by
        // cardStatus whether this trains or searches.
        statTrainButton.ButtonClick = () =>
        {
            ButtonStatsPageTrain();
        };

        statTrainProButton.ButtonClick = () =>
        {
            ButtonStatsPageTrain();
        };

        detailsSellPlayerButton.ButtonClick = () =>
        {
            ButtonDetailsPageSellPlayer();
        };

        statBuyButton.ButtonClick = () =>
        {
            BuyPlayer();
        };

        detailsBuyButton.ButtonClick = () =>
        {
            BuyPlayer();
        };

        // Slide buttons are ignored while a flip is still running; CardTurn checks the same flag
        // again.
        buttonSlideLeft.ButtonClick = () =>
        {
            if (allowedToAnimate)
            {
                CardTurn(-1);
            }
        };

        buttonSlideRight.ButtonClick = () =>
        {
            if (allowedToAnimate)
            {
                CardTurn(1);
            }
        };

        // SpawnFinished hides the loading overlay when the spawn event fires; the handler is
        // removed in OnDisable so a disabled card does not react.
        PlayerCard.OnPlayerCard3DSpawn += SpawnFinished;

        // Both slide buttons start hidden; the right one appears when the entry tween starts, and
        // CardTurn manages both after that.
        buttonSlideLeft.gameObject.SetActive(false);
        buttonSlideRight.gameObject.SetActive(false);

        cardHolderAnchor.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);

        // Entering the card while only the first transfer tutorial step is done counts as reaching
        // step 2.
        if (!TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_3) &&
            !TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_2) &&
            TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_1))
        {
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.TRANSFER_TUTORIAL_2);
        }
    }

    private void SpawnFinished()
    {
        PageManager.HideLoadingOverlay();
        PageManager.BlockSliding(false);
    }

    /// <summary>
    /// Cleans up when the card is closed: finishes tutorial steps reached here, removes the hand,
    /// stops the price reduction timer and the flip tween, and unsubscribes from the spawn event.
    /// </summary>
    private void OnDisable()
    {
        // A purchase made during step 2 of the transfer tutorial finishes step 3 and shows the
        // sporting director's congratulation.
        if (boughtPlayer && !TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_3) &&
             TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_2) &&
             TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_1))
        {
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.TRANSFER_TUTORIAL_3);

            ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.SPORTING_DIRECTOR, I2.Loc.ScriptLocalization.Get("Staff/Staff_modals/Great signing"),
                I2.Loc.ScriptLocalization.Get("Misc/Buttons/Okay"), PageState.Page_Empty);
        }

        if (hasSpawnedHand)
        {
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.PLAYER_CARD_3D_SWIPE_TUTORIAL);
        }

        if (tutorialHandGameObject != null)
        {
            PageManager.Instance.RemoveObjectFromEffectLayer(tutorialHandGameObject);
        }

        // Only ReducePrices is cancelled here; the offer countdown keeps its repeat until
        // OnDestroy cancels every Invoke.
        CancelInvoke("ReducePrices");

        LeanTween.cancel(cardHolder);

        PlayerCard.OnPlayerCard3DSpawn -= SpawnFinished;

        PageManager.UnblockSliding(false);
    }

    /// <summary>
    /// Final teardown: stops the looping sway and arrow tweens, all pending Invoke calls, and
    /// releases the shared render texture taken in Awake.
    /// </summary>
    void OnDestroy()
    {
        Pro11Helper.CancelTweens(new GameObject[]
        {
            cardHolder, cardHolderAnchor,
            historyListArrow
        });
        CancelInvoke();
        RenderTexture.ReleaseTemporary(playerModelRenderTexture);
    }

    /// <summary>
    /// Entry point for showing a player: remembers the optional kit and posts the id to
    /// player/get-player; OnDataSuccess or OnDataFail continues from the reply.
    /// </summary>
    public void LoadData(string playerID, ClubKit loadedKit = null)
    {
        preLoadedKitForPlayer = loadedKit;

        var postData = new Dictionary<string, string> { { "player_id", playerID } };
        APICallManager.Instance.Post(postData, "player/get-player", OnDataSuccess, OnDataFail);
    }

    /// <summary>
    /// Builds the card from the reply. The order matters: the player object must exist before poses
    /// are looked up, the model is dressed before GetTallPose and GetWidePose read its arrays, and
    /// cardStatus must be set before the page generators and SetupButtons read it. A reply with an
    /// error or without data.player goes to OnDataFail instead.
    /// </summary>
    private void OnDataSuccess(JObject data)
    {
        if (data != null && !JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            if (!JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["player"]))
            {
                OnDataFail();
                return;
            }

            // Starting point for ReducePrices, which measures how much time has passed since the
            // data arrived.
            savedTimeForPriceReduction = Time.time;

            // Any offer in the reply arms the discount path; SetupButtons later reads its type to
            // decide between a price discount and an extra gain.
            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["offer"]))
            {
                offerData = data["data"]["offer"];
                timerAmount = offerData["expires_in"].ToObject<long>();
                isDiscountActivated = true;
            }
            
            if(Config.GAME == Config.GAMES.WSM)
            {
                thisCardsPlayerObject = Player.PlayerFromToken(data["data"]["player"]);
            }
            else
            {
                thisCardsPlayerObject = Player.PlayerFromToken(data["data"]["player"]);
            }

            if (preLoadedKitForPlayer != null)
            {
                thisCardsPlayerObject.appearance.kit = preLoadedKitForPlayer;
            }

            playerModel.SetPlayer3DCard(thisCardsPlayerObject, PlayerModel.ViewModes.FULL);
            GetTallPose();
            GetWidePose();
            playerModel.gameObject.SetActive(true);

            SetTallPose(); 

            // Classification: the player belongs to this club, or is not for sale, or is for sale,
            // in which case the transfer expiry is kept for the minimum price countdown.
            if (thisCardsPlayerObject.club.id == DataManager.Instance.CLUBID)
            {
                cardStatus = CardStatus.owned;
            }
            else if (!thisCardsPlayerObject.isForSale)
            {
                cardStatus = CardStatus.unownedAndUnavailable;
            }
            else if (thisCardsPlayerObject.isForSale)
            {
                cardStatus = CardStatus.unownedButAvailable;
                timeOfExpiry = thisCardsPlayerObject.transfer.expiry;
            }

            // Fills the front and the three back sides in order; these all read cardStatus and
            // thisCardsPlayerObject set above.
            GenerateBaseCardInfo(thisCardsPlayerObject);
            GenerateStatsPage(thisCardsPlayerObject);
            GenerateDetailsPage(thisCardsPlayerObject);
            GenerateHistoryPage(thisCardsPlayerObject);

            StartAnimatingCard();
            PlayerCard.FireSpawnEvent();

            canvas.enabled = true;
        }
        else
        {
            OnDataFail();
        }
        // Disabling and re-enabling the canvas after the content is filled, on both paths.
        canvas.enabled = false;
        canvas.enabled = true;
    }

    /// <summary>
    /// Shows an empty card when loading fails: locks dragging and turning, hides the model and
    /// front GUI, applies rarity 0 for the frame, and still plays the entry tween and fires the
    /// spawn event so the loading overlay is dismissed.
    /// </summary>
    private void OnDataFail(string msg = "")
    {
        canvas.enabled = true;

        cardHasDataError = true;
        allowedToDrag = false;
        canTurn = false;
        playerModel.gameObject.SetActive(false);

        frontCoverGui.SetActive(false);
        ApplyRarity(0);

        StartAnimatingCard();
        PlayerCard.FireSpawnEvent();
    }

    /// <summary>
    /// Fills the per-side header: names, flag and age on all four sides, then places the retired
    /// icon after the age and the injury or red card icon and counter after the surname, and
    /// finally sets rarity, skill circles and buttons. The back-side GUIs are switched on during
    /// the fill and off at the end, so only the front is visible afterwards.
    /// </summary>
    private void GenerateBaseCardInfo(Player playerData)
    {
        ToggleCardSides(true);

        long redCards = playerData.status.red;
        timeUntilInjuryEnd = playerData.status.injury;
        
        // Fixed count of four sides, so each header array needs at least four entries.
        for (int i = 0; i < 4; i++)
        {
            guiPlayerFirstNameLabels[i].text = playerData.name.firstName;
            guiPlayerSurnameLabels[i].text = playerData.name.lastName;
            guiPlayerFlags[i].sprite = ConfigManager.Instance.flagConfig.GetFlagSprite(playerData.country);

            // The front (index 0) has room only for whole years; the back sides add months in a
            // smaller size, e.g. "24y 3m" with the month part at size 3.5.
            if (i != 0)
            {
                guiPlayerAgeLabels[i].text = playerData.age.ageInYears + "" + I2.Loc.ScriptLocalization.Get("Players/Age/years.abbreviation") + "<size=3.5> " + playerData.age.ageInMonths + "" + I2.Loc.ScriptLocalization.Get("Players/Age/months.abbreviation") + "</size>";
            }
            else
            {
                guiPlayerAgeLabels[i].text = playerData.age.ageInYears + "";
            }
        }
        float ageLengthX;

        // The icon sits after the age text's drawn width, capped at the label's rect width.
        // Example: preferred width 40 in a 30 wide rect at x 10 with offset 10 puts the icon at x
        // 50.
        for (int i = 0; i < guiPlayerAgeLabels.Length; i++)
        {
            if (playerData.is_retired)
            {
                retiredPlayerIcon[i].SetActive(true);

                if (guiPlayerAgeLabels[i].preferredWidth > guiPlayerAgeLabels[i].rectTransform.sizeDelta.x)
                {
                    ageLengthX = guiPlayerAgeLabels[i].rectTransform.sizeDelta.x;
                }
                else
                {
                    ageLengthX = guiPlayerAgeLabels[i].preferredWidth;
                }

                retiredPlayerIcon[i].transform.localPosition = new Vector3(guiPlayerAgeLabels[i].transform.localPosition.x + ageLengthX + guiRetiredOffset, retiredPlayerIcon[i].transform.localPosition.y);
            }

        }

        for (int i = 0; i < guiTimeOutCounterLabels.Length; i++)
        {
            // Injury takes precedence: with both an injury and red cards only the injury icon and
            // its remaining time are shown.
            if (redCards > 0 || timeUntilInjuryEnd > 0)
            {
                guiTimeOutCounterLabels[i].gameObject.SetActive(true);

                float nameLengthX;
                // Same capping as for the age label: the icon follows the visible surname, never
                // beyond the surname rect.
                if (guiPlayerSurnameLabels[i].preferredWidth > guiPlayerSurnameLabels[i].rectTransform.sizeDelta.x)
                {
                    nameLengthX = guiPlayerSurnameLabels[i].rectTransform.sizeDelta.x;
                }
                else
                {
                    nameLengthX = guiPlayerSurnameLabels[i].preferredWidth;
                }

                if (timeUntilInjuryEnd > 0)
                {
                    guiTimeOutSpriteInjuries[i].gameObject.SetActive(true);

                    guiTimeOutCounterLabels[i].text = Pro11Helper.SecondsToHours((long)timeUntilInjuryEnd);
                    guiTimeOutSpriteInjuries[i].transform.localPosition = new Vector3(
                        guiPlayerSurnameLabels[i].transform.localPosition.x + nameLengthX + guiTimeOutIconOffset,
                        guiTimeOutSpriteInjuries[i].transform.localPosition.y);
                    // The counter goes after the icon's own width plus its gap, so icon and number
                    // read left to right after the name.
                    guiTimeOutCounterLabels[i].transform.localPosition = new Vector3(
                        guiTimeOutSpriteInjuries[i].transform.localPosition.x + guiTimeOutSpriteInjuries[i].sizeDelta.x + guiTimeOutCounterOffset, 
                        guiTimeOutCounterLabels[i].transform.localPosition.y);
                }
                else if (redCards > 0)
                {
                    guiTimeOutSpriteRedCards[i].gameObject.SetActive(true);

                    guiTimeOutCounterLabels[i].text = redCards + "";
                    guiTimeOutSpriteRedCards[i].transform.localPosition = new Vector3(
                        guiPlayerSurnameLabels[i].transform.localPosition.x + nameLengthX + guiTimeOutIconOffset,
                        guiTimeOutSpriteRedCards[i].transform.localPosition.y);
                    guiTimeOutCounterLabels[i].transform.localPosition = new Vector3(
                        guiTimeOutSpriteRedCards[i].transform.localPosition.x + guiTimeOutSpriteRedCards[i].sizeDelta.x + guiTimeOutCounterOffset, 
                        guiTimeOutCounterLabels[i].transform.localPosition.y);
                }
            }
        }

        // Training counts as paid if this card's player or the player from a previous training
        // reply has a positive cost; SetupButtons reads the result.
        if (thisCardsPlayerObject.trainingCost > 0 || (trainingPlayer != null && trainingPlayer.trainingCost > 0))
        {
            trainingIsFree = false;
        }
        else
        {
            trainingIsFree = true;
        }

        ApplyRarity(playerData.rarity);

        SetupSkillCircles(playerData.skillSum);
        SetupButtons();

        ToggleCardSides(false);
    }

    private void ToggleCardSides(bool show)
    {
        backSideGui1.SetActive(show);
        backSideGui2.SetActive(show);
        backSideGui3.SetActive(show);
    }

    /// <summary>
    /// Clamps the rarity to 0 to 6 and then uses it as an index into the configured rarity tiers,
    /// so the tier list must have at least seven entries. The tier supplies the name colour, front
    /// and back frame textures and two foil strengths, each written as a grey reflect colour.
    /// Example: rarity 9 becomes 6 and fills the high labels.
    /// </summary>
    private void ApplyRarity(int valueRarity)
    {
        int rarityToUse = valueRarity;
        if (rarityToUse < 0)
        {
            rarityToUse = 0;
        }
        else if (rarityToUse > 6)
        {
            rarityToUse = 6;
        }

        string rarityValue = Pro11Helper.GetPlayerRarityName(rarityToUse);
        Color tierColour = ConfigManager.Instance.playerCardConfig.playerCardRarityTier[rarityToUse].tierNameColor;
        // After clamping the value is always between 0 and 6, so exactly one of the three label
        // groups is filled.
        if (rarityToUse >= 0 && rarityToUse <= 1)
        {
            foreach (TextMeshProUGUI rarityLabel in rarityLabelLows)
            {
                rarityLabel.gameObject.SetActive(true);
                rarityLabel.text = rarityValue;
                rarityLabel.color = tierColour;
            }
        }
        else if (rarityToUse > 1 && rarityToUse <= 4)
        {
            foreach (TextMeshProUGUI rarityLabel in rarityLabelMids)
            {
                rarityLabel.gameObject.SetActive(true);
                rarityLabel.text = rarityValue;
                rarityLabel.color = tierColour;
            }
        }
        else if (rarityToUse > 4 && rarityToUse <= 6)
        {
            foreach (TextMeshProUGUI rarityLabel in rarityLabelHighs)
            {
                rarityLabel.gameObject.SetActive(true);
                rarityLabel.text = rarityValue;
                rarityLabel.color = tierColour;
            }
        }

        frameMaterialFront.mainTexture = ConfigManager.Instance.playerCardConfig.playerCardRarityTier[rarityToUse].frontFrame;
        frameMaterialBack.mainTexture = ConfigManager.Instance.playerCardConfig.playerCardRarityTier[rarityToUse].backFrame;

        float bgFoilStrength = ConfigManager.Instance.playerCardConfig.playerCardRarityTier[rarityToUse].backgroundFoilStrengthTier;
        float frFoilStrength = ConfigManager.Instance.playerCardConfig.playerCardRarityTier[rarityToUse].frameFoilStrengthTier;
        // The foil strength is used for all three colour channels, so 0 gives no reflection and 1
        // full white reflection.
        backgroundFoilMaterial.SetColor("_ReflectColor", new Color(bgFoilStrength, bgFoilStrength, bgFoilStrength, 1.0f));
        frameMaterialFront.SetColor("_ReflectColor", new Color(frFoilStrength, frFoilStrength, frFoilStrength, 1.0f));
        frameMaterialBack.SetColor("_ReflectColor", new Color(frFoilStrength, frFoilStrength, frFoilStrength, 1.0f));
    }

    /// <summary>
    /// Writes a short role tag under the skill circles on every side. Goalkeepers get the
    /// goalkeeper tag in purple; outfield players get the tag of whatever type the front's high
    /// circle has (1 attack, 2 midfield, 3 defense) with its colour. Each side's label is moved to
    /// a fixed local position, which differs between goalkeepers and outfield players.
    /// </summary>
    private void UpdateSkillDescription()
    {
        string skillDescriptionValue = string.Empty;
        Color32 descriptionColor = ColorSwatches.TextWhite;

        for (int i = 0; i < guiSkillDescriptions.Length; i++)
        {
            guiSkillDescriptions[i].gameObject.SetActive(true);

            //Text goalkeeping is printed different.
            if (isGoalkeeper)
            {
                //Text new position. New and improved
                if (i == 0)
                {
                    guiSkillDescriptions[0].gameObject.transform.localPosition = new Vector3(9.5f, -43f, -1.7f);
                }
                else if (i == 1)
                {
                    guiSkillDescriptions[i].gameObject.transform.localPosition = new Vector3(23f, -52f, -1.7f);
                }
                else if (i == 2)
                {
                    guiSkillDescriptions[i].gameObject.transform.localPosition = new Vector3(11.5f, -43.83f, -1.7f);
                }
                else if (i == 3)
                {                  
                    guiSkillDescriptions[i].gameObject.transform.localPosition = new Vector3(20f, -42f, -1.7f);
                }

                skillDescriptionValue = I2.Loc.ScriptLocalization.Get("Players/Goalkeeper.shortened");
                descriptionColor = ColorSwatches.GoalkeepingPurpleDescription;
            }
            else
            {
                //Text new position. New and improved
                if (i == 0)
                {
                    guiSkillDescriptions[0].gameObject.transform.localPosition = new Vector3(15.5f, -46.9f, -1.7f);
                }
                else if (i == 1)
                {
                    guiSkillDescriptions[i].gameObject.transform.localPosition = new Vector3(29f, -55.1f, 0f);
                }
                else if(i == 2)
                {
                    guiSkillDescriptions[i].gameObject.transform.localPosition = new Vector3(17.5f, -47.4f, 0f);
                }
                else if (i == 3)
                {
                    guiSkillDescriptions[i].gameObject.transform.localPosition = new Vector3(26f, -46.1f, 0f);
                }

                // If the high circle's type is none of 1 to 3, the text and colour keep their
                // previous values: empty text and white on the first side.
                switch (circleSkillsHighs[0].circleSkillType)
                {
                    case 1:
                        skillDescriptionValue = I2.Loc.ScriptLocalization.Get("Players/Attack.shortened");
                        descriptionColor = ColorSwatches.AttackingRed;
                        break;

                    case 2:
                        skillDescriptionValue = I2.Loc.ScriptLocalization.Get("Players/Midfield.shortened");
                        descriptionColor = ColorSwatches.MidfieldingYellow;
                        break;

                    case 3:
                        skillDescriptionValue = I2.Loc.ScriptLocalization.Get("Players/Defense.shortened");
                        descriptionColor = ColorSwatches.DefendingBlue;
                        break;
                }

               
            }

            guiSkillDescriptions[i].text = skillDescriptionValue;
            guiSkillDescriptions[i].color = descriptionColor;
        }

    }

    /// <summary>
    /// Orders the four skill sums as attack, midfield, defense, goalkeeper and hands them to every
    /// side's circles. A non-zero goalkeeper sum makes the player a goalkeeper and zeroes the three
    /// outfield slots; otherwise the goalkeeper slot is zero. Example: attack 40, midfield 55,
    /// defense 20, goalkeeper 0 gives {40, 55, 20, 0}.
    /// </summary>
    private void SetupSkillCircles(Privelia.Player.SkillSum skillSum)
    {
        int[] skillArray;

        if (skillSum.goalkeeper != 0)
        {
            skillArray = new int[] { 0, 0, 0, skillSum.goalkeeper };
            isGoalkeeper = true;
        }
        else
        {
            skillArray = new int[] { skillSum.attack, skillSum.midfield, skillSum.defense, 0 };
            isGoalkeeper = false;
        }

        // Only the front's circles wait for startDelay so they appear with the entry tween; the
        // back sides are drawn at once while hidden.
        SkillCircleSetup.SetSkillCircles(skillArray, circleSkillsHighs[0], circleSkillMediums[0], circleSkillsLows[0], circleSkillGoalKeepers[0], SkillCircleConfig.SkillCircleType.PLAYER, false, startDelay);
        SkillCircleSetup.SetSkillCircles(skillArray, circleSkillsHighs[1], circleSkillMediums[1], circleSkillsLows[1], circleSkillGoalKeepers[1], SkillCircleConfig.SkillCircleType.PLAYER, false, 0f);
        SkillCircleSetup.SetSkillCircles(skillArray, circleSkillsHighs[2], circleSkillMediums[2], circleSkillsLows[2], circleSkillGoalKeepers[2], SkillCircleConfig.SkillCircleType.PLAYER, false, 0f);
        SkillCircleSetup.SetSkillCircles(skillArray, circleSkillsHighs[3], circleSkillMediums[3], circleSkillsLows[3], circleSkillGoalKeepers[3], SkillCircleConfig.SkillCircleType.PLAYER, false, 0f);

        // Seconds since 1970 based on local time, compared with the stored creation time.
        DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local);
        var totalSeconds = (int)(DateTime.Now - epoch).TotalSeconds;

        // Role tags are shown only when CREATED_DATE lies at most 604800 seconds before now;
        // otherwise the description labels are left untouched.
        if (totalSeconds - DataManager.Instance.CREATED_DATE <= 604800) // 24 Hours * 7 days * 3600 seconds
        {
            UpdateSkillDescription();
        }
    }

    /// <summary>
    /// Chooses which action buttons each side shows from cardStatus. Owned: train buttons (hidden
    /// when trainingCost is -1 or less, free or paid otherwise, with any offer applied) and a sell
    /// or fire button. For sale: buy buttons with the transfer price. Unavailable: the train and
    /// sell buttons are relabelled to search for similar players.
    /// </summary>
    private void SetupButtons()
    {
        switch (cardStatus)
        {
            case CardStatus.owned:
                flexManGains = 3;
                // A cost of -1 or less means no further training is offered, so neither train
                // button shows.
                if (thisCardsPlayerObject.trainingCost <= -1)
                {
                    statTrainProButton.gameObject.SetActive(false);
                    statTrainButton.gameObject.SetActive(false);
                }
                else
                {
                    if (trainingIsFree)
                    {
                        statTrainProButton.gameObject.SetActive(false);
                        statTrainButton.gameObject.SetActive(true);
                        // Free training needs no confirmation step.
                        statTrainButton.useConfirm = false;

                        statTrainButton.labelText.text = I2.Loc.ScriptLocalization.Get("Players/Training/Train");
                    }
                    else
                    {
                        statTrainButton.gameObject.SetActive(false);
                        statTrainProButton.gameObject.SetActive(true);

                        statTrainProButton.SetLabel(I2.Loc.ScriptLocalization.Get("Players/Training/Train"));

                        // A price offer shows the discounted price with a countdown instead of the
                        // plain price.
                        if (isDiscountActivated && offerData["type"].ToObject<string>() == "training_price")
                        {
                            currentTrainingCosts = thisCardsPlayerObject.trainingCost;
                            discountAmount = offerData["price_off"].ToObject<int>();
                            ActivateDiscountOffer();
                        }
                        else
                        {
                            statTrainProButton.SetLabelPro(thisCardsPlayerObject.trainingCost);
                        }

                    }

                    // An extra gain offer is independent of the price check, so it applies to free
                    // and paid training alike.
                    if (isDiscountActivated && offerData["type"].ToObject<string>() == "training_ti")
                    {
                        newTiValue = offerData["ti"]["after"].ToObject<int>();
                        oldTiValue = offerData["ti"]["before"].ToObject<int>();
                        ActivateExtraTiGain();
                    }
                }

                if (!thisCardsPlayerObject.is_retired)
                {
                    detailsSellPlayerButton.labelText.text = I2.Loc.ScriptLocalization.Get("Players/Transfer/Sell");
                }
                else
                {
                    detailsSellPlayerButton.labelText.text = I2.Loc.ScriptLocalization.Get("Players/Fire");
                }

                // Selling is hidden on match and training related pages.
                if (PageManager.Instance.CurrentPageState == PageState.Page_MatchCenter || PageManager.Instance.CurrentPageState == PageState.Page_Next_Match || PageManager.Instance.CurrentPageState == PageState.Page_Training
                   || PageManager.Instance.CurrentPageState == PageState.Page_PreMatch || PageManager.Instance.CurrentPageState == PageState.Page_Training_Camp)
                {
                    detailsSellPlayerButton.gameObject.SetActive(false);
                }
                break;

            case CardStatus.unownedButAvailable:
                statTrainProButton.gameObject.SetActive(false);
                detailsSellPlayerButton.gameObject.SetActive(false);
                statTrainButton.gameObject.SetActive(false);


                statBuyButton.gameObject.SetActive(true);
                statBuyButton.SetLabel(I2.Loc.ScriptLocalization.Get("Players/Transfer/Buy"));
                statBuyButton.SetLabelCash(thisCardsPlayerObject.transfer.price);

                detailsBuyButton.gameObject.SetActive(true);
                detailsBuyButton.SetLabel(I2.Loc.ScriptLocalization.Get("Players/Transfer/Buy"));
                detailsBuyButton.SetLabelCash(thisCardsPlayerObject.transfer.price);
                break;

            // The buttons keep their usual objects, but the handlers route by cardStatus, so here
            // both of them call FindSimiliarPlayer.
            case CardStatus.unownedAndUnavailable:
                statTrainProButton.gameObject.SetActive(false);
                statTrainButton.gameObject.SetActive(true);
                statTrainButton.useConfirm = false;

                statTrainButton.labelText.text = I2.Loc.ScriptLocalization.Get("Players/Transfer/Search_for_similar");
                detailsSellPlayerButton.labelText.text = I2.Loc.ScriptLocalization.Get("Players/Transfer/Search_for_similar");
                detailsSellPlayerButton.useConfirm = false;
                break;
        }
    }

    /// <summary>
    /// Starts the tutorial hint that fits the page the card was opened from; runs only while the
    /// card may close, and is called when the card first flips to side 2. On the transfer page it
    /// spawns a swipe-right hand once, or records that the swipe tutorial is already done; on the
    /// squad page it hands over from the binder's arrow to the sell or personal training hint, but
    /// only if this card is the player the binder points to.
    /// </summary>
    private void SetupTutorialHand()
    {
        if (canClose)
        {
            if (PageManager.Instance.CurrentPageState == PageState.Page_Transfer)
            {
                if (!TutorialProgress.IsEventCompleted(TutorialEvent.PLAYER_CARD_3D_SWIPE_TUTORIAL) && !hasSpawnedHand)
                {
                    // The binder's own arrow is hidden only when a binder exists on the current
                    // page.
                    if (PageManager.Instance.CurrentPage.GetComponentInChildren<Binder>() != null)
                    {
                        PageManager.Instance.CurrentPage.GetComponentInChildren<Binder>().tutorialArrow.SetActive(false);
                        ConfigManager.Instance.prefabConfig.SpawnTutorialHand(new Vector2(300f, 0.0f), TutorialHandController.TutorialHandState.SWIPE_RIGHT, out tutorialHandGameObject);

                        hasSpawnedHand = true;
                    }
                }
                else
                {
                    tutorialHasBeenCompleted = true;
                }
            }
            else if (PageManager.Instance.CurrentPageState == PageState.Page_Squad)
            {
                if (!TutorialProgress.IsEventCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_EVENT_OPENCARD) &&
                TutorialProgress.IsEventCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_EVENT) &&
                PageManager.Instance.CurrentPage.GetComponentInChildren<Binder>() != null)
                {
                    PageManager.Instance.CurrentPage.GetComponentInChildren<Binder>().tutorialArrow.SetActive(false);

                    // The arrow is hidden for any player, but the hand and the completion marks
                    // only happen for the player chosen for the sell tutorial.
                    if (PageManager.Instance.CurrentPage.GetComponentInChildren<Binder>().playerToSellID == thisCardsPlayerObject.id)
                    {
                        ConfigManager.Instance.prefabConfig.SpawnTutorialHand(new Vector2(300f, 0.0f), TutorialHandController.TutorialHandState.SWIPE_RIGHT, out tutorialHandGameObject);

                        TutorialProgress.MarkEventAsCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_EVENT_OPENCARD);
                        TutorialProgress.MarkEventAsCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_EVENT);
                    }
                }

                if (TutorialProgress.IsEventCompleted(TutorialEvent.SQUAD_CHECK_PT_EVENT) &&
                    !TutorialProgress.IsEventCompleted(TutorialEvent.SQUAD_CHECK_PT_EVENT_OPENCARD) &&
                    PageManager.Instance.CurrentPage.GetComponentInChildren<Binder>() != null)
                {
                    PageManager.Instance.CurrentPage.GetComponentInChildren<Binder>().tutorialArrow.SetActive(false);

                    if (PageManager.Instance.CurrentPage.GetComponentInChildren<Binder>().playerToTrainID == thisCardsPlayerObject.id)
                    {
                        SpawnTrainPlayerArrow();

                        TutorialProgress.MarkEventAsCompleted(TutorialEvent.SQUAD_CHECK_PT_EVENT);
                        TutorialProgress.MarkEventAsCompleted(TutorialEvent.SQUAD_CHECK_PT_EVENT_OPENCARD);
                    }
                }
                
            }
        }
    }

    /// <summary>
    /// Called after the swipe to side 3: removes the hand and, if one was shown, points at the sell
    /// button; the swipe tutorial is marked done either way.
    /// </summary>
    private void CompleteTutorial()
    {
        if (tutorialHandGameObject != null)
        {
            PageManager.Instance.RemoveObjectFromEffectLayer(tutorialHandGameObject);

            SpawnSellPlayerArrow();
        }
        
        tutorialHasBeenCompleted = true;
        TutorialProgress.MarkEventAsCompleted(TutorialEvent.PLAYER_CARD_3D_SWIPE_TUTORIAL);
    }

    /// <summary>
    /// Shows the sell arrow; on the squad page that finishes both sell tutorial events at once.
    /// </summary>
    private void SpawnSellPlayerArrow()
    {
        tutorialArrow.SetActive(true);

        if (PageManager.Instance.CurrentPage.pageState == PageState.Page_Squad)
        {
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_EVENT);
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_EVENT_OPENCARD);
        }
    }

    /// <summary>
    /// Same as SpawnSellPlayerArrow, for the personal training arrow and events.
    /// </summary>
    private void SpawnTrainPlayerArrow()
    {
        tutorialArrow2.SetActive(true);

        if (PageManager.Instance.CurrentPage.pageState == PageState.Page_Squad)
        {
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.SQUAD_CHECK_PT_EVENT);
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.SQUAD_CHECK_PT_EVENT_OPENCARD);
        }
    }

    /// <summary>
    /// Fills the stats side: renames skill labels 3 to 9 for goalkeepers or outfield players,
    /// writes each skill value with its colour band, shows the routine with one decimal, and makes
    /// room for the minimum price label when the player is for sale.
    /// </summary>
    private void GenerateStatsPage(Player playerData)
    {
        // GOALKEEP STUFF
        if (playerData.isGoalkeeper)
        {
            skillNameLabels[3].text = I2.Loc.ScriptLocalization.Get("Players/Attributes/Handling");
            skillNameLabels[4].text = I2.Loc.ScriptLocalization.Get("Players/Attributes/OneOnOnes");
            skillNameLabels[5].text = I2.Loc.ScriptLocalization.Get("Players/Attributes/Reflexes");
            skillNameLabels[6].text = I2.Loc.ScriptLocalization.Get("Players/Attributes/AerialAbility");
            skillNameLabels[7].text = I2.Loc.ScriptLocalization.Get("Players/Attributes/Jumping");
            skillNameLabels[8].text = I2.Loc.ScriptLocalization.Get("Players/Attributes/Communication");
            skillNameLabels[9].text = I2.Loc.ScriptLocalization.Get("Players/Attributes/Distribution");

        }
        else // OUTFIELD STUFF
        {
            skillNameLabels[3].text = I2.Loc.ScriptLocalization.Get("Players/Attributes/Tackling");
            skillNameLabels[4].text = I2.Loc.ScriptLocalization.Get("Players/Attributes/Heading");
            skillNameLabels[5].text = I2.Loc.ScriptLocalization.Get("Players/Attributes/Positioning");
            skillNameLabels[6].text = I2.Loc.ScriptLocalization.Get("Players/Attributes/Crossing");
            skillNameLabels[7].text = I2.Loc.ScriptLocalization.Get("Players/Attributes/Passing");
            skillNameLabels[8].text = I2.Loc.ScriptLocalization.Get("Players/Attributes/Technique");
            skillNameLabels[9].text = I2.Loc.ScriptLocalization.Get("Players/Attributes/Finishing");
        }

        int skillHolder;
        // One label and one box per skill value; a longer skillsArray than statLabels or statBoxes
        // would throw.
        for (int i = 0; i < playerData.skillsArray.Length; i++)
        {
            skillHolder = playerData.skillsArray[i];
            statLabels[i].text = skillHolder + "";
            statBoxes[i].color = AttributeColor.ParseAColor(skillHolder);
        }

        string routinePreText = I2.Loc.ScriptLocalization.Get("Players/Attributes/Routine") + ": ";
        // "N1" gives one decimal place with group separators, e.g. 12.34 shows as 12.3.
        string routineLabelText = routinePreText + playerData.routine.ToString("N1");
        statRoutineLabel.text = routineLabelText;

        if (cardStatus == CardStatus.unownedButAvailable)
        {
            // Shifts the stats content by 1 unit while the minimum price label is visible.
            uiContentStats.transform.localPosition = new Vector3(1.0f, 0.0f, 0.0f);
            minPriceLabelStat.gameObject.SetActive(true);
        }
        else
        {
            uiContentStats.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            minPriceLabelStat.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs every physics step. The injury counter shows the remaining time and then subtracts the
    /// step length; once it reaches zero the counter and injury icons are hidden. For players on
    /// sale the time until the minimum price is recomputed from the stored expiry each step and
    /// written to whichever minimum price labels are visible.
    /// </summary>
    private void FixedUpdate()
    {
        if (timeUntilInjuryEnd > 0)
        {
            for (int i = 0; i < guiTimeOutCounterLabels.Length; i++)
            {
                guiTimeOutCounterLabels[i].text = Pro11Helper.SecondsToHours((long)timeUntilInjuryEnd);
            }

            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the countdown follows
            // game time, not the server clock.
            timeUntilInjuryEnd -= Time.deltaTime;

            if (timeUntilInjuryEnd <= 0)
            {
                for (int i = 0; i < guiTimeOutCounterLabels.Length; i++)
                {
                    guiTimeOutCounterLabels[i].gameObject.SetActive(false);
                    guiTimeOutSpriteInjuries[i].gameObject.SetActive(false);
                }
            }
        }
        if (cardStatus == CardStatus.unownedButAvailable)
        {
            string timeRemaining = Pro11Helper.SecondsToHours(Pro11Helper.TimeDifferenceDates((long)this.timeOfExpiry));

            if (minPriceLabelStat.gameObject.activeSelf)
            {
                minPriceLabelStat.text = I2.Loc.ScriptLocalization.Get("Players/Transfer/minpricein") + ": " + timeRemaining;
            }

            if (minPriceLabelDetails.gameObject.activeSelf)
            {
                minPriceLabelDetails.text = I2.Loc.ScriptLocalization.Get("Players/Transfer/minpricein") + ": " + timeRemaining;
            }
        }
    }

    /// <summary>
    /// The shared train handler: owned players train, unavailable ones start a similar player
    /// search, and a player on sale does nothing here.
    /// </summary>
    private void ButtonStatsPageTrain()
    {
        switch (cardStatus)
        {
            case CardStatus.owned:
                TrainPlayer();
                break;

            case CardStatus.unownedAndUnavailable:
                FindSimiliarPlayer();
                break;
        }
    }

    /// <summary>
    /// Fills the details side: role title, XP as current over total with a matching bar, daily
    /// wage, value and player id.
    /// </summary>
    private void GenerateDetailsPage(Player playerData)
    {
        if (Config.GAME == Config.GAMES.WSM)
        {
            xpBarCurrentSprite.GetComponent<Image>().color = ConfigManager.Instance.colorConfig.use_SliderBarColoring;
        }
        long xpCurrentValue = playerData.potentialCurrent;
        long xpLeftValue = playerData.potentialLeft;
        long playerWage = playerData.wage;
        long playerValue = playerData.sellPrice;
        long playerID = playerData.id;
        string playerType = Pro11Helper.GetPlayerTypeI2LKey((int)playerData.type_int);
        string playerTypeTranslated = I2.Loc.ScriptLocalization.Get(playerType);

        detailsPlayerTitleLabel.text = playerTypeTranslated;

        // Total is current plus left. Example: 30 current and 70 left shows "30/100" and sizes the
        // bar to 30 percent of the max bar's width.
        detailsCurrentXpLabel.text = xpCurrentValue + "/" + (xpCurrentValue + xpLeftValue) + "";

        // XP bar sizing here
        float xpBarPercentage = (float)xpCurrentValue / (float)(xpCurrentValue + xpLeftValue);
        xpBarCurrentSprite.sizeDelta = new Vector2(xpBarMaxSprite.sizeDelta.x * xpBarPercentage, xpBarMaxSprite.sizeDelta.y);

        detailsWageLabel.text = I2.Loc.ScriptLocalization.Get("Clubs/Finances/Wage per day") + ": <sprite=4>" + UtilityFunctions.CashToString(playerWage);
        detailsValueLabel.text = "<sprite=4>" + playerValue.ToString("N0");
        // Replaces the {ID} token in the label's current text; once replaced, the token is gone
        // for later calls.
        detailsPlayerIdLabel.text = detailsPlayerIdLabel.text.Replace("{ID}", playerID + "");

        if (cardStatus == CardStatus.unownedButAvailable)
        {
            minPriceLabelDetails.gameObject.SetActive(true);
        }
        else
        {
            minPriceLabelDetails.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The shared details button handler: owned players are sold, unavailable ones start a similar
    /// player search.
    /// </summary>
    private void ButtonDetailsPageSellPlayer()
    {
        switch (cardStatus)
        {
            case CardStatus.owned:
                SellPlayer();
                break;

            case CardStatus.unownedAndUnavailable:
                FindSimiliarPlayer();
                break;
        }
    }

    /// <summary>
    /// Hands the transfer history to the scroller and starts an endless pulse on its arrow, which
    /// OnDestroy cancels.
    /// </summary>
    private void GenerateHistoryPage(Player playerData)
    {
        scrollerController.FillData(playerData.playerTransfer);

        LeanTween.scale(historyListArrow, new Vector3(1.5f, 1.5f, 1.5f), 0.4f).setLoopPingPong(-1).setEase(LeanTweenType.easeOutQuad);
    }

    /// <summary>
    /// Shows the discounted and old price in place of the original one and starts the countdown
    /// only if none is running yet.
    /// </summary>
    public void ActivateDiscountOffer()
    {
        UpdateTrainingCostDiscountOffer();
        offerTimerObject.SetActive(true);
        discountNewPrice.gameObject.SetActive(true);
        discountOldPrice.gameObject.SetActive(true);
        discountOriginalPrice.gameObject.SetActive(false);
        if (!timerHasBeenSet)
        {
            offerTimeBeforeReset = timerAmount;
            InvokeRepeating("OfferCountdownTimer", 0f, 1f);
            timerHasBeenSet = true;
        }
    }

    /// <summary>
    /// Computes the discounted price as cost minus cost times percent over 100, truncated to a
    /// whole number; with a zero discount the price is unchanged. Example: 199 at 15 percent gives
    /// 199 - 29.85 = 169.15, shown as 169.
    /// </summary>
    public void UpdateTrainingCostDiscountOffer()
    {
        discountOldPrice.text = "<sprite=12>" + currentTrainingCosts.ToString();

        if (discountAmount != 0)
        {
            newTrainingCostHolder = (long)(currentTrainingCosts - (currentTrainingCosts * (discountAmount / 100)));
        }
        else
        {
            newTrainingCostHolder = currentTrainingCosts;
        }

        discountNewPrice.text = "<sprite=12>" + newTrainingCostHolder.ToString();

        ResizeRedLine();
    }

    //ExtraTi

    public void ActivateExtraTiGain()
    {
        extraTiNewGainLabel.gameObject.SetActive(true);
        extraTiOldGainLabel.gameObject.SetActive(true);
        extraTiNewGainLabel.text = "<sprite=7>" + newTiValue.ToString();
        extraTiOldGainLabel.text = "<sprite=7>" + oldTiValue.ToString();
        offerTimerObject.SetActive(true);
        flexManGains = newTiValue;
        if (!timerHasBeenSet)
        {
            offerTimeBeforeReset = timerAmount;
            InvokeRepeating("OfferCountdownTimer", 0f, 1f);

            timerHasBeenSet = true;
        }
    }

    /// <summary>
    /// Stretches the strike line with the old price text's length. Example: a text 14 characters
    /// long gives an x scale of (14 - 12) * 0.5 + 1 = 2.
    /// </summary>
    public void ResizeRedLine()
    {
        theRedLine.localScale = new Vector2((discountOldPrice.text.Length - 12) * 0.5f + 1, 1);
    }

    //Decrease the remaining offer time and display it as hours, minutes and seconds. Once the time has run out the offers are removed and the timer stops.
    private void OfferCountdownTimer()
    {
        // Decrements before formatting, so the first tick, which runs at once, already shows one
        // second less than timerAmount. Example: 3725 becomes 3724 and shows "1:02:04"; 124 shows
        // "2:04" with no hour part and no leading zero on the minutes. Ticking stops when the
        // value drops below zero.
        offerTimeBeforeReset--;
        if (offerTimeBeforeReset >= (0f))
        {
            hours = (int)(offerTimeBeforeReset / 3600);
            minutes = (int)((offerTimeBeforeReset % 3600) / 60);
            seconds = (int)(offerTimeBeforeReset % 60);

            if (hours > 0)
            {
                stringHours = hours + ":";
            }
            else
            {
                stringHours = string.Empty;
            }

            if (hours > 0 && minutes < 10)
            {
                stringMinutes = "0" + minutes + ":";
            }
            else
            {
                stringMinutes = minutes + ":";
            }

            if (seconds < 10)
            {
                stringSeconds = "0" + seconds + "";
            }
            else
            {
                stringSeconds = seconds + "";
            }
            timerLabel.text = "  <color=orange>" + stringHours + stringMinutes + stringSeconds + "</color>";
        }
        else
        {
            // Clearing the flag lets a later offer start a fresh countdown.
            timerHasBeenSet = false;
            RemoveDiscountOffers();
            CancelInvoke("OfferCountdownTimer");
        }
    }

    /// <summary>
    /// Puts the training price back to its plain display and the flex gain back to 3.
    /// </summary>
    public void RemoveDiscountOffers()
    {
        extraTiNewGainLabel.gameObject.SetActive(false);
        extraTiOldGainLabel.gameObject.SetActive(false);
        offerTimerObject.SetActive(false);
        discountNewPrice.gameObject.SetActive(false);
        discountOldPrice.gameObject.SetActive(false);
        discountOriginalPrice.gameObject.SetActive(true);
        flexManGains = 3;
    }

    /// <summary>
    /// Hides both train buttons while the request runs, posts without automatic reposting, and
    /// clears the gain labels from the previous training so only this reply's gains are shown.
    /// </summary>
    private void TrainPlayer()
    {
        statTrainButton.gameObject.SetActive(false);
        statTrainProButton.gameObject.SetActive(false);

        var postData = new Dictionary<string, string> { { "player_id", thisCardsPlayerObject.id + "" } };
        APICallManager.Instance.PostNoRepost(postData, "training/extra-train-player", OnTrainSuccess, null);

        listOfSkillsAndGains.Clear();

        for (int i = 0; i < skillGainLabels.Length; i++)
        {
            skillGainLabels[i].SetActive(false);
        }
    }

    /// <summary>
    /// Handles the training reply. Turning and closing are blocked at once and re-allowed on
    /// errors, or in FlexManQualityGains 3.1 seconds later on success. On success it spawns the
    /// flex animation, collects every non-zero gain's label and target, aims the particles at the
    /// circle holding the trained quality, and schedules the gain reveal and the first personal
    /// training message.
    /// </summary>
    private void OnTrainSuccess(JObject data)
    {
        canTurn = false;
        canClose = false;

        if (data["error"] != null)
        {
            if (!TutorialProgress.IsEventCompleted(TutorialEvent.SQUAD_CHECK_PT_EVENT))
            {
                TutorialProgress.MarkEventAsCompleted(TutorialEvent.SQUAD_CHECK_PT_EVENT);
            }

            canTurn = true;
            canClose = true;
            // A reached limit leaves both train buttons hidden; other errors keep the state left
            // by TrainPlayer.
            if (data["error"].ToObject<string>().Equals("extra_training_limit_reached"))
            {
                statTrainButton.gameObject.SetActive(false);
                statTrainProButton.gameObject.SetActive(false);
            }
            else if (data["error"].ToObject<string>().Equals("not_enough_credits"))
            {
                ConfigManager.Instance.modalConfig.PopBuyPro();
                // Without credits the card closes and both the buy modal and an assistant's
                // message are shown.
                PlayerCard.ClosePlayerCard3D();

                string notEnoughCreditsText = I2.Loc.ScriptLocalization.Get("Staff/Staff_modals/We do not have enough credits to send [player] to this personal training");
                notEnoughCreditsText = notEnoughCreditsText.Replace("[player]", thisCardsPlayerObject.name.shortName);

                ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.ASSISTANT_MANAGER, notEnoughCreditsText,
                    I2.Loc.ScriptLocalization.Get("Misc/Buttons/Okay"), PageState.Page_Empty);

                if (tutorialHandGameObject != null)
                {
                    PageManager.Instance.RemoveObjectFromEffectLayer(tutorialHandGameObject);
                }
            }
        }
        else if (data["error"] == null)
        {
            trainingPlayer = Player.PlayerFromToken(data["data"]["player"]);

            SoundManager.Instance.soundConfig.playerCardTrainEffectFlexmanAnimation.Play();

            GameObject temporaryFlexMan = Instantiate(flexMan, effectHolder, true);

            flexManScript = temporaryFlexMan.GetComponent<TrainingFlexPlayer>();

            JArray skillGainList = data["data"]["player"]["training_gains"].ToObject<JArray>();

            // Gain i belongs to skill i, so the particle end point is the matching stat label on
            // the stats side.
            for (int i = 0; i < skillGainList.Count; i++)
            {
                if (skillGainList[i].ToObject<int>() != 0)
                {
                    listOfSkillsAndGains.Add(skillGainLabels[i]);
                    skillGainLabelsText[i].text = "+" + skillGainList[i].ToObject<string>() + "<sprite=8>";
                    flexManScript.endPositionsForSkills.Add(statLabels[i].transform.position);
                }
            }

            flexManScript.thisFlexMansController = this;
            temporaryFlexMan.transform.SetAsLastSibling();
            temporaryFlexMan.transform.localPosition = Vector3.zero;
            temporaryFlexMan.transform.localScale = Vector3.one;

            flexManScript.trainingLabel.text = flexManGains + "";
            flexManScript.personCanvas.transform.localScale = Vector3.one * 5;

            // Goalkeepers always aim at their single circle on side 2 (index 1).
            if (trainingPlayer.isGoalkeeper)
            {
                flexManScript.particleDestination.transform.position = circleSkillGoalKeepers[1].transform.position;
            }
            else
            {
                Vector3 position = Vector3.zero; 

                // Outfield: the first quality with a positive gain wins, and its rank among the
                // three sums picks the high, medium or low circle on side 2. Example: attack 50,
                // midfield 60, defense 40 with an attack gain: attack is below midfield but at
                // least defense, so particles fly to the medium circle.
                if (trainingPlayer.trainingGainQualities.attack > 0)
                {
                    if (trainingPlayer.skillSum.attack >= trainingPlayer.skillSum.midfield && trainingPlayer.skillSum.attack >= trainingPlayer.skillSum.defense)
                    {
                        position = circleSkillsHighs[1].transform.position;
                    }
                    else if
                    (
                        (trainingPlayer.skillSum.attack < trainingPlayer.skillSum.midfield && trainingPlayer.skillSum.attack >= trainingPlayer.skillSum.defense) ||
                        (trainingPlayer.skillSum.attack >= trainingPlayer.skillSum.midfield && trainingPlayer.skillSum.attack < trainingPlayer.skillSum.defense)
                    )
                    {
                        position = circleSkillMediums[1].transform.position;
                    }
                    else if
                    (
                        trainingPlayer.skillSum.attack < trainingPlayer.skillSum.midfield && trainingPlayer.skillSum.attack < trainingPlayer.skillSum.defense
                    )
                    {
                        position = circleSkillsLows[1].transform.position;
                    }
                }
                else if (trainingPlayer.trainingGainQualities.midfield > 0)
                {
                    if (trainingPlayer.skillSum.midfield >= trainingPlayer.skillSum.defense && trainingPlayer.skillSum.midfield > trainingPlayer.skillSum.attack)
                    {
                        position = circleSkillsHighs[1].transform.position;
                    }
                    else if
                    (
                        (trainingPlayer.skillSum.midfield < trainingPlayer.skillSum.attack && trainingPlayer.skillSum.midfield >= trainingPlayer.skillSum.defense) ||
                        (trainingPlayer.skillSum.midfield > trainingPlayer.skillSum.attack && trainingPlayer.skillSum.midfield < trainingPlayer.skillSum.defense)
                    )
                    {
                        position = circleSkillMediums[1].transform.position;
                    }
                    else if
                    (
                        trainingPlayer.skillSum.midfield < trainingPlayer.skillSum.attack && trainingPlayer.skillSum.midfield < trainingPlayer.skillSum.defense
                    )
                    {
                        position = circleSkillsLows[1].transform.position;
                    }
                }
                else if (trainingPlayer.trainingGainQualities.defense > 0)
                {
                    if (trainingPlayer.skillSum.defense > trainingPlayer.skillSum.midfield && trainingPlayer.skillSum.defense > trainingPlayer.skillSum.attack)
                    {
                        position = circleSkillsHighs[1].transform.position;
                    }
                    else if
                    (
                        (trainingPlayer.skillSum.defense > trainingPlayer.skillSum.midfield && trainingPlayer.skillSum.defense < trainingPlayer.skillSum.attack) ||
                        (trainingPlayer.skillSum.defense > trainingPlayer.skillSum.attack && trainingPlayer.skillSum.defense < trainingPlayer.skillSum.midfield)
                    )
                    {
                        position = circleSkillMediums[1].transform.position;
                    }
                    else if
                    (
                        trainingPlayer.skillSum.defense < trainingPlayer.skillSum.midfield && trainingPlayer.skillSum.defense < trainingPlayer.skillSum.attack
                    )
                    {
                        position = circleSkillsLows[1].transform.position;
                    }
                }
                // If no case matched the position stays at the origin.
                flexManScript.particleDestination.transform.position = position;
            }

            if (trainingPlayer.trainingGainQualities.TrainingGainQualitiesSum > 0)
            {
                flexManScript.StartFlex(true);
            }
            else
            {
                flexManScript.StartFlex(false);
            }

           

            // The reveal is timed to the flex animation; FlexManQualityGains also restores turning
            // and closing.
            Invoke("FlexManQualityGains", 3.1f);

            tutorialArrow2.SetActive(false);

            // Only the very first personal training closes the card 3.5 seconds in and shows the
            // assistant's message with the player's last name.
            LeanTween.delayedCall(3.5f,() => 
            {
                if (!TutorialProgress.IsEventCompleted(TutorialEvent.PERSONAL_TRAINING_DONE))
                {
                    ClosePlayerCard();
                    TutorialProgress.MarkEventAsCompleted(TutorialEvent.PERSONAL_TRAINING_DONE);

                    string firstPTHasBeenDone = I2.Loc.ScriptLocalization.Get("Staff/Staff_modals/first_pt_done");
                    string firstPTHasBeenDoneWName = firstPTHasBeenDone.Replace("[player]", thisCardsPlayerObject.name.lastName + "");
                    ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.ASSISTANT_MANAGER, firstPTHasBeenDoneWName,
                                   I2.Loc.ScriptLocalization.Get("Misc/Buttons/Awesome"), PageState.Page_Empty);
                }
            });

            skillCircleGain1GameObject.GetComponent<QualityGainCircleScript>().ResetSkillGainEffects();
            skillCircleGain2GameObject.GetComponent<QualityGainCircleScript>().ResetSkillGainEffects();
            skillCircleGain3GameObject.GetComponent<QualityGainCircleScript>().ResetSkillGainEffects();
            skillCircleGain4GameObject.GetComponent<QualityGainCircleScript>().ResetSkillGainEffects();
        }
        else
        {
            canTurn = true;
            canClose = true;
        }
    }

    /// <summary>
    /// Reveals the training results and rebuilds the card from the trained player: shows the
    /// collected gain labels, animates the circle gains, redraws the circles, stats and details,
    /// and resets the train buttons from the new cost, continuing or restarting a price offer as
    /// needed. It ends by allowing turning and closing again.
    /// </summary>
    private void FlexManQualityGains()
    {
        for (int i = 0; i < listOfSkillsAndGains.Count; i++)
        {
            listOfSkillsAndGains[i].SetActive(true);
            listOfSkillsAndGains[i].GetComponent<QualityGainCircleScript>().StartParticle();
        }

        if (trainingPlayer.isGoalkeeper)
        {
            AnimateSkillCircleGains(0, 0, 0, trainingPlayer.trainingGainQualities.goalkeeper);
        }
        else
        {
            AnimateSkillCircleGains(trainingPlayer.trainingGainQualities.attack, trainingPlayer.trainingGainQualities.midfield, trainingPlayer.trainingGainQualities.defense, 0);
        }

        SetupSkillCircles(trainingPlayer.skillSum);
        GenerateStatsPage(trainingPlayer);
        GenerateDetailsPage(trainingPlayer);
        // Training that can no longer be repeated also hides every offer display.
        if (trainingPlayer.trainingCost <= -1)
        {
            statTrainProButton.gameObject.SetActive(false);
            statTrainButton.gameObject.SetActive(false);
            offerTimerObject.SetActive(false);
            discountNewPrice.gameObject.SetActive(false);
            discountOldPrice.gameObject.SetActive(false);
            extraTiNewGainLabel.gameObject.SetActive(false);
            extraTiOldGainLabel.gameObject.SetActive(false);
        }
        else
        {
            statTrainProButton.SetLabel(I2.Loc.ScriptLocalization.Get("Players/Training/Train"));
            if (trainingPlayer.trainingCost > 0)
            {
                trainingIsFree = false;
                statTrainButton.gameObject.SetActive(false);
                statTrainProButton.gameObject.SetActive(true);
             
                if (isDiscountActivated && offerData["type"].ToObject<string>() == "training_price")
                {
                    currentTrainingCosts = trainingPlayer.trainingCost;
                    discountAmount = offerData["price_off"].ToObject<int>();
                    // A running countdown only gets its price updated; a finished one is restarted
                    // with the offer's full expires_in.
                    if(!offerTimerObject.activeSelf)
                    {
                        timerAmount = offerData["expires_in"].ToObject<long>();
                        ActivateDiscountOffer();
                    }
                    else
                    {
                        UpdateTrainingCostDiscountOffer();
                    }
                }
                else
                {
                    currentTrainingCosts = trainingPlayer.trainingCost;
                    statTrainProButton.SetLabelPro(currentTrainingCosts);
                }
                // Refreshes the canvas shortly after the label changes.
                Invoke("RestartCanvas", 0.01f);
            }
            else
            {
                trainingIsFree = true;
                statTrainButton.gameObject.SetActive(true);
                statTrainProButton.gameObject.SetActive(false);
                statTrainButton.SetLabel(I2.Loc.ScriptLocalization.Get("Players/Training/Train"));
            }
        }
        canTurn = true;
        canClose = true;
    }

    /// <summary>
    /// Disables and re-enables the canvas in one call.
    /// </summary>
    private void RestartCanvas()
    {
        canvas.enabled = false;
        canvas.enabled = true;
    }

    /// <summary>
    /// Shows each gain on the circle that holds that quality, ranked by the trained player's sums:
    /// circle 1 for the highest, 2 for the middle, 3 for the lowest, 4 for goalkeeping. Example:
    /// attack 50, midfield 60, defense 40 puts the midfield gain on circle 1, attack on 2 and
    /// defense on 3. Zero gains show nothing.
    /// </summary>
    public void AnimateSkillCircleGains(int attackGain = 0, int midfieldGain = 0, int defenseGain = 0, int goalkeeperGain = 0)
    {
        // Ties for the top go to attack first, then midfield, then defense.
        if (trainingPlayer.skillSum.attack >= trainingPlayer.skillSum.midfield && trainingPlayer.skillSum.attack >= trainingPlayer.skillSum.defense)
        {
            if (attackGain != 0)
            {
                skillCircleGain1.text = "+" + attackGain + "";
                skillCircleGain1GameObject.SetActive(true);
                skillCircleGain1GameObject.GetComponent<QualityGainCircleScript>().StartParticle();
                skillCircleGain1Image.color = ConfigManager.Instance.skillCircleConfig.attackColor;
            }
        }
        else if (trainingPlayer.skillSum.midfield > trainingPlayer.skillSum.attack && trainingPlayer.skillSum.midfield >= trainingPlayer.skillSum.defense)
        {
            if (midfieldGain != 0)
            {
                skillCircleGain1.text = "+" + midfieldGain + "";
                skillCircleGain1GameObject.SetActive(true);
                skillCircleGain1GameObject.GetComponent<QualityGainCircleScript>().StartParticle();
                skillCircleGain1Image.color = ConfigManager.Instance.skillCircleConfig.midfieldColor;
            }
        }
        else if (trainingPlayer.skillSum.defense > trainingPlayer.skillSum.midfield && trainingPlayer.skillSum.defense >= trainingPlayer.skillSum.attack)
        {
            if (defenseGain != 0)
            {
                skillCircleGain1.text = "+" + defenseGain + "";
                skillCircleGain1GameObject.SetActive(true);
                skillCircleGain1GameObject.GetComponent<QualityGainCircleScript>().StartParticle();
                skillCircleGain1Image.color = ConfigManager.Instance.skillCircleConfig.defenceColor;
            }
        }

        // Middle rank: a quality that is below one of the others and not below the other.
        if
        (
            (trainingPlayer.skillSum.attack < trainingPlayer.skillSum.midfield && trainingPlayer.skillSum.attack >= trainingPlayer.skillSum.defense) ||
            (trainingPlayer.skillSum.attack >= trainingPlayer.skillSum.midfield && trainingPlayer.skillSum.attack < trainingPlayer.skillSum.defense)
        )
        {
            if (attackGain != 0)
            {
                skillCircleGain2.text = "+" + attackGain + "";
                skillCircleGain2GameObject.SetActive(true);
                skillCircleGain2GameObject.GetComponent<QualityGainCircleScript>().StartParticle();
                skillCircleGain2Image.color = ConfigManager.Instance.skillCircleConfig.attackColor;
            }
        }
        else if
        (
            (trainingPlayer.skillSum.midfield < trainingPlayer.skillSum.attack && trainingPlayer.skillSum.midfield >= trainingPlayer.skillSum.defense) ||
            (trainingPlayer.skillSum.midfield > trainingPlayer.skillSum.attack && trainingPlayer.skillSum.midfield < trainingPlayer.skillSum.defense)
        )
        {
            if (midfieldGain != 0)
            {
                skillCircleGain2.text = "+" + midfieldGain + "";
                skillCircleGain2GameObject.SetActive(true);
                skillCircleGain2GameObject.GetComponent<QualityGainCircleScript>().StartParticle();
                skillCircleGain2Image.color = ConfigManager.Instance.skillCircleConfig.midfieldColor;
            }
        }
        else if
        (
            (trainingPlayer.skillSum.defense > trainingPlayer.skillSum.attack && trainingPlayer.skillSum.defense < trainingPlayer.skillSum.midfield) ||
            (trainingPlayer.skillSum.defense < trainingPlayer.skillSum.attack && trainingPlayer.skillSum.defense > trainingPlayer.skillSum.midfield)
        )
        {
            if (defenseGain != 0)
            {
                skillCircleGain2.text = "+" + defenseGain + "";
                skillCircleGain2GameObject.SetActive(true);
                skillCircleGain2GameObject.GetComponent<QualityGainCircleScript>().StartParticle();
                skillCircleGain2Image.color = ConfigManager.Instance.skillCircleConfig.defenceColor;
            }
        }

        // Lowest rank: strictly below both others, so with two equal low sums neither may count as
        // lowest.
        if (trainingPlayer.skillSum.attack < trainingPlayer.skillSum.midfield && trainingPlayer.skillSum.attack < trainingPlayer.skillSum.defense)
        {
            if (attackGain != 0)
            {
                skillCircleGain3.text = "+" + attackGain + "";
                skillCircleGain3GameObject.SetActive(true);
                skillCircleGain3GameObject.GetComponent<QualityGainCircleScript>().StartParticle();
                skillCircleGain3Image.color = ConfigManager.Instance.skillCircleConfig.attackColor;
            }
        }
        else if (trainingPlayer.skillSum.midfield < trainingPlayer.skillSum.attack && trainingPlayer.skillSum.midfield < trainingPlayer.skillSum.defense)
        {
            if (midfieldGain != 0)
            {
                skillCircleGain3.text = "+" + midfieldGain + "";
                skillCircleGain3GameObject.SetActive(true);
                skillCircleGain3GameObject.GetComponent<QualityGainCircleScript>().StartParticle();
                skillCircleGain3Image.color = ConfigManager.Instance.skillCircleConfig.midfieldColor;
            }
        }
        else if (trainingPlayer.skillSum.defense < trainingPlayer.skillSum.attack && trainingPlayer.skillSum.defense < trainingPlayer.skillSum.midfield)
        {
            if (defenseGain != 0)
            {
                skillCircleGain3.text = "+" + defenseGain + "";
                skillCircleGain3GameObject.SetActive(true);
                skillCircleGain3GameObject.GetComponent<QualityGainCircleScript>().StartParticle();
                skillCircleGain3Image.color = ConfigManager.Instance.skillCircleConfig.defenceColor;
            }
        }

        if (goalkeeperGain != 0)
        {
            skillCircleGain4.text = "+" + goalkeeperGain + "";
            skillCircleGain4GameObject.SetActive(true);
            skillCircleGain4GameObject.GetComponent<QualityGainCircleScript>().StartParticle();
            skillCircleGain4Image.color = ConfigManager.Instance.skillCircleConfig.goalkeeperColor;
        }
    }

    /// <summary>
    /// Posts the sale; OnSellSuccess handles the reply.
    /// </summary>
    private void SellPlayer()
    {
        var postData = new Dictionary<string, string> { { "player_id", thisCardsPlayerObject.id + "" } };
        APICallManager.Instance.Post(postData, "player/sell-player", OnSellSuccess, null);
    }

    /// <summary>
    /// Handles the sale reply. On success it records the sell tutorial steps, plays sounds, flies
    /// cash to the top bar when the player had a sell price, and closes the card after a second.
    /// Known errors close the card with a sporting director message about a too small squad, too
    /// few goalkeepers or a player who cannot be sold.
    /// </summary>
    private void OnSellSuccess(JObject data)
    {

        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) && data["data"]["success"].ToObject<bool>())
        {
            if (!TutorialProgress.IsEventCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_EVENT))
            {
                // The tutorial analytics event is sent only the first time the sell tutorial
                // completes.
                DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), 3, 11, 10, 2);
            }

            TutorialProgress.MarkEventAsCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_EVENT);
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_EVENT_OPENCARD);

            // A free release plays only the stamp sound and shows no cash.
            if (thisCardsPlayerObject.sellPrice > 0)
            {
                SoundManager.Instance.soundConfig.playerCardPlayerSold.Play();
            }

            SoundManager.Instance.soundConfig.playerCardBoughtSoldStamp.Play();

            Invoke("ClosePlayerCardSell", 1f);
            if (thisCardsPlayerObject.sellPrice > 0)
            {
                ParticleSpawner.StaticSpawner(cashExplosion.transform, PageManager.Instance.topAppBar.buttonCash.transform, ParticleSpawner.ParticleType.Cash, 20, 0.25f);
            }
        }
        else if (data["error"].ToObject<string>().Equals("squad_gk_too_small"))
        {
            ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.SPORTING_DIRECTOR, I2.Loc.ScriptLocalization.Get("Staff/Staff_modals/squad_too_smallGK"),
                I2.Loc.ScriptLocalization.Get("Misc/Buttons/Okay"), PageState.Page_Empty);

            PlayerCard.ClosePlayerCard3D();
        }
        else if (data["error"].ToObject<string>().Equals("squad_too_small"))
        {
            ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.SPORTING_DIRECTOR, I2.Loc.ScriptLocalization.Get("Staff/Staff_modals/squad_too_small"),
                I2.Loc.ScriptLocalization.Get("Misc/Buttons/Okay"), PageState.Page_Empty);

            PlayerCard.ClosePlayerCard3D();
        }
        else if (data["error"].ToObject<string>() == "cant_sell_player")
        {
            string message = I2.Loc.ScriptLocalization.Get("Staff/Staff_modal/toogreattalent_tosell");
            message = message.Replace("[player]", thisCardsPlayerObject.name.firstName + " " + thisCardsPlayerObject.name.lastName);

            ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.SPORTING_DIRECTOR, message,
                I2.Loc.ScriptLocalization.Get("Misc/Buttons/Okay"), PageState.Page_Empty);

            PlayerCard.ClosePlayerCard3D();
        }
    }

    /// <summary>
    /// Posts the purchase without automatic reposting; OnBuySuccess handles the reply.
    /// </summary>
    private void BuyPlayer()
    {
        var postData = new Dictionary<string, string> { { "player_id", thisCardsPlayerObject.id + "" } };
        APICallManager.Instance.PostNoRepost(postData, "player/buy-player", OnBuySuccess, null);
    }

    /// <summary>
    /// Handles the purchase reply. The buy buttons and minimum price labels are hidden first on
    /// every path. Errors close the card, with a sell-players modal for a full squad or a wage
    /// message, and then SetupButtons runs again. Success updates signing counters and tutorial
    /// analytics, blocks closing, marks the purchase for OnDisable, plays the stamp and cash
    /// effects on the visible side, and closes after a second.
    /// </summary>
    private void OnBuySuccess(JObject data)
    {
        canTurn = false;
        tutorialArrow.SetActive(false);
        statBuyButton.gameObject.SetActive(false);
        detailsBuyButton.gameObject.SetActive(false);
        minPriceLabelDetails.gameObject.SetActive(false);
        minPriceLabelStat.gameObject.SetActive(false);
        if (JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            if (data["error"].ToObject<string>().Equals("squad_is_full"))
            {
                var temporaryGameObjectForTooManyPlayers = Instantiate(TooManyPlayers);

                // The number of players to sell is set just before the modal shows, from the
                // reply's data.count.
                Modal.Instance.OnBeforeShow = () =>
                {
                    temporaryGameObjectForTooManyPlayers.GetComponent<TooManyPlayers_ModalContent>().numberOfPlayersToSell = data["data"]["count"].ToObject<int>();
                };
                Modal.Instance.SetContent(temporaryGameObjectForTooManyPlayers).Show(false);
                temporaryGameObjectForTooManyPlayers.SetActive(true);
                PlayerCard.ClosePlayerCard3D();
            }
            else if (data["error"].ToObject<string>().Equals("not_enough_cash"))
            {
                PlayerCard.ClosePlayerCard3D();
            }
            else if (data["error"].ToObject<string>().Equals("wage_bill_too_high"))
            {
                ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.FINANCIAL_DIRECTOR, I2.Loc.ScriptLocalization.Get("Staff/Staff_modals/transferbuy_wageblock"),
                    I2.Loc.ScriptLocalization.Get("Misc/Buttons/Okay"), PageState.Page_Empty);
                PlayerCard.ClosePlayerCard3D();
            }
            SetupButtons();
        }
        else
        {
            if (!DataManager.Instance.TRANSFERBOUGHT10)
            {
                DataManager.Instance.SetTransferBoughtValue();
            }

            if (!TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_PLAYER_BOUGHT))
            {
                Trophy_DeltaDNA.SendTutEvent("tut_transfer");
                TutorialProgress.MarkEventAsCompleted(TutorialEvent.TRANSFER_PLAYER_BOUGHT);
                DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), 3, 10, 10, 2);
            }

            // Because TRANSFER_PLAYER_BOUGHT is marked just above, the first purchase also sets
            // the second signed flag, and the following check then sets the third in the same
            // call.
            if (!DataManager.Instance.SECOND_PLAYER_SIGNED && TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_PLAYER_BOUGHT))
            {
                DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), 3, 7, 10, 2);
                DataManager.Instance.SetSecondPlayerSigned(true);
            }

            if (!DataManager.Instance.THIRD_PLAYER_SIGNED && DataManager.Instance.SECOND_PLAYER_SIGNED)
            {
                DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), 3, 7, 10, 2);
                DataManager.Instance.SetThirdsPlayerSigned(true);
            }


            canClose = false;

            boughtPlayer = true;

            SoundManager.Instance.soundConfig.playerCardPlayerBought.Play();
            SoundManager.Instance.soundConfig.playerCardBoughtSoldStamp.Play();

            Invoke("ClosePlayerCardBuy", 1f);

            // Side 2 shows when back side 1 is active, so the stamp and cash go to the elements
            // for that side; otherwise the other set is used.
            if (!backSideGui1.activeSelf)
            {
                signedElement.SetActive(true);
                LeanTween.scale(signedElement, new Vector3(0.6f, 0.6f, 0.6f), 0.2f).setEase(LeanTweenType.punch);
            }
            else
            {
                signedElementA.SetActive(true);
                LeanTween.scale(signedElementA, new Vector3(0.6f, 0.6f, 0.6f), 0.2f).setEase(LeanTweenType.punch);
            }


            if (!backSideGui1.activeSelf)
            {
                ParticleSpawner.StaticSpawner(cashExplosionSideBuy.transform, PageManager.Instance.topAppBar.buttonCash.transform, ParticleSpawner.ParticleType.Cash, 20, 0.5f);
            }
            else
            {
                ParticleSpawner.StaticSpawner(cashExplosionSideBuyA.transform, PageManager.Instance.topAppBar.buttonCash.transform, ParticleSpawner.ParticleType.Cash, 20, 0.5f);
            }
        }
    }

    /// <summary>
    /// Opens the tactics page.
    /// </summary>
    void GoToPageSquadBinder()
    {
        PageManager.Instance.ShowPage(PageState.Page_Tactics, true);
    }

    /// <summary>
    /// Stores this player as the comparison for a transfer search, opens the transfer page with the
    /// player as an option, and closes the card if allowed.
    /// </summary>
    private void FindSimiliarPlayer()
    {
        DataManager.Instance.SetTransferSearchComparison(thisCardsPlayerObject);

        PageManager.Instance.ShowPage(PageState.Page_Transfer, PageOptions.GetInstance("player", thisCardsPlayerObject), true);

        ClosePlayerCard();
    }

    /// <summary>
    /// After a sale the squad page is updated through its delegates when one is registered; every
    /// other page is reloaded. A visible modal is hidden unless the current page is the youth page,
    /// then the card animates away.
    /// </summary>
    private void ClosePlayerCardSell()
    {
        if (PageManager.Instance.CurrentPageState != PageState.Page_Squad)
        {
            PageManager.Instance.ReloadPage();
        }
        else if (Squad_Slide._playerCardSoldDel != null)
        {
            Squad_Slide._playerCardSoldDel(thisCardsPlayerObject.id);

            if (Binder._playerCardSoldDel != null)
            {
                Binder._playerCardSoldDel(thisCardsPlayerObject.id);
            }
            else if (AdvancedScrollerController._playerCardSoldDel != null)
            {
                AdvancedScrollerController._playerCardSoldDel(thisCardsPlayerObject.id);
            }
        }
        else
        {
            PageManager.Instance.ReloadPage();
        }

        if (Modal.Instance.IsVisible && PageManager.Instance.CurrentPageState != PageState.Page_Youth) { Modal.Instance.Hide(); }

        AnimatePlayerCardAway();
    }

    /// <summary>
    /// After a purchase the card leaves, and either the transfer tutorial finishes with a message
    /// or the tactics page opens.
    /// </summary>
    private void ClosePlayerCardBuy()
    {
        AnimatePlayerCardAway();

        if (!TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_3) &&
             TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_2) &&
             TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_1))
        {
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.TRANSFER_TUTORIAL_3);

            ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.SPORTING_DIRECTOR, I2.Loc.ScriptLocalization.Get("Staff/Staff_modals/Great signing"),
                I2.Loc.ScriptLocalization.Get("Misc/Buttons/Okay"), PageState.Page_Empty);
        }
        else
        {
            GoToPageSquadBinder();
        }
    }

    /// <summary>
    /// Ignored while closing is blocked, for example during training or after a purchase.
    /// </summary>
    public void ClosePlayerCard()
    {
        if (canClose)
        {
            AnimatePlayerCardAway();
        }
    }

    /// <summary>
    /// Freezes the model in the tall pose at the stored time, for the portrait front.
    /// </summary>
    private void SetTallPose()
    {
        playerModel.FreezePose(tallPose, freezeTallPoseTime);
    }

    /// <summary>
    /// Picks the tall pose and its freeze time by rarity; the rarity is used as an index without
    /// the clamping ApplyRarity does, so it must fit these arrays.
    /// </summary>
    private void GetTallPose()
    {
        int rarity = thisCardsPlayerObject.rarity;

        if (thisCardsPlayerObject.isGoalkeeper)
        {
            tallPose = playerModel.arrayOfPosesTallGK[rarity];
            freezeTallPoseTime = playerModel.arrayOfPoseFreezeTimings[rarity];
        }
        else
        {
            tallPose = playerModel.arrayOfPosesTallOutField[rarity];
            freezeTallPoseTime = playerModel.arrayOfPoseFreezeTimings[rarity];
        }
    }

    /// <summary>
    /// Plays the wide pose, used on the landscape back sides.
    /// </summary>
    private void SetWidePose()
    {
        playerModel.PlayerAnimPose(widePose);
    }

    /// <summary>
    /// Picks the wide pose set from the player type and the entry from the pose tier of the top
    /// skill. Types up to 2 and goalkeepers use the goalkeeper set, 3 to 8 defenders, 9 to 14
    /// midfielders, and higher ones attackers; e.g. type 10 uses the midfielder set.
    /// </summary>
    private void GetWidePose()
    {
        int rating = playerModel.GetPoseTier(thisCardsPlayerObject.topSkillValue);

        if (thisCardsPlayerObject.isGoalkeeper || (int)thisCardsPlayerObject.type_int <= 2)
        {
            widePose = playerModel.arrayOfPosesWideGK[rating];
        }
        else if ((int)thisCardsPlayerObject.type_int <= 8 && (int)thisCardsPlayerObject.type_int > 2)
        {
            widePose = playerModel.arrayOfPosesWideDefender[rating];
        }
        else if ((int)thisCardsPlayerObject.type_int <= 14 && (int)thisCardsPlayerObject.type_int > 8)
        {
            widePose = playerModel.arrayOfPosesWideMidfielder[rating];
        }
        else
        {
            widePose = playerModel.arrayOfPosesWideAttack[rating];
        }
    }

    // Card Animations Below
    private void StartAnimatingCard()
    {
        LeanTween.scale(cardHolderAnchor, new Vector3(1.0f, 1.0f, 1.0f), startTimeIn).setEase(startEaseType).setDelay(startDelay).onStart = () =>
        {
            allowedToAnimate = true;
            if (!cardHasDataError)
            {
                buttonSlideRight.gameObject.SetActive(true);
            }
        };

        AnchorAnimationA();
        SoundManager.Instance.soundConfig.playerCardOpened.Play();
    }

    /// <summary>
    /// Runs every 15 seconds while a side showing a price is open: asks the helper how much the
    /// price dropped since the last check, shakes the price label by that amount and lowers the
    /// stored price, then schedules itself again. CardTurn stops it.
    /// </summary>
    private void ReducePrices()
    {
        float reducePriceTimer = 15f;
        long amountLessToShake = Pro11Helper.AmountPlayePriceHasBeenReduced(Time.time - savedTimeForPriceReduction, thisCardsPlayerObject.transfer);
        savedTimeForPriceReduction = Time.time;
        if (amountLessToShake > 0)
        {
            Pro11Helper.ShakeIt(amountLessToShake, thisCardsPlayerObject.transfer.price, priceToShakeObj, 19, 0.8f, priceTransformParent);
            thisCardsPlayerObject.transfer.price -= amountLessToShake;
        }
        Invoke("ReducePrices", reducePriceTimer);
    }

    /// <summary>
    /// Turns one side forward or back. Pending price reductions and button confirm animations are
    /// cancelled even if the turn is refused. A turn runs only while no flip is active, turning is
    /// allowed and the card may close, and only within sides 1 to 4; it then locks animation until
    /// AllowAnimation and updates the slide buttons. Afterwards it shows transfer tutorial arrows
    /// and schedules price reductions for the sides that show a price.
    /// </summary>
    private void CardTurn(int directionModifier)
    {
        CancelInvoke("ReducePrices");
        statTrainProButton.CancelConfirmAnimation(true);
        detailsSellPlayerButton.CancelConfirmAnimation(true);
        statBuyButton.CancelConfirmAnimation(true);
        detailsBuyButton.CancelConfirmAnimation(true);

        if (allowedToAnimate && canTurn && canClose)
        {
            allowedToDrag = false;
            if (directionModifier > 0)
            {
                // From side 4 the sum exceeds AMOUNT_OF_SIDES, so a forward turn is refused and
                // nothing animates.
                if (currentCardSide + directionModifier <= AMOUNT_OF_SIDES)
                {
                    allowedToAnimate = false;
                    SoundManager.Instance.soundConfig.playerCardSwiped.Play();

                    if (currentCardSide == 1)
                    {
                        FrontToMiddleA();
                        // The side index changes at once, while the swap of visible objects waits
                        // for the tween midpoint.
                        currentCardSide++;
                    }
                    else if (currentCardSide == 2)
                    {
                        MiddleToFinalA();
                        currentCardSide++;
                    }
                    else if (currentCardSide == 3)
                    {
                        FinalToUltimateA();
                        currentCardSide++;
                    }
                }
            }
            else if (directionModifier < 0)
            {
                if (currentCardSide + directionModifier >= 1)
                {
                    allowedToAnimate = false;
                    SoundManager.Instance.soundConfig.playerCardSwiped.Play();

                    if (currentCardSide == 2)
                    {
                        MiddleToFrontA();
                        currentCardSide--;
                    }
                    else if (currentCardSide == 3)
                    {
                        FinalToMiddleA();
                        currentCardSide--;
                    }
                    else if (currentCardSide == 4)
                    {
                        UltimateToFinalA();
                        currentCardSide--;
                    }
                }

            }

            // Left is hidden on the front and right on the last side.
            buttonSlideLeft.gameObject.SetActive(currentCardSide > 1);
            buttonSlideRight.gameObject.SetActive(currentCardSide < 4);
        }
        // During the transfer tutorial, the buy arrow is shown on side 3 and bounces endlessly.
        if (cardStatus == CardStatus.unownedButAvailable && currentCardSide == 3 &&
            !TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_3) &&
             TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_2))
        {
            tutorialArrow.SetActive(true);

            LeanTween.moveLocal(tutorialArrow, new Vector3(-217f, 45f, 0), 0.6f).setLoopPingPong(-1);
        }


        if (cardStatus == CardStatus.unownedButAvailable && currentCardSide == 2 &&
            !TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_3) &&
             TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_2) &&
             TutorialProgress.IsEventCompleted(TutorialEvent.PLAYER_CARD_3D_SWIPE_TUTORIAL))
        {
            tutorialArrow2.SetActive(true);

            LeanTween.moveLocal(tutorialArrow2, new Vector3(-226f, 78, 0), 0.6f).setLoopPingPong(-1);
        }

        // Sides 2 and 3 carry a buy price; the first reduction waits 5 seconds plus the flip time
        // so it starts after the card settles.
        if (cardStatus == CardStatus.unownedButAvailable && currentCardSide == 2 || cardStatus == CardStatus.unownedButAvailable && currentCardSide == 3)
        {
            if (currentCardSide == 2)
            {
                priceToShakeObj = statBuyButton.labelTextCurrency.gameObject;
                priceTransformParent = statBuyButton.transform;
            }
            else
            {
                priceToShakeObj = detailsBuyButton.labelTextCurrency.gameObject;
                priceTransformParent = detailsBuyButton.transform;
            }
            Invoke("ReducePrices", 5f + animationTimeIn);
        }
    }

    /// <summary>
    /// Idle sway of the front: swings the anchor to +angle in half the sway time while the model
    /// swings the same way with an extra 180 degrees, then both ping-pong between the two angles.
    /// Example: 20 degrees and 2 seconds means 1 second to 20, then 2 seconds per leg between 20
    /// and -20. Unless loading failed, drag is re-enabled and one automatic turn to side 2 is tried
    /// after autoSwipeOnceTimer.
    /// </summary>
    private void AnchorAnimationA()
    {
        LeanTween.rotateY(cardHolderAnchor, anchorAnimationAngle, anchorAnimationTime / 2).setEase(anchorEaseTypeStart).onStart = () =>
        {
            LeanTween.rotateY(playerModel.gameObject, anchorAnimationAngle + 180f, anchorAnimationTime / 2).setEase(anchorEaseTypeStart).onComplete = () =>
                {
                    LeanTween.rotateY(cardHolderAnchor, -anchorAnimationAngle, anchorAnimationTime).setEase(anchorEaseTypeLoop).setLoopPingPong(-1);
                    LeanTween.rotateY(playerModel.gameObject, -anchorAnimationAngle + 180f, anchorAnimationTime).setEase(anchorEaseTypeLoop).setLoopPingPong(-1);
                    if (!cardHasDataError)
                    {
                        allowedToDrag = true;
                    }
                };

            if (!cardHasDataError)
            {
                LeanTween.delayedCall(autoSwipeOnceTimer, () =>
                {
                    if (autoSwipeOnce)
                    {
                        // The auto turn happens only if nothing has turned the card yet and it is
                        // still on the front.
                        if (allowedToDrag)
                        {
                            if (currentCardSide == 1)
                            {
                                autoSwipeOnce = false;
                                CardTurn(1);
                            }
                        }
                    }
                });
            }
        };
    }

    /// <summary>
    /// Flips from the front to side 2: stops the sway, resets the anchor to portrait scale and zero
    /// rotation, and turns the holder to the edge-on angle. There the front is swapped for side 1,
    /// the tutorial hand may start, the holder finishes the turn while growing to landscape size,
    /// and the model switches from the tall to the wide pose.
    /// </summary>
    private void FrontToMiddleA()
    {
        autoSwipeOnce = false;
        LeanTween.cancel(playerModel.gameObject);
        LeanTween.rotateY(playerModel.gameObject, 180f, animationTimeIn).setEase(easeTypeOut);
        LeanTween.cancel(cardHolderAnchor);
        cardHolderAnchor.transform.localScale = new Vector3(cardPortraitSize, cardPortraitSize, cardPortraitSize);
        LeanTween.rotateY(cardHolderAnchor, 0f, animationTimeIn).setEase(easeTypeOut);

        LeanTween.rotateLocal(cardHolder, new Vector3(45f, -90, -45f), animationTimeIn).setEase(easeTypeIn).onComplete = () =>
        {

            SetupTutorialHand();

            allowedToDrag = true;
            frontCoverPlanes.SetActive(false);
            frontCoverGui.SetActive(false);
            backSidePlanes1.SetActive(true);
            backSideGui1.SetActive(true);

            LeanTween.rotateLocal(cardHolder, new Vector3(0, -180, -90), animationTimeOut).setEase(easeTypeOut);
            LeanTween.scale(cardHolder, new Vector3(cardLandScapeSize, cardLandScapeSize, cardLandScapeSize), animationTimeIn).setEase(easeTypeOut);
            playerModel.StopPose();
            SetWidePose();
            // A new turn is accepted after a quarter of the second half, before that tween has
            // finished. Example: 0.5 seconds allows it after 0.125 seconds.
            Invoke("AllowAnimation", animationTimeOut / 4f);
        };
    }

    /// <summary>
    /// Reverse of FrontToMiddleA: shrinks back to portrait size, swaps side 1 for the front at the
    /// edge-on angle, restarts the sway and returns the model to the tall pose.
    /// </summary>
    private void MiddleToFrontA()
    {
        LeanTween.scale(cardHolder, new Vector3(cardPortraitSize, cardPortraitSize, cardPortraitSize), animationTimeOut).setEase(easeTypeScale);


        LeanTween.rotateLocal(cardHolder, new Vector3(45f, -90, -45f), animationTimeIn).setEase(easeTypeIn).onComplete = () =>
        {
            frontCoverPlanes.SetActive(true);
            frontCoverGui.SetActive(true);
            backSidePlanes1.SetActive(false);
            backSideGui1.SetActive(false);

            AnchorAnimationA();

            LeanTween.rotateLocal(cardHolder, new Vector3(0, 0, 0), animationTimeOut).setEase(easeTypeOut);
            playerModel.StopPose();
            SetTallPose();
            Invoke("AllowAnimation", animationTimeOut / 4f);
        };
    }

    /// <summary>
    /// Side 2 to 3: rotates to Y 270, swaps the back sides there, and ends at Y 360; reaching side
    /// 3 this way completes the swipe tutorial on the transfer or squad page.
    /// </summary>
    private void MiddleToFinalA()
    {
        LeanTween.rotateLocal(cardHolder, new Vector3(0, 270, 270), animationTimeIn).setEase(easeTypeIn).onComplete = () =>
        {
            if (!tutorialHasBeenCompleted && PageManager.Instance.CurrentPageState == PageState.Page_Transfer)
            {
                CompleteTutorial();
            }
            if (!tutorialHasBeenCompleted && PageManager.Instance.CurrentPageState == PageState.Page_Squad)
            {
                CompleteTutorial();
            }

            backSidePlanes1.SetActive(false);
            backSideGui1.SetActive(false);
            backSidePlanes2.SetActive(true);
            backSideGui2.SetActive(true);

            LeanTween.rotateLocal(cardHolder, new Vector3(0, 360, 270), animationTimeOut).setEase(easeTypeOut);
            Invoke("AllowAnimation", animationTimeOut / 4f);
        };
    }

    /// <summary>
    /// Side 3 back to 2: through Y 270 to Y 180, the orientation side 2 showed after the first
    /// flip.
    /// </summary>
    private void FinalToMiddleA()
    {
        LeanTween.rotateLocal(cardHolder, new Vector3(0, 270, 270), animationTimeIn).setEase(easeTypeIn).onComplete = () =>
        {
            backSidePlanes1.SetActive(true);
            backSideGui1.SetActive(true);
            backSidePlanes2.SetActive(false);
            backSideGui2.SetActive(false);

            LeanTween.rotateLocal(cardHolder, new Vector3(0, 180, 270), animationTimeOut).setEase(easeTypeOut);
            Invoke("AllowAnimation", animationTimeOut / 4f);
        };
    }

    /// <summary>
    /// Side 3 to 4: rotates to Y 90, swaps the sides, and ends at Y 180, which is the same
    /// orientation as Y 360 in which the holder left side 3.
    /// </summary>
    private void FinalToUltimateA()
    {
        LeanTween.rotateLocal(cardHolder, new Vector3(0, 90, 270), animationTimeIn).setEase(easeTypeIn).onComplete = () =>
        {
            backSidePlanes2.SetActive(false);
            backSideGui2.SetActive(false);
            backSidePlanes3.SetActive(true);
            backSideGui3.SetActive(true);

            LeanTween.rotateLocal(cardHolder, new Vector3(0, 180, 270), animationTimeOut).setEase(easeTypeOut);
            Invoke("AllowAnimation", animationTimeOut / 4f);
        };
    }

    /// <summary>
    /// Side 4 back to 3: through Y 90 to Y 0, matching the Y 360 orientation of side 3.
    /// </summary>
    private void UltimateToFinalA()
    {
        LeanTween.rotateLocal(cardHolder, new Vector3(0, 90, 270), animationTimeIn).setEase(easeTypeIn).onComplete = () =>
        {
            backSidePlanes2.SetActive(true);
            backSideGui2.SetActive(true);
            backSidePlanes3.SetActive(false);
            backSideGui3.SetActive(false);

            LeanTween.rotateLocal(cardHolder, new Vector3(0, 0, 270), animationTimeOut).setEase(easeTypeOut);
            Invoke("AllowAnimation", animationTimeOut / 4f);
        };
    }

    /// <summary>
    /// Re-arms CardTurn after a flip; scheduled from every flip callback.
    /// </summary>
    private void AllowAnimation()
    {
        allowedToAnimate = true;
    }

    /// <summary>
    /// Closes the card with an exit tween: stops the sway and flip tweens, hides the slide buttons,
    /// blocks further closing so this runs once, shrinks the anchor to zero, and then detaches the
    /// model camera from the shared texture and closes the card.
    /// </summary>
    public void AnimatePlayerCardAway()
    {
        LeanTween.cancel(cardHolderAnchor);
        LeanTween.cancel(cardHolder);
        buttonSlideLeft.gameObject.SetActive(false);
        buttonSlideRight.gameObject.SetActive(false);
        canClose = false;
        LeanTween.scale(cardHolderAnchor, Vector3.zero, exitTime).setEase(exitEaseType).setOnComplete(() =>
        {
            playerModelCam.targetTexture = null;
            PlayerCard.ClosePlayerCard3D();
        });
    }
}
