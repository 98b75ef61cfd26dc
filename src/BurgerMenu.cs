/*
 * Runs a slide-in side menu for the main screen and the indicators on the button that opens it.
 * OnEnable wires the button click handlers and lays out the bottom row, and Start parks the panel
 * off-screen at local x 1280 and hides it. The menu button then toggles OpenMenuPanel and
 * CloseMenuPanel, which tween the panel between x 0 and 1280 with LeanTween. Destination buttons
 * go through MenuNavigate, which does tutorial bookkeeping before showing the page and closing.
 * LiveMatchNotif, TurnLiveMatchOff, ShowNotifications and ShowProOfferNotification share
 * currentHasLiveMatches and notifToShow to decide whether the live-match spinner or the
 * exclamation mark is shown on the menu button.
 */
using I2.Loc;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Implements IDragHandler so that a quick rightward drag on the menu closes it, in the same way as
/// the close area does.
/// </summary>
public class BurgerMenu : MonoBehaviour, IDragHandler
{
    /// <summary>
    /// buttonMenuImage swaps to the active sprite while a live match or a counted notification is
    /// pending, and back to the plain sprite otherwise.
    /// </summary>
    [Header("Button Sprites")]
    public Sprite menu_button_sprite;
    public Sprite menu_button_active_sprite;

    /// <summary>
    /// Shown and pulsed only when notifToShow is set and there is no live match. Its running tween
    /// is also the test that stops ExclamationAnimation from starting twice.
    /// </summary>
    public GameObject exclamationMark;
    /// <summary>
    /// Set to a 512 render size and retextured from CLUBKIT on every open.
    /// </summary>
    public PhotoShootRequester photoForShirt;

    /// <summary>
    /// Tinted from the franchise kit's two colours on open, then overridden to half-transparent
    /// white while the fan section is locked.
    /// </summary>
    public Image fanSectionScarfLayerA;
    public Image fanSectionScarfLayerB;
    /// <summary>
    /// Tinted from CLUBKIT.single_color, not from the franchise kit used for the scarf.
    /// </summary>
    public Image squadOverlay;

    [Header("Menu Button & Panel")]
    public TopAppBar topAppBar;
    public GameObject menuPanel;
    public GameObject glowBall;
    public Image buttonMenuImage;
    /// <summary>
    /// True from OpenMenuPanel until a close starts. It is not true for the whole time the panel is
    /// visible, because it turns false before the slide-out finishes.
    /// </summary>
    private bool burgerMenuPanelOpen = false;

    public MainButton buttonMenu;
    public MainButton buttonMenuSquad;
    public MainButton buttonMenuTraining;
    public MainButton buttonMenuNextMatch;
    public MainButton buttonMenuClub;
    public MainButton buttonMenuYouth;
    public MainButton buttonMenuTactics;
    public MainButton buttonMenuFans;
    public MainButton buttonMenuTransfer;
    public MainButton buttonMenuTournament;
    public MainButton buttonVoidSpaceClose;

    /// <summary>
    /// Each of these forwards its drags to OnDrag, so dragging over child areas can also close the
    /// menu.
    /// </summary>
    public OnDragEventComponent[] onDragEventComponents;

    public MainButton buttonMenuSettings;
    public MainButton buttonMenuHelp;
    public MainButton buttonMenuVideo;
    public MainButton buttonMenuInbox;
    public MainButton buttonMenuFriends;
    public MainButton buttonMenuHub;
    public MainButton buttonMenuExit;

    /// <summary>
    /// Overlays shown on the tournament and fan buttons while they are locked before the first
    /// match.
    /// </summary>
    public GameObject tournamentWeb;
    public GameObject FanClubWeb;

    [Header("Notifications")]
    public GameObject[] notificationObjects;
    /// <summary>
    /// Written only by ShowNotifications. TurnLiveMatchOff reads it to restore the exclamation
    /// state once a live match ends.
    /// </summary>
    private bool notifToShow;

    /// <summary>
    /// Its activeSelf is read by ShowNotifications to drop the shop alert while a pro offer is
    /// showing.
    /// </summary>
    public GameObject proOfferNotifObj;
    public Image proOfferNotifIcon;

    [Header("LiveMatches")]
    public GameObject liveMatchPanel;
    public TopBarLiveMatchesScrollerController liveMatchScroller;
    public GameObject spinningBallIcon;
    /// <summary>
    /// Cached by LiveMatchNotif so that a later OpenMenuPanel can show and refill the live panel.
    /// </summary>
    JArray currentLiveMatchData;
    bool currentHasLiveMatches;

