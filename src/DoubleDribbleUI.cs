/*
 * Runs a tap-to-score dribbling minigame: a start screen, an optional three-part tutorial, a timed
 * run, and an end screen that turns the run into a training bonus posted to the server. Awake
 * spawns the player model and caches start positions, and Start calls InitTheGame to reset every
 * run value. StartGame tweens the camera, and the tween's completion calls PlayGame, which enters
 * Tutorial or Playing. While Playing, Update advances a scaled game clock, spawns enemies from
 * precomputed delays, converts banked clicks into a 0–1 intensity that drives the score and
 * particle beams, and calls EndGame when the clock passes gameEndTime. Taps bank clicks and change
 * lanes in OnPointerDown; HitObstacle removes banked clicks, and StartDailyTraining sends the
 * final score.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System;
using Newtonsoft.Json.Linq;
using TMPro;
using System.Collections.Generic;

/// <summary>
/// Unity's event system calls OnPointerDown when this object is pressed; the static instance gives
/// other scripts the latest active copy.
/// </summary>
public class DoubleDribbleUI : Slide, IPointerDownHandler
{
    /// <summary>
    /// StartDailyTraining reparents this screen under this holder before posting the result.
    /// </summary>
    public GameObject miniGameHolder;

    /// <summary>
    /// Set in Awake; if another copy already holds it, that copy's component is destroyed and
    /// replaced.
    /// </summary>
    public static DoubleDribbleUI instance = null;

    [Header("Camera")]
    public GameObject mainCam;
    public Transform gameCamPos;


    [Header("GAME UI")]
    public TextMesh scoreCountText;
    public GameObject praiseGameObject;
    public GameObject praiseSpawnHolder;
    [Header("Game Settings")]
    public float timeGameWillLast = 10f;

    [Header("Score")]
    public SpriteRenderer scoreLine;
    public SpriteRenderer scoreImg;
    public GameObject scoreCounter;
    /// <summary>
    /// Recounted from clicks on every GetPulseIntensity call during Playing.
    /// </summary>
    int clickCount;
    /// <summary>
    /// Rounded displayed score, between 95 and 190; EndGame maps it into the 100–120 range.
    /// </summary>
    float gameScore;
    [Header("System")]
    private List<bool> clicks = new List<bool>();
    /// <summary>
    /// The score text refreshes every 0.25 seconds of game time rather than every frame.
    /// </summary>
    float period = 0.25f;

    [Header("Particle Systems")]
    public ParticleSystem psMain;
    public ParticleSystem psTop;
    public ParticleSystem psTopMid;
    public ParticleSystem psMid;
    public ParticleSystem psBottomMid;
    public ParticleSystem psBottom;

    /// <summary>
    /// Game-clock threshold for the next score refresh; it advances by period after each refresh.
    /// </summary>
    private float nextActionTime;
    public GameObject getReadyLabelSpawnObject;

    /// <summary>
    /// Score is 95 + maxPulse * intensity, so with 95 an intensity of 1 gives 190, the cap in
    /// SetScoreCount.
    /// </summary>
    public int maxPulse = 95;
    /// <summary>
    /// Weighted clicks per second at which intensity reaches 1.
    /// </summary>
    public float minClicksPerSecondForMaxScore = 8;

    /// <summary>
    /// Also sets how many entries SpawnTimers gets and so how long the run lasts.
    /// </summary>
    public int totalEnemiesToSpawn = 5;
    public List<GameObject> enemiesSpawned = new List<GameObject>();
    /// <summary>
    /// Delay to wait after spawning enemy i before spawning the next; the last entry is 0.
    /// </summary>
    private List<float> SpawnTimers = new List<float>();

    [Header("Colors")]
    public Color startColor;
    public Color endColor;

    public gameState currentGameState;
    /// <summary>
    /// Copied from timeGameWillLast in PlayGame; Update ends the run once gameTimerTotal reaches
    /// it.
    /// </summary>
    public float gameEndTime;
    /// <summary>
    /// 0–1 while Playing; in tutorial part 1 it climbs as the tap countdown shrinks, up to 0.8.
    /// </summary>
    private float intensity;
    public RuntimeAnimatorController controllerForDribbleModel;
    public GameObject spawnedPlayer;
    Vector3 startPos;
    Quaternion startRot;

    [Header("State: StartMenu")]
    public GameObject mainMenuUI;
    public GameObject mainMenuGameObject; //Parent game object to show the 3D stuff on the loading screen
    public GameObject mainMenuModelHolder;
    /// <summary>
    /// -1 means no praise shown yet, so any index may be picked first.
    /// </summary>
    private int lastChosenPraise = -1;

    [Header("State: Game")]
    public GameObject gameMenuUI;
    public TexScroll fieldTexScroller;
    public GameObject scoreObj;
    public GameObject progressObj;
    public GameObject gameStateObj;
    public GameObject enemyToSpawn;
    public GameObject enemySpawnPoint;
    public GameObject progressMarker;
    /// <summary>
    /// Game time elapsed since the run started; it drives the progress marker.
    /// </summary>
    float progressMarkerTimer;
    /// <summary>
    /// Game time since the finish line appeared; it drives the line's two-second slide.
    /// </summary>
    float endlineTimer;
    Vector3 startVectorMarker;
    Vector3 endVectorMarker;
    int enemySpawnCounter;
    /// <summary>
    /// Starts at 0, so the first enemy spawns on the first Playing frame.
    /// </summary>
    float enemySpawnDelay;
    /// <summary>
    /// Multiplies frame time into game time: 1 runs normally, and 0 (set by SkipGame) freezes the
    /// clock, spawns and score.
    /// </summary>
    public float gameTimerModifier = 1f;

    public const float BASE_SPAWN_DELAY = 1.25f;
    public string[] praiseArray;
    /// <summary>
    /// Taps counted since the last banked click; TabCountCouner resets it at tabCountPerPoint.
    /// </summary>
    private int tabCount;
    /// <summary>
    /// Taps needed per banked click; at 0 or 1, every tap banks one because the check is &gt;=.
    /// </summary>
    public int tabCountPerPoint;

    public ConeMovement conesObject;
    public GameObject finishLineObject;
    private Vector3 finishLineObjectStartVector3;
    private Vector3 finishLineObjectEndVector3;

    public GameObject fullScreenImpact;
    public GameObject gameModelHolder;

    [Header("State: END")]
    public GameObject endGameOverlay;
    public GameObject skipButtonGameObject;
    public TextMeshProUGUI skipButtonPrice;

    public GameObject endTextBoxHolder; //Textbox spawnholder at EndGame
    /// <summary>
    /// Final score sent to the server: 100–120 after EndGame, or 120 when skipped.
    /// </summary>
    float gameScoreCalc;

    public GameObject retryButtonGameObject;
    public GameObject proceedButtonGameObject;

    [Header("State: Tutorial")]
    public bool tutorialPart1Playing;
    public bool tutorialPart2Playing;
    public bool tutorialPart3Playing;
    bool tutorialStarted;
    bool tutorialShouldStart;

    /// <summary>
    /// True only when the dribble tutorial event was not yet completed at Awake; it gates the
    /// retry/proceed choice in EndGame.
    /// </summary>
    bool firstTimePlayed;

    public GameObject tutorial1GameObject;
    public GameObject tutorial2GameObject;
    public GameObject tutorial3GameObject;

    public GameObject tutorial1Textholder;
    public GameObject tutorial2Textholder;
    public GameObject tutorial3Textholder;

    /// <summary>
    /// Meaning depends on the part: part 1 counts down from 10 taps; parts 2 and 3 use 1 as
    /// "waiting for the action".
    /// </summary>
    public float tutorialTabCounter;
    public GameObject textBoxToSpawn; //The textbox gameobject to be instantiated


    public GameObject statOverlay;
    /// <summary>
    /// Accumulated game time for the current run; it advances only in the Playing branch of Update.
    /// </summary>
    public float gameTimerTotal;
    /// <summary>
    /// This frame's scaled delta, recomputed at the top of every Update.
    /// </summary>
    public float gameTimer;
    public bool isPaused;

    /// <summary>
    /// At most one of these is set per StartGame call. InitTheGame does not clear them, so once set
    /// they stay set on this object; any of them makes scoring easier and cancels obstacle
    /// penalties.
    /// </summary>
    bool day1EasyScore;
    bool day2EasyScore;
    bool day3EasyScore;
    bool day4EasyScore;
    bool day5EasyScore;


    /// <summary>
    /// Update acts only on Playing and Tutorial; the other values make it idle.
    /// </summary>
    public enum gameState
    {
        StartScreen,
        Playing,
        EndScreen,
        Help,
        Tutorial
    }

    /// <summary>
    /// Subscribes only while enabled, so ResumeGame runs after the pro modal closes; OnDisable
    /// removes the handler so a disabled screen is not called.
    /// </summary>
    protected override void OnEnable()
    {
        BuyPro_ModalContent.proWasClosed += ResumeGame;
    }

    protected override void OnDisable()
    {
        BuyPro_ModalContent.proWasClosed -= ResumeGame;
    }

    /// <summary>
    /// Spawns the player model under the main menu holder, swaps in the dribble animator and club
    /// kit, and caches the start positions that InitTheGame restores later.
    /// </summary>
    void Awake()
    {
        spawnedPlayer = GameObject.Instantiate(ConfigManager.Instance.prefabConfig.playerModel, mainMenuModelHolder.transform.position, mainMenuModelHolder.transform.rotation, mainMenuModelHolder.transform);
        spawnedPlayer.transform.position = mainMenuModelHolder.transform.position;
        spawnedPlayer.GetComponent<Animator>().runtimeAnimatorController = controllerForDribbleModel;
        spawnedPlayer.GetComponent<PlayerModel>().SetShirtOnActivePlayer(DataManager.Instance.CLUBKIT);
        UtilityFunctions.ChangeLayersRecursively(spawnedPlayer.transform, 16); //Rendering 3D in 2D canvas layer
        // Only a placeholder; Update overwrites gameTimer every frame.
        gameTimer = Time.deltaTime;

        // A player who has not completed the dribble tutorial gets the tutorial automatically and
        // is treated as first-time.
        if (!TutorialProgress.IsEventCompleted(TutorialEvent.MINIGAME_DRIBBLE))
        {
            tutorialShouldStart = true;
            firstTimePlayed = true;
        }
        else
        {
            tutorialShouldStart = false;
        }

        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(instance);
            instance = this;
        }

        // Cached before anything moves the cones, so every InitTheGame can put them back.
        conesObject.startPosition = conesObject.cones.transform.position;

        startVectorMarker = progressMarker.transform.localPosition;
        // The progress marker travels only along local z, from its scene position to -4.
        endVectorMarker = new Vector3(startVectorMarker.x, startVectorMarker.y, -4);

        finishLineObjectStartVector3 = finishLineObject.transform.localPosition;
        // The finish line slides along local z to 8.4 during the last two seconds.
        finishLineObjectEndVector3 = new Vector3(finishLineObjectStartVector3.x, finishLineObjectStartVector3.y, 8.4f);

        mainMenuUI.SetActive(true);
        // The cost comes from page options, defaulting to 0; the sprite tag is rendered as an
        // inline icon by TextMeshPro.
        skipButtonPrice.text = PageManager.Instance.GetPageOptions().GetInt("skip_cost", 0).ToString() + "<sprite=8>";

    }

    void Start()
    {
        InitTheGame();
    }

    /// <summary>
    /// Puts every run value, object and timer back to its pre-game state; called from Start and
    /// RetryGame, and it leaves state at StartScreen.
    /// </summary>
    public void InitTheGame()
    {
        endlineTimer = 0;
        retryButtonGameObject.SetActive(false);
        proceedButtonGameObject.SetActive(false);

        finishLineObject.SetActive(false);
        fullScreenImpact.SetActive(false);
        skipButtonGameObject.SetActive(false);

        tutorialPart1Playing = false;
        tutorialPart2Playing = false;
        tutorialPart3Playing = false;
        tutorialTabCounter = 0;
        tutorial1GameObject.SetActive(false);
        tutorial2GameObject.SetActive(false);
        tutorial3GameObject.SetActive(false);

        gameTimerTotal = 0;

        gameTimerModifier = 1f;
        finishLineObject.transform.localPosition = finishLineObjectStartVector3;
        conesObject.cones.transform.position = conesObject.startPosition;
        conesObject.shouldMove = false;
        conesObject.cones.SetActive(true);
        progressMarkerTimer = 0;
        progressMarker.transform.localPosition = startVectorMarker;

        lastChosenPraise = -1;

        // Duration is the sum of totalEnemiesToSpawn - 1 random delays, each in 0.65–1.65 s, plus
        // 3 s. For example, with 5 enemies and four delays of 1.25, the run lasts 5 + 3 = 8 s.
        timeGameWillLast = 0;
        SpawnTimers.Clear();
        for (int i = 1; i < totalEnemiesToSpawn; i++)
        {
            float spawnDelay = BASE_SPAWN_DELAY + UnityEngine.Random.Range(-0.6f, 0.4f);
            SpawnTimers.Add(spawnDelay);
            timeGameWillLast += spawnDelay;
        }
        // The trailing 0 makes SpawnTimers hold one entry per enemy, so Update can index it with
        // enemySpawnCounter for every spawn.
        SpawnTimers.Add(0);
        timeGameWillLast += 3;

        clicks.Clear();
        scoreCountText.text = "0";

        gameStateObj.SetActive(false);
        scoreObj.SetActive(false);
        progressObj.SetActive(false);

        endGameOverlay.SetActive(false);
        gameMenuUI.SetActive(false);

        currentGameState = gameState.StartScreen;
        fieldTexScroller.shouldAnimate = false;

        // Removes enemies left from a previous run before the list is cleared.
        for (int i = 0; i < enemiesSpawned.Count; i++)
        {
            Destroy(enemiesSpawned[i]);
        }
        enemiesSpawned.Clear();
        enemySpawnCounter = 0;

        gameEndTime = 0;
        intensity = 0;
        clickCount = 0;
        gameScore = 0f;
        enemySpawnDelay = 0;

        tabCount = 0;


        // With 0, the first score refresh happens on the first Playing frame after gameTimerTotal
        // rises above 0.
        nextActionTime = 0;
    }

    /// <summary>
    /// Moves the camera to target and, if asked, starts the game. The animated path runs position
    /// and rotation tweens of equal length and calls PlayGame from the rotation tween's completion.
    /// </summary>
    void MoveCam(Transform target, bool startGameWhenDone = false, bool skipAnimation = false)
    {
        if (skipAnimation)
        {
            mainCam.transform.position = target.position;
            mainCam.transform.rotation = target.rotation;

            if (startGameWhenDone)
            {
                PlayGame();
            }
        }
        else
        {
            // LeanTween.rotate takes Euler angles, so the target quaternion is converted first.
            Vector3 targetEuler = new Vector3(target.rotation.eulerAngles.x, target.rotation.eulerAngles.y, target.rotation.eulerAngles.z);
            LeanTween.move(mainCam, target, 1.2f).setEase(LeanTweenType.easeInOutCubic);
            LeanTween.rotate(mainCam, targetEuler, 1.2f).setEase(LeanTweenType.easeInOutCubic).onComplete = () =>
            {
                if (startGameWhenDone)
                {
                    PlayGame();
                }
            };
        }
    }

    /// <summary>
    /// In the tutorial, intensity is scale / remaining taps: in part 1 a counter of 10 gives 0.08,
    /// 2 gives 0.4, and 1 or less gives 0.8. While Playing, banked clicks per second of elapsed
    /// time are weighted and divided by minClicksPerSecondForMaxScore, then clamped to 0–1.
    /// </summary>
    float GetPulseIntensity()
    {
        if (currentGameState == gameState.Tutorial)
        {
            float tutorialTime = 1;

            if (tutorialPart1Playing)
            {
                tutorialTime = 0.8f;
            }
            else
            {
                tutorialTime = 1;
            }

            if (tutorialTabCounter > 0)
            {
                return (1 / tutorialTabCounter) * tutorialTime;
            }
            else
            {
                return tutorialTime;
            }
        }
        else
        {
            clickCount = 0;
            foreach (bool click in clicks)
            { //Check how many points are in the bank and convert them
                if (click)
                {
                    clickCount++;
                }
            }

            // An easy-score run shrinks elapsed time by 1.25 and boosts the rate by 1.35; a normal
            // run takes 0.875. For example, 12 clicks in 2 s: normal gives 6 * 0.875 / 8 = 0.656;
            // easy gives 12 / 1.6 * 1.35 / 8 ≈ 1.27, clamped to 1.
            float gameTimerClac = gameTimerTotal;
            if (day1EasyScore || day2EasyScore || day3EasyScore || day4EasyScore || day5EasyScore)
            {
                gameTimerClac = gameTimerTotal / 1.25f;
            }

            // Flooring elapsed time at 1 s stops the first frames from inflating the rate; one
            // click at 0.1 s would otherwise count as 10 per second.
            if (gameTimerClac < 1)
            {
                gameTimerClac = 1;
            }

            float movingPointAvg = clickCount / gameTimerClac;

            if (day1EasyScore || day2EasyScore || day3EasyScore || day4EasyScore || day5EasyScore)
            {
                movingPointAvg = movingPointAvg * 1.35f;
            }else
            {
                movingPointAvg = movingPointAvg * 0.875f;
            }

            float intensity = Mathf.Clamp(movingPointAvg / this.minClicksPerSecondForMaxScore, 0, 1);
            return intensity;
        }
    }

    /// <summary>
    /// Builds emit parameters whose color is blended by intensity and whose alpha is the given
    /// multiplier.
    /// </summary>
    ParticleSystem.EmitParams getEmitParams(float multiplier, float intensity)
    {
        ParticleSystem.EmitParams emitParams = new ParticleSystem.EmitParams();
        Color color = Color.Lerp(startColor, endColor, intensity);
        color.a = multiplier;
        emitParams.startColor = color;
        return emitParams;
    }

    /// <summary>
    /// Doubling means the colors reach endColor at intensity 0.5, since Color.Lerp clamps t to 0–1.
    /// Each of the five beams stops continuous emission, gets the new color and a 3D size whose
    /// width is intensityPulse * 5 times a per-beam random factor, and then emits exactly one
    /// particle. At intensity 0 the width is 0.
    /// </summary>
    void PulseAnim(float intensityPulse)
    {
        intensityPulse *= 2;
        Color color = Color.Lerp(startColor, endColor, intensityPulse);
        scoreLine.color = color;
        scoreImg.color = color;
        scoreCountText.color = color;

        // Emit top beam
        psTop.GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmitting);
        // The main module is a view onto the particle system, so setting fields on this local copy
        // changes the system itself.
        var mainTop = psTop.GetComponent<ParticleSystem>().main;
        mainTop.startColor = color;
        mainTop.startSize3D = true;
        mainTop.startSizeX = intensityPulse * 5 * UnityEngine.Random.Range(0.4f, 0.1f);
        mainTop.startSizeY = 0.5f;
        mainTop.startSizeZ = 2;
        psTop.Emit(1);

        // Emit top mid beam
        psTopMid.GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmitting);
        var mainTopMid = psTopMid.GetComponent<ParticleSystem>().main;
        mainTopMid.startColor = color;
        mainTopMid.startSize3D = true;
        mainTopMid.startSizeX = intensityPulse * 5 * UnityEngine.Random.Range(0.7f, 0.3f);
        mainTopMid.startSizeY = 0.5f;
        mainTopMid.startSizeZ = 2;
        psTopMid.Emit(1);

        // Emit mid beam
        psMid.GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmitting);
        var mainMid = psMid.GetComponent<ParticleSystem>().main;
        mainMid.startColor = color;
        mainMid.startSize3D = true;
        mainMid.startSizeX = intensityPulse * 5f * UnityEngine.Random.Range(1f, 0.6f);
        mainMid.startSizeY = 0.5f;
        mainMid.startSizeZ = 2;
        psMid.Emit(1);

        // Emit bottom mid beam
        psBottomMid.GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmitting);
        var mainBottomMid = psBottomMid.GetComponent<ParticleSystem>().main;
        mainBottomMid.startColor = color;
        mainBottomMid.startSize3D = true;
        mainBottomMid.startSizeX = intensityPulse * 5 * UnityEngine.Random.Range(0.7f, 0.3f);
        mainBottomMid.startSizeY = 0.5f;
        mainBottomMid.startSizeZ = 2;
        psBottomMid.Emit(1);

        // Emit bottom beam
        psBottom.GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmitting);
        var mainBottom = psBottom.GetComponent<ParticleSystem>().main;
        mainBottom.startColor = color;
        mainBottom.startSize3D = true;
        mainBottom.startSizeX = intensityPulse * 5 * UnityEngine.Random.Range(0.4f, 0.1f);
        mainBottom.startSizeY = 0.5f;
        mainBottom.startSizeZ = 2;
        psBottom.Emit(1);
    }

    /// <summary>
    /// Mathf.Round rounds halves to even: intensity 0.5 with maxPulse 95 gives 142.5, which shows
    /// as 142.
    /// </summary>
    void SetScoreCount(float count)
    {
        gameScore = Mathf.Round(count);
        if (gameScore > 190f)
        {
            gameScore = 190;
        }
        scoreCountText.text = gameScore.ToString();
    }

    void UpdateScore(float intensity)
    {
        // 95 is the floor, so zero intensity still displays 95.
        SetScoreCount(95 + maxPulse * intensity);
    }

    /// <summary>
    /// Banks amount clicks directly, bypassing the tap counter; amount 0 or less adds nothing.
    /// </summary>
    public void AddPoint(int amount = 1)
    {
        for (int i = 0; i < amount; i++)
        {
            clicks.Add(true);
        }
    }

    /// <summary>
    /// Vibrates, shakes the camera and flashes the overlay to 0.8 alpha over 0.2 s, then fades it
    /// out over 0.3 s after a 0.5 s delay. The tweens are cancelled first so a repeat hit restarts
    /// the flash. Easy-score runs lose no points.
    /// </summary>
    public void HitObstacle(int pointLoss)
    {
        Handheld.Vibrate();
        Pro11Helper.ScreenShake(mainCam, 0.5f);
        fullScreenImpact.GetComponent<CanvasGroup>().alpha = 0f;
        fullScreenImpact.SetActive(true);
        LeanTween.cancel(fullScreenImpact);
        LeanTween.alphaCanvas(fullScreenImpact.GetComponent<CanvasGroup>(), 0.8f, 0.2f);
        LeanTween.alphaCanvas(fullScreenImpact.GetComponent<CanvasGroup>(), 0f, 0.3f).setDelay(0.5f).onComplete = () =>
        {
            fullScreenImpact.SetActive(false);
        };
        if (!day1EasyScore && !day2EasyScore && !day3EasyScore && !day4EasyScore && !day5EasyScore)
        {
            // Drops the oldest entries. With 5 banked and a loss of 3, 2 remain. With 3 banked and
            // a loss of 3 or more, the bank is trimmed to 1. A bank of 0 or 1 is left alone.
            if (clicks.Count > pointLoss)
            {
                clicks.RemoveRange(0, pointLoss);
            }
            else if (clicks.Count > 1)
            {
                clicks.RemoveRange(0, clicks.Count - 1);
            }
        }
    }

    /// <summary>
    /// Forces the tutorial path even for a returning player.
    /// </summary>
    public void StartTutorial()
    {
        tutorialShouldStart = true;
        StartGame();
    }

    /// <summary>
    /// Posts a maximum-score skip at once and freezes the run clock by zeroing gameTimerModifier.
    /// </summary>
    public void SkipGame()
    {
        SoundManager.Instance.soundConfig.miniGameSkipped.Play();

        StartDailyTraining(true);
        isPaused = true;
        gameTimerModifier = 0;
    }

    /// <summary>
    /// Moves the player model into the game scene, shows the game UI and tweens the camera, whose
    /// completion calls PlayGame. The tutorial path hides the cones; the normal path shows a
    /// get-ready label and plays start music 1.05 s later.
    /// </summary>
    public void StartGame()
    {
        if (!DataManager.Instance.DOUBLEDRIBBLE10)
        {
            DataManager.Instance.SetDoubleDribbleValue();
        }

        spawnedPlayer.transform.SetParent(gameModelHolder.transform);
        spawnedPlayer.transform.localPosition = Vector3.zero;
        spawnedPlayer.transform.rotation = gameModelHolder.transform.rotation;
        spawnedPlayer.transform.localScale = Vector3.one;
        PageManager.Instance.GetTopBar().LiftTopBarUp();

        gameStateObj.SetActive(true);
        scoreObj.SetActive(true);
        progressObj.SetActive(true);

        MoveCam(gameCamPos, true);

        mainMenuUI.SetActive(false);
        mainMenuGameObject.SetActive(false);
        gameMenuUI.SetActive(true);

        DoubleDribblePlayerMovement.instance.thisPlayerModel.PlayerAnimPose("FP_Pose_00");
        DoubleDribblePlayerMovement.instance.StartBallDribble();

        if (tutorialShouldStart)
        {
            conesObject.cones.SetActive(false);
            tutorialStarted = true;
        }
        else
        {
            GameObject label = Instantiate(getReadyLabelSpawnObject, praiseSpawnHolder.transform.position, Quaternion.identity, praiseSpawnHolder.transform);
            label.transform.position = praiseSpawnHolder.transform.position;
            
            Invoke("PlayStartMusic", 1.05f);
        }

        // The else-if chain consumes one of five easy-score events per call, so only the first
        // five started games, tutorial runs included, get the easy scoring.
        if(!TutorialProgress.IsEventCompleted(TutorialEvent.MINIGAME_EASYSCORE1))
        {
            day1EasyScore = true;
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.MINIGAME_EASYSCORE1);
        }
        else if (!TutorialProgress.IsEventCompleted(TutorialEvent.MINIGAME_EASYSCORE2))
        {
            day2EasyScore = true;
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.MINIGAME_EASYSCORE2);
        }
        else if (!TutorialProgress.IsEventCompleted(TutorialEvent.MINIGAME_EASYSCORE3))
        {
            day3EasyScore = true;
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.MINIGAME_EASYSCORE3);
        }
        else if (!TutorialProgress.IsEventCompleted(TutorialEvent.MINIGAME_EASYSCORE4))
        {
            day4EasyScore = true;
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.MINIGAME_EASYSCORE4);
        }
        else if (!TutorialProgress.IsEventCompleted(TutorialEvent.MINIGAME_EASYSCORE5))
        {
            day5EasyScore = true;
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.MINIGAME_EASYSCORE5);
        }
    }

    /// <summary>
    /// Called through Invoke by name, as are InvokedEndTutorial, InvokeStartTraining, InvokedResume
    /// and StartGame, so renaming any of them silently stops the delayed call.
    /// </summary>
    private void PlayStartMusic()
    {
        SoundManager.Instance.soundConfig.miniGameStarted.Play();
    }

    /// <summary>
    /// Empties the bank and redraws the pulse at zero so the colors and beams drop back too.
    /// </summary>
    private void ResetScoreValues()
    {
        clicks.Clear();
        intensity = 0;
        clickCount = 0;
        gameScore = 0;
        gameScoreCalc = 0f;

        tabCount = 0;

        scoreCountText.text = "0";
        PulseAnim(intensity);
    }

    /// <summary>
    /// Runs only after the camera arrives. It copies the run length into gameEndTime, then either
    /// enters the tutorial or starts the cones and the skip button for a normal run.
    /// </summary>
    private void PlayGame()
    {
        ResetScoreValues();
        fieldTexScroller.shouldAnimate = true;
        gameEndTime = timeGameWillLast;

        if (tutorialStarted)
        {
            DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), 3, 2, 10, 2);
            gameTimerModifier = 1;
            currentGameState = gameState.Tutorial;
            PlayTutorialPart1();
        }
        else
        {
            conesObject.shouldMove = true;

            currentGameState = gameState.Playing;

            DoubleDribblePlayerMovement.instance.thisPlayerModel.PlayerAnimPose("MG_run_loop");
            skipButtonGameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Instantiates the shared text box under holder, scales it uniformly and passes its texts.
    /// </summary>
    void SpawnTextBox(GameObject holder, string text1, float sizeOfBox = 1f, string text2 = "", bool showSfxEffects = false)
    {
        GameObject textBox = Instantiate(textBoxToSpawn, holder.transform.position, Quaternion.identity, holder.transform);
        textBox.transform.position = holder.transform.position;
        textBox.transform.localScale = new Vector3(1 * sizeOfBox, 1 * sizeOfBox, 1 * sizeOfBox);
        textBox.GetComponent<MiniGameTextBoxSystem>().SetBoxInfo(text1, text2, showSfxEffects);
    }

    /// <summary>
    /// Part 1 needs ten taps to count down; a single enemy is spawned for show.
    /// </summary>
    private void PlayTutorialPart1()
    {
        tutorialPart1Playing = true;

        tutorial1GameObject.SetActive(true);
        SpawnTextBox(tutorial1Textholder, I2.Loc.ScriptLocalization.Get("Game/MinigameExplain/Tap repeatedly to gain points"), 0.75f, string.Empty, false);

        DoubleDribblePlayerMovement.instance.thisPlayerModel.PlayerAnimPose("MG_run_loop");

        tutorialTabCounter = 10;

        GameObject enemy = Instantiate(enemyToSpawn, enemySpawnPoint.transform.position, enemySpawnPoint.transform.rotation, enemySpawnPoint.transform.parent.transform);

        enemy.transform.position = enemySpawnPoint.transform.position;
    }

    /// <summary>
    /// A counter of 1 opens OnPointerDown's lane-change branch even though the state is still
    /// Tutorial; the first lane change moves on to part 3.
    /// </summary>
    public void PlayTutorialPart2()
    {
        tutorialPart1Playing = false;
        tutorialPart2Playing = true;

        tutorial1GameObject.SetActive(false);
        tutorial2GameObject.SetActive(true);
        SpawnTextBox(tutorial2Textholder, I2.Loc.ScriptLocalization.Get("Game/MinigameExplain/Dogde the tackles"), 0.75f, string.Empty);
        tutorialTabCounter = 1;
    }

    /// <summary>
    /// One more tap with the player not moving ends the tutorial.
    /// </summary>
    private void PlayTutorialPart3()
    {
        tutorialPart2Playing = false;
        tutorialPart3Playing = true;

        tutorial2GameObject.SetActive(false);
        tutorial3GameObject.SetActive(true);
        SpawnTextBox(tutorial3Textholder, I2.Loc.ScriptLocalization.Get("Game/MinigameExplain/Reach the goal to collect your bonus"), 0.75f, string.Empty);
        tutorialTabCounter = 1;
    }

    /// <summary>
    /// Resets the score so tutorial taps do not carry over. gameTimerTotal never advanced during
    /// the tutorial, so the full timed run follows once InvokedEndTutorial sets Playing 1.3 s
    /// later.
    /// </summary>
    private void EndTutorial()
    {
        ResetScoreValues();

        tutorialPart3Playing = false;

        tutorial3GameObject.SetActive(false);

        if (!firstTimePlayed)
        {
            skipButtonGameObject.SetActive(true);
        }

        GameObject label = Instantiate(getReadyLabelSpawnObject, praiseSpawnHolder.transform.position, Quaternion.identity, praiseSpawnHolder.transform);
        label.transform.position = praiseSpawnHolder.transform.position;

        Invoke("InvokedEndTutorial", 1.3f);
    }

    private void InvokedEndTutorial()
    {
        currentGameState = gameState.Playing;
    }

    /// <summary>
    /// Stops the run, then compresses gameScore: 95 + (gameScore - 95) / 3.8, truncated and clamped
    /// to 100–120. For example, 190 gives 120, 152 gives 110, and anything below 118 gives 100. The
    /// clamped value picks the rating text, and the bonus text is clampedScore - 100 percent.
    /// </summary>
    private void EndGame()
    {
        gameMenuUI.SetActive(false);
        conesObject.shouldMove = false;
        fieldTexScroller.shouldAnimate = false;

        DoubleDribblePlayerMovement.instance.thisPlayerModel.PlayerPose("FP_Pose_17");

        DoubleDribblePlayerMovement.instance.StopBallDribble();

        endGameOverlay.SetActive(true);

        gameScoreCalc = 95 + ((gameScore - 95) / 3.8f);

        string textForPromotion;
        string textForBonus;

        int clampedScore = (int)gameScoreCalc;
        if (clampedScore > 120)
        {
            clampedScore = 120;
        }
        else if (clampedScore < 100)
        {
            clampedScore = 100;
        }
        gameScoreCalc = clampedScore;

        if (clampedScore <= 100)
        {
            textForPromotion = I2.Loc.ScriptLocalization.Get("Players/Training/MiniGame/More Practice Needed");
        }
        else if (clampedScore <= 107)
        {
            textForPromotion = I2.Loc.ScriptLocalization.Get("Players/Training/MiniGame/Decent Skills");
        }
        else if (clampedScore <= 113)
        {
            textForPromotion = I2.Loc.ScriptLocalization.Get("Players/Training/MiniGame/Nice Run");
        }
        else if (clampedScore <= 117)
        {
            textForPromotion = I2.Loc.ScriptLocalization.Get("Players/Training/MiniGame/Great Flair");
        }
        else if (clampedScore <= 119)
        {
            textForPromotion = I2.Loc.ScriptLocalization.Get("Players/Training/MiniGame/Amazing Skills");
        }
        else
        {
            textForPromotion = I2.Loc.ScriptLocalization.Get("Players/Training/MiniGame/World Class");
        }

        if (clampedScore <= 100)
        {
            textForBonus = I2.Loc.ScriptLocalization.Get("Matches/MotivationalSpeech/No Boost"); // "+0%";
        }
        else
        {
            textForBonus = "+" + (clampedScore - 100) + "%";
        }

        SpawnTextBox(endTextBoxHolder, textForPromotion, 1.25f, textForBonus, true);

        // A first-time player below 110 chooses between retry and proceed; otherwise the tutorial
        // is marked done and training posts after 2 s.
        if(firstTimePlayed && gameScoreCalc < 110f)
        {
            retryButtonGameObject.SetActive(true);
            proceedButtonGameObject.SetActive(true);
        }
        else if(firstTimePlayed)
        {
            //Mark Dribble Tutorial as complete
            firstTimePlayed = false;
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.MINIGAME_DRIBBLE);
            DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), 3, 2, 20, 2);

            Invoke("InvokeStartTraining", 2f);
        }
        else
        {
            Invoke("InvokeStartTraining", 2f);
        }

        SoundManager.Instance.soundConfig.miniGameComplete.Play();

    }

    /// <summary>
    /// Clearing the tutorial flags makes the retry a normal run; firstTimePlayed stays set, so
    /// EndGame applies the 110 check again.
    /// </summary>
    public void RetryGame()
    {
        tutorialStarted = false;
        tutorialShouldStart = false;

        InitTheGame();
        DoubleDribblePlayerMovement.instance.Lerping = false;
        DoubleDribblePlayerMovement.instance.ResetPos();
        Invoke("StartGame", 0.25f);
    }

    /// <summary>
    /// Marks the tutorial complete and posts the current score even though it was under 110.
    /// </summary>
    public void ProceedGame()
    {
        //Mark Dribble Tutorial as complete
        firstTimePlayed = false;
        TutorialProgress.MarkEventAsCompleted(TutorialEvent.MINIGAME_DRIBBLE);
        DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), 3, 2, 20, 2);

        StartDailyTraining();
    }

    private void InvokeStartTraining()
    {
        StartDailyTraining();
    }

    /// <summary>
    /// Shows a get-ready label and unfreezes the clock 1.3 s later, giving the player time to
    /// react.
    /// </summary>
    void ResumeGame()
    {
        Pro11Helper.SetModalInTopView(this.gameObject, true);

        GameObject label = Instantiate(getReadyLabelSpawnObject, praiseSpawnHolder.transform.position, Quaternion.identity, praiseSpawnHolder.transform);
        label.transform.position = praiseSpawnHolder.transform.position;

        Invoke("InvokedResume", 1.3f);
    }

    private void InvokedResume()
    {
        gameTimerModifier = 1;
        isPaused = false;
    }

    /// <summary>
    /// Removes leftover praise labels, shows the loading overlay and posts the score as a string. A
    /// skip forces 120 and also stores it in gameScoreCalc, so the success handler shows the same
    /// bonus.
    /// </summary>
    void StartDailyTraining(bool shouldSkip = false)
    {
        foreach (Transform child in praiseSpawnHolder.transform)
        {
            GameObject.Destroy(child.gameObject);
        }

        int gameScoreInt = (int)gameScoreCalc;

        ShowLoadingOverlay(true);

        transform.SetParent(miniGameHolder.transform);

        Dictionary<string, string> callData = new Dictionary<string, string>();

        if (shouldSkip)
        {
            callData["skip"] = "1";
            gameScoreInt = 120;
            gameScoreCalc = gameScoreInt;
        }

        callData["camp_id"] = "0";
        callData["minigame"] = gameScoreInt + "";

        APICallManager.Instance.Post(callData, "training/use-training-camp", OnMiniGameDataSuccess, null);

    }

    /// <summary>
    /// On "not_enough_credits" the overlay is only hidden; any other error opens the training
    /// report. On success the stat overlay gets the response, and the score is passed only when it
    /// is above 100.
    /// </summary>
    void OnMiniGameDataSuccess(JObject data)
    {
        //Check for errors first
        if (data["error"] != null)
        {
            if (data["error"].ToObject<string>().Equals("not_enough_credits"))
            {
                HideLoadingOverlay();
            }
            else
            {
                HideLoadingOverlay();
                PageManager.Instance.ShowPage(PageState.Page_Training_Report);
            }
        }
        else
        {
            var overlay = Instantiate(statOverlay);
            overlay.GetComponent<StatOverlayScript>().overlayData = data;

            Pro11Helper.SetModalInTopView(overlay, true);

            if (gameScoreCalc <= 100)
            {
                overlay.GetComponent<StatOverlayScript>().StartOverlay();
            }
            else
            {
                overlay.GetComponent<StatOverlayScript>().StartOverlay(gameScoreCalc);
            }
        }

        HideLoadingOverlay();
    }

    /// <summary>
    /// While Playing, or in tutorial part 2 before its lane change, a tap on the right half moves
    /// right only from lane 0 and a tap on the left half moves left only from lane 1. A tap exactly
    /// at the center or during a move changes nothing but is still counted by TabCountCouner.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (currentGameState == gameState.Playing || (tutorialPart2Playing && tutorialTabCounter == 1))
        {
            if (eventData.position.x > Screen.width / 2f && !DoubleDribblePlayerMovement.instance.Lerping)
            {
                if (DoubleDribblePlayerMovement.instance.currentlane == 0)
                {
                    tutorialTabCounter = 0;
                    if (tutorialPart2Playing)
                    {
                        PlayTutorialPart3();
                    }
                    DoubleDribblePlayerMovement.instance.Right();
                }
            }
            else if (eventData.position.x < Screen.width / 2f && !DoubleDribblePlayerMovement.instance.Lerping)
            {
                if (DoubleDribblePlayerMovement.instance.currentlane == 1)
                {
                    tutorialTabCounter = 0;
                    if (tutorialPart2Playing)
                    {
                        PlayTutorialPart3();
                    }
                    DoubleDribblePlayerMovement.instance.Left();
                }
            }

            TabCountCouner();
        }
        else if (currentGameState == gameState.Tutorial)
        {
            // Part 1: after two taps the counter reads 8, and the first text box is replaced by
            // the "Faster" prompt; every tap banks toward the score and then counts down.
            if (tutorialPart1Playing)
            {
                if (tutorialTabCounter == 8)
                {
                    Destroy(tutorial1Textholder.transform.GetChild(0).gameObject);
                    SpawnTextBox(tutorial1Textholder, I2.Loc.ScriptLocalization.Get("Game/MinigameExplain/Faster"), 0.75f, string.Empty);
                }

                TabCountCouner();
                tutorialTabCounter--;
            }


            // Part 3 ignores taps while the player is still moving between lanes.
            if (tutorialPart3Playing && !DoubleDribblePlayerMovement.instance.Lerping)
            {
                tutorialTabCounter--;
                if (tutorialTabCounter <= 0)
                {
                    EndTutorial();
                }
            }
        }
    }

    /// <summary>
    /// Banks one click every tabCountPerPoint taps; with 3, taps 1 and 2 only count and tap 3 adds
    /// a click and resets. The counter also pops to intensity + 1 scale and eases back to 1 over 1
    /// s, with any running tween cancelled first.
    /// </summary>
    void TabCountCouner()
    {
        tabCount++;
        if (tabCount >= tabCountPerPoint)
        {
            tabCount = 0;
            clicks.Add(true);
        }
        scoreCounter.transform.localScale = new Vector3(intensity + 1, intensity + 1, intensity + 1);

        LeanTween.cancel(scoreCounter);
        LeanTween.scale(scoreCounter, new Vector3(1f, 1f, 1f), 1f).setEase(LeanTweenType.easeOutCirc);

        SoundManager.Instance.soundConfig.miniGamePulseTabs.Play();
    }

    /// <summary>
    /// Shows a random praise label during Playing, rerolling until it differs from the last one
    /// when more than one exists; praiseArray needs at least one entry.
    /// </summary>
    public void PraisePlayer()
    {
        if (currentGameState == gameState.Playing)
        {
            GameObject praise = Instantiate(praiseGameObject, praiseSpawnHolder.transform.position, Quaternion.identity, praiseSpawnHolder.transform);
            praise.transform.position = praiseSpawnHolder.transform.position;
            int rndInt = UnityEngine.Random.Range(0, praiseArray.Length);

            while (praiseArray.Length > 1 && lastChosenPraise == rndInt)
            {
                rndInt = UnityEngine.Random.Range(0, praiseArray.Length);
            }

            lastChosenPraise = rndInt;

            praise.GetComponent<MiniTextLabel>().labelText.text = I2.Loc.ScriptLocalization.Get(praiseArray[lastChosenPraise]);
        }
    }

    /// <summary>
    /// While time remains in Playing, it advances the clock and runs spawns, pulse, score, progress
    /// and finish line. Once time is up, it switches to EndScreen before calling EndGame, so
    /// EndGame runs once. Tutorial part 1 redraws the pulse and score every frame.
    /// </summary>
    void Update()
    {
        gameTimer = Time.deltaTime * gameTimerModifier;
        if (currentGameState == gameState.Playing && gameEndTime > gameTimerTotal)
        {
            gameTimerTotal += gameTimer;

            //Spawn enemies
            enemySpawnDelay -= gameTimer;
            // enemySpawnDelay counts down the game clock; each spawn loads the next delay from
            // SpawnTimers.
            if (totalEnemiesToSpawn > enemySpawnCounter && enemySpawnDelay <= 0)
            {
                enemySpawnDelay = SpawnTimers[enemySpawnCounter];
                enemySpawnCounter++;

                GameObject enemy = Instantiate(enemyToSpawn, enemySpawnPoint.transform.position, enemySpawnPoint.transform.rotation, enemySpawnPoint.transform.parent.transform);

                enemy.transform.position = enemySpawnPoint.transform.position;
                enemiesSpawned.Add(enemy);
            }

            intensity = GetPulseIntensity();
            PulseAnim(intensity);
            if (gameTimerTotal > nextActionTime)
            {
                UpdateScore(intensity);
                nextActionTime += period;
            }

            progressMarkerTimer += gameTimer;
            // Vector3.Lerp clamps, so the marker stops at its end once progressMarkerTimer reaches
            // timeGameWillLast.
            progressMarker.transform.localPosition = Vector3.Lerp(startVectorMarker, endVectorMarker, ((progressMarkerTimer) / timeGameWillLast));

            // The finish line appears when two seconds of game time remain and then slides across
            // in exactly those two seconds; endlineTimer is added after the lerp, so its first
            // visible frame is at the start position.
            if (finishLineObject.activeSelf)
            {
                finishLineObject.transform.localPosition = Vector3.Lerp(finishLineObjectStartVector3, finishLineObjectEndVector3, endlineTimer / 2f);
                endlineTimer += gameTimer;
            }
            else if (gameTimerTotal + 2f >= gameEndTime && finishLineObject.activeSelf == false)
            {
                finishLineObject.SetActive(true);
            }
        }
        else if (currentGameState == gameState.Playing && gameEndTime <= gameTimerTotal)
        {
            currentGameState = gameState.EndScreen;
            EndGame();
        }
        else if (currentGameState == gameState.Tutorial && tutorialPart1Playing)
        {
            // Scored without the period throttle; a counter of 10 gives intensity 0.08 and a score
            // of 95 + 7.6, shown as 103.
            intensity = GetPulseIntensity();
            PulseAnim(intensity);
            UpdateScore(intensity);
        }
    }
}
