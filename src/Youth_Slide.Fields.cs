/*
 * Declares the scene references and runtime state of the youth-player search page. This covers the
 * three face-down cards with their glows and turn triggers, the tier slider and its marker
 * layouts, the pre-pull and post-pull overlays, the countdown labels and the discount and bonus
 * offer widgets. Unity fills the public fields from the inspector. The private fields hold values
 * that the page's methods compute from server responses and reuse across the pull, flip and sell
 * steps.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using TMPro;

public partial class Youth_Slide : Slide
{
    //
    // public fields.
    //

    [Header("Cards")]
    public GameObject playerCardsHolder;

    public GameObject boosterPackEffect;
    public GameObject backsideCard1;
    public GameObject backsideCard2;
    public GameObject backsideCard3;
    public Button buttonCardCollider1;
    public Button buttonCardCollider2;
    public Button buttonCardCollider3;
    /// <summary>
    /// Glow effects behind each card, instantiated by SpawnPlayerCard2D for every pull;
    /// cardGlow3Special is the extra burst placed in front of the other glows behind the third
    /// card.
    /// </summary>
    GameObject cardGlow1;
    GameObject cardGlow2;
    GameObject cardGlow3;
    GameObject cardGlow3Special;

    [Header("Background")]
    public RectTransform buttonObject;

    public GameObject frameNoHeader;
    public GameObject header;
    public GameObject backgroundTier1;
    public Image backgroundOtherTiers;
    public RectTransform fadeBackground;

    [Header("Background Pictures")]
    public Sprite headerBackgroundTier2;

    public Sprite headerBackgroundTier3;
    public Sprite headerBackgroundTier4;

    [Header("Button")]
    public MainButton buttonWelcomePull;

    public MainButton buttonPullFree;
    public MainButton buttonPullPaid;
    public RectTransform searchForYouths;
    public TextMeshProUGUI youthPullTimer;
    public MainButton buttonContinue;
    public GameObject sellButton1;
    public GameObject sellButton2;
    public GameObject sellButton3;
    public GameObject sellButtonHolder;

    [Header("Slider")]
    public Slider sliderForQuality;

    public GameObject expectedQualitySlider;
    public GameObject chanceOfWonderKid;
    /// <summary>
    /// Marker layouts for the quality slider; OnDataSuccess first hides all four and then activates
    /// exactly one based on the number of pulls.
    /// </summary>
    public GameObject fourSliderPositions;
    public GameObject fiveSliderPositions;
    public GameObject sixSliderPositions;
    public GameObject sevenSliderPositions;
    public TextMeshProUGUI normalChanceLabel;
    public TextMeshProUGUI wonderChanceLabel;
    public GameObject searchNotReadyObj;
    public Countdown searchNotReadyLabel;

    [Header("Overlays")]
    public GameObject prePullOverlay;

    public GameObject postPullOverlay;

    [Header("Pre Pull")]
    public TextMeshProUGUI freeInLabel;

    [Header("Post Pull")]
    public RectTransform postPullFrame;

    public GameObject postPullTimer;
    /// <summary>
    /// While a trigger is active its card is still face down; each TurnCard method deactivates its
    /// own, and IsEveryCardTurned shows the sell buttons only once all three are inactive.
    /// </summary>
    public GameObject turnAroundTrigger_1;
    public GameObject turnAroundTrigger_2;
    public GameObject turnAroundTrigger_3;
    /// <summary>
    /// Largest potential among the pulled players, reset to 0 for each pull and compared with 163
    /// and 110 to pick the continue button label.
    /// </summary>
    long highestPlayerPotential = 0;
    public TextMeshProUGUI nextSearchAvailableIn;
    ConfettiController confettiController;
    public GameObject confettiHolder;

    [Header("Experiment")]
    public GameObject cardSpawnFlashPrefab;

    public GameObject cardSpawnStarsPrefab;
    public GameObject cardSpawnGlowPrefab;
    public GameObject cardSpawnGlowCard3Prefab;

    public bool youthPullStarted = false;

    //
    // private fields.
    //

    float cardScale = 0.8f;

    /// <summary>
    /// Duration in seconds of each half of a flip: the back squashes to zero width over this time,
    /// then the front grows to cardScale after the same delay.
    /// </summary>
    float cardTurnSpeed = 0.15f;
    /// <summary>
    /// Seconds left until midnight, taken from the server's time_to_midnight; YouthTimer lowers it
    /// by one each second and OnApplicationFocus subtracts the time spent without focus.
    /// </summary>
    int timeLeftBeforeYouthPull;
    private PlayerCardController2D playerCardContainer1;
    private PlayerCardController2D playerCardContainer2;
    private PlayerCardController2D playerCardContainer3;
    /// <summary>
    /// Parts of timeLeftBeforeYouthPull shown in the timer label; the strings carry the colons and
    /// any leading zeros.
    /// </summary>
    int hours, minutes, seconds;
    string stringHours, stringMinutes, stringSeconds;

    #region RarityIndicator Code

    [Header("RarityIndicator")]
    public GameObject rarityHolder;
    public GameObject rarityScriptObject;
    public GameObject[] rarityCells;
    /// <summary>
    /// Rarity of each revealed card; 5 or more starts confetti, and above 1 makes that card's sell
    /// button ask for confirmation.
    /// </summary>
    public int card1Rarity, card2Rarity, card3Rarity;

    #endregion RarityIndicator Code

    #region SO_TimerCode

    // TO BE USED WITH ONAPPLICATIONFOCUS()
    private bool isPaused = false;

    /// <summary>
    /// realtimeSinceStartup at the moment focus was lost.
    /// </summary>
    private float savedTime;

    #endregion SO_TimerCode

    #region Discount

    [Header("Discount")]
    public GameObject discountTimerObj;
    public Countdown discountTimerCountdown;
    public GameObject discountTagObj;
    public TextMeshProUGUI discountTagLabel;
    public TextMeshProUGUI discountPrice_OldValue;
    public TextMeshProUGUI discountPrice_NewValue;
    public TextMeshProUGUI discountPrice_DefaultValue;
    public RectTransform oldCashRedline;
    /// <summary>
    /// Boosted chances as bar fractions from 0 to 1, reset to 0 for each available pull and capped
    /// at 1.
    /// </summary>
    private float bonusAverageChance = 0;
    private float bonusWonderChance = 0;
    /// <summary>
    /// Percent off per pull type, indexed by the pull's type value rather than its slider position;
    /// it stays null until a youth_price offer arrives.
    /// </summary>
    int[] discountArray;
    /// <summary>
    /// Seconds until the current offer expires.
    /// </summary>
    long discountTimeLeft;
    /// <summary>
    /// Percent potential bonus per pull type, filled from a youth_pot offer.
    /// </summary>
    int[] bonusArray;
    public GameObject bonusAverageSlider; //this is the marker that goes above the bonus
    public GameObject bonusAverageSliderFill; //this is the fill of the marker
    public GameObject bonusWonderKidSlider;
    public GameObject bonusWonderKidSliderFill;

    #endregion Discount

    #region Season Update

    [Header("Season Update")]
    public GameObject seasonUpdate;

    #endregion Season Update
}