    [Header("Modal")]
    public BetaMessage_ModalContent modalBeta;

    public bool MenuIsOpen
    {
        get { return burgerMenuPanelOpen; }
    }

    /// <summary>
    /// True while the slide-out tween runs, so that repeated close calls from drags or clicks do
    /// not restart it. It is cleared by the tween's completion or by a new open.
    /// </summary>
    private bool menuIsClosing = false;
    /// <summary>
    /// A percentage of screen width compared against a single drag event's delta. For example, on a
    /// 1920 px wide screen, 1920 × 1.0 × 0.01 = 19.2, so one event must move more than 19.2 px to
    /// the right.
    /// </summary>
    public const float DRAG_THRESHOLD_PERCENT = 1.0f;
    public GameObject tutorialArrow;


    public Sprite proOfferCredits;
    public Sprite proOfferCash;
    public Sprite proOfferPlayer;
    public Sprite proOfferTraining;

    /// <summary>
    /// Uses the per-event delta, not the total distance dragged, so slow drags and leftward drags
    /// never close the menu. Repeated calls are harmless because CloseMenuPanel ignores closes that
    /// are already in progress.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if (eventData.delta.x > Screen.width * DRAG_THRESHOLD_PERCENT *0.01f)
        {
            CloseMenuPanel(true);
        }

    }

    /// <summary>
    /// Assigns the handlers rather than adding to them, so re-enabling replaces them instead of
    /// stacking duplicates. The bottom-row layout is also reapplied on every enable.
    /// </summary>
    void OnEnable()
    {
        // Opening also turns off the effect layer canvas. The close tween's completion callback
        // turns it back on.
        buttonMenu.ButtonClick = new MainButton.ButtonClickEvent(() =>
        {
            if (!burgerMenuPanelOpen)
            {
                OpenMenuPanel();
                PageManager.Instance.ToggleEffectLayerCanvas(false);
            }
            else if (burgerMenuPanelOpen)
            {
                CloseMenuPanel(true);
            }
        });

        buttonVoidSpaceClose.ButtonClick = new MainButton.ButtonClickEvent(() =>
        {
            CloseMenuPanel(true);
        });

        for (int i = 0; i < onDragEventComponents.Length; i++) {
            int capturedIndex = i;
            onDragEventComponents[capturedIndex].OnOnDrag = new Action<PointerEventData>((ped) =>
            {
                OnDrag(ped);
            });
        }

        buttonMenuSquad.ButtonClick = new MainButton.ButtonClickEvent(() =>
        {
            MenuNavigate(PageState.Page_Squad);
        });

        buttonMenuTraining.ButtonClick = new MainButton.ButtonClickEvent(() =>
        {
            MenuNavigate(PageState.Page_Training_Redirect);
        });

        buttonMenuNextMatch.ButtonClick = new MainButton.ButtonClickEvent(() =>
        {
            MenuNavigate(PageState.Page_Next_Match);
        });

        buttonMenuClub.ButtonClick = new MainButton.ButtonClickEvent(() =>
        {
            MenuNavigate(PageState.Page_Club_Own_Hub);
        });

        buttonMenuYouth.ButtonClick = new MainButton.ButtonClickEvent(() =>
        {
            MenuNavigate(PageState.Page_Youth);
        });

        buttonMenuTactics.ButtonClick = new MainButton.ButtonClickEvent(() =>
        {
            MenuNavigate(PageState.Page_Tactics);
        });


        // Fans and Tournaments check FIRST_MATCH_DONE again at click time. Before that event, the
        // click does nothing and the menu stays open.
        buttonMenuFans.ButtonClick = new MainButton.ButtonClickEvent(() =>
        {
            if (TutorialProgress.IsEventCompleted(TutorialEvent.FIRST_MATCH_DONE)) MenuNavigate(PageState.Page_Fan_Menu);
        });


        buttonMenuTransfer.ButtonClick = new MainButton.ButtonClickEvent(() =>
        {
            MenuNavigate(PageState.Page_Transfer);
        });


        buttonMenuTournament.ButtonClick = new MainButton.ButtonClickEvent(() =>
        {
            if (TutorialProgress.IsEventCompleted(TutorialEvent.FIRST_MATCH_DONE)) MenuNavigate(PageState.Page_Tournaments);
        });

        buttonMenuSettings.ButtonClick = new MainButton.ButtonClickEvent(() =>
        {
            MenuNavigate(PageState.Page_Settings);
        });

        // Help and Exit open modals instead of calling MenuNavigate, so the menu stays open behind
        // them.
        buttonMenuHelp.ButtonClick = new MainButton.ButtonClickEvent(() =>
        {
            ConfigManager.Instance.modalConfig.PopHelpModal();
        });

        buttonMenuHub.ButtonClick = new MainButton.ButtonClickEvent(() =>
        {
            MenuNavigate(PageState.Page_ManagerHub);
        });
        buttonMenuVideo.ButtonClick = new MainButton.ButtonClickEvent(() =>
        {
            MenuNavigate(PageState.Page_Offers);
        });
        buttonMenuExit.ButtonClick = new MainButton.ButtonClickEvent(() =>
        {
            ConfigManager.Instance.modalConfig.PopQuitApp();
        });
        buttonMenuInbox.ButtonClick = new MainButton.ButtonClickEvent(() =>
        {
            MenuNavigate(PageState.Page_Inbox);
        });
        buttonMenuFriends.ButtonClick = new MainButton.ButtonClickEvent(() =>
        {
            MenuNavigate(PageState.Page_Friends_Center);
        });



        // Exit is hidden and the remaining bottom-row buttons are placed at fixed x positions 140
        // apart (-434, -294, -154, -14, 126). Hub sits at 286, 160 after Video, because it is
        // wider (150 instead of 120).
        buttonMenuExit.gameObject.SetActive(false);
        buttonMenuSettings.gameObject.transform.localPosition = new Vector2(-434f, -2.2f);
        buttonMenuSettings.buttonGraphics.GetComponent<RectTransform>().sizeDelta = new Vector2(120, 85);
        buttonMenuHelp.gameObject.transform.localPosition = new Vector2(-294f, -2.2f);
        buttonMenuHelp.buttonGraphics.GetComponent<RectTransform>().sizeDelta = new Vector2(120, 85);
        // Searches all descendants, inactive ones included, for the frame by exact name and
        // resizes it to 140×97.5. If no child has that name, nothing is resized.
        var notificationFrame1 = buttonMenuHelp.buttonGraphics.GetComponentsInChildren<Transform>(true);
        foreach (var item in notificationFrame1.Where(ob => ob.name.Equals("NotificationFrameHelp")))
        {
            item.GetComponent<RectTransform>().sizeDelta = new Vector2(140, 97.5f);
        }
        buttonMenuInbox.gameObject.transform.localPosition = new Vector2(-154f, -2.2f);
        buttonMenuInbox.buttonGraphics.GetComponent<RectTransform>().sizeDelta = new Vector2(120, 85);
        var notificationFrame2 = buttonMenuInbox.buttonGraphics.GetComponentsInChildren<Transform>(true);
        foreach (var item in notificationFrame2.Where(ob => ob.name.Equals("NotificationFrameInbox")))
        {
            item.GetComponent<RectTransform>().sizeDelta = new Vector2(140, 97.5f);
        }
        buttonMenuFriends.gameObject.transform.localPosition = new Vector2(-14f, -2.2f);
        buttonMenuFriends.buttonGraphics.GetComponent<RectTransform>().sizeDelta = new Vector2(120, 85);
        var notificationFrame3 = buttonMenuFriends.buttonGraphics.GetComponentsInChildren<Transform>(true);
        foreach (var item in notificationFrame3.Where(ob => ob.name.Equals("NotificationFrameFriends")))
        {
            item.GetComponent<RectTransform>().sizeDelta = new Vector2(140, 97.5f);
        }
        buttonMenuVideo.gameObject.transform.localPosition = new Vector2(126f, -2.2f);
        buttonMenuVideo.buttonGraphics.GetComponent<RectTransform>().sizeDelta = new Vector2(120, 85);
        
        var notificationFrame5 = buttonMenuVideo.buttonGraphics.GetComponentsInChildren<Transform>(true);
        foreach (var item in notificationFrame5.Where(ob => ob.name.Equals("NotificationFrameVideos")))
        {
            item.GetComponent<RectTransform>().sizeDelta = new Vector2(140, 97.5f);
        }
        buttonMenuHub.gameObject.transform.localPosition = new Vector2(286f, -2.2f);
        buttonMenuHub.buttonGraphics.GetComponent<RectTransform>().sizeDelta = new Vector2(150, 85);

    }

    /// <summary>
    /// Marks the remaining transfer tutorial steps as done once TRANSFER_TUTORIAL_1 is complete.
    /// This happens either when the day-one retention flow is off, or when it is on and
    /// RETENTION_DAY1_ISDONE is also complete. For example, with ISON set but ISDONE not set, the
    /// steps stay pending even after TRANSFER_TUTORIAL_1.
    /// </summary>
    private void MenuNavigate(PageState pageState)
    {
        if ((!TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISON) && TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_1)) ||
                (TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISON) && TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISDONE) && TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_1)))
        {
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.TRANSFER_TUTORIAL_2);
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.TRANSFER_TUTORIAL_3);
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.TRANSFER_TUTORIAL_4);
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.TRANSFER_SELECT);

            // The APPSFLYERTUTORIALDONE flag is set right after logging, so the "tutorial_done"
            // event is sent once per flag value.
            if (!DataManager.Instance.APPSFLYERTUTORIALDONE)
            {
                var appsflyerParams = new Dictionary<string, string>
                {
                    { "userId", DataManager.Instance.USERID + string.Empty },
                    { "clubId", DataManager.Instance.CLUBID + string.Empty }
                };

                Trophy_Analytics.Instance.LogApsFlyerEvent("tutorial_done", appsflyerParams);
                DataManager.Instance.SetAppsFlyerTutorialDone(true);
            }
           
        }

        // Uses the same retention gate to complete step B of the tactics long-press tutorial once
        // step A is done.
        if ((!TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISON) && TutorialProgress.IsEventCompleted(TutorialEvent.TACTICS_LONGPRESS_TUTORIAL_A)) ||
                    (TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISON) && TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISDONE) &&
                    TutorialProgress.IsEventCompleted(TutorialEvent.TACTICS_LONGPRESS_TUTORIAL_A)))
        {
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.TACTICS_LONGPRESS_TUTORIAL_B);
        }

        // Shows the page first, then slides the menu out with sound.
        PageManager.Instance.ShowPage(pageState);
        CloseMenuPanel(true);
    }

  

    /// <summary>
    /// Local x 1280 is the closed position that CloseMenuPanel also tweens to, so the first open
    /// slides in from the right.
    /// </summary>
    void Start()
    {
        SetMainMenuButtonNames();
        menuPanel.transform.localPosition = new Vector3(1280, 0, -800);
        menuPanel.SetActive(false);

    }

    /// <summary>
    /// The club label is set only when CLUBNAMEMED is non-null. Otherwise it keeps its previous
    /// text. OpenMenuPanel repeats the club label step on every open.
    /// </summary>
    public void SetMainMenuButtonNames()
    {
        buttonMenuSquad.SetLabel(ScriptLocalization.Get("Players/Squad"));
        buttonMenuTraining.SetLabel(ScriptLocalization.Get("Players/Training/Training"));
        buttonMenuNextMatch.SetLabel(ScriptLocalization.Get("Matches/NextMatch/NextMatch"));
        buttonMenuYouth.SetLabel(ScriptLocalization.Get("Players/Youth/YouthAcademy"));
        buttonMenuTactics.SetLabel(ScriptLocalization.Get("Players/Tactics/Tactics"));
        buttonMenuFans.SetLabel(ScriptLocalization.Get("Clubs/FanSection/Fan Section"));
        buttonMenuTransfer.SetLabel(ScriptLocalization.Get("Players/Transfer/Transfer"));
        buttonMenuTournament.SetLabel(ScriptLocalization.Get("Tournaments/Tournaments"));
        if (DataManager.Instance.CLUBNAMEMED != null)
        {
            // The localized text is expected to contain the "[franchise_name_medium]" placeholder.
            // If it does not, Replace leaves the text unchanged.
            string clubName = ScriptLocalization.Get("Clubs/My [franchise]");
            clubName = clubName.Replace("[franchise_name_medium]", DataManager.Instance.CLUBNAMEMED);
            buttonMenuClub.SetLabel(clubName);
        }
    }

    /// <summary>
    /// Blocks page sliding, which the close tween's completion unblocks. It then refreshes visuals
    /// from current data, slides the panel in over 0.3 s, and applies the locks for the tutorial
    /// stage.
    /// </summary>
    void OpenMenuPanel()
    {
        PageManager.BlockSliding();
        PageManager.Instance.GetTopBar().DisableTutorialArrow();
        photoForShirt.CustomRenderSize = 512;
        photoForShirt.SetTexture(DataManager.Instance.CLUBKIT);
        if (DataManager.Instance.CLUBNAMEMED != null)
        {
            string clubName = ScriptLocalization.Get("Clubs/My [franchise]");
            clubName = clubName.Replace("[franchise_name_medium]", DataManager.Instance.CLUBNAMEMED);
            buttonMenuClub.SetLabel(clubName);
        }

        // set FanSection Scarf LOGIC

        Privelia.ClubKit myKit = Privelia.ClubKit.ReturnDefault();
        // Falls back to the default kit when no franchise kit is loaded.
        if (DataManager.Instance.FRANCHISEKIT != null) myKit = DataManager.Instance.FRANCHISEKIT;

        fanSectionScarfLayerA.color = UtilityFunctions.HexToColor(myKit.two_colors_1);
        fanSectionScarfLayerB.color = UtilityFunctions.HexToColor(myKit.two_colors_2);

        squadOverlay.color = UtilityFunctions.HexToColor(DataManager.Instance.CLUBKIT.single_color);

        menuPanel.gameObject.SetActive(true);
        burgerMenuPanelOpen = true;
        menuIsClosing = false;
        // Cancelling stops a slide-out that is still running, and LeanTween's cancel does not call
        // onComplete by default. That close's cleanup (hiding, unblocking sliding, restoring the
        // effect layer) is therefore skipped, which is why menuIsClosing is reset here.
        LeanTween.cancel(menuPanel);
        LeanTween.moveLocalX(menuPanel, 0, 0.3f).setEase(LeanTweenType.easeOutExpo);
        ConfigManager.Instance.soundConfig.generalMainMenuOpen.Play();

        // Before the first match, Tournaments and Fans are made non-interactable, drawn at half
        // alpha and covered by the web overlays. The unlock branch runs only while FanClubWeb is
        // still active, so it fires once, on the first open after the match.
        if (!TutorialProgress.IsEventCompleted(TutorialEvent.FIRST_MATCH_DONE))
        {
            buttonMenuTournament.IsInteractable = false;
            buttonMenuFans.IsInteractable = false;
            buttonMenuTournament.buttonGraphics.GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
            buttonMenuFans.buttonGraphics.GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
            fanSectionScarfLayerA.color = new Color(1, 1, 1, 0.5f);
            fanSectionScarfLayerB.color = new Color(1, 1, 1, 0.5f);
            FanClubWeb.SetActive(true);
            tournamentWeb.SetActive(true);
        }
        else if (FanClubWeb.activeSelf && TutorialProgress.IsEventCompleted(TutorialEvent.FIRST_MATCH_DONE))
        {
            buttonMenuTournament.IsInteractable = true;
            buttonMenuFans.IsInteractable = true;
            buttonMenuTournament.buttonGraphics.GetComponent<Image>().color = new Color(1, 1, 1, 1f);
            buttonMenuFans.buttonGraphics.GetComponent<Image>().color = new Color(1, 1, 1, 1f);
            fanSectionScarfLayerA.color = new Color(1, 1, 1, 1f);
            fanSectionScarfLayerB.color = new Color(1, 1, 1, 1f);
            FanClubWeb.SetActive(false);
            tournamentWeb.SetActive(false);
        }


        // Live-match data cached by LiveMatchNotif is shown again each time the menu opens.
        if (currentHasLiveMatches)
        {
            ShowLiveMatch();
        }

        // During the tactics long-press tutorial, with neither step A nor step B done and the
        // day-one retention flow off, a bouncing arrow points at Tactics. The Button and
        // MainButton components of the other destination buttons are disabled, so Tactics stays
        // enabled.
        if (!TutorialProgress.IsEventCompleted(TutorialEvent.TACTICS_LONGPRESS_TUTORIAL_A) && !TutorialProgress.IsEventCompleted(TutorialEvent.TACTICS_LONGPRESS_TUTORIAL_B) && !TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISON))
        {
            tutorialArrow.SetActive(true);
            tutorialArrow.transform.localPosition = new Vector3(429f, 103f, 0);
            // Ping-pongs between (429, 103) and (380, 127) every 0.5 s, with no end set on the
            // loop.
            LeanTween.moveLocal(tutorialArrow, new Vector3(380f, 127f, 0), 0.5f).setLoopPingPong();
            buttonMenuTournament.GetComponent<Button>().enabled = false;
            buttonMenuTournament.GetComponent<MainButton>().enabled = false;
            buttonMenuClub.GetComponent<Button>().enabled = false;
            buttonMenuClub.GetComponent<MainButton>().enabled = false;
            buttonMenuFriends.GetComponent<Button>().enabled = false;
            buttonMenuFriends.GetComponent<MainButton>().enabled = false;

            buttonMenuHelp.GetComponent<Button>().enabled = false;
            buttonMenuHelp.GetComponent<MainButton>().enabled = false;
            buttonMenuSettings.GetComponent<Button>().enabled = false;
            buttonMenuSettings.GetComponent<MainButton>().enabled = false;
            buttonMenuInbox.GetComponent<Button>().enabled = false;
            buttonMenuInbox.GetComponent<MainButton>().enabled = false;
            buttonMenuFriends.GetComponent<Button>().enabled = false;
            buttonMenuFriends.GetComponent<MainButton>().enabled = false;

            buttonMenuYouth.GetComponent<Button>().enabled = false;
            buttonMenuYouth.GetComponent<MainButton>().enabled = false;
            buttonMenuFans.GetComponent<Button>().enabled = false;
            buttonMenuFans.GetComponent<MainButton>().enabled = false;
            buttonMenuTransfer.GetComponent<Button>().enabled = false;
            buttonMenuTransfer.GetComponent<MainButton>().enabled = false;

            buttonMenuNextMatch.GetComponent<Button>().enabled = false;
            buttonMenuNextMatch.GetComponent<MainButton>().enabled = false;
            buttonMenuSquad.GetComponent<Button>().enabled = false;
            buttonMenuSquad.GetComponent<MainButton>().enabled = false;
            buttonMenuTraining.GetComponent<Button>().enabled = false;
            buttonMenuTraining.GetComponent<MainButton>().enabled = false;

            buttonMenuVideo.GetComponent<Button>().enabled = false;
            buttonMenuVideo.GetComponent<MainButton>().enabled = false;
            buttonMenuHub.GetComponent<Button>().enabled = false;
            buttonMenuHub.GetComponent<MainButton>().enabled = false;

        }
        else
        {
            // Outside the tutorial, the arrow is hidden and every button disabled by the branch
            // above is re-enabled.
            tutorialArrow.SetActive(false);
            buttonMenuTournament.GetComponent<Button>().enabled = true;
            buttonMenuTournament.GetComponent<MainButton>().enabled = true;
            buttonMenuClub.GetComponent<Button>().enabled = true;
            buttonMenuClub.GetComponent<MainButton>().enabled = true;
            buttonMenuFriends.GetComponent<Button>().enabled = true;
            buttonMenuFriends.GetComponent<MainButton>().enabled = true;

            buttonMenuHelp.GetComponent<Button>().enabled = true;
            buttonMenuHelp.GetComponent<MainButton>().enabled = true;
            buttonMenuSettings.GetComponent<Button>().enabled = true;
            buttonMenuSettings.GetComponent<MainButton>().enabled = true;
            buttonMenuInbox.GetComponent<Button>().enabled = true;
            buttonMenuInbox.GetComponent<MainButton>().enabled = true;
            buttonMenuFriends.GetComponent<Button>().enabled = true;
            buttonMenuFriends.GetComponent<MainButton>().enabled = true;

            buttonMenuYouth.GetComponent<Button>().enabled = true;
            buttonMenuYouth.GetComponent<MainButton>().enabled = true;
            buttonMenuFans.GetComponent<Button>().enabled = true;
            buttonMenuFans.GetComponent<MainButton>().enabled = true;
            buttonMenuTransfer.GetComponent<Button>().enabled = true;
            buttonMenuTransfer.GetComponent<MainButton>().enabled = true;

            buttonMenuNextMatch.GetComponent<Button>().enabled = true;
            buttonMenuNextMatch.GetComponent<MainButton>().enabled = true;
            buttonMenuSquad.GetComponent<Button>().enabled = true;
            buttonMenuSquad.GetComponent<MainButton>().enabled = true;
            buttonMenuTraining.GetComponent<Button>().enabled = true;
            buttonMenuTraining.GetComponent<MainButton>().enabled = true;
            buttonMenuVideo.GetComponent<Button>().enabled = true;
            buttonMenuVideo.GetComponent<MainButton>().enabled = true;

            buttonMenuHub.GetComponent<Button>().enabled = true;
            buttonMenuHub.GetComponent<MainButton>().enabled = true;
        }
    }

    /// <summary>
    /// Fades the panel in from its current alpha only when it is hidden. The scroller is refilled
    /// every time with the latest cached data, which may be null.
    /// </summary>
    void ShowLiveMatch()
    {
        if (!liveMatchPanel.activeSelf)
        {
            liveMatchPanel.SetActive(true);
            LeanTween.alphaCanvas(liveMatchPanel.GetComponent<CanvasGroup>(), 1, 0.1f).setEase(LeanTweenType.easeInQuart);

        }
        liveMatchScroller.FillData(currentLiveMatchData);
    }

    /// <summary>
    /// Always caches the flag and the data. The spinner shows only when there are live matches and
    /// the current page is not the match center. The exclamation mark is hidden then, so the
    /// live-match indicator wins. Otherwise the panel is hidden with alpha 0, so the next fade
    /// starts from transparent.
    /// </summary>
    public void LiveMatchNotif(bool hasLiveMatches, JArray dataForMatches = null)
    {
        currentHasLiveMatches = hasLiveMatches;
        currentLiveMatchData = dataForMatches;
        if (hasLiveMatches && (PageManager.Instance.CurrentPageState != PageState.Page_MatchCenter))
        {
            buttonMenuImage.sprite = menu_button_active_sprite;
            exclamationMark.SetActive(false);

            spinningBallIcon.SetActive(true);
        }
        else
        {
            spinningBallIcon.SetActive(false);
            liveMatchPanel.SetActive(false);
            liveMatchPanel.GetComponent<CanvasGroup>().alpha = 0;
        }

    }

    /// <summary>
    /// Hides the live indicators and restores the menu button from the last ShowNotifications
    /// result. currentHasLiveMatches is not cleared, so OpenMenuPanel can still show the live panel
    /// afterwards.
    /// </summary>
    public void TurnLiveMatchOff()
    {
        spinningBallIcon.SetActive(false);
        liveMatchPanel.SetActive(false);
        liveMatchPanel.GetComponent<CanvasGroup>().alpha = 0;

        if (notifToShow)
        {
            buttonMenuImage.sprite = menu_button_active_sprite;
            exclamationMark.SetActive(true);
            ExclamationAnimation(true);
        }
        else
        {
            ExclamationAnimation(false);
            exclamationMark.SetActive(false);
            buttonMenuImage.sprite = menu_button_sprite;
        }


    }

    /// <summary>
    /// The guard lets only one slide-out run at a time. The landing-page tutorial arrow check sits
    /// outside the guard, so it runs on every call, including repeated drag events.
    /// </summary>
    public void CloseMenuPanel(bool playSound)
    {
        if (!menuIsClosing)
        {
            // Fades the live panel out over 0.2 s, in parallel with the 0.2 s slide, and the
            // completion callback then deactivates it.
            if (liveMatchPanel.activeSelf)
            {
                LeanTween.alphaCanvas(liveMatchPanel.GetComponent<CanvasGroup>(), 0, 0.2f).setEase(LeanTweenType.easeInQuart);

            }

            menuIsClosing = true;
            burgerMenuPanelOpen = false;
            LeanTween.cancel(menuPanel);
            // The completion callback undoes the opening side effects. It hides the panel, clears
            // menuIsClosing, unblocks sliding and restores the effect layer canvas.
            LeanTween.moveLocalX(menuPanel, 1280, 0.2f).setEase(LeanTweenType.easeOutQuad).onComplete = () =>
            {
                menuPanel.gameObject.SetActive(false);
                menuIsClosing = false;
                PageManager.UnblockSliding();
                liveMatchPanel.SetActive(false);
                PageManager.Instance.ToggleEffectLayerCanvas(true);
            };
            if (playSound) ConfigManager.Instance.soundConfig.generalMainMenuClose.Play();
        }
        
        if (PageManager.Instance.CurrentPageState == PageState.Page_Landing_Page)
        {
            topAppBar.ActivateTutorialArrow();
        }
    }

    /// <summary>
    /// Hides the badge first, so null, missing or empty data leaves it hidden. The keys are checked
    /// in the order credits, cash, player, training, and the first one present shows the badge and
    /// picks its icon.
    /// </summary>
    public void ShowProOfferNotification(JToken data)
    {
        proOfferNotifObj.SetActive(false);

        if (data != null && JsonUtilityFunctions.CheckIfJTokenExists(data) && data.HasValues)
        {
            if (JsonUtilityFunctions.CheckIfJTokenExists(data["credits"]))
            {
                proOfferNotifObj.SetActive(true);
                proOfferNotifIcon.sprite = proOfferCredits;
            }
            else if (JsonUtilityFunctions.CheckIfJTokenExists(data["cash"]))
            {
                proOfferNotifObj.SetActive(true);
                proOfferNotifIcon.sprite = proOfferCash;
            }
            else if (JsonUtilityFunctions.CheckIfJTokenExists(data["player"]))
            {
                proOfferNotifObj.SetActive(true);
                proOfferNotifIcon.sprite = proOfferCash;
            }
            else if (JsonUtilityFunctions.CheckIfJTokenExists(data["training"]))
            {
                proOfferNotifObj.SetActive(true);
                proOfferNotifIcon.sprite = proOfferCash;
            }
        }
    }

    /// <summary>
    /// Clears all badges, adds the derived Tournaments and Shop alerts, then maps alert numbers to
    /// badges and updates the menu button indicator.
    /// </summary>
    public void ShowNotifications()
    {
        HideNotifications();
        notifToShow = false;

            // The Contains check keeps repeated calls from adding duplicates. Alert 14 requires a
            // nonzero CREATED_DATE and an absolute value over 28800 from TimeDifferenceDates.
            if (!Alerts.currentAlerts.Contains(Alerts.AlertType.Tournaments) && TutorialProgress.IsEventCompleted(TutorialEvent.FIRST_MATCH_DONE) && !TutorialProgress.IsEventCompleted(TutorialEvent.LEAGUE_EVENT)
            && Mathf.Abs(Pro11Helper.TimeDifferenceDates(DataManager.Instance.CREATED_DATE)) > 28800 && DataManager.Instance.CREATED_DATE != 0)
            {   
                Alerts.currentAlerts.Add(Alerts.AlertType.Tournaments);
                Alerts.currentAlertsInt.Add(14);

            }
            // Alert 11 (Shop) applies between TRANSFER_TUTORIAL_4 and SHOP_REWARD_EVENT being
            // completed.
            if (!Alerts.currentAlerts.Contains(Alerts.AlertType.Shop) && TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_4) && !TutorialProgress.IsEventCompleted(TutorialEvent.SHOP_REWARD_EVENT))
            {
                Alerts.currentAlerts.Add(Alerts.AlertType.Shop);
                Alerts.currentAlertsInt.Add(11);
            }

        // Alert numbers start at 1. For example, alert 3 toggles notificationObjects[2]. Alerts 10
        // and 11 show their badge but do not set notifToShow, so on their own they do not light
        // the menu button.
        for (int i = 1; i <= notificationObjects.Length; i++)
        {
            if (Alerts.currentAlertsInt.Contains(i))
            {
                if (i != 10 &&  i != 11)
                {
                    notifToShow = true;
                }
               
                notificationObjects[i -1].SetActive(true);
               
            }
            else
            {
                notificationObjects[i - 1].SetActive(false);
            }
        }


        // While a live match is flagged, neither branch runs, so the spinner state set by
        // LiveMatchNotif stays on the menu button.
        if (notifToShow && !currentHasLiveMatches)
        {
            buttonMenuImage.sprite = menu_button_active_sprite;
            exclamationMark.SetActive(true);
            ExclamationAnimation(true);
        }
        else if (!currentHasLiveMatches)
        {
            ExclamationAnimation(false);
            exclamationMark.SetActive(false);
            buttonMenuImage.sprite = menu_button_sprite;
        }

        // The shop alert is removed after the badges are set, so its badge stays visible until the
        // next ShowNotifications call.
        if (proOfferNotifObj.activeSelf && Alerts.currentAlertsInt.Contains(11))
        {
            Alerts.currentAlertsInt.Remove(11);
            Alerts.RemoveAlert(Alerts.AlertType.Shop);
        }
    }

  

    /// <summary>
    /// Deactivates every badge. ShowNotifications then turns on only the badges that have alerts.
    /// </summary>
    void HideNotifications()
    {
        for (int i = 0; i < notificationObjects.Length; i++)
        {
            notificationObjects[i].SetActive(false);
        }

    }

    /// <summary>
    /// Starts only when the mark is not already tweening, so repeated calls do not stack loops. The
    /// glow's alpha ping-pongs toward 0.1 every 0.8 s, and the mark scales toward 1.4 every 0.5 s.
    /// To stop, the glow is hidden, the mark is eased back to scale 1 over 0.1 s, and then all
    /// tweens on the mark are cancelled, the endless scale loop included.
    /// </summary>
    void ExclamationAnimation(bool shouldAnimate)
    {
        if (shouldAnimate && !LeanTween.isTweening(exclamationMark))
        {
            float duration = 0.5f;
            glowBall.SetActive(true);
            LeanTween.alphaCanvas(glowBall.GetComponent<CanvasGroup>(), 0.1f, 0.8f).setLoopPingPong(-1);
            LeanTween.scale(exclamationMark, new Vector3(1.40f, 1.40f, 1.40f), duration).setLoopPingPong(-1).setEase(LeanTweenType.easeOutBack);
        }
        else if (!shouldAnimate)
        {
            glowBall.SetActive(false);
            LeanTween.scale(exclamationMark, Vector3.one, 0.1f).onComplete = () =>
            {
                LeanTween.cancel(exclamationMark);
            };
        }

    }
}
