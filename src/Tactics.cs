/*
 * Runs the in-match tactics screen. It copies the incoming player list into a working list for the
 * field, wires the field, order list, mentality slider and style/focus panel callbacks, and lets
 * the user move players either by click-then-click or by press-and-hold dragging. OnData sets the
 * _controller and _matchData that Update and every handler read, so it has to run before them.
 * Each swap the field reports through OnPlayerChange spends one of the controller's moves, and
 * also a substitution when a bench player is involved, while OnFieldChange recomputes the shown
 * strength from the working list. Submitting turns the list's orders, plus any changed style,
 * focus or mentality, into form fields for the live-orders endpoint; a tutorial match narrows most
 * input to scripted steps at minutes 24 and 78.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Privelia;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using TMPro;

/// <summary>
/// Public fields are scene references grouped with Header attributes for the Inspector; the state
/// below them tracks one pending selection, either by click or by drag, at a time.
/// </summary>
public class Tactics : MonoBehaviour
{
    [Header("Main Elements")]
    public TacticsField tacticsField;
    public LiveTacticsList liveTacticList;
    public CanvasGroup liveTacticsCanvas;
    public SliderEvents tacticsSlider;
    [Header("Other Tac")]
    public MainButton atackingStyle;
    public MainButton focusSide;
    public TextMeshProUGUI attackingStyleTitle;
    public TextMeshProUGUI focusSideTitle;
    public TextMeshProUGUI movementsLeftText;
    public TextMeshProUGUI subsLeftTextValue;
    public TextMeshProUGUI subsLeft;
    [Header("TutLinks")]
    public CanvasGroup field;
    public CanvasGroup bench;
    public CanvasGroup fieldimg;
    public CanvasGroup sliderBG;
    /// <summary>
    /// Picks which label and value the change panel's OnChange writes: ATTACK goes to
    /// attackStyleValue, any other value to focusSideValue.
    /// </summary>
    public enum TacticsChangeType
    {
        ATTACK,
        FOCUS
    }
    public LiveTacticsChangeList tacticsChangePanel;
    [Header("Other")]
    public CirclePlayer flyingMan;
    public TextMeshProUGUI strength;
    public GameObject strengthHolder;

    /// <summary>
    /// Pending choices that start at 0; PostSubmitChanges only sends an order for one when it is
    /// above 0 and differs from the matching _matchData value.
    /// </summary>
    public int attackStyleValue { get; set; }
    public int focusSideValue { get; set; }
    public int mentalityValue { get; set; }
    /// <summary>
    /// The user's own club's match data, chosen in OnData by comparing the home club id with
    /// DataManager's club id; it is the baseline for the style, focus and mentality labels and
    /// comparisons.
    /// </summary>
    private MatchClub.MatchData _matchData { get; set; }
    /// <summary>
    /// While a drag is in progress this holds flyingMan's object, and _pickedParentGameObject holds
    /// the box the player came from; a non-null _draggedObject is what Update treats as an active
    /// drag.
    /// </summary>
    private GameObject _draggedObject;
    private GameObject _pickedParentGameObject;
    private List<Image> _hitBoxes = new List<Image>();
    /// <summary>
    /// -1 means no press is being timed; _mouseDown and _mousePos record where and whether a press
    /// started so Update can detect a still hold.
    /// </summary>
    private float _clickTime = -1;
    private bool _mouseDown = false;

    private Vector3 _mousePos = new Vector3();

    /// <summary>
    /// The player chosen in click mode; while it is set, the next click on a field box is handled
    /// as a drop instead of a new selection.
    /// </summary>
    private MatchPlayer _clickPlayerPicked;
    private List<MatchPlayer> _clonedFieldPlayersList;
    private List<MatchPlayer> _clonedListPlayersList;

    /// <summary>
    /// teamStrHolder is the strength at the last sound decision, and currentTeamStrength the most
    /// recent sum from OnFieldChange.
    /// </summary>
    private float teamStrHolder;
    private float currentTeamStrength;
    private MatchController _controller;

    /// <summary>
    /// The first OnFieldChange call only records the baseline strength, with no animation or sound,
    /// and then clears this flag.
    /// </summary>
    private bool ignoreFirstFieldChangeSound = true;

    /// <summary>
    /// Prepares the screen each time tactics open: resets counters and labels from the controller,
    /// installs every callback, applies tutorial dimming, and ends with highlights hidden.
    /// </summary>
    public void OnData(List<MatchPlayer> originalPlayersList, MatchController controller)
    {
        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^ ON DATA ^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^");
        tacticsChangePanel.gameObject.SetActive(false);
        // The field works on the list from CloneLPlayerList, while liveTacticList is handed
        // originalPlayersList.
        _clonedFieldPlayersList = CloneLPlayerList(originalPlayersList);
        foreach (var player in _clonedFieldPlayersList)
        {
            // Every working player starts at its match position; OnFieldChange scores players by
            // fieldPositionEnum.
            player.fieldPositionEnum = player.matchPositionEnum;
        }
        _controller = controller;
        // tempSubs is the working substitution counter that OnPlayerChange lowers; it is reset
        // from subs on every OnData call.
        _controller.tempSubs = _controller.subs;
        // Shown as remaining over five, e.g. 3 moves gives "3/5", turning red at 0.
        movementsLeftText.text = _controller.movesLeft + "/5";
        if (_controller.movesLeft == 0)
            movementsLeftText.color = ColorSwatches.BGRed;
        subsLeftTextValue.text = _controller.tempSubs + string.Empty;
        subsLeftTextValue.color = ColorSwatches.BGRed;

        if (_controller.match.clubs.home.id == DataManager.Instance.CLUBID)
        {
            _matchData = _controller.match.clubs.home.matchData;
        }
        else
        {
            _matchData = _controller.match.clubs.away.matchData;
        }

        // Assigned before InitField, so the handlers are already set if InitField raises either
        // event.
        tacticsField.OnFieldChange = OnFieldChange;
        tacticsField.OnPlayerChange = OnPlayerChange;
        tacticsField.InitField(_clonedFieldPlayersList, true);
        // Click mode: a selection only starts when nothing is picked and the match is not a
        // tutorial; any other click goes to the drop path.
        tacticsField.OnPositionClickedOnField = (fieldBox) =>
        {
            if (_clickPlayerPicked == null && _controller.matchRunningType != MatchController.MatchRunningType.TUTORIALMATCH)
            {
                if (fieldBox.playerbox != null)
                {
                    // A bench box can't be picked once substitutions are used up, nothing can be
                    // picked after moves run out, and a player already subbed out stays put.
                    if (fieldBox.bench && _controller.subsDisabled)
                        return;
                    if (_controller.movesDepleted)
                        return;
                    if (fieldBox.playerbox.player.subbedOut)
                        return;
                    PlayerPickedByClick(fieldBox.playerbox.player);
                    tacticsField.ColorForPlayerPositions(fieldBox.playerbox.player, fieldBox);
                }
            }
            else
            {
                PlayerDropByClickOnField(fieldBox);
            }
        };

        liveTacticsCanvas.gameObject.SetActive(true);

        liveTacticList.Init(controller);
        liveTacticList.originalPlayers = originalPlayersList;
        // In a tutorial the submit only advances the script at minute 24 or 78; otherwise the
        // orders are posted, five moves are granted again, and tactics are locked before the modal
        // closes.
        liveTacticList.OnSubmit = (listData) =>
        {
            if (controller.matchRunningType == MatchController.MatchRunningType.TUTORIALMATCH)
            {
                if (controller.currentMinute == 24)
                {
                    Modal.Instance.Hide();
                    controller.tacticsModalOpen = false;
                    controller.tutorialOverlay.SetTutorialMoment24Part4();
                }
                if (controller.currentMinute == 78)
                {
                    Modal.Instance.Hide();
                    controller.OnContinue();
                }

            }
            else
            {
                _controller.subClicked = true;
                PostSubmitChanges(listData, _controller.currentMinute);
                _controller.movesLeft = 5;
                _controller.movesDepleted = false;
                _controller.tacticsLocked = true;
                Modal.Instance.Hide();
                controller.tacticsModalOpen = false;
            }
        };

        // Closing the change panel restores the order list's alpha, which the style and focus
        // buttons set to 0 when they open the panel.
        tacticsChangePanel.OnChange = (value, type) =>
        {
            tacticsChangePanel.gameObject.SetActive(false);
            this.liveTacticList.GetComponent<CanvasGroup>().alpha = 1f;
            if (type == TacticsChangeType.ATTACK)
            {
                atackingStyle.SetLabel(LocalizeHelper.AttackingStyle(value));
                attackStyleValue = value;
            }
            else
            {
                focusSide.SetLabel(LocalizeHelper.FocusSide(value));
                focusSideValue = value;
            }
        };

        // Labels start from the club's current match data, not from the pending values.
        atackingStyle.SetLabel(LocalizeHelper.AttackingStyle(_matchData.attackingStyle));
        focusSide.SetLabel(LocalizeHelper.FocusSide(_matchData.focus));
        // The style and focus buttons only get click handlers in a live match. Other match types
        // show the labels only.
        if (_controller.matchRunningType == MatchController.MatchRunningType.LIVEMATCH)
        {
            // The order list is hidden by alpha rather than deactivated while the panel is shown
            // on top of it.
            atackingStyle.ButtonClick = () =>
            {
                this.liveTacticList.GetComponent<CanvasGroup>().alpha = 0f;
                tacticsChangePanel.gameObject.SetActive(true);
                PopTacticsChangePanel(TacticsChangeType.ATTACK, _matchData);
            };

            focusSide.ButtonClick = () =>
            {
                this.liveTacticList.GetComponent<CanvasGroup>().alpha = 0f;
                tacticsChangePanel.gameObject.SetActive(true);
                PopTacticsChangePanel(TacticsChangeType.FOCUS, _matchData);
            };
        }

        tacticsSlider.SetUpSlider(true);
        // The slider starts at the club's current mentality; mentalityValue stays 0 until the user
        // moves it.
        tacticsSlider.StartSliderValue(_matchData.mentality);
        // Every change is stored in mentalityValue; at tutorial minute 24 only a value of 2 locks
        // the slider, turns the submit button green and interactable, and moves the overlay to its
        // next part.
        tacticsSlider.OnChange = (value) =>
        {
            if (controller.matchRunningType == MatchController.MatchRunningType.TUTORIALMATCH) 
            {
                if (controller.currentMinute == 24) 
                {
                    if (value == 2)
                    {
                    this.tacticsSlider.DisableSlider();
                    this.tacticsSlider.ShowTooltip();
                    this.liveTacticList.submit.buttonGraphics.GetComponent<Image>().sprite = ConfigManager.Instance.colorConfig.buttonGreen;
                    this.liveTacticList.submit.IsInteractable = true;
                    controller.tutorialOverlay.SetTutorialMoment24Part3();
                    DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), 3, 1, 30, 2);
                    }
                }
                else
                {
                    this.tacticsSlider.GetComponent<CanvasGroup>().alpha = 0.7f;
                }
            }


            mentalityValue = value;
        };

        // Tutorial layout: counters are hidden by scaling to zero and boxes are dimmed, except at
        // minute 78 where SUB5 and FCR stay at full opacity, matching the only pick (SUB5) and
        // drop target (FCR) the drag code accepts then.
        if (_controller.matchRunningType == MatchController.MatchRunningType.TUTORIALMATCH)
        {
            subsLeftTextValue.transform.localScale = Vector3.zero;
            movementsLeftText.transform.localScale = Vector3.zero;
            subsLeft.transform.localScale = Vector3.zero;
            foreach (var box in tacticsField.fieldPositions)
            {
                if (_controller.currentMinute != 78)
                    box.GetComponent<CanvasGroup>().alpha = 0.7f;
                else if (box._boxPos != MatchPlayer.FieldPositions.SUB5 && box._boxPos != MatchPlayer.FieldPositions.FCR)
                    box.GetComponent<CanvasGroup>().alpha = 0.7f;
                    
                    
            }
            attackingStyleTitle.alpha = 0.5f;
            focusSideTitle.alpha = 0.5f;
            atackingStyle.IsInteractable = false;
            focusSide.IsInteractable = false;
            atackingStyle.GetComponent<CanvasGroup>().alpha = 0.5f;
            focusSide.GetComponent<CanvasGroup>().alpha = 0.5f;
        }
        // At minute 78 only the scripted substitution is live, so mentality is locked; at other
        // tutorial minutes the field and bench are dimmed instead.
        if (controller.matchRunningType == MatchController.MatchRunningType.TUTORIALMATCH && controller.currentMinute == 78)
        {
            this.tacticsSlider.DisableSlider();
            this.sliderBG.alpha = 0.5f;
        }
        else if (controller.matchRunningType == MatchController.MatchRunningType.TUTORIALMATCH)
        {
            this.field.alpha = 0.7f;
            this.fieldimg.alpha = 0.7f;
            this.bench.alpha = 0.7f;
        }
        // Reopening after substitutions are used up dims the bench right away.
        if (_controller.subsDisabled)
        {
            DisableSubPositionsVisually();
        }

        // Starts in normal spacing with highlights hidden; ShowPositions switches the wider
        // spacing on when a player is picked.
        tacticsField.SetMidAndDefSpacing(false);
        HidePositions();
    }

    /// <summary>
    /// Builds a new list holding each player's Clone() in the same order; an empty input gives an
    /// empty list.
    /// </summary>
    private List<MatchPlayer> CloneLPlayerList(List<MatchPlayer> orgList)
    {
        var returnList = new List<MatchPlayer>();
        foreach (var player in orgList)
        {
            returnList.Add(player.Clone());
        }

        return returnList;
    }

    private void PopTacticsChangePanel(TacticsChangeType type, MatchClub.MatchData matchData)
    {
        tacticsChangePanel.SetData(type, matchData);
    }

    /// <summary>
    /// Called by the field after each swap. Example: with tempSubs 1 and a bench player involved,
    /// tempSubs drops to 0, so subsDisabled is set and the bench is dimmed; with movesLeft 1 the
    /// move count hits 0, movesDepleted is set and every box is dimmed.
    /// </summary>
    private void OnPlayerChange(MatchPlayer p1, MatchPlayer p2)
    {
        liveTacticList.MakeListChange(p1, p2);

        // && binds tighter than ||, so this is true when either player is non-null and a sub.
        if (p1 != null && p1.IsSub(false) || p2 != null && p2.IsSub(false))
        {
            DisablePlayerPositionVisually();
            _controller.tempSubs--;
            if (_controller.tempSubs < 1)
            {
                _controller.subsDisabled = true;
                DisableSubPositionsVisually();
            }
        }
        // Every swap costs one move, substitutions included.
        _controller.movesLeft--;
        if (_controller.movesLeft < 1)
        {
            _controller.movesDepleted = true;
        }
        movementsLeftText.text = _controller.movesLeft + "/5";
        if (_controller.movesLeft == 0)
        {
            movementsLeftText.color = ColorSwatches.BGRed;
            DisableAllPositionsVisually();
        }
        subsLeftTextValue.text = _controller.tempSubs + string.Empty;
        subsLeftTextValue.color = ColorSwatches.BGRed;
    }

    /// <summary>
    /// Recomputes team strength from on-field, non-sub working players: forwards add attack,
    /// defenders defense, the keeper goalkeeper, and every other position midfield. Example: GK 70,
    /// DC 60 and FC 80 give 210 before midfielders are added.
    /// </summary>
    private void OnFieldChange()
    {
        var cacheStr = 0f;
        foreach (var player in _clonedFieldPlayersList) 
        {
            if (player.onField == true && !player.IsSub(false))
            {
                if (player.fieldPositionEnum == MatchPlayer.FieldPositions.FC || player.fieldPositionEnum == MatchPlayer.FieldPositions.FCL || player.fieldPositionEnum == MatchPlayer.FieldPositions.FCR)
                {
                    cacheStr = cacheStr + player.skillSum.attack;
                }
                else if (player.fieldPositionEnum == MatchPlayer.FieldPositions.DC || player.fieldPositionEnum == MatchPlayer.FieldPositions.DL || player.fieldPositionEnum == MatchPlayer.FieldPositions.DCL || player.fieldPositionEnum == MatchPlayer.FieldPositions.DCR|| player.fieldPositionEnum == MatchPlayer.FieldPositions.DR)
                {
                    cacheStr = cacheStr + player.skillSum.defense;
                }
                else if (player.fieldPositionEnum == MatchPlayer.FieldPositions.GK)
                {
                    cacheStr = cacheStr + player.skillSum.goalkeeper;
                }
                else
                {
                    cacheStr = cacheStr + player.skillSum.midfield;
                }
            }
        }
        // Positive when strength rose; an unchanged total takes the decrease branch, and neither
        // animation plays on the first call.
        var strengthChange = cacheStr - currentTeamStrength; 
        if (currentTeamStrength >= cacheStr && ignoreFirstFieldChangeSound == false)
        {
            tacticsField.AnimateTeamStrength(false, strengthChange);
        }
        else if (currentTeamStrength < cacheStr && ignoreFirstFieldChangeSound == false)
        {
            tacticsField.AnimateTeamStrength(true, strengthChange);
            
        }
        // "n0" rounds to a whole number with group separators of the current culture, e.g. 1234.6
        // shows as "1,235" under an English culture.
        strength.text = cacheStr.ToString("n0");
        currentTeamStrength = cacheStr;
        
        // The first call seeds teamStrHolder so later sound choices compare against a real
        // baseline.
        if (ignoreFirstFieldChangeSound)
        {
            teamStrHolder = currentTeamStrength;
            ignoreFirstFieldChangeSound = false;
        }
        else
        {
            PlayFieldChangeSound();
        }
    }

    /// <summary>
    /// Plays the increase sound when strength did not fall since the last decision and the baseline
    /// is non-zero, otherwise the not-better sound; neither plays while SoundSource is busy, but
    /// the baseline is updated either way.
    /// </summary>
    private void PlayFieldChangeSound()
    {
        if (teamStrHolder <= currentTeamStrength && teamStrHolder != 0 && !SoundManager.Instance.SoundSource.isPlaying)
        {
            ConfigManager.Instance.soundConfig.tacticsPlayerLineupStrengthIncreased.Play();
        }
        else if(!SoundManager.Instance.SoundSource.isPlaying)
        {
            ConfigManager.Instance.soundConfig.tacticsPresetTacticsClickedNotBetter.Play();
        }
        teamStrHolder = currentTeamStrength;

    }

    // Update is called once per frame
    void Update()
    {
        // In a tutorial, dragging is only allowed at minute 78.
        if (_controller.matchRunningType == MatchController.MatchRunningType.TUTORIALMATCH && _controller.currentMinute != 78)
        {
            return;
        }
        // Casts from the pointer up to 1000 units each frame; on a miss rayHit keeps its default,
        // so its collider and transform are null.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit rayHit;
        Physics.Raycast(ray, out rayHit, 1000);

        // The drop is handled first and clears _draggedObject, so the follow step below is skipped
        // on the release frame.
        if (_draggedObject != null && Input.GetMouseButtonUp(0))
        {
            DropPlayerToPosition(rayHit);
            HidePositions();
        }

        if (_draggedObject != null && Input.GetMouseButton(0))
        {
            // Keeps the object's own z so only its screen position follows the pointer.
            Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            _draggedObject.transform.position = new Vector3(position.x, position.y, _draggedObject.transform.position.z);
            CheckForDoppablePosition(rayHit);
        }

        // Press-and-hold: a press on a tagged player starts timing, a release before a drag clears
        // it, and a hold over 0.3 s within 20 px starts the drag. Example: press at 10.0 s, still
        // held at 10.35 s having moved 12 px, so the drag begins.
        if (CheckIfMouseClickShouldStartDragDrop(rayHit))
        {
            //records when the click started to measure how long the mouse is held
            _clickTime = Time.time;
            _mouseDown = true;
            _mousePos = Input.mousePosition;
        }
        else if (_draggedObject == null && Input.GetMouseButtonUp(0))
        {
            //if the mouse isn't down, reset/disable vars
            _clickTime = -1;
            _mouseDown = false;
        }
        else if (_mouseDown && Time.time - _clickTime > 0.3f && CheckMousePos())
        {
            //if the mouse is held long enough without moving, start dragging the player
            _clickTime = -1;
            _mouseDown = false;
            if (rayHit.collider != null)
            {
                // The object under the pointer now, not where the press began, becomes the dragged
                // player.
                PickPlayerToDrag(rayHit.collider.gameObject);
            }
        }
    }
    /// <summary>
    /// Clears both click and drag selection, hides the icon and highlights, and calls
    /// PageManager.UnblockSliding.
    /// </summary>
    public void DeselectPlayer()
    {
        Debug.Log("que");
        _clickPlayerPicked = null;
        flyingMan.gameObject.SetActive(false);
        _draggedObject = null;
        _pickedParentGameObject = null;
        HidePositions();
        PageManager.UnblockSliding();
    }
    /// <summary>
    /// On release over a "TacticsFieldPlayer" collider the move is either rejected, leaving
    /// everything in place, or handed to the field; a release anywhere else cancels the drag.
    /// </summary>
    private void DropPlayerToPosition(RaycastHit rayHit)
    {
        if (rayHit.transform != null && rayHit.transform.tag != null && rayHit.transform.tag.Equals("TacticsFieldPlayer"))
        {
            FieldPositionBox fieldBox = rayHit.transform.GetComponent<FieldPositionBox>();
            FieldPositionBox pickedFieldBox = _pickedParentGameObject.GetComponent<FieldPositionBox>();
            

            //if this spot is disabled, just leave player where it ws
            bool leaveHeGoingBack = false;

            // Rejected targets: the bench once substitutions are used up, a subbed-out player, a
            // sub dropped onto a sub, and in a tutorial any target other than an FCR player.
            if (fieldBox.bench && _controller.subsDisabled)
            {
                leaveHeGoingBack = true;
            }
            if (fieldBox != null && fieldBox.playerbox != null && fieldBox.playerbox.player != null && fieldBox.playerbox.player.subbedOut)
            {
                leaveHeGoingBack = true;
            }
            if (fieldBox != null && fieldBox.playerbox != null && fieldBox.playerbox.player != null && fieldBox.playerbox.player.IsSub(false) && pickedFieldBox != null && pickedFieldBox.playerbox != null && pickedFieldBox.playerbox.player != null && pickedFieldBox.playerbox.player.IsSub(false))
            {
                leaveHeGoingBack = true;
            }

            if (_controller.matchRunningType == MatchController.MatchRunningType.TUTORIALMATCH && fieldBox == null)
            {
                leaveHeGoingBack = true;
            }
            if (_controller.matchRunningType == MatchController.MatchRunningType.TUTORIALMATCH && fieldBox != null && fieldBox.playerbox == null)
            {
                leaveHeGoingBack = true;
            }
            if (_controller.matchRunningType == MatchController.MatchRunningType.TUTORIALMATCH && fieldBox != null && fieldBox.playerbox != null && fieldBox.playerbox.player != null && fieldBox.playerbox.player.fieldPositionEnum != MatchPlayer.FieldPositions.FCR)
            {
                leaveHeGoingBack = true;
            }
            if (leaveHeGoingBack == true)
            {
                // flyingMan is the dragged object, so this hides the icon without changing any
                // box.
                _draggedObject.SetActive(false);
                _draggedObject = null;
                _pickedParentGameObject = null;
                HidePositions();
                return;
            }


            if (pickedFieldBox != null)
            {
                if (_controller.matchRunningType == MatchController.MatchRunningType.TUTORIALMATCH)
                {
                    // After the scripted substitution, TutorialSubsDisabled stops PickPlayerToDrag
                    // from starting it again; any exception from looking up the modal content is
                    // caught and ignored so the submit button still becomes usable.
                    tacticsField.SetPlayerFieldBox(fieldBox, pickedFieldBox.playerbox.player, false, true);
                    _controller.TutorialSubsDisabled = true;
                    try
                    {
                    LiveTactics_ModalContent currenContent = Modal.Instance.CurrentContent.GetComponentInChildren<LiveTactics_ModalContent>();
                    currenContent.fcr.GetComponent<Button>().onClick.RemoveAllListeners();
                    currenContent.sub5.GetComponent<Button>().onClick.RemoveAllListeners();
                    currenContent.glow.gameObject.SetActive(false);
                    }catch(Exception)
                    {}
                    this.liveTacticList.submit.buttonGraphics.GetComponent<Image>().sprite = ConfigManager.Instance.colorConfig.buttonGreen;
                    this.liveTacticList.submit.IsInteractable = true;
                    _controller.tutorialOverlay.SetTutorialMoment78Part4();

                }
                else
                {
                    tacticsField.SetPlayerFieldBox(fieldBox, pickedFieldBox.playerbox.player, false, true);
                }
            }

            flyingMan.gameObject.SetActive(false);
            _draggedObject = null;
            _pickedParentGameObject = null;
            HidePositions();
        }
        else
        {
            _draggedObject.SetActive(false);
            _draggedObject = null;
            _pickedParentGameObject = null;
            HidePositions();
        }
    }
    /// <summary>
    /// While dragging over a box, its highlight image is added to _hitBoxes again on every frame;
    /// over anything else the list is replaced with a new empty one.
    /// </summary>
    private void CheckForDoppablePosition(RaycastHit rayHit)
    {
        if (rayHit.transform != null && rayHit.transform.tag != null && rayHit.transform.tag.Equals("TacticsFieldPlayer"))
        {
            Image pickedTransformImage = rayHit.transform.GetComponent<FieldPositionBox>().positionHighlight;
            _hitBoxes.Add(pickedTransformImage);
        }
        else
        {
            _hitBoxes = new List<Image>();
        }
    }
    /// <summary>
    /// Starts a drag from a box. In a tutorial only the SUB5 player can be picked, and only until
    /// the substitution is done; then depleted moves, a bench player with substitutions used up, or
    /// a subbed-out bench player stop it.
    /// </summary>
    private void PickPlayerToDrag(GameObject pickedObject)
    {
        if (_controller.matchRunningType == MatchController.MatchRunningType.TUTORIALMATCH)
        {
            if (pickedObject.GetComponent<FieldPositionBox>().playerbox.player.fieldPositionEnum != MatchPlayer.FieldPositions.SUB5)
            {
                return;
            }
            if (_controller.TutorialSubsDisabled)
            {
                return;
            }
            _controller.tutorialOverlay.SetTutorialMoment78Part3();
        }
        if (_controller.movesDepleted)
            return;
        if (pickedObject.GetComponent<FieldPositionBox>() != null && pickedObject.GetComponent<FieldPositionBox>().playerbox != null &&
            ((pickedObject.GetComponent<FieldPositionBox>().playerbox.player.IsSub(false) && _controller.subsDisabled) || (pickedObject.GetComponent<FieldPositionBox>().playerbox.player.IsSub(false) &&
            pickedObject.GetComponent<FieldPositionBox>().playerbox.player.subbedOut)))
            return;

        SoundManager.Instance.soundConfig.tacticsTabPlayerSelected.Play();
        _pickedParentGameObject = pickedObject;
        if (_pickedParentGameObject.GetComponent<FieldPositionBox>() != null && _pickedParentGameObject.GetComponent<FieldPositionBox>().playerbox != null)
        {
            flyingMan.gameObject.SetActive(true);
            flyingMan.SetPicture(_pickedParentGameObject.GetComponent<FieldPositionBox>().playerbox.player);
            _draggedObject = flyingMan.gameObject;
            // Passing true keeps the world position when the icon is moved under this object.
            _draggedObject.transform.SetParent(transform, true);

            Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            _draggedObject.transform.position = new Vector3(position.x, position.y, _draggedObject.transform.position.z);
            _draggedObject.SetActive(true);
            // On-field players see every position, while bench players see only the bench and
            // occupied boxes.
            if (!_pickedParentGameObject.GetComponent<FieldPositionBox>().playerbox.player.IsSub(false))
            {
                ShowPositions(true);
            }
            else
            {
                ShowPositions(false);
            }
            tacticsField.SetMidAndDefSpacing(true);
            tacticsField.ColorForPlayerPositions(_pickedParentGameObject.GetComponent<FieldPositionBox>().playerbox.player, _pickedParentGameObject.GetComponent<FieldPositionBox>());
        }
        else
        {
            _pickedParentGameObject = null;
        }
    }
    /// <summary>
    /// True only on the frame the button goes down, with no drag or timed press in progress, over a
    /// scroller or field player tag.
    /// </summary>
    private bool CheckIfMouseClickShouldStartDragDrop(RaycastHit rayHit)
    {
        if (_draggedObject == null && Input.GetMouseButtonDown(0) && rayHit.transform != null && rayHit.transform.tag != null && rayHit.transform.tag.Equals("TacticsScrollerPlayer") && !_mouseDown)
        {
            return true;
        }
        if (_draggedObject == null && Input.GetMouseButtonDown(0) && rayHit.transform != null && rayHit.transform.tag != null && rayHit.transform.tag.Equals("TacticsFieldPlayer") && !_mouseDown)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Compares absolute coordinates per axis with a 20 px tolerance. Example: start (100,200) and
    /// now (115,190) give 15 and 10, so true; now (125,200) gives 25, so false.
    /// </summary>
    public bool CheckMousePos()
    {
        Vector3 currentMousePos = Input.mousePosition;
        if (Mathf.Abs(Mathf.Abs(_mousePos.x) - Mathf.Abs(currentMousePos.x)) > 20)
        {
            return false;
        }
        if (Mathf.Abs(Mathf.Abs(_mousePos.y) - Mathf.Abs(currentMousePos.y)) > 20)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Plays the select sound before the null check, then records the player and shows targets:
    /// every position for on-field non-subs, only bench and occupied boxes otherwise.
    /// </summary>
    private void PlayerPickedByClick(MatchPlayer player)
    {
        SoundManager.Instance.soundConfig.tacticsTabPlayerSelected.Play();
        if (player == null)
            return;
        _clickPlayerPicked = player;
        if (player.onField == true && player.IsSub(false) == false)
        {
            ShowPositions(true);
        }
        else
        {
            ShowPositions(false);
        }
        tacticsField.SetMidAndDefSpacing(true);
    }
    /// <summary>
    /// Applies the same rejection rules as the drag drop, minus the tutorial ones; whatever the
    /// outcome, the selection, spacing and highlight colors are reset and the deselect sound plays.
    /// </summary>
    private void PlayerDropByClickOnField(FieldPositionBox fieldBox)
    {
        Debug.Log("PlayerDropByClickOnField PlayerDropByClickOnField PlayerDropByClickOnField PlayerDropByClickOnField");
        //if this spot is disabled, just deselect and leave

        bool leaveHeGoingBack = false;

        if (fieldBox.bench && _controller.subsDisabled)
        {
            leaveHeGoingBack = true;
        }
        if (fieldBox != null && fieldBox.playerbox != null && fieldBox.playerbox.player != null && fieldBox.playerbox.player.subbedOut)
        {
            leaveHeGoingBack = true;
        }
        if (fieldBox != null && fieldBox.playerbox != null && fieldBox.playerbox.player != null && fieldBox.playerbox.player.IsSub(false) &&
            _clickPlayerPicked != null && _clickPlayerPicked.IsSub(false))
        {
            leaveHeGoingBack = true;
        }

        if (leaveHeGoingBack == false)
        {
            tacticsField.SetPlayerFieldBox(fieldBox, _clickPlayerPicked, false, true);
        }

        _clickPlayerPicked = null;
        HidePositions();
        tacticsField.SetMidAndDefSpacing(false);
        tacticsField.ColorAllHighlightsNormal();
        SoundManager.Instance.soundConfig.tacticsTabPlayerTabPlayerDeselected.Play();
        Debug.Log("que!");
    }
    /// <summary>
    /// Only dims subbed-out bench players to 0.6 alpha; blocking them is done by the checks in the
    /// pick and drop methods.
    /// </summary>
    public void DisablePlayerPositionVisually()
    {
        foreach (FieldPositionBox positionBox in tacticsField.fieldPositions)
        {
            if (positionBox.bench && positionBox.playerbox != null && positionBox.playerbox.player != null && positionBox.playerbox.player.subbedOut)
                positionBox.playerbox.GetComponent<CanvasGroup>().alpha = .6f;
        }
    }
    /// <summary>
    /// Dims every occupied bench box once substitutions are used up.
    /// </summary>
    public void DisableSubPositionsVisually()
    {
        foreach (FieldPositionBox positionBox in tacticsField.fieldPositions)
        {
            if (positionBox.bench == true && positionBox.playerbox != null)
                positionBox.playerbox.GetComponent<CanvasGroup>().alpha = .6f;
        }
    }
    /// <summary>
    /// Dims every occupied box, used when no moves are left.
    /// </summary>
    public void DisableAllPositionsVisually()
    {
        foreach (FieldPositionBox positionBox in tacticsField.fieldPositions)
        {
            if (positionBox.playerbox != null)
                positionBox.playerbox.GetComponent<CanvasGroup>().alpha = .6f;
        }
    }
    /// <summary>
    /// Occupied boxes stay visible with their highlight off, while empty boxes are hidden entirely.
    /// </summary>
    public void HidePositions()
    {
        foreach (FieldPositionBox positionBox in tacticsField.fieldPositions)
        {
            if (positionBox.boxSet == true)
            {
                positionBox.positionHighlight.gameObject.SetActive(false);
            }
            else
            {
                positionBox.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// With alreadyOnfield true every box is shown; with false only bench and occupied boxes are.
    /// Bench highlights stay off when substitutions are used up or the occupant is subbed out.
    /// </summary>
    public void ShowPositions(bool alreadyOnfield = false)
    {
        foreach (FieldPositionBox positionBox in tacticsField.fieldPositions)
        {
            if (positionBox.bench || positionBox.boxSet || alreadyOnfield)
            {
                positionBox.gameObject.SetActive(true);
                if (positionBox.bench)
                {
                    if (_controller.subsDisabled || (positionBox.playerbox != null && positionBox.playerbox.player != null && positionBox.playerbox.player.subbedOut))
                    {
                    }
                    else
                    {
                        positionBox.positionHighlight.gameObject.SetActive(true);
                    }
                }
                else
                {
                    positionBox.positionHighlight.gameObject.SetActive(true);
                }
            }
            else
            {
                positionBox.gameObject.SetActive(false);
                positionBox.positionHighlight.gameObject.SetActive(false);
            }
        }
        tacticsField.SetMidAndDefSpacing(true);
    }

    /// <summary>
    /// Builds form fields named orders[i][command] and par1 to par3, numbering from 0 in list
    /// order. Each command is the first three letters of the order type's name, lowercased; par1
    /// and par2 are player ids and par3 the position.
    /// </summary>
    private void PostSubmitChanges(List<LiveTacticsList.LiveOrder> listData, int min)
    {
        Debug.Log("PostSubmitChanges PostSubmitChanges");
        var submitDict = new Dictionary<string, string>();
        submitDict["match_id"] = _controller.matchId + string.Empty;
        submitDict["min"] = min + string.Empty;

        var changeHappened = false;

        var position = 0;

        if (listData != null)
        {
            foreach (var liveOrder in listData)
            {
                submitDict["orders[" + position + "][command]"] = liveOrder.type.ToString().ToLower().Substring(0, 3);
                if (liveOrder.player1 != null)
                {
                    submitDict["orders[" + position + "][par1]"] = liveOrder.player1.id + string.Empty;
                }

                if (liveOrder.player2 != null)
                {
                    submitDict["orders[" + position + "][par2]"] = liveOrder.player2.id + string.Empty;
                }

                if (liveOrder.position1 != MatchPlayer.FieldPositions.NONE)
                {
                    submitDict["orders[" + position + "][par3]"] = liveOrder.position1 + string.Empty.ToLower();
                }
                changeHappened = true;
                position = position + 1; 
            }
        }

        // The club's four stored strength values are summed, and any difference from the current
        // field strength alone counts as a change.
        var originalvalue = DataManager.Instance.Club.strenght.attacking + DataManager.Instance.Club.strenght.defending
            + DataManager.Instance.Club.strenght.midfeilding + DataManager.Instance.Club.strenght.goalkeeping;
        if (originalvalue != currentTeamStrength)
        {
            changeHappened = true;
        }

        // Style, focus and mentality orders continue the same index. Example: two list orders take
        // 0 and 1, so a changed focus becomes orders[2][command]=foc and a changed mentality
        // orders[3].
        if (attackStyleValue > 0 && _matchData.attackingStyle != attackStyleValue)
        {
            changeHappened = true;
            submitDict["orders[" + position + "][command]"] = "att";
            submitDict["orders[" + position + "][par1]"] = attackStyleValue + string.Empty;
            position = position + 1; 
        }

        if (focusSideValue > 0 && _matchData.focus != focusSideValue)
        {
            changeHappened = true;
            submitDict["orders[" + position + "][command]"] = "foc";
            submitDict["orders[" + position + "][par1]"] = focusSideValue + string.Empty;
            position = position + 1;
        }

        if (mentalityValue > 0 && _matchData.mentality != mentalityValue)
        {
            changeHappened = true;
            submitDict["orders[" + position + "][command]"] = "men";
            submitDict["orders[" + position + "][par1]"] = mentalityValue + string.Empty;
            position = position + 1;
        }
        foreach (KeyValuePair<string, string> kvp in submitDict)
        {
            Debug.Log("KEY: " + kvp.Key + "   VALUE: " + kvp.Value);
        }

        // Posts only when something changed; otherwise the subClicked flag set in OnSubmit is
        // cleared again.
        if (changeHappened)
        {
            APICallManager.Instance.Post(submitDict, "match/run-live-orders", OnLiveChangeSuccess);
        }
        else
        {
            Debug.Log("RESUME SHOULD BE CALLED");
            _controller.subClicked = false;
        }
    }
    /// <summary>
    /// The success callback only logs the response.
    /// </summary>
    private void OnLiveChangeSuccess(JObject data)
    {
        Debug.Log(data);

    }
}
