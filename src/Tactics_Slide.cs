/*
 * Drives the tactics screen: OnData receives the squad and tactics, wires click callbacks on the
 * field, player list, list overlay and preset button, and OnFieldChange recomputes team strength,
 * formation and line-up whenever the field reports a change. Players move either by click-click
 * (pick a player, then tap a field box or the overlay) or by long-press drag, which Update handles
 * each frame by raycasting under the pointer and moving a floating player icon until release. Both
 * paths share the picked-player fields and finish by hiding positions and closing the sidebar.
 * Tutorial progress flags decide when dragging is allowed, which modals and arrows appear, and
 * when page sliding is blocked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;
using Privelia;

/// <summary>
/// Tactics_Slide handles all events that should happen on the Tactics Slide.
/// It will forward OnData Event to TacticsField, TacticsPlayerList and TacticsSlider
/// </summary>
public class Tactics_Slide : Slide
{

    #region Variables

    /// <summary>
    /// Page whose sliding is blocked while a player is picked or dragged and unblocked again on
    /// drop.
    /// </summary>
    [Header("Parent Page")]
    public UI_Page parentPage;

    [Header("Main Elements")]
    public TacticsField tacticsField;
    /// <summary>
    /// Scrollable player list; it is reloaded from _playersList on every field change and its open
    /// state and on-field count steer dragging and position display.
    /// </summary>
    public TacticsPlayerList tacticsList;
    /// <summary>
    /// Set to alpha 0 while the sidebar shows a player and back to 1 when the sidebar closes.
    /// </summary>
    public CanvasGroup tacticsListPlayerCanvas;
    /// <summary>
    /// Overlay over the player list; it is shown while an on-field or substitute player is picked,
    /// and clicking it removes the picked player from the field.
    /// </summary>
    public Transform tacticsListOverlay;
    /// <summary>
    /// Mentality slider, set up from the tactics passed to OnData.
    /// </summary>
    public SliderEvents tacticsSlider;

    [Header("Other")]
    public CirclePlayer flyingMan;
    public TMPro.TextMeshProUGUI strength;
    public GameObject sidebar;

    /// <summary>
    /// Non-null only while a drag is in progress; Update moves it with the pointer and drops it on
    /// mouse release.
    /// </summary>
    private GameObject _draggedObject; //DragAndDrop
    /// <summary>
    /// Row or field box the dragged player came from; the drop logic checks which component it
    /// carries to decide between placing, moving or removing.
    /// </summary>
    private GameObject _pickedParentGameObject; //DragAndDrop
    /// <summary>
    /// Time of the press that may start a drag; -1 means no press is pending. A press becomes a
    /// drag after more than 0.3 seconds.
    /// </summary>
    private float _clickTime = -1f;   //Needed for the DevidePlayer

    /// <summary>
    /// True between a press on a player and either release or the start of a drag; it stops a
    /// second press from restarting the timer.
    /// </summary>
    private bool _mouseDown = false; //DragAndDrop
    /// <summary>
    /// Screen position at press time, compared by CheckMousePos to tell a long press from a scroll.
    /// </summary>
    private Vector3 _mousePos = new Vector3(); //DragAndDrop
    /// <summary>
    /// Highlights of field boxes the drag has passed over; it grows each frame the pointer is over
    /// a box and is replaced with an empty list otherwise.
    /// </summary>
    private List<Image> _hitBoxes = new List<Image>();

    /// <summary>
    /// Suppresses the strength animation and sound on the first OnFieldChange, which comes from the
    /// initial field setup.
    /// </summary>
    private bool ignoreFirstFieldChangeSound = true;

    /// <summary>
    /// Player picked in click-click mode; while it is set, a field tap drops that player instead of
    /// picking a new one.
    /// </summary>
    private MatchPlayer _clickPlayerPicked = null;

    /// <summary>
    /// Formation of the current on-field players, sorted by position, rebuilt in OnFieldChange and
    /// passed to the preset modal.
    /// </summary>
    public List<MatchPlayer.FieldPositions> currentFormation = new List<MatchPlayer.FieldPositions>();
    /// <summary>
    /// Ids of all on-field players in the same sorted order as currentFormation.
    /// </summary>
    public List<long> currentPLayerLineUp = new List<long>();

    /// <summary>
    /// Squad passed to OnData; the field, list, presets and strength calculation all read and
    /// change these same objects.
    /// </summary>
    public List<MatchPlayer> _playersList;
    private bool isFirstLoad = true;

    #region Animation Stuff

    /// <summary>
    /// Strength from the previous field change, used by PlayFieldChangeSound to pick the rising or
    /// not-better sound.
    /// </summary>
    private float teamStrHolder;
    /// <summary>
    /// Strength shown after the last field change; OnFieldChange compares the new sum against it
    /// before overwriting it.
    /// </summary>
    private float currentTeamStrength;

    [Header("Animation stuff")]
    public GameObject strengthHolder;
    public GameObject fieldHolder;
    public GameObject playerListHolder;
    public GameObject contentHolder;

    #endregion

    #region Tutorial Stuff

    [Header("Tutorial Stuff")]
    public GameObject tutorialArrow;
    public GameObject imageBlocker;
    public MainButton buttonRefreshPreset;
    

    /// <summary>
    /// Once true, Update (with the long-press tutorial B done) allows dragging; it is set by the
    /// final staff modal, by the transfer tutorial being finished, or when OnData skips the intro
    /// tutorial.
    /// </summary>
    private bool lastTutModalPopped;
    public GameObject tutorialArrowList;

    public GameObject autosetImg;
    public TMPro.TextMeshProUGUI autosetText;
    private GameObject tutorialHandGameObject;
    public GameObject arrowClickHolder;
    public GameObject arrowImage;
    private bool hiddenActionAdded;

    #endregion

    #endregion

    #region Parent Functions
    /// <summary>
    /// Always returns an empty string.
    /// </summary>
    public override string GetSlideName()
    {
        return string.Empty;
    }

    /// <summary>
    /// Finishes the long-press tutorial B when tutorial A is done and B is not, and either the
    /// day-one retention flow is off or it is on and already done. In that case it sends the
    /// analytics step, schedules the closing staff modal one second later by method name, and marks
    /// the next-match arrow and tutorial B as completed.
    /// </summary>
    public void CompleteTutorialB()
    {
        if (!TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISON) && !TutorialProgress.IsEventCompleted(TutorialEvent.TACTICS_LONGPRESS_TUTORIAL_B) && TutorialProgress.IsEventCompleted(TutorialEvent.TACTICS_LONGPRESS_TUTORIAL_A)
            || TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISON) && TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISDONE) && !TutorialProgress.IsEventCompleted(TutorialEvent.TACTICS_LONGPRESS_TUTORIAL_B) && TutorialProgress.IsEventCompleted(TutorialEvent.TACTICS_LONGPRESS_TUTORIAL_A))
        {

            if (!TutorialProgress.IsEventCompleted(TutorialEvent.TACTICS_LONGPRESS_TUTORIAL_B) && TutorialProgress.IsEventCompleted(TutorialEvent.TACTICS_LONGPRESS_TUTORIAL_A))
            {
                DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), 2, 3, 10, 2);
                Invoke("ActivateLastStaffModal", 1f);
            }

            TutorialProgress.MarkEventAsCompleted(TutorialEvent.NEXTMATCH_ARROW);
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.TACTICS_LONGPRESS_TUTORIAL_B);
        }
    }

    /// <summary>
    /// Called by name through Invoke from CompleteTutorialB. It hides the tutorial arrow and
    /// blocker, unlocks dragging through lastTutModalPopped, shows the final staff modal and points
    /// the top bar arrow at the next step.
    /// </summary>
    private void ActivateLastStaffModal()
    {
        tutorialArrow.SetActive(false);
        imageBlocker.SetActive(false);
        lastTutModalPopped = true;
        ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.ASSISTANT_MANAGER, ScriptLocalization.Get("Staff/Staff_modals/When you are ready let’s play a match"), ScriptLocalization.Get("Misc/Buttons/Okay"), PageState.Page_Empty);

        PageManager.Instance.GetTopBar().ActivateTutorialArrow();
    }

    /// <summary>
    /// Slides the autoset image to local x 200 over 0.3 seconds while fading it in over 0.1
    /// seconds.
    /// </summary>
    public void AutosetImgAnimationIn()
    {
        autosetImg.gameObject.SetActive(true);
        LeanTween.moveLocalX(autosetImg, 200, 0.3f).setEase(LeanTweenType.easeOutCirc);
        LeanTween.alphaCanvas(autosetImg.GetComponent<CanvasGroup>(), 1, 0.1f);
    }

    /// <summary>
    /// Slides the autoset image back to local x 100 and fades it out over 0.2 seconds, deactivating
    /// it only once the fade finishes.
    /// </summary>
    public void AutosetImgAnimationOut()
    {
        LeanTween.moveLocalX(autosetImg, 100, 0.2f).setEase(LeanTweenType.easeOutCirc);
        LeanTween.alphaCanvas(autosetImg.GetComponent<CanvasGroup>(), 0, 0.2f).onComplete = () => {
            autosetImg.gameObject.SetActive(false);
        };
    }

    /// <summary>
    /// Removes any tutorial hand from the effect layer when the slide turns off.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveTutorialHand();
    }

    /// <summary>
    /// Puts the elements into their pre-intro state: all transparent, and field and player list
    /// shifted 100 units left, so IntroAnimation can fade them in and slide them to x 0.
    /// </summary>
    public void AnimationPreparation()
    {
        strengthHolder.GetComponent<CanvasGroup>().alpha = 0.0f;
        fieldHolder.GetComponent<CanvasGroup>().alpha = 0.0f;
        playerListHolder.GetComponent<CanvasGroup>().alpha = 0.0f;
        strength.GetComponent<CanvasGroup>().alpha = 0.0f;

        LeanTween.moveLocalX(fieldHolder, -100, 0.0f);
        LeanTween.moveLocalX(playerListHolder, -100, 0.0f);

    }

    /// <summary>
    /// Chains the intro: a 0.5 second fade on the strength holder, then the field slides in,
    /// followed 0.3 seconds later by the list. When the list arrives, tutorial state decides
    /// whether dragging unlocks and whether the list arrow appears. The fades run in parallel with
    /// the slides.
    /// </summary>
    public void IntroAnimation()
    {
        LeanTween.alphaCanvas(strengthHolder.GetComponent<CanvasGroup>(), 0.0f, 0.5f).onComplete = () =>
        {
            LeanTween.moveLocalX(fieldHolder, 0, 0.5f).setEase(LeanTweenType.easeOutCirc);
            LeanTween.moveLocalX(playerListHolder, 0, 0.5f).setEase(LeanTweenType.easeOutCirc).setDelay(0.3f).onComplete = () =>
            {
                // transfer tutorial
                if (TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_4)
                && TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_3)
                && TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_2)
                && TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_1))
                {
                    // With all four transfer tutorial steps done, dragging is unlocked even when
                    // the long-press modal never popped.
                    lastTutModalPopped = true;
                }

                // The list arrow points at the player to move, either during transfer tutorial
                // step 4 or during the day-one retention flow while a saved player exists.
                if (TutorialProgress.IsEventCompleted(TutorialEvent.TACTICS_LONGPRESS_TUTORIAL_A) && TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_3) && !TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_4)
                    || TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISON) && !TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISDONE) && DataManager.Instance.SAVEDPLAYER != null)
                {
                    tutorialArrowList.SetActive(true);
                }
            };

            LeanTween.alphaCanvas(contentHolder.GetComponent<CanvasGroup>(), 1.0f, 0.1f);
            LeanTween.alphaCanvas(fieldHolder.GetComponent<CanvasGroup>(), 1.0f, 0.5f);
            LeanTween.alphaCanvas(playerListHolder.GetComponent<CanvasGroup>(), 1.0f, 0.5f).setDelay(0.3f);
            LeanTween.alphaCanvas(strengthHolder.GetComponent<CanvasGroup>(), 1.0f, 0.5f).setDelay(0.2f);
            LeanTween.alphaCanvas(strength.GetComponent<CanvasGroup>(), 1.0f, 0.5f).setDelay(0.2f);
            LeanTween.alphaCanvas(tutorialArrow.GetComponent<CanvasGroup>(), 1.0f, 0.5f).setDelay(0.2f);
        };
    }

    /// <summary>
    /// Entry point for a new squad. The field-change handler is subscribed before InitField, so the
    /// first strength and formation calculation runs on the initial layout. Callbacks are assigned,
    /// not added, so calling this again replaces them.
    /// </summary>
    public void OnData(List<MatchPlayer> playersList, TacticsStyle.Tactics tactics)
    {
        _playersList = playersList;

        //Subscribe to Update-Event
        tacticsField.OnFieldChange = OnFieldChange;

        //Init Field
        tacticsField.InitField(playersList);

        // A tap on a field box picks its player when nothing is picked yet; with a player already
        // picked, the tap drops that player onto the box, even if the box holds someone.
        tacticsField.OnPositionClickedOnField = fieldBox =>
        {
            if (Config.DEBUG)
                AlreRix.Log("ON OnPositionClickedOnField");
            if (_clickPlayerPicked == null)
            {
                if (fieldBox.playerbox != null)
                {
                    PlayerPickedByClick(fieldBox.playerbox.player);
                    tacticsField.ColorForPlayerPositions(fieldBox.playerbox.player, fieldBox);
                }
            }
            else
            {
                PlayerDropByClickOnField(fieldBox);
            }
        };

        // List taps only pick; a list tap made while a player is already picked is ignored.
        tacticsList.OnPlayerClickedOnList = pickedPlayer =>
        {
            if (_clickPlayerPicked == null)
            {
                PlayerPickedByClick(pickedPlayer);
                tacticsField.ColorForPlayerPositions(pickedPlayer);
            }
        };

        //Connect PlayerList Overlay Button
        tacticsListOverlay.GetComponent<Button>().onClick.AddListener(() =>
        {
            // With a player picked, a click on the overlay takes that player off the field.
            if (_clickPlayerPicked != null)
            {
                //Unlight positions
                PlayerRemoveFromFieldByClick(_clickPlayerPicked);
            }
        });

        //Presets: saved formations and line-ups, the current ones last
        buttonRefreshPreset.ButtonClick = delegate
        {
            // Opens the preset modal with the formations and line-ups built from currentFormation
            // and currentPLayerLineUp; ApplyPreset receives the result.
            ConfigManager.Instance.modalConfig.PopTacticsPreset(TacticsPresets.Formations(ConfigManager.Instance.modalConfig.tacticsPresetSelect_Modal.formationsArray, currentFormation), TacticsPresets.LineUps(currentPLayerLineUp), ApplyPreset);
        };

        //Tactic Slider
        tacticsSlider.SetUpSlider(false);
        // Starts the slider at the tactics' mentality value.
        tacticsSlider.StartSliderValue(tactics.mentality);

        // Hides empty boxes and all highlights so the field opens with no placement hints.
        HidePositions();

        IntroAnimation();

        PageManager.HideLoadingOverlay();
        // The intro tutorial runs when tutorial A is not done and either the day-one retention
        // flow is off, or it is on and already done. It blocks the top bar, shows the staff modal,
        // sends the analytics step and starts an endless ping-pong arrow animation. Otherwise
        // dragging unlocks at once and sliding is allowed.
        if (!TutorialProgress.IsEventCompleted(TutorialEvent.TACTICS_LONGPRESS_TUTORIAL_A) && !TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISON)
            || TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISON) && TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISDONE) && !TutorialProgress.IsEventCompleted(TutorialEvent.TACTICS_LONGPRESS_TUTORIAL_A))
        {
            PageManager.Instance.GetTopBar().SetTopBarBlocking(true);
            ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.ASSISTANT_MANAGER, ScriptLocalization.Get("Staff/Staff_modals/Let's prepare for our next match"), ScriptLocalization.Get("Misc/Buttons/Got It"), PageState.Page_Empty);
            DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), 2, 2, 10, 2);
 
            PageManager.BlockSliding(false);
            tutorialArrow.SetActive(true);
            imageBlocker.SetActive(true);

            // Moves the arrow to a fixed local point and back, with a loop count of -1 so it never
            // stops.
            LeanTween.moveLocal(tutorialArrow, new Vector3(455, -214, 0), 0.6f).setEase(LeanTweenType.easeInQuad).setLoopPingPong(-1);

        }
        else {
            lastTutModalPopped = true;
            PageManager.UnblockSliding();
        }
    }

    /// <summary>
    /// The formation and line-up applied in the preset modal go onto the field and to the server.
    /// </summary>
    void ApplyPreset(TacticsPresetSelect_Modal preset)
    {
        // The field is rebuilt and saved only if the preset changed something, but the preset and
        // tutorial flags are marked even when nothing changed.
        if (preset.formationHasChanged || preset.lineUpHasChanged)
        {
            TacticsPresets.Apply(_playersList, preset.savedFormation, preset.savedLineup, preset.useBestLineUp);
            tacticsField.InitField(_playersList);
            tacticsField.SaveLineup();
        }
        TutorialProgress.MarkEventAsCompleted(TutorialEvent.TACTICS_PRESET_SAVED);
        if (!TutorialProgress.IsEventCompleted(TutorialEvent.TACTICS_LONGPRESS_TUTORIAL_A))
        {
            // The first preset use counts as finishing long-press tutorial A, which lets
            // CompleteTutorialB finish B immediately.
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.TACTICS_LONGPRESS_TUTORIAL_A);
            CompleteTutorialB();
        }
    }

    /// <summary>
    /// Runs after every field change. It reloads the list, sums team strength over starters,
    /// rebuilds formation and line-up, then animates the change and plays a sound. The local
    /// currentTeamStrength is the new sum; this.currentTeamStrength is the previous one.
    /// </summary>
    void OnFieldChange()
    {
        //Reload both of them with updated player data!
        tacticsList.SetPlayerList(_playersList);
        tacticsList.RefreshListData();

        float currentTeamStrength = 0;
        List<MatchPlayer> _playersOnFieldList = new List<MatchPlayer>();

        // Starters add the skill that fits their position: forwards attack, the five defender
        // positions defense, the keeper goalkeeper, any other position midfield. Example: a keeper
        // with goalkeeper 70 and a centre forward with attack 80 add 150.
        foreach (MatchPlayer p in _playersList)
        {

            //Calculate Strength
            if (p.onField && !p.IsSub(false))
            {

                if (p.fieldPositionEnum == MatchPlayer.FieldPositions.FC || p.fieldPositionEnum == MatchPlayer.FieldPositions.FCL || p.fieldPositionEnum == MatchPlayer.FieldPositions.FCR)
                {
                    currentTeamStrength += p.skillSum.attack;
                }
                else if (p.fieldPositionEnum == MatchPlayer.FieldPositions.DC
                    || p.fieldPositionEnum == MatchPlayer.FieldPositions.DCL
                    || p.fieldPositionEnum == MatchPlayer.FieldPositions.DR
                    || p.fieldPositionEnum == MatchPlayer.FieldPositions.DCR
                    || p.fieldPositionEnum == MatchPlayer.FieldPositions.DL)
                {
                    currentTeamStrength += p.skillSum.defense;
                }
                else if (p.fieldPositionEnum == MatchPlayer.FieldPositions.GK)
                {
                    currentTeamStrength += p.skillSum.goalkeeper;
                }
                else
                {
                    currentTeamStrength += p.skillSum.midfield;
                }
                
            }

            //fill ongfieldlist
            if (p.onField)
            {
                // Every on-field player, substitutes included, goes into the formation and line-up
                // lists.
                _playersOnFieldList.Add(p);
            }
        }

        //update formation
        currentFormation.Clear();
        currentPLayerLineUp.Clear();
        // Sorting by position enum makes the formation and line-up order independent of squad
        // order, so presets compare in a stable order.
        _playersOnFieldList.Sort(
                delegate (MatchPlayer x, MatchPlayer y)
                {
                    return x.fieldPositionEnum.CompareTo(y.fieldPositionEnum);
                });
        
            // Positions past PositionConstants.LAST_PITCH_POSITION are left out of the formation,
            // but their ids still go into the line-up, so the two lists can differ in length.
            for (int _iterator = 0; _iterator < _playersOnFieldList.Count; _iterator++)
        {
            //avoid more then 11 (wiz) and 12 (tmd) slots for exceptions/mistakes

            if((int)_playersOnFieldList[_iterator].fieldPositionEnum <= PositionConstants.LAST_PITCH_POSITION)
                 currentFormation.Add(_playersOnFieldList[_iterator].fieldPositionEnum);

            currentPLayerLineUp.Add(_playersOnFieldList[_iterator].id);

        }

        //Set Strength text
        float strengthChange = currentTeamStrength - this.currentTeamStrength;
        // An equal sum takes the falling branch. Example: old 300, new 320 gives strengthChange 20
        // and a rising animation; old 320, new 300 gives -20 and a falling one.
        if (this.currentTeamStrength >= currentTeamStrength && !ignoreFirstFieldChangeSound)
        {
            tacticsField.AnimateTeamStrength(false, strengthChange);
        }
        else if (this.currentTeamStrength < currentTeamStrength && !ignoreFirstFieldChangeSound)
        {
            tacticsField.AnimateTeamStrength(true, strengthChange);
        }


        // Shown as the raw float converted to text.
        strength.text = currentTeamStrength + "";
        this.currentTeamStrength = currentTeamStrength;

        // The first call only records the starting strength, so the later sound compares against a
        // real baseline.
        if (ignoreFirstFieldChangeSound)
        {
            teamStrHolder = this.currentTeamStrength;
            ignoreFirstFieldChangeSound = false;
        }
        else
        {
            PlayFieldChangeSound();
        }
    }

    /// <summary>
    /// teamStrHolder still holds the strength from the previous change here, because OnFieldChange
    /// only updated currentTeamStrength. Example: 300 then 320 plays the increase sound; 320 then
    /// 300, or a previous value of 0, plays the not-better sound. Neither plays while the sound
    /// source is busy.
    /// </summary>
    void PlayFieldChangeSound()
    {
        if (teamStrHolder < currentTeamStrength && teamStrHolder != 0f && !SoundManager.Instance.SoundSource.isPlaying)
        {
            ConfigManager.Instance.soundConfig.tacticsPlayerLineupStrengthIncreased.Play();
        }
        else if (!SoundManager.Instance.SoundSource.isPlaying)
        {
            ConfigManager.Instance.soundConfig.tacticsPresetTacticsClickedNotBetter.Play();
        }

        teamStrHolder = currentTeamStrength;
    }

    /// <summary>
    /// Runs the long-press drag-and-drop each frame, but only after the tactics tutorial is
    /// finished or during the day-one retention flow with a saved player. Outside those cases it
    /// keeps page sliding blocked.
    /// </summary>
    private void Update()
    {
        //if arrowlist is already active and you scroll down, will be deactivated
        if (tutorialArrowList.activeSelf && tacticsList.tacticsScroller.IsScrolling)
        {
            // Scrolling the list is taken as the user having found the player, so the arrow goes
            // away.
            tutorialArrowList.SetActive(false);
        }

        if (TutorialProgress.IsEventCompleted(TutorialEvent.TACTICS_LONGPRESS_TUTORIAL_B) && lastTutModalPopped
            || TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISON) && DataManager.Instance.SAVEDPLAYER != null)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit rayHit;
            // With no hit, rayHit keeps default values and its transform is null, which every
            // later check tests for.
            Physics.Raycast(ray, out rayHit, 1000);


            //MouseUP
            if (_draggedObject != null && Input.GetMouseButtonUp(0))
            {
                parentPage.UnblockSliding();
                // Release is checked before dragging, so on the release frame the drop happens
                // first and _draggedObject is already null when the follow checks run.
                DropPlayerToPosition(rayHit);
                HidePositions();
                
            }

            //MouseDOWN
            if (_draggedObject != null && Input.GetMouseButton(0))
            {
                Vector3 touchPosWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // Keeps the icon's z so only its screen-plane position follows the pointer.
                _draggedObject.transform.position = new Vector3(touchPosWorld.x, touchPosWorld.y, _draggedObject.transform.position.z);
                //Fenster die Positionen unter dem Spieler hervorheben
                CheckForDoppablePosition(rayHit);
            }

            // A press on a list or field player starts the long-press timer. A release before a
            // drag clears it. Held more than 0.3 seconds with the pointer within 20 pixels on each
            // axis, it picks up whatever the ray hits now.
            if (CheckIfMouseClickShouldStartDragDrop(rayHit))
            {
                _clickTime = Time.time;
                _mouseDown = true;
                _mousePos = Input.mousePosition;
            }
            else if (_draggedObject == null && Input.GetMouseButtonUp(0))
            {
                _clickTime = -1f;
                _mouseDown = false;
            }
            else if (_mouseDown && (Time.time - _clickTime) > 0.3f && CheckMousePos())
            {
                _clickTime = -1f;
                _mouseDown = false;
                if (rayHit.collider != null)
                {
                    PickPlayerToDrag(rayHit.collider.gameObject);
                }
            }
        }
        else
        {
            PageManager.Instance.SetBlockSliding(true);
        }
    }

    /// <summary>
    /// Shows the sidebar for a player and hides the list behind it. dragged tells the sidebar
    /// whether a drag or a click opened it. The field's transfer tutorial is started for step 4 of
    /// the transfer tutorial or for the saved player in the day-one flow; otherwise the list arrow
    /// is hidden.
    /// </summary>
    public void SidebarPlayerInfoActivate(MatchPlayer playerToShow, bool dragged = false)
    {
        sidebar.GetComponent<Tactics_Sidebar>().beingDragged = dragged;
        sidebar.GetComponent<Tactics_Sidebar>().playerData = playerToShow;
        sidebar.SetActive(true);
        tacticsListPlayerCanvas.alpha = 0;

        if (!TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_4) && TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_3)
            || !TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISDONE) && TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISON) && DataManager.Instance.SAVEDPLAYER != null && playerToShow.id == DataManager.Instance.SAVEDPLAYER.id)
        {
            //tutorial
            tacticsField.TransferTutorialActivate();
        }
        else if (tutorialArrowList != null)
        {
            tutorialArrowList.SetActive(false);
        }
    }

    /// <summary>
    /// Closes the sidebar and clears any click-click pick; every drop and removal path ends here,
    /// so it also resets field highlights and ends the transfer tutorial when it was running.
    /// </summary>
    public void SidebarDeactivate()
    {
        PageManager.UnblockSliding(false);

        _clickPlayerPicked = null;
        sidebar.SetActive(false);
        tacticsListPlayerCanvas.alpha = 1;
        tacticsField.ColorAllHighlightsNormal();

        //proceed tutorial
		if (!TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_4) && TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_3)
            || !TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISDONE) && TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISON))
        {
            tacticsField.EndTransferTutorial();
        }
    }

    /// <summary>
    /// Cancels any pick or drag at once: it hides the icon, overlay and positions, clears both
    /// selection paths and closes the sidebar.
    /// </summary>
    public void DeselectPlayer()
    {
        _clickPlayerPicked = null;
        flyingMan.gameObject.SetActive(false);
        _draggedObject = null;
        _pickedParentGameObject = null;
        tacticsListOverlay.gameObject.SetActive(false);
        HidePositions();
        SidebarDeactivate();
        PageManager.UnblockSliding(false);
    }

    #endregion

    #region Functions

    #region Drag and Drop

    /// <summary>
    /// Handles a drag release in three cases. Over a field box, a list player is placed there or a
    /// field player is moved there. Over the list, a field player is taken off the field, while a
    /// list player dropped back on the list falls to the last case. Anywhere else, the drag is
    /// cancelled and the select sound plays.
    /// </summary>
    void DropPlayerToPosition(RaycastHit rayHit)
    {
        if (rayHit.transform != null
            && rayHit.transform.tag != null
            && rayHit.transform.tag.Equals("TacticsFieldPlayer")
            )
        {
            // Only one of the next two checks can hold, because the picked object is either a list
            // row or a field box.
            FieldPositionBox tmpFieldBox = rayHit.transform.GetComponent<FieldPositionBox>();

            //We pick a player from the List
            //But we hit a box on the field
            //We need to push him forward
            if (_pickedParentGameObject.GetComponent<TacticsPlayerRow>() != null)
            {
                tacticsField.SetPlayerFieldBox(tmpFieldBox, _pickedParentGameObject.GetComponent<TacticsPlayerRow>().player);
            }

            //We pick a player from the field
            //and we want to set him on another field box
            if (_pickedParentGameObject.GetComponent<FieldPositionBox>() != null)
            {
                tacticsField.SetPlayerFieldBox(tmpFieldBox, _pickedParentGameObject.GetComponent<FieldPositionBox>().playerbox.player);
            }

            flyingMan.gameObject.SetActive(false);
            _draggedObject = null;
            _pickedParentGameObject = null;
            tacticsListOverlay.gameObject.SetActive(false);
            HidePositions();
            SidebarDeactivate();
        }
        else if (rayHit.transform != null
            && rayHit.transform.tag != null
            && rayHit.transform.tag.Equals("TacticsList")
            && _pickedParentGameObject.GetComponent<TacticsPlayerRow>() == null
            )
        {
            //We need to pushed him back, because he is not dropped in a position box
            //We picked a field element
            if (_pickedParentGameObject.GetComponent<FieldPositionBox>() != null)
            {
                tacticsField.RemovePlayerFromField(_pickedParentGameObject.GetComponent<FieldPositionBox>().playerbox.player);
            }

            flyingMan.gameObject.SetActive(false);
            _draggedObject = null;
            _pickedParentGameObject = null;
            tacticsListOverlay.gameObject.SetActive(false);
            HidePositions();
            SidebarDeactivate();
        }
        else
        {
            // _draggedObject is the flying icon, so this hides it just like the other cases.
            _draggedObject.SetActive(false);
            _draggedObject = null;
            _pickedParentGameObject = null;
            tacticsListOverlay.gameObject.SetActive(false);
            HidePositions();
            SidebarDeactivate();
            SoundManager.Instance.soundConfig.tacticsTabPlayerSelected.Play();
        }
    }

    //UPDATE
    void CheckForDoppablePosition(RaycastHit rayHit)
    {
        Image lastTacticList = null;
        if (rayHit.transform != null
            && rayHit.transform.tag != null
            && rayHit.transform.tag.Equals("TacticsList")
            )
        {
            lastTacticList = rayHit.transform.GetComponent<Image>();
        }
        else if (lastTacticList != null)
        {
            lastTacticList = null;
        }

        if (rayHit.transform != null
            && rayHit.transform.tag != null
            && rayHit.transform.tag.Equals("TacticsFieldPlayer"))
        {

            Image tmpHit = rayHit.transform.GetComponent<FieldPositionBox>().positionHighlight;

            // The same highlight is added again on each frame the pointer stays over the box.
            _hitBoxes.Add(tmpHit);
        }
        else
        {
            _hitBoxes = new List<Image>();
        }
    }

    /// <summary>
    /// Starts a drag from a list row or a field box that holds a player; a youth-splitter row or an
    /// empty box clears the pick and no drag starts. It shows the icon at the pointer, the possible
    /// target boxes, the sidebar and the position colours, and blocks page sliding for the drag.
    /// </summary>
    void PickPlayerToDrag(GameObject pickedObject)
    {
        _pickedParentGameObject = pickedObject;
			
        if (_pickedParentGameObject.GetComponent<TacticsPlayerRow>() != null
            && !_pickedParentGameObject.GetComponent<TacticsPlayerRow>().isYouthSplitterPublic)
        {
            flyingMan.gameObject.SetActive(true);
            flyingMan.SetPicture(_pickedParentGameObject.GetComponent<TacticsPlayerRow>().player);
            _draggedObject = flyingMan.gameObject;
            _draggedObject.transform.SetParent(transform, true);
            Vector3 touchPosWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            _draggedObject.transform.position = new Vector3(touchPosWorld.x, touchPosWorld.y, _draggedObject.transform.position.z);
            _draggedObject.SetActive(true);

            // A starter may go to any box; a bench or substitute player gets the limited set when
            // the starting places are full.
            if (_pickedParentGameObject.GetComponent<TacticsPlayerRow>().player.onField && !_pickedParentGameObject.GetComponent<TacticsPlayerRow>().player.IsSub(false))
            {
                ShowPositions(true);
            }
            else
            {
                ShowPositions(false);
            }


            parentPage.BlockSliding();

            SidebarPlayerInfoActivate(_pickedParentGameObject.GetComponent<TacticsPlayerRow>().player, true);
            SoundManager.Instance.soundConfig.tacticsTabPlayerSelected.Play();
            tacticsField.SetMidAndDefSpacing(true);
            tacticsField.ColorForPlayerPositions(_pickedParentGameObject.GetComponent<TacticsPlayerRow>().player);

            //tutorial
            if (!TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_4) && TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_3)
                && TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_2) && TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_1)
                || !TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISDONE) && TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISON)
                && DataManager.Instance.SAVEDPLAYER != null && _pickedParentGameObject.GetComponent<TacticsPlayerRow>().player.id == DataManager.Instance.SAVEDPLAYER.id)
            {
                tacticsField.TransferTutorialActivate();
            }
            else if (tutorialArrowList != null)
            {
                tutorialArrowList.SetActive(false);
            }
        }
        else if (_pickedParentGameObject.GetComponent<FieldPositionBox>() != null
            && _pickedParentGameObject.GetComponent<FieldPositionBox>().playerbox != null)
        {
            // The list overlay appears as a drop zone for taking the player off the field.
            if (_pickedParentGameObject.GetComponent<FieldPositionBox>().playerbox.player.onField || _pickedParentGameObject.GetComponent<FieldPositionBox>().playerbox.player.IsSub(false))
            {
                tacticsListOverlay.gameObject.SetActive(true);
            }

            flyingMan.gameObject.SetActive(true);
            flyingMan.SetPicture(_pickedParentGameObject.GetComponent<FieldPositionBox>().playerbox.player);
            _draggedObject = flyingMan.gameObject;
            _draggedObject.transform.SetParent(transform, true);
            Vector3 touchPosWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            _draggedObject.transform.position = new Vector3(touchPosWorld.x, touchPosWorld.y, _draggedObject.transform.position.z);
            _draggedObject.SetActive(true);
            if (!_pickedParentGameObject.GetComponent<FieldPositionBox>().playerbox.player.IsSub(false))
            {
                ShowPositions(true);
            }
            else
            {
                ShowPositions(false);
            }
            parentPage.BlockSliding();
            //playerbox isn't a player row
            SidebarPlayerInfoActivate(_pickedParentGameObject.GetComponent<FieldPositionBox>().playerbox.player, true);
            SoundManager.Instance.soundConfig.tacticsTabPlayerSelected.Play();
            tacticsField.SetMidAndDefSpacing(true);
            tacticsField.ColorForPlayerPositions(_pickedParentGameObject.GetComponent<FieldPositionBox>().playerbox.player, _pickedParentGameObject.GetComponent<FieldPositionBox>());

            //tutorial
            if (!TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_4) && TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_3)
                && TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_2) && TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_1)
                || !TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISDONE) && TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISON)
                && DataManager.Instance.SAVEDPLAYER != null && _pickedParentGameObject.GetComponent<FieldPositionBox>().playerbox.player.id == DataManager.Instance.SAVEDPLAYER.id)
            {
                tacticsField.TransferTutorialActivate();
            }
            else if (tutorialArrowList != null)
            {
                tutorialArrowList.SetActive(false);
            }
        }
        else
        {
            // Clearing the pick makes Update's next release fall through without a drop.
            _pickedParentGameObject = null;
        }
    }

    /// <summary>
    /// True only on the frame the button goes down over a list player or a field player, with no
    /// drag running, the list not opened and no press already pending.
    /// </summary>
    bool CheckIfMouseClickShouldStartDragDrop(RaycastHit rayHit)
    {
        if (_draggedObject == null
            && Input.GetMouseButtonDown(0)
            && rayHit.transform != null
            && rayHit.transform.tag != null
            && rayHit.transform.tag.Equals("TacticsScrollerPlayer")
            && !tacticsList.opened
            && !_mouseDown)
        {
            return true;
        }
        else if (_draggedObject == null
            && Input.GetMouseButtonDown(0)
            && rayHit.transform != null
            && rayHit.transform.tag != null
            && rayHit.transform.tag.Equals("TacticsFieldPlayer")
            && !tacticsList.opened
            && !_mouseDown)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Tells a long press from a scroll by comparing the absolute screen coordinates from press
    /// time with the current ones. Example: press at (100, 200), now at (115, 230): x moved 15, y
    /// moved 30, which is over 20, so no drag starts.
    /// </summary>
    public bool CheckMousePos()
    {
        Vector3 mousePos2 = Input.mousePosition;
        if (Mathf.Abs(Mathf.Abs(_mousePos.x) - Mathf.Abs(mousePos2.x)) > 20)
        {
            return false;
        }
        if (Mathf.Abs(Mathf.Abs(_mousePos.y) - Mathf.Abs(mousePos2.y)) > 20)
        {
            return false;
        }
        return true;
    }

    #endregion

    #region MobileFriendly (ClickClick)

    /// <summary>
    /// Click-click pick: it stores the player, shows target boxes, shows the overlay for on-field
    /// or substitute players so a tap there can remove them, blocks sliding on both the page and
    /// the page manager, and opens the sidebar. A null player is ignored.
    /// </summary>
    private void PlayerPickedByClick(MatchPlayer player)
    {
        if (player == null)
            return;

        _clickPlayerPicked = player;
        if (player.onField && !player.IsSub(false))
        {
            ShowPositions(true);
        }
        else
        {
            ShowPositions(false);
        }
        if (player.onField || player.IsSub(false))
        {
            tacticsListOverlay.gameObject.SetActive(true);
        }

        parentPage.BlockSliding();
        PageManager.Instance.SetBlockSliding(true);
        SoundManager.Instance.soundConfig.tacticsTabPlayerSelected.Play();
        SidebarPlayerInfoActivate(player);
        tacticsField.SetMidAndDefSpacing(true);
    }

    /// <summary>
    /// Places the picked player on the tapped box, then clears the pick and all selection visuals
    /// and plays the deselect sound.
    /// </summary>
    private void PlayerDropByClickOnField(FieldPositionBox fieldBox)
    {
        tacticsField.SetPlayerFieldBox(fieldBox, _clickPlayerPicked);
        
        parentPage.UnblockSliding();
        tacticsListOverlay.gameObject.SetActive(false);
        _clickPlayerPicked = null;
        HidePositions();
        SidebarDeactivate();
        tacticsField.SetMidAndDefSpacing(false);
        tacticsField.ColorAllHighlightsNormal();

        SoundManager.Instance.soundConfig.tacticsTabPlayerTabPlayerDeselected.Play();
    }

    /// <summary>
    /// Removes the picked player from the field and then clears the pick and all selection visuals
    /// the same way as a drop.
    /// </summary>
    private void PlayerRemoveFromFieldByClick(MatchPlayer player)
    {
        tacticsField.RemovePlayerFromField(player);
        parentPage.UnblockSliding();
        tacticsListOverlay.gameObject.SetActive(false);
        _clickPlayerPicked = null;
        HidePositions();
        SidebarDeactivate();
        tacticsField.SetMidAndDefSpacing(false);
        tacticsField.ColorAllHighlightsNormal();
    }

    #endregion

    /// <summary>
    /// Occupied boxes stay visible with their highlight off; empty boxes are hidden completely.
    /// </summary>
    public void HidePositions()
    {
        foreach (FieldPositionBox fieldPositionBox in tacticsField.fieldPositions)
        {
            if (fieldPositionBox.boxSet)
            {
                fieldPositionBox.positionHighlight.gameObject.SetActive(false);
            }
            else
            {
                fieldPositionBox.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// With alreadyOnfield true, every box is shown. With it false and the starting places full,
    /// only bench boxes and occupied boxes show, so a new player can only swap in or go to the
    /// bench. With it false and places free, every box shows.
    /// </summary>
    public void ShowPositions(bool alreadyOnfield = false)
    {
        //Exception for startingeleven-processor error

        //+substitute error shows all icons for subs
        foreach (FieldPositionBox fieldPositionBox in tacticsField.fieldPositions)
        {
            if (tacticsList.GetOnFieldCount() >= PositionConstants.MAX_STARTERS || alreadyOnfield)
            {
                if (fieldPositionBox.bench || fieldPositionBox.boxSet || alreadyOnfield)
                {
                    fieldPositionBox.gameObject.SetActive(true);
                    fieldPositionBox.positionHighlight.gameObject.SetActive(true);
                }
                else
                {
                    fieldPositionBox.gameObject.SetActive(false);
                    fieldPositionBox.positionHighlight.gameObject.SetActive(false);
                }
            }
            else
            {
                fieldPositionBox.gameObject.SetActive(true);
                fieldPositionBox.positionHighlight.gameObject.SetActive(true);
            }
        }
        tacticsField.SetMidAndDefSpacing(true);
    }

    #region Tutorial

    /// <summary>
    /// Spawns the long-press hand only when none is held, so repeated calls do not stack hands.
    /// </summary>
    private void SetupTutorialHand()
    {
        if (tutorialHandGameObject == null)
        {
            ConfigManager.Instance.prefabConfig.SpawnTutorialHand(new Vector2(0, 0), TutorialHandController.TutorialHandState.LONG_PRESS_ON_TACTICS, out tutorialHandGameObject);
        }
    }

    /// <summary>
    /// Takes the hand off the effect layer if one was spawned; tutorialHandGameObject itself is
    /// left set.
    /// </summary>
    private void RemoveTutorialHand()
    {
        if (tutorialHandGameObject != null)
        {
            PageManager.Instance.RemoveObjectFromEffectLayer(tutorialHandGameObject);
        }
    }

    #endregion

    #endregion
}
