/*
 * Runs the training report screen. When shown, it gets the seconds until the next training, from
 * the page options if they carry them or else from a training/get-next-training request, then
 * requests training/get-player-gains, fills the report scroller and writes the team gains
 * overview. Setting SecondsBeforeNextTraining starts a countdown that Update ticks each frame;
 * when it reaches zero the timer is swapped for a button, and time spent without focus is taken
 * off the countdown. Older or further-along accounts get expert mode, a narrower frame that a
 * button widens and narrows while basic and expanded list columns crossfade. With the animate
 * option, the gains appear in a timed tween chain whose last step pops tutorial modals.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine.UI;
using I2.Loc;
using Newtonsoft.Json.Linq;
using Privelia;
using System.Collections.Generic;

public class TrainingReport_Slide : Slide
{
    public TrainingReportScrollerController trainingReportScrollerController;

    public MainButton buttonPersonalTraining;

    public MainButton buttonTrainingCamp;

    public MainButton buttonStartDailyTraining;

    public MagicScroll magicScrollContent = null;

    public GameObject errorLabel;

    public GameObject mainPage;

    [HideInInspector]
    public bool hasNonKeepers;

    /// <summary>
    /// Flipped at the start of each ExpandFrame run; true from the moment the widening tween begins
    /// until a collapse starts.
    /// </summary>
    [HideInInspector]
    public bool frameIsExpanded = false;

    [Header("Expandable View")]
    public RectTransform expandableFrame;
    /// <summary>
    /// OnEnable overwrites this with the width it has just set, so any serialized value never
    /// serves as the collapsed width.
    /// </summary>
    public float expandFrameWidthFrom;
    public float expandFrameWidthTo;
    public float expandTransitionTime;
    /// <summary>
    /// Follows listInfoCanvasGroup.alpha while BasicCellAlphaUpdater tweens run; OnEnable resets it
    /// for each mode.
    /// </summary>
    [HideInInspector]
    public float cellBasicAlpha;
    [HideInInspector]
    public float cellExpandedAlpha;
    public MainButton buttonExpandFrame;
    /// <summary>
    /// Guards ExpandFrame. It is set when a width tween starts and cleared in that tween's
    /// onComplete, so clicks during the tween are ignored.
    /// </summary>
    bool frameIsAnimating = false;
    public GameObject arrowSpriteGameObject;
    public GameObject listInfoNonKeepers, listInfoKeepers;
    public CanvasGroup listInfoCanvasGroup, listInfoExpandedCanvasGroup;
    /// <summary>
    /// Decided in OnEnable; it picks frame width, entry animation, alert badges and whether the
    /// expand button exists.
    /// </summary>
    bool expertModeOn;

    public GameObject gainLabelInfoBasic;

    public GameObject trainingCampAlert;
    public GameObject personalTrainingAlert;

    [Header("Timer")]
    public TextMeshProUGUI timeLeftText;
    public Slider timeLeftSlider;
    public GameObject timerObject;
    public GameObject timerButtonObject;
    /// <summary>
    /// Gate for the TrainingTimer call in Update. The SecondsBeforeNextTraining setter sets it, and
    /// it is cleared when the countdown runs out.
    /// </summary>
    bool timerHasBeenSet = false;
    /// <summary>
    /// A float, so the Time.deltaTime fractions add up correctly; SecondsBeforeNextTraining
    /// truncates it to an int.
    /// </summary>
    float timeLeftBeforeTraining = 0;
    int hours;
    int minutes;
    int seconds;
    string stringHours;
    string stringMinutes;
    string stringSeconds;

    /// <summary>
    /// Only ever overwritten with non-null Data and never cleared, so a later show with no page
    /// data still sees the object from an earlier show.
    /// </summary>
    JObject pageOptionsDataKeeper;

    [Header("Overlay")]
    public GameObject statsOverviewObject;

    [Header("Team Improvements")]
    public TextMeshProUGUI totalTeamImprovementLabel;
    public CanvasGroup totalTeamImprovementHolder;
    public CanvasGroup flareEffect;
    public CanvasGroup totalSquadValueImprovementHolder;
    public TextMeshProUGUI totalSquadValueImprovLabel, squadValueGainLabel;
    public TextMeshProUGUI labelGainsGoal;
    public TextMeshProUGUI labelGainsDef;
    public TextMeshProUGUI labelGainsMid;
    public TextMeshProUGUI labelGainsOff;
    public CanvasGroup skillBubbleGoal;
    public CanvasGroup skillBubbleGoalPlate;
    public CanvasGroup skillBubbleDef;
    public CanvasGroup skillBubbleMid;
    public CanvasGroup skillBubbleOff;
    public RectTransform skillBubbleGoalRect;
    public RectTransform skillBubbleDefRect;
    public RectTransform skillBubbleMidRect;
    public RectTransform skillBubbleOffRect;
    /// <summary>
    /// Set by OnShow when the page options carry an "animate" entry; it selects the staged reveal
    /// in SetupSkillGainsOverview.
    /// </summary>
    bool showTeamImprovementEffects = false;

    /// <summary>
    /// Per-group gain sums, not written in this class. Judging by the labels they fill, index 0 is
    /// defence, 1 midfield, 2 offence and 3 goal.
    /// </summary>
    [HideInInspector]
    public int[] skillSumTotal = new int[4];
    [HideInInspector]
    public int playerGainsTotal = 0;

    /// <summary>
    /// Static text shown after "+" in the squad value label; it is only used when it is not empty
    /// and trainingDataIsFromCamp is true.
    /// </summary>
    [HideInInspector]
    public static string clubValueIncrease;
    

    bool isPaused = false;
    float savedTime;

    /// <summary>
    /// Losing focus stores the real time; regaining it takes the time spent away off the countdown.
    /// Example: focus lost at 100 s and regained at 160 s turns 300 s left into 240 s.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        this.isPaused = !hasFocus;
        if (isPaused)
        {
            this.savedTime = Time.realtimeSinceStartup;
        }
        else
        {
            this.timeLeftBeforeTraining -= (Time.realtimeSinceStartup - this.savedTime);
        }
    }

    public override string GetSlideName()
    {
        return string.Empty;
    }

    /// <summary>
    /// Hides the top bar while the first report tutorial step is pending. OnDisable, the end of the
    /// gains sequence and the non-animated overview path show it again.
    /// </summary>
    private void Start()
    {
        if (!TutorialProgress.IsEventCompleted(TutorialEvent.TRAINING_REPORT_EVENT))
        {
            PageManager.Instance.ShowTopBar(false);
        }
    }

    /// <summary>
    /// Cleared in OnEnable while the first report tutorial is pending, which skips the engagement
    /// call in OnDataSuccess; nothing here sets it back to true.
    /// </summary>
    private bool runDeltaEngagement = true;

    protected override void OnEnable()
    {
        base.OnEnable();

        // WSM builds recolor the defence bubble and the timer slider fill from config colors.
        if (Config.GAME == Config.GAMES.WSM)
        {
            skillBubbleDefRect.GetComponent<Image>().color = ConfigManager.Instance.skillCircleConfig.defenceColor;
            timeLeftSlider.fillRect.GetComponent<Image>().color = ConfigManager.Instance.colorConfig.use_SliderBarColoring;
        }

        if (!TutorialProgress.IsEventCompleted(TutorialEvent.TRAINING_REPORT_EVENT))
        {
            runDeltaEngagement = false;
        }

        // Expert mode applies when the MINIGAME_EASYSCORE3 event is done or Pro11Helper reports a
        // difference above 5 from the account creation date.
        if (TutorialProgress.IsEventCompleted(TutorialEvent.MINIGAME_EASYSCORE3) || Pro11Helper.TimeDifferenceTwoDates(DataManager.Instance.CREATED_DATE) > 5)
        {
            expertModeOn = true;
            // Expert mode starts narrow at 810 wide, with the expand button shown, basic columns
            // visible and expanded columns hidden. Otherwise the frame stays at 1250 with both
            // column sets visible and no expand button.
            expandableFrame.sizeDelta = new Vector2(810f, 635.7f);

            buttonExpandFrame.gameObject.SetActive(true);

            listInfoCanvasGroup.alpha = 1f;
            listInfoExpandedCanvasGroup.alpha = 0f;
            cellBasicAlpha = 1f;
            cellExpandedAlpha = 0f;
            gainLabelInfoBasic.SetActive(true);
        }
        else
        {
            buttonExpandFrame.gameObject.SetActive(false);
            expertModeOn = false;
            expandableFrame.sizeDelta = new Vector2(1250f, 635.7f);
            listInfoCanvasGroup.alpha = 1f;
            listInfoExpandedCanvasGroup.alpha = 1f;
            cellBasicAlpha = 1f;
            cellExpandedAlpha = 1f;
            gainLabelInfoBasic.SetActive(false);
        }

        // The slide itself is made fully opaque; EntryAnimationPrep then hides mainPage so
        // EntryAnimation can reveal it once the data arrives.
        GetComponent<CanvasGroup>().alpha = 1;  
        EntryAnimationPrep();
        // These += registrations are matched by -= in OnDisable; if the two lists drift apart, a
        // second enable would run a handler twice per click.
        buttonExpandFrame.ButtonClick += ExpandFrame;
        buttonPersonalTraining.ButtonClick += ButtonPersonalTraining;
        buttonTrainingCamp.ButtonClick += ButtonTrainingCamp;
        buttonStartDailyTraining.ButtonClick += StartDailyTraining;
        // Records the width set above as the collapsed width, so in expert mode ExpandFrame tweens
        // between 810 and expandFrameWidthTo.
        expandFrameWidthFrom = expandableFrame.sizeDelta.x;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Cancels pending tweens on the total team holder and flare objects, which carry the chain
        // that ends in the tutorial modals.
        LeanTween.cancel(totalTeamImprovementHolder.gameObject);
        LeanTween.cancel(flareEffect.gameObject);
        // Gives the top bar back if the slide closes before the first report tutorial step has
        // completed.
        if (!TutorialProgress.IsEventCompleted(TutorialEvent.TRAINING_REPORT_EVENT))
        {
            PageManager.Instance.ShowTopBar(true);
        }
        buttonExpandFrame.ButtonClick -= ExpandFrame;
        buttonPersonalTraining.ButtonClick -= ButtonPersonalTraining;
        buttonTrainingCamp.ButtonClick -= ButtonTrainingCamp;
        buttonStartDailyTraining.ButtonClick -= StartDailyTraining;
    }

    /// <summary>
    /// Expert mode fades mainPage in over 0.2 s and slides it to local x -620 with easeOutCirc;
    /// otherwise it only fades in over 1 s. Every load outcome calls this.
    /// </summary>
    void EntryAnimation()
    {
        if (expertModeOn)
        {
            LeanTween.alphaCanvas(mainPage.GetComponent<CanvasGroup>(), 1f, 0.2f);
            LeanTween.moveLocalX(mainPage, -620f, 0.4f).setEase(LeanTweenType.easeOutCirc);
        }
        else
        {
            LeanTween.alphaCanvas(mainPage.GetComponent<CanvasGroup>(), 1f, 1f);
        }
    }

    void EntryAnimationPrep()
    {
        // A zero-duration alpha tween hides mainPage before any data arrives.
        LeanTween.alphaCanvas(mainPage.GetComponent<CanvasGroup>(), 0f, 0f);
        if (expertModeOn)
        {
            // Shifts mainPage 1200 left of its current spot; EntryAnimation then tweens it to the
            // fixed x of -620, whatever the start position was.
            mainPage.transform.localPosition = new Vector3(mainPage.transform.localPosition.x - 1200f, mainPage.transform.localPosition.y, 0f);
        }
    }

    protected override void OnShow()
    {

        // Each outcome of LoadTimerDataSuccess and OnDataSuccess hides this overlay again and runs
        // EntryAnimation.
        ShowLoadingOverlay();

        PageOptions data = PageManager.Instance.GetPageOptions();
        if (data != null)
        {
            if (data.Data != null)
            {
                pageOptionsDataKeeper = data.Data;
            }
        }

        // Any non-null "animate" value turns on the staged gains reveal.
        if (data.GetObject("animate", (object)null) != null)
        {
            showTeamImprovementEffects = true;
        }    
        // Seconds passed in the page options skip the get-next-training request. The same object
        // then goes through LoadTimerDataSuccess as if it were that response, so it has to share
        // the response's data.seconds shape and have no error token.
        if (pageOptionsDataKeeper != null && pageOptionsDataKeeper["data"] != null && pageOptionsDataKeeper["data"]["seconds"] != null)
        {
            LoadTimerDataSuccess(pageOptionsDataKeeper);
        }
        else
        {
            LoadTimerData();
        }
    }

    void LoadTimerData()
    {
        Dictionary<string, string> parms = new Dictionary<string, string>();

        // Posts with no parameters; LoadTimerDataSuccess receives the parsed response.
        APICallManager.Instance.Post(parms, "training/get-next-training", LoadTimerDataSuccess);
    }

    void LoadTimerDataSuccess(JObject data)
    {
        // A response counts as good when it is non-null and its "error" token fails
        // CheckIfJTokenExists. On failure the page is still revealed, without starting the timer
        // or requesting gains.
        if (data != null && !data["error"].CheckIfJTokenExists())
        {
            // Going through the property also sets timerHasBeenSet, which starts the per-frame
            // countdown before the gains request is even sent.
            SecondsBeforeNextTraining = data["data"]["seconds"].ToObject<int>();
            LoadData();           
        }
        else
        {
            HideLoadingOverlay();
            EntryAnimation();
        }
    }

    void LoadData()
    {
        Dictionary<string, string> parms = new Dictionary<string, string>();

        APICallManager.Instance.Post(parms, "training/get-player-gains", OnDataSuccess);
    }

    void OnDataSuccess(JObject data)
    {
        // The scroller is filled and the overview written before the loading overlay drops and the
        // page animates in, so the page never shows with stale labels.
        if (data != null && !data["error"].CheckIfJTokenExists())
        {
            trainingReportScrollerController.FillData(data);
            magicScrollContent.Set();
            SetupSkillGainsOverview();
            HideLoadingOverlay();
            EntryAnimation();

            // Alert badges only appear in expert mode, and only for alert types currently listed
            // in Alerts.currentAlerts.
            if (expertModeOn && Alerts.currentAlerts.Contains(Alerts.AlertType.TrainingCamp))
            {
                trainingCampAlert.SetActive(true);
            }
            else
            {
                trainingCampAlert.SetActive(false);
            }

            if (expertModeOn && Alerts.currentAlerts.Contains(Alerts.AlertType.Personal_Training))
            {
                personalTrainingAlert.SetActive(true);
            }
            else
            {
                personalTrainingAlert.SetActive(false);
            }

            if (runDeltaEngagement)
            {
                DeltaDNA_Engage.Engage("training");
            }
        }
        else
        {
            HideLoadingOverlay();
            EntryAnimation();
        }
    }

    /// <summary>
    /// Writes the gain labels, then either runs a staged reveal of bubbles and totals or snaps
    /// everything visible at once.
    /// </summary>
    void SetupSkillGainsOverview()
    {
        // TextMeshPro renders the sprite tag inline; for example, a total of 12 shows "+12"
        // followed by sprite 8.
        totalTeamImprovementLabel.text = "+" + playerGainsTotal + "<sprite=8>";
        labelGainsGoal.text = "+" + skillSumTotal[3];
        labelGainsDef.text = "+" + skillSumTotal[0];
        labelGainsMid.text = "+" + skillSumTotal[1];
        labelGainsOff.text = "+" + skillSumTotal[2];

        if (showTeamImprovementEffects)
        {
            skillBubbleGoalRect.localScale = new Vector2(5, 5);
            skillBubbleDefRect.localScale = new Vector2(5, 5);
            skillBubbleMidRect.localScale = new Vector2(5, 5);
            skillBubbleOffRect.localScale = new Vector2(5, 5);

            // Each bubble's onStart fires when its delay ends, so its scale-down from 5 to 1 and
            // its sound start together with the fade. Delays step by 0.5 s: goal at 1, defence
            // 1.5, mid 2, offence 2.5.
            LeanTween.alphaCanvas(skillBubbleGoal, 1f, 0.25f).setEase(LeanTweenType.easeInSine).setDelay(1f).onStart = () =>
            {
                LeanTween.alphaCanvas(skillBubbleGoalPlate, 1f, 0.25f).setEase(LeanTweenType.easeInSine);
                LeanTween.scale(skillBubbleGoalRect, new Vector2(1f,1f), 0.8f).setEase(LeanTweenType.easeOutElastic);
                SoundManager.Instance.soundConfig.reportPointsAddedOnField.Play();
            };
            LeanTween.alphaCanvas(skillBubbleDef, 1f, 0.25f).setEase(LeanTweenType.easeInSine).setDelay(1.5f).onStart = () =>
            {
                LeanTween.scale(skillBubbleDefRect, new Vector2(1f, 1f), 0.8f).setEase(LeanTweenType.easeOutElastic);
                SoundManager.Instance.soundConfig.reportPointsAddedOnField.Play();
            };
            LeanTween.alphaCanvas(skillBubbleMid, 1f, 0.25f).setEase(LeanTweenType.easeInSine).setDelay(2f).onStart = () =>
            {
                LeanTween.scale(skillBubbleMidRect, new Vector2(1f, 1f), 0.8f).setEase(LeanTweenType.easeOutElastic);
                SoundManager.Instance.soundConfig.reportPointsAddedOnField.Play();
            };
            LeanTween.alphaCanvas(skillBubbleOff, 1f, 0.25f).setEase(LeanTweenType.easeInSine).setDelay(2.5f).onStart = () =>
            {
                LeanTween.scale(skillBubbleOffRect, new Vector2(1f, 1f), 0.8f).setEase(LeanTweenType.easeOutElastic);
                SoundManager.Instance.soundConfig.reportPointsAddedOnField.Play();
            };

            // Both totals and the flare start at zero scale so their elastic scale-up reads as a
            // pop. The squad value holder follows at 3.1 s, just after the team total at 3 s.
            totalTeamImprovementHolder.transform.localScale = Vector3.zero;
            totalSquadValueImprovementHolder.transform.localScale = Vector3.zero;
            flareEffect.transform.localScale = Vector3.zero;

            LeanTween.alphaCanvas(totalSquadValueImprovementHolder, 1f, 0.25f).setEase(LeanTweenType.easeInSine).setDelay(3.1f).onStart = () =>
            {
                LeanTween.scale(totalSquadValueImprovementHolder.gameObject, Vector2.one, 0.5f).setEase(LeanTweenType.easeOutElastic).onStart = () =>
                {
                    // Text and sound only appear for camp training with a non-empty increase;
                    // otherwise the holder still scales in, keeping whatever text it already had.
                    if (clubValueIncrease != string.Empty && trainingDataIsFromCamp)
                    {
                        SoundManager.Instance.soundConfig.reportTotalTiAppears.Play();
                        totalSquadValueImprovLabel.text = ScriptLocalization.Get("Clubs/squad_value");
                        squadValueGainLabel.text = "<sprite=4> +" + clubValueIncrease;
                    }
                };
            };

            LeanTween.alphaCanvas(totalTeamImprovementHolder, 1f, 0.25f).setEase(LeanTweenType.easeInSine).setDelay(3f).onStart = () =>
            {
                LeanTween.scale(totalTeamImprovementHolder.gameObject, new Vector2(1f, 1f), 0.5f).setEase(LeanTweenType.easeOutElastic).onStart = () =>
                {
                    SoundManager.Instance.soundConfig.reportTotalTiAppears.Play();
                    LeanTween.scale(flareEffect.gameObject, new Vector2(0.75f, 0.75f), 0.5f).setDelay(0.25f).setEase(LeanTweenType.easeInSine);
                    LeanTween.rotate(flareEffect.gameObject, new Vector3(0f, 0f, -600f), 2f);
                    // The flare grows after 0.25 s and spins -600 degrees over 2 s. Once its 0.25
                    // s fade-in completes, a sound plays and it fades out over 0.5 s after a 0.5 s
                    // delay, and that last completion runs the tutorial steps below.
                    LeanTween.alphaCanvas(flareEffect, 1f, 0.25f).setEase(LeanTweenType.easeOutSine).onComplete = () =>
                    {
                        SoundManager.Instance.soundConfig.reportFeelGoodAfterTraining.Play();
                        LeanTween.alphaCanvas(flareEffect, 0f, 0.5f).setDelay(0.5f).setEase(LeanTweenType.easeInSine).onComplete = () =>
                        {

                            // The else-if chain shows at most one modal per report: the first
                            // unfinished of the three report steps, or, once those are done, the
                            // first-camp modal if this data came from a camp.
                            if (!TutorialProgress.IsEventCompleted(TutorialEvent.TRAINING_REPORT_EVENT))
                            {
                                Trophy_DeltaDNA.SendTutEvent("tut_training");
                                TutorialProgress.MarkEventAsCompleted(TutorialEvent.TRAINING_REPORT_EVENT);
                                ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.ASSISTANT_MANAGER, ScriptLocalization.Get("Staff/Staff_modals/The younger the faster development"), ScriptLocalization.Get("Misc/Buttons/Okay"), PageState.Page_Empty);
                            }
                            else if (!TutorialProgress.IsEventCompleted(TutorialEvent.TRAINING_REPORT_EVENT_TWO))
                            {
                                TutorialProgress.MarkEventAsCompleted(TutorialEvent.TRAINING_REPORT_EVENT_TWO);
                                ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.ASSISTANT_MANAGER, ScriptLocalization.Get("Staff/Staff_modals/2nd_training"), ScriptLocalization.Get("Misc/Buttons/Got It"), PageState.Page_Empty);
                            }
                            else if (!TutorialProgress.IsEventCompleted(TutorialEvent.TRAINING_REPORT_EVENT_THREE))
                            {
                                TutorialProgress.MarkEventAsCompleted(TutorialEvent.TRAINING_REPORT_EVENT_THREE);
                                ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.ASSISTANT_MANAGER, ScriptLocalization.Get("Staff/Staff_modals/3rd_training"), ScriptLocalization.Get("Misc/Buttons/Got It"), PageState.Page_Empty);
                            }
                            else if (!TutorialProgress.IsEventCompleted(TutorialEvent.TRAINING_CAMP_EVENT) && trainingDataIsFromCamp)
                            {
                                TutorialProgress.MarkEventAsCompleted(TutorialEvent.TRAINING_CAMP_EVENT);
                                ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.SPORTING_DIRECTOR, ScriptLocalization.Get("Staff/Staff_modals/first_camp"), ScriptLocalization.Get("Misc/Buttons/Got It"), PageState.Page_Empty);
                            }
                            
                            // Independent of the modal chain; the top bar arrow is activated only
                            // on the first report that reaches this point.
                            if (!TutorialProgress.IsEventCompleted(TutorialEvent.TRAINING_REPORT_ARROW))
                            {
                                TutorialProgress.MarkEventAsCompleted(TutorialEvent.TRAINING_REPORT_ARROW);
                                PageManager.Instance.GetTopBar().ActivateTutorialArrow();
                            }

                            // Restores the bar hidden in Start; on the first run the branch above
                            // has just marked this event complete, so the bar comes back then.
                            if (TutorialProgress.IsEventCompleted(TutorialEvent.TRAINING_REPORT_EVENT))
                            {
                                PageManager.Instance.ShowTopBar(true);
                            }

                        };
                    };
                };
            };
        }
        else
        {
            // This path runs no tutorial steps, so the top bar is shown here while the first
            // report event is still pending.
            if (!TutorialProgress.IsEventCompleted(TutorialEvent.TRAINING_REPORT_EVENT))
            {
                PageManager.Instance.ShowTopBar(true);
            }
            skillBubbleGoal.alpha = 1f;
            skillBubbleGoalPlate.alpha = 1f;
            skillBubbleDef.alpha = 1f;
            skillBubbleMid.alpha = 1f;
            skillBubbleOff.alpha = 1f;
            totalTeamImprovementHolder.alpha = 1f;
            totalSquadValueImprovementHolder.alpha = 1f;
            // The flare only belongs to the animated sequence, so it stays hidden here.
            flareEffect.alpha = 0f;
        }
    }

    /// <summary>
    /// Toggles the frame width between expandFrameWidthFrom and expandFrameWidthTo over
    /// expandTransitionTime while the column sets crossfade in two halves. Example: with 0.6 s, the
    /// visible set fades out over 0.3 s, the other fades in over the next 0.3 s, and the width
    /// tween spans the full 0.6 s.
    /// </summary>
    void ExpandFrame()
    {
        if (!frameIsAnimating)
        {
            frameIsAnimating = true;
            if (!frameIsExpanded)
            {
                frameIsExpanded = true;
                LeanTween.rotate(arrowSpriteGameObject, new Vector3(0, 0, 270f), 0.1f);
                LeanTween.moveX(buttonExpandFrame.gameObject, 6.6f, 0.2f);
                LeanTween.alphaCanvas(listInfoCanvasGroup, 0f, (expandTransitionTime / 2f)).setEase(LeanTweenType.easeOutSine).onComplete = () =>
                {
                    LeanTween.alphaCanvas(listInfoExpandedCanvasGroup, 1f, (expandTransitionTime / 2f)).setEase(LeanTweenType.easeInSine);
                };
                LeanTween.value(gameObject, ExpandFrameUpdater, expandFrameWidthFrom, expandFrameWidthTo, expandTransitionTime).setEase(LeanTweenType.easeOutSine).onComplete = () =>
                {
                    frameIsAnimating = false;
                };
                // The expanded alpha field starts from 0 so it tracks the fade-in that follows the
                // basic fade-out.
                cellExpandedAlpha = 0f;
                LeanTween.value(gameObject, BasicCellAlphaUpdater, 1f, 0f, ((expandTransitionTime) / 2)).setEase(LeanTweenType.easeOutSine).onComplete = () =>
                {
                    LeanTween.value(gameObject, ExpandedCellAlphaUpdater, 0f, 1f, ((expandTransitionTime) / 2)).setEase(LeanTweenType.easeInSine);
                };
            }
            else
            {
                frameIsExpanded = false;
                LeanTween.rotate(arrowSpriteGameObject, new Vector3(0, 0, 90f), 0.1f);
                LeanTween.moveX(buttonExpandFrame.gameObject, 4, 0.1f);
                LeanTween.alphaCanvas(listInfoExpandedCanvasGroup, 0f, (expandTransitionTime / 2f)).setEase(LeanTweenType.easeOutSine).onComplete = () =>
                {
                    LeanTween.alphaCanvas(listInfoCanvasGroup, 1f, (expandTransitionTime / 2f)).setEase(LeanTweenType.easeInSine);
                };
                
                LeanTween.value(gameObject, ExpandFrameUpdater, expandFrameWidthTo, expandFrameWidthFrom, expandTransitionTime).setEase(LeanTweenType.easeOutSine).onComplete = () =>
                {
                    frameIsAnimating = false;
                };
                // Drops the basic alpha field to 0 so it starts there for the fade-in that follows
                // the expanded fade-out.
                if (expertModeOn)
                {
                    cellBasicAlpha = 0f;
                }
                LeanTween.value(gameObject, ExpandedCellAlphaUpdater, 1f, 0f, ((expandTransitionTime) / 2)).setEase(LeanTweenType.easeOutSine).onComplete = () =>
                {
                    LeanTween.value(gameObject, BasicCellAlphaUpdater, 0f, 1f, ((expandTransitionTime) / 2)).setEase(LeanTweenType.easeInSine);
                };
            }
        }
    }

    /// <summary>
    /// Called on each tween step; only the width changes, and the height is kept.
    /// </summary>
    void ExpandFrameUpdater(float x)
    {
        expandableFrame.sizeDelta = new Vector2(x, expandableFrame.sizeDelta.y);
    }

    /// <summary>
    /// Keeps the public field and the canvas group in step on each tween step.
    /// </summary>
    void BasicCellAlphaUpdater(float x)
    {
        cellBasicAlpha = x;
        listInfoCanvasGroup.alpha = cellBasicAlpha;
    }

    void ExpandedCellAlphaUpdater(float x)
    {
        cellExpandedAlpha = x;
        listInfoExpandedCanvasGroup.alpha = cellExpandedAlpha;
    }

    public void SetListInfoIOnlyKeepers()
    {
        listInfoNonKeepers.SetActive(false);
        listInfoKeepers.SetActive(true);
    }

    /// <summary>
    /// The getter truncates, so 59.7 seconds left reads as 59.
    /// </summary>
    public int SecondsBeforeNextTraining
    {
        get
        {
            return (int)timeLeftBeforeTraining;
        }
        set
        {
            timeLeftBeforeTraining = value;
            timerHasBeenSet = true;
        }
    }

    /// <summary>
    /// Example: 3725.4 s left gives hours 1, minutes (125.4 truncated to 125) / 60 = 2 and seconds
    /// 3725 % 60 = 5, shown as "1:02:05". With 125 s left, hours is 0, so it shows "2:05" with the
    /// minutes unpadded.
    /// </summary>
    void TrainingTimer()
    {
        timeLeftBeforeTraining -= Time.deltaTime;
        if (timeLeftBeforeTraining > 0)
        {
            hours = (int)timeLeftBeforeTraining / 3600;
            minutes = (int)(timeLeftBeforeTraining % 3600) / 60;
            seconds = (int)timeLeftBeforeTraining % 60;

            if (hours > 0)
            {
                stringHours = hours.ToString() + ":";
            }
            else
            {
                stringHours = string.Empty;
            }

            if (hours > 0 && minutes < 10)
            {
                stringMinutes = "0" + minutes.ToString() + ":";
            }
            else
            {
                stringMinutes = minutes.ToString() + ":";
            }

            if (seconds < 10)
            {
                stringSeconds = "0" + seconds.ToString() + string.Empty;
            }
            else
            {
                stringSeconds = seconds.ToString() + string.Empty;
            }

            timeLeftText.text = stringHours + stringMinutes + stringSeconds;
            // The slider value is the remaining seconds as a float.
            timeLeftSlider.value = timeLeftBeforeTraining;
        }
        else
        {
            // Once the countdown reaches zero, the first frame with the button hidden swaps the
            // timer for the button. Clearing timerHasBeenSet stops Update from calling this again
            // until new seconds are set.
            if (!timerButtonObject.activeSelf)
            {
                timerHasBeenSet = false;
                timerObject.SetActive(false);
                timerButtonObject.SetActive(true);
            }          
        }
    }


    void ButtonTrainingCamp()
    {
        PageManager.Instance.ShowPage(PageState.Page_Training_Camp);
    }

    void ButtonPersonalTraining()
    {
        PageManager.Instance.ShowPage(PageState.Page_Training_Personal);
    }

    void StartDailyTraining()
    {
        PageManager.Instance.ShowPage(PageState.Page_Training_Redirect);
    }

    /// <summary>
    /// Spawns an overlay from the statsOverviewObject prefab, hands it the response, places it in
    /// the modal top view and starts it at 0, then hides the loading overlay.
    /// </summary>
    void DailyTrainingComplete(JObject data)
    {
        GameObject trainingOverlay = Instantiate(statsOverviewObject);
        trainingOverlay.GetComponent<StatOverlayScript>().overlayData = data;
        trainingOverlay.SetModalInTopView(true);
        trainingOverlay.GetComponent<StatOverlayScript>().StartOverlay(0);
        HideLoadingOverlay();
    }

    /// <summary>
    /// Static, so its value is shared by every instance and outlasts this slide. It gates the squad
    /// value text and the first-camp modal.
    /// </summary>
    public static bool trainingDataIsFromCamp = false;

    /// <summary>
    /// The countdown only runs after seconds have been set and stops once TrainingTimer clears the
    /// flag.
    /// </summary>
    void Update()
    {
        if (timerHasBeenSet)
        {
            TrainingTimer();
        }
    }
}
