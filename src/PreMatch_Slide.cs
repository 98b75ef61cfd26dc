/*
 * Drives the pre-match screen, which places the two clubs' pitches side by side on one container
 * and lets the viewer swipe or tap between them. OnData is the entry point: it parses the server
 * payload into a PreMatch, fills labels and buttons, decides whether the kick-off button is
 * offered, snaps the container to the viewer's own pitch and starts EntryAnimation. SpawnField
 * builds the pitches lazily, and a flag makes sure they are created only once. SlideOver toggles
 * the container between x = 0 (home) and x = -640 (away) and tracks the current side in
 * showingAway. The swipe tutorial state is shared by OnData, SlideOver and the PlayerCard event
 * handlers, and OnDisable picks the music outcome from whether kick-off was pressed.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using Privelia;

/// <summary>
/// Prematch.
/// </summary>
public class PreMatch_Slide : Slide, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Holds the prematch matchType. The values "l", "c" and "cl" select the tournament button
    /// label, the stage label and the destination page, and the initial "0" matches none of them.
    /// </summary>
    private string tournamentButtonType = "0";

    //swiper bits//
    [Header("MoveContainer")]
    public GameObject moveable;

    [Header("Shirts")]
    public PhotoShootRequester homeShirt;
    public PhotoShootRequester awayShirt;

    [Header("Buttons")]

    public MainButton homeButton;
    public MainButton awayButton;

    public TextMeshProUGUI homeButtonManager;
    public TextMeshProUGUI awayButtonManager;


    public MainButton tournamentButton;

    //labels at top
    public TextMeshProUGUI stageLabel;

    //text at bottom bar
    public TextMeshProUGUI hometeamLevel;
    public TextMeshProUGUI awayteamlevel;

    //tutorial experience things
    public GameObject tutarrow;
    /// <summary>
    /// Set in OnData only when the kick-off button is offered; SlideOver reads it to decide whether
    /// to show the bouncing tutorial arrow.
    /// </summary>
    public bool isProceedReady;

    [Header("Personnel")]
    public GameObject personnel;
    public Image personnelImage;
    public TextMeshProUGUI personnelText;
    public Image personnelTextBackground;

    public TextMeshProUGUI notYourMatch;

    //goto match bits//
    public MainButton proceedToMatch;

    public GameObject cantProceed;
    public TextMeshProUGUI waitingForTeam;

    //field things
    [Header("MatchField")]
    public MatchField fieldPrefab;

    [Header("HomeFieldHolder")]
    public Transform homeFieldHolder;
    [Header("AwayFieldHolder")]
    public Transform awayFieldHolder;

    //Intro animations vars
    [Header("Intro Animation")]
    public bool introAnimationDone = false;
    public GameObject versusIcon;
    public GameObject leagueLevelHome;
    public GameObject leagueLevelAway;
    public GameObject groupStage;
    public GameObject character;
    public GameObject textField;
    public GameObject proceedPanel;

    public GameObject frame;
    /// <summary>
    /// Set by EntryPosition or moveMoveable when the viewer's club plays on that side; both stay
    /// false when the viewer's club is not in the match.
    /// </summary>
    bool teamIsAway = false;
    bool teamIsHome = false;


    /// <summary>
    /// True until the first SlideOver, which uses it to animate the newly revealed pitch's objects
    /// in exactly once.
    /// </summary>
    bool firstTimeSlide = true;
    /// <summary>
    /// Latch that allows one page change per drag gesture: OnDrag clears it after sliding and
    /// OnEndDrag sets it again.
    /// </summary>
    bool allowedToChangePage = true;

    /// <summary>
    /// Assigned in SpawnField. SlideOver and ActivateFieldItems call into these, which is why the
    /// team button handlers spawn the pitches before sliding.
    /// </summary>
    public MatchField aFieldReference;
    public MatchField hFieldReference;

    /// <summary>
    /// Instance returned by SpawnTutorialHand; the null checks before spawning keep a second hand
    /// from being requested while one exists.
    /// </summary>
    GameObject tutorialHandGameObject;

    /// <summary>
    /// PointerEventData.delta is the movement since the previous event, so the threshold applies to
    /// a single drag step rather than to the total drag distance. With DRAG_THRESHOLD_PERCENT = 1
    /// on a 1080-pixel-wide screen, one step must move more than 10.8 pixels.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        // A rightward flick is accepted only while the away pitch is showing, and a leftward one
        // only while the home pitch is showing. Each direction therefore slides toward the other
        // pitch and never past either end.
        if (allowedToChangePage && eventData.delta.x > Screen.width * DRAG_THRESHOLD_PERCENT / 100.0f && showingAway)
        {
            SlideOver();
            allowedToChangePage = false;
        }
        if (allowedToChangePage && eventData.delta.x < -Screen.width * DRAG_THRESHOLD_PERCENT / 100.0f && !showingAway)
        {
            SlideOver();
            allowedToChangePage = false;
        }
    }

    /// <summary>
    /// Re-arms the latch so the next drag gesture can slide once more.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        allowedToChangePage = true;
    }

    /// <summary>
    /// Set when the payload carries the "another_match_live" error; it replaces the kick-off button
    /// with the blocked message.
    /// </summary>
    bool blockPlay = false;

    public GameObject proceedIsBlock;
    public TextMeshProUGUI proceedTextBlocked;

    /// <summary>
    /// True when the container sits at x = -640 with the away pitch in view; SlideOver flips it on
    /// every call.
    /// </summary>
    bool showingAway = false;

    /// <summary>
    /// Name of the club opposite the viewer's, substituted into the blocked message. For a viewer
    /// whose club is not playing, it is the home club's name.
    /// </summary>
    string awayTeamBlocking;

    /// <summary>
    /// Written by IsMyTeamPlaying when the viewer's club is the home side.
    /// </summary>
    bool amHome = false;

    /// <summary>
    /// Chooses the music behaviour in OnDisable: fade out when leaving for the match center,
    /// otherwise restore loudness.
    /// </summary>
    bool goToMatchButtonPressed = false;

    /// <summary>
    /// Each subscription made here is undone in OnDisable, so an enable/disable pair leaves no
    /// handler attached.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        if (Config.GAME == Config.GAMES.WSM)
        {
            personnelTextBackground.color = new Color(0f, 0f, 0f, 0.294f);
        }

        // The personnel image's active state set here is read later by OnData to choose between
        // the assistant manager's message and the fallback text. OnEnable has to run before OnData
        // for that choice to match.
        PersonnelTypes availablePersonnel = UtilityFunctions.CheckAvailablePersonnel (PersonnelTypes.ASSISTANT_MANAGER);
		if (availablePersonnel == PersonnelTypes.ASSISTANT_MANAGER) {
			personnelImage.gameObject.SetActive (true);
			personnelImage.sprite = UtilityFunctions.CheckAvailablePersonnelSprite (PersonnelTypes.ASSISTANT_MANAGER);
		} else {
			personnelImage.gameObject.SetActive (false);
		}
		// The handler is assigned rather than added, so re-enabling the slide replaces it instead
		// of stacking another.
		tournamentButton.ButtonClick =  new MainButton.ButtonClickEvent(GoToTournament);
        SoundManager.Instance.soundConfig.preMatchBlueBoxEntryAndRollOutAnimation.Play();

        // Hides the tutorial hand while a 3D player card is open and brings it back when the card
        // is destroyed.
        PlayerCard.OnPlayerCard3DSpawn += RemoveTutorialHand;
        PlayerCard.OnPlayerCard3DDestroy += ShowTutorialHand;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        PlayerCard.OnPlayerCard3DSpawn -= RemoveTutorialHand;
        PlayerCard.OnPlayerCard3DDestroy -= ShowTutorialHand;
        // The hand lives on the page manager's effect layer, not under this slide, so it has to be
        // removed explicitly when the slide goes away.
        RemoveTutorialHand();

        if (!goToMatchButtonPressed)
        {
            SoundManager.Instance.AlterMusicLoudness(1.0f, 0.08f);
        }
        else
        {
            SoundManager.Instance.FadeOutMusic(4.0f);
        }
    }

	/// <summary>
	/// Full payload kept for the kick-off handler, which rechecks prep_status and passes the
	/// payload on to the match center.
	/// </summary>
	JObject matchData;

	/// <summary>
	/// Kept for OnDataSuccess, which runs after the prep request returns and needs the id outside
	/// the closure.
	/// </summary>
	long matchIdToSend;

    /// <summary>
    /// Parsed model shared by SpawnField, StageLabelContent, GoToTournament and startMovement; it
    /// only exists after OnData has run.
    /// </summary>
    PreMatch preMatchData;

    /// <summary>
    /// Entry point for the server response. It returns without touching the UI unless data.prematch
    /// exists. Otherwise it fills the model, labels and proceed area, positions the container,
    /// schedules the tutorial hand and runs EntryAnimation, in that order.
    /// </summary>
    public void OnData(JObject jObject, long matchId)
    {

        if (!JsonUtilityFunctions.CheckIfJTokenExists(jObject["data"]) || !JsonUtilityFunctions.CheckIfJTokenExists(jObject["data"]["prematch"]))
        {
            return;
        }

        // The error check comes after the prematch check, so a blocked match still renders its
        // teams.
        if (JsonUtilityFunctions.CheckIfJTokenExists(jObject["error"]) && jObject["error"].ToObject<string>().Equals("another_match_live"))
        {
            blockPlay = true;
        }

		matchData = jObject;
        JToken jTokenPreMatch = jObject["data"]["prematch"];
        preMatchData = new PreMatch(jTokenPreMatch, jObject["data"]["home_team"], jObject["data"]["away_team"]);

		// Both shirts get their render size before their textures are set.
		homeShirt.CustomRenderSize = 512;
		awayShirt.CustomRenderSize = 512;

        homeShirt.SetTexture(preMatchData.clubs.home.kit, true);
        awayShirt.SetTexture(preMatchData.clubs.away.kit, true);

		matchIdToSend = matchId;

		// If the viewer's club is home, the away club's medium name is used; otherwise the home
		// club's name is used.
		awayTeamBlocking = (preMatchData.clubs.home.id == DataManager.Instance.CLUBID) ? preMatchData.clubs.away.nameMed : preMatchData.clubs.home.nameMed;

        tournamentButtonType = preMatchData.matchType;

        // Must come after tournamentButtonType is assigned, because the tournament label is picked
        // from it.
        SetSlidePositionAndButtons(preMatchData);

        // Besides the check, this call also sets amHome when the viewer's club is at home.
        if (IsMyTeamPlaying(preMatchData))
        {
            if (personnelImage.gameObject.activeSelf)
            {
                personnelText.text = preMatchData.personnelMessage + "";
            }
            else
            {
                personnelText.text = I2.Loc.ScriptLocalization.Get("Matches/Prematch/noassman_text") + "";
            }

            // Kick-off is offered when play is not blocked and either play_now is true or
            // prep_status is present at all, whatever its value.
            if ((!blockPlay && matchData["data"]["play_now"].ToObject<bool>()) ||
                (!blockPlay && JsonUtilityFunctions.CheckIfJTokenExists(matchData["data"]["prep_status"])))
            {
                SoundManager.Instance.soundConfig.preMatchMusic.Play();

                isProceedReady = true;

                proceedIsBlock.SetActive(false);
                cantProceed.SetActive(false);
                proceedToMatch.gameObject.SetActive(true);
                proceedToMatch.SetLabel("<sprite=29>" + I2.Loc.ScriptLocalization.Get("Matches/Kick-off"));
                proceedToMatch.ButtonColor = MainButton.ButtonColors.Orange;
                // The handler reads matchData at click time, so it uses whatever payload the
                // latest OnData stored.
                proceedToMatch.ButtonClick = delegate
                {
                    // An explicit false prep_status means the match must first be marked prepped
                    // on the server, and navigation then happens in OnDataSuccess. When
                    // prep_status is missing or true, the page opens at once with the payload
                    // attached.
                    if(JsonUtilityFunctions.CheckIfJTokenExists(matchData["data"]["prep_status"]) && !matchData["data"]["prep_status"].ToObject<bool>())
                    {
                        ShowLoadingOverlay();
                        Dictionary<string, string> sendDict = new Dictionary<string, string>();

                        sendDict["match_id"] = matchId + "";

                        APICallManager.Instance.Post(sendDict, "match/set-match-prepped", OnDataSuccess);
                    }
                    else
                    {
                        PageManager.Instance.ShowPage(PageState.Page_MatchCenter, PageOptions.GetInstance("matchId", matchId).SetData(matchData));
                        goToMatchButtonPressed = true;
                    }

                    // Runs whichever branch above was taken. It sets the first-match flag, so the
                    // analytics tutorial event is sent only while that flag is still unset.
                    if(!DataManager.Instance.PROCEED_TO_FIRST_MATCH)
                    {
                        DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken,
                            DataManager.Instance.USERID.ToString(),
                            (int) TutorialStageEnum.TUTORIAL_STAGE_TWO, (int) TutorialEvent.PREMATCH_SWIPE, 
                            (int) TutorialStateEnum.COMPLETED, (int) TutorialSkipAmountEnum.SKIP_AMOUNT_TWO);
                                                            
                        DataManager.Instance.SetProceedToFirstRealMatch(true);
                    }
                };
            }
            else if (blockPlay)
            {
                proceedIsBlock.SetActive(true);
                proceedTextBlocked.text = I2.Loc.ScriptLocalization.Get("Matches/awayteam_inlive");
                // The localized text carries a [club] placeholder, which is replaced with the
                // other club's name.
                proceedTextBlocked.text = proceedTextBlocked.text.Replace("[club]", awayTeamBlocking);
            }
            else
            {

                // Neither blocked nor ready: the waiting state is shown instead of any button.
                proceedIsBlock.SetActive(false);
                proceedToMatch.gameObject.SetActive(false);
                cantProceed.SetActive(true);
                waitingForTeam.gameObject.SetActive(true);

            }
        }
        else
        {
            // The viewer's club is not in this match, so every proceed control and the personnel
            // panel are hidden in favour of the not-your-match note.
            proceedIsBlock.SetActive(false);
            cantProceed.SetActive(false);
            personnel.gameObject.SetActive(false);
            proceedToMatch.gameObject.SetActive(false);
            notYourMatch.gameObject.SetActive(true);
        }

        // Snaps the container to the viewer's pitch before the entry animation. It also sets
        // teamIsHome or teamIsAway, which the delayed tutorial-hand spawn below reads.
        EntryPosition(preMatchData);

        if (!TutorialProgress.IsEventCompleted(TutorialEvent.PREMATCH_SWIPE) && tutorialHandGameObject == null)
        {
            // After a half-second delay, home-side viewers get the hand at (90, -70) in the
            // swipe-right state. Everyone else gets the mirrored hand at (-90, -70) swiping left.
            LeanTween.delayedCall(0.5f, () =>
            {
                if (teamIsHome)
                {
                    ConfigManager.Instance.prefabConfig.SpawnTutorialHand(new Vector2(90.0f, -70.0f), TutorialHandController.TutorialHandState.SWIPE_RIGHT, out tutorialHandGameObject);
                }
                else
                {
                    ConfigManager.Instance.prefabConfig.SpawnTutorialHand(new Vector2(-90.0f, -70.0f), TutorialHandController.TutorialHandState.SWIPE_LEFT, out tutorialHandGameObject);
                }
            });
        }

        EntryAnimation();
	}

    /// <summary>
    /// Latch for SpawnField. It is never cleared, so the pitches are built once per instance.
    /// </summary>
    bool fieldSpawned = false;


    /// <summary>
    /// Builds both pitches from the lineups and parks their objects out of view. The entry
    /// animation, both team buttons and moveMoveable all call it, and the flag turns every call
    /// after the first into a no-op.
    /// </summary>
    private void SpawnField()
        {
        if (!fieldSpawned)
        {
            fieldSpawned = true;
            // Whether the player's club is at home; the same value is passed to both pitches.
            bool amHomeTeam = preMatchData.clubs.home.id == DataManager.Instance.CLUBID;

            // Scale and position are reset after parenting so the instance sits at the holder's
            // origin at unit scale.
            var homeField = Instantiate(fieldPrefab);
            homeField.transform.SetParent(homeFieldHolder);
            homeField.transform.localScale = new Vector3(1, 1, 1);
            homeField.transform.localPosition = new Vector3(0, 0, 0);

            //attack star
            homeField.attackStyle = preMatchData.clubs.homeAttacking;

            // InitField runs before HidePositions and the strength calculation, so both of those
            // work on the populated pitch.
            homeField.InitField(preMatchData.clubs.homeLineup, preMatchData.clubs.home.id);
            //not visible until it animates
            homeField.HidePositions();

            hFieldReference = homeField;

            homeField.CalculateStrenght(preMatchData.clubs.homeLineup);
            // The second argument marks this as the home pitch; the away pitch below passes false
            // with the same other arguments.
            homeField.SetButtonClicks(IsMyTeamPlaying(preMatchData), true, amHomeTeam, preMatchData.clubs.home.id);

            homeField.SetFieldStance(preMatchData.clubs.homeMent);

            homeField.HomeMoveObjectsOut();
            //Start away team here
            var awayField = Instantiate(fieldPrefab);
            awayField.transform.SetParent(awayFieldHolder);
            awayField.transform.localScale = new Vector3(1, 1, 1);
            awayField.transform.localPosition = new Vector3(0, 0, 0);
            //attack star
            awayField.attackStyle = preMatchData.clubs.awayAttacking;

            awayField.InitField(preMatchData.clubs.awayLineup, preMatchData.clubs.away.id);

            //dont show until animates
            awayField.HidePositions();

            aFieldReference = awayField;


            awayField.CalculateStrenght(preMatchData.clubs.awayLineup);
            awayField.SetButtonClicks(IsMyTeamPlaying(preMatchData), false, amHomeTeam, preMatchData.clubs.away.id);
            awayField.SetFieldStance(preMatchData.clubs.awayMent);
            awayField.AwayMoveObjectsOut();

            // Top players are set only after both pitches exist.
            homeField.SetTopPlayers();
            awayField.SetTopPlayers();

            // Animates in only the viewer's own pitch; the other pitch waits for the first
            // SlideOver.
            ActivateFieldItems();
            }
        }

    /// <summary>
    /// Callback for set-match-prepped. It opens the match center only when the response has no
    /// error, and it does not attach the payload that the direct path passes.
    /// </summary>
    private void OnDataSuccess(JObject data)
    {
        HideLoadingOverlay();
        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            PageManager.Instance.ShowPage(PageState.Page_MatchCenter, PageOptions.GetInstance("matchId", matchIdToSend));
            goToMatchButtonPressed = true;
        }
    }


    /// <summary>
    /// Two tween chains start together. In the first, the container fades in over 0.2 s and then
    /// the pitches spawn. Next, the frame grows from 0.2 scale, first in X over 0.2 s and then in Y
    /// over 0.4 s, and the shirts fade and slide from ±300 to -137 and 140 after 0.4 s. In the
    /// second chain, the frame fades in after 0.7 s and the remaining widgets then fade in with
    /// delays staggered from 0.3 to 0.6 s.
    /// </summary>
    public void EntryAnimation()
    {
        frame.transform.localScale = new Vector2(0.2f, 0.2f);

        homeShirt.gameObject.transform.localPosition = new Vector2(-300, homeShirt.transform.localPosition.y);
        awayShirt.gameObject.transform.localPosition = new Vector2(300, awayShirt.transform.localPosition.y);

        LeanTween.alphaCanvas(moveable.GetComponent<CanvasGroup>(), 1, 0.2f).setEase(LeanTweenType.easeInCirc).onComplete = () =>
        {
            SpawnField();

            LeanTween.scaleX(frame, 1, 0.2f).setEase(LeanTweenType.easeInCirc).onComplete = () =>
        {
            LeanTween.scaleY(frame, 1, 0.4f).setEase(LeanTweenType.easeInCirc);
        };

            LeanTween.alphaCanvas(homeShirt.GetComponent<CanvasGroup>(), 1, 0.3f).setEase(LeanTweenType.easeInCirc).setDelay(0.4f);
            LeanTween.alphaCanvas(awayShirt.GetComponent<CanvasGroup>(), 1, 0.3f).setEase(LeanTweenType.easeInCirc).setDelay(0.4f);

            LeanTween.moveLocalX(homeShirt.gameObject, -137, 0.5f).setEase(LeanTweenType.easeOutQuart).setDelay(0.4f);
            LeanTween.moveLocalX(awayShirt.gameObject, 140, 0.5f).setEase(LeanTweenType.easeOutQuart).setDelay(0.4f);

        };

        LeanTween.alpha(frame.GetComponent<RectTransform>(), 1, 0.2f).setDelay(0.7f).onComplete = () =>
        {
            LeanTween.alphaCanvas(versusIcon.GetComponent<CanvasGroup>(), 1, 0.4f).setDelay(0.3f);
            LeanTween.alphaCanvas(homeButton.GetComponent<CanvasGroup>(), 1, 0.4f).setDelay(0.3f);
            LeanTween.alphaCanvas(awayButton.GetComponent<CanvasGroup>(), 1, 0.4f).setDelay(0.3f);

            LeanTween.alphaCanvas(tournamentButton.GetComponent<CanvasGroup>(), 1, 0.4f).setDelay(0.35f);
            LeanTween.alphaCanvas(groupStage.GetComponent<CanvasGroup>(), 1, 0.4f).setDelay(0.45f);


            LeanTween.alphaCanvas(character.GetComponent<CanvasGroup>(), 1, 0.4f).setDelay(0.47f);
            LeanTween.alphaCanvas(textField.GetComponent<CanvasGroup>(), 1, 0.4f).setDelay(0.5f);
            LeanTween.alphaCanvas(proceedPanel.GetComponent<CanvasGroup>(), 1, 0.4f).setDelay(0.6f);
            LeanTween.alphaCanvas(proceedToMatch.GetComponent<CanvasGroup>(), 1, 0.4f).setDelay(0.6f);

        };
    }

    /// <summary>
    /// Animated counterpart of EntryPosition that uses the stored model; it does nothing when the
    /// viewer's club is not playing.
    /// </summary>
    public void startMovement()
    {
        moveMoveable(preMatchData);
    }

    /// <summary>
    /// Slides over 0.2 s to x = 0 for a home viewer or to -640 for an away viewer, then spawns the
    /// pitches.
    /// </summary>
    public void moveMoveable(PreMatch data)
    {
        if (IsMyTeamPlaying(data))
        {
            if (data.clubs.home.id == DataManager.Instance.CLUBID)
            {
                LeanTween.moveLocalX(moveable, 0, 0.2f).setEase(LeanTweenType.easeInOutCirc).onComplete = () =>
                 {
                     SpawnField();
                 };
                teamIsHome = true;
            }
            else
            {
                LeanTween.moveLocalX(moveable, -640, 0.2f).setEase(LeanTweenType.easeInOutCirc).onComplete = () =>
                {
                    SpawnField();
                };
				teamIsAway = true;
            }
        }
    }

    /// <summary>
    /// Makes the same choice as moveMoveable, but the zero-duration tween snaps the container into
    /// place and no pitches are spawned.
    /// </summary>
    public void EntryPosition(PreMatch data)
    {
        if (IsMyTeamPlaying(data))
        {
            if (data.clubs.home.id == DataManager.Instance.CLUBID)
            {
                LeanTween.moveLocalX(moveable, 0, 0.0f);
                teamIsHome = true;
            }
            else
            {
                LeanTween.moveLocalX(moveable, -640, 0.0f);
                teamIsAway = true;
            }
        }
    }

	/// <summary>
	/// Home viewers get the home pitch and away viewers the away pitch; when the viewer's club is
	/// not playing, it falls back to the home pitch.
	/// </summary>
	public void ActivateFieldItems()
	{
		if (teamIsHome) {
			hFieldReference.MoveObjectsIn();
		} else if (teamIsAway) {
			aFieldReference.MoveObjectsIn();
		} else {
			hFieldReference.MoveObjectsIn ();
		}
	}

    /// <summary>
    /// Any other type does nothing, and SetSlidePositionAndButtons hides the button in that case.
    /// The league options always come from the home club's division, type and group.
    /// </summary>
    void GoToTournament()
    {
        if (tournamentButtonType.Equals("l"))
        {
            PageOptions options = new PageOptions();
            options.Add("division_num", preMatchData.clubs.home.division);
            options.Add("division_type", preMatchData.clubs.home.LeagueLevelTypeAbbr);
            options.Add("group", preMatchData.clubs.home.group);
            PageManager.Instance.ShowPage(PageState.Page_League_Redirect, options);
        }
        else if (tournamentButtonType.Equals("c"))
        {
            PageManager.Instance.ShowPage(PageState.Page_Tournaments_Cup);
        }
        else if (tournamentButtonType.Equals("cl"))
        {
            PageManager.Instance.ShowPage(PageState.Page_Tournaments_ChampionsLeagueHub);
        }
    }

    /// <summary>
    /// Returns an empty string for any type or status not listed.
    /// </summary>
    private string StageLabelContent(int tournamentType)
    {
        string labelText = string.Empty;

        // Fills [match_number] with matchStatus and [total_rounds] with a fixed "13"; for example,
        // matchStatus 5 puts 5 in the number placeholder.
        if(tournamentType == 1)
        {
            labelText = I2.Loc.ScriptLocalization.Get("Matches/NextMatch/MatchdayXofY");
            labelText = labelText.Replace("[match_number]", preMatchData.matchStatus + "");
            labelText = labelText.Replace("[total_rounds]", "13");
        }
        else if(tournamentType == 2)
        {
            // matchStatus counts rounds back from the final: 1 is the final, 4 the round of 16, 5
            // the round of 32, and 6 to 9 become generic rounds 4 down to 1.
            if (preMatchData.matchStatus == 1)
            {
                labelText = I2.Loc.ScriptLocalization.Get("Tournaments/RoundNames/Final");
            }
            else if (preMatchData.matchStatus == 2)
            {
                labelText = I2.Loc.ScriptLocalization.Get("Tournaments/RoundNames/SemiFinal");
            }
            else if (preMatchData.matchStatus == 3)
            {
                labelText = I2.Loc.ScriptLocalization.Get("Tournaments/RoundNames/QuarterFinal");
            }
            else if (preMatchData.matchStatus == 4)
            {
                labelText = I2.Loc.ScriptLocalization.Get("Tournaments/RoundNames/Roundof16");
            }
            else if (preMatchData.matchStatus == 5)
            {
                labelText = I2.Loc.ScriptLocalization.Get("Tournaments/RoundNames/Roundof32");
            }
            else if (preMatchData.matchStatus == 6)
            {
                labelText = I2.Loc.ScriptLocalization.Get("Tournaments/RoundNames/Round") + " 4";
            }
            else if (preMatchData.matchStatus == 7)
            {
                labelText = I2.Loc.ScriptLocalization.Get("Tournaments/RoundNames/Round") + " 3";
            }
            else if (preMatchData.matchStatus == 8)
            {
                labelText = I2.Loc.ScriptLocalization.Get("Tournaments/RoundNames/Round") + " 2";
            }
            else if (preMatchData.matchStatus == 9)
            {
                labelText = I2.Loc.ScriptLocalization.Get("Tournaments/RoundNames/Round") + " 1";
            }
        }
        else if(tournamentType == 3)
        {
            // Only statuses 1 to 5 are mapped here, and 5 is the group stage.
            if (preMatchData.matchStatus == 1)
            {
                labelText = I2.Loc.ScriptLocalization.Get("Tournaments/RoundNames/Final");
            }
            else if (preMatchData.matchStatus == 2)
            {
                labelText = I2.Loc.ScriptLocalization.Get("Tournaments/RoundNames/SemiFinal");
            }
            else if (preMatchData.matchStatus == 3)
            {
                labelText = I2.Loc.ScriptLocalization.Get("Tournaments/RoundNames/QuarterFinal");
            }
            else if (preMatchData.matchStatus == 4)
            {
                labelText = I2.Loc.ScriptLocalization.Get("Tournaments/RoundNames/Roundof16");
            }
            else if (preMatchData.matchStatus == 5)
            {
                labelText = I2.Loc.ScriptLocalization.Get("Tournaments/RoundNames/Group Stage");
            }
        }
        return labelText;
    }

    /// <summary>
    /// Must run after tournamentButtonType is set. It seeds showingAway so the first slide leads
    /// away from the viewer's own pitch, and it writes the labels for both sides.
    /// </summary>
    public void SetSlidePositionAndButtons(PreMatch data)
    {
        if (IsMyTeamPlaying(data))
        {
            if (data.clubs.home.id == DataManager.Instance.CLUBID)
            {
                showingAway = false;
                // The viewer's own manager line gets the tint=2 sprite variant.
                homeButton.SetLabel(data.clubs.home.nameMed + InlineFlags.getFlag(data.clubs.home.country));
                awayButton.SetLabel(data.clubs.away.nameMed + InlineFlags.getFlag(data.clubs.away.country));
                homeButtonManager.text = "<sprite=10 tint=2> " + data.clubs.home.managerName;
                awayButtonManager.text = "<sprite=10> " + data.clubs.away.managerName;
            }
            else
            {
                showingAway = true;
                homeButton.SetLabel(data.clubs.home.nameMed + InlineFlags.getFlag(data.clubs.home.country));
                awayButton.SetLabel(data.clubs.away.nameMed + InlineFlags.getFlag(data.clubs.away.country));
                homeButtonManager.text = "<sprite=10> " + data.clubs.home.managerName;
                awayButtonManager.text = "<sprite=10 tint=2> " + data.clubs.away.managerName;
            }
        }
        else
        {
            // The viewer's club is not playing, so showingAway keeps its current value and both
            // manager lines use the untinted sprite.
            homeButton.SetLabel(data.clubs.home.nameMed + InlineFlags.getFlag(data.clubs.home.country));
            awayButton.SetLabel(data.clubs.away.nameMed + InlineFlags.getFlag(data.clubs.away.country));
            homeButtonManager.text = "<sprite=10> " + data.clubs.home.managerName;
            awayButtonManager.text = "<sprite=10> " + data.clubs.away.managerName;

        }

        // Both team buttons spawn the pitches if needed and then toggle, so tapping either button
        // switches sides rather than jumping to that team.
        homeButton.ButtonClick = delegate
        {
            {
                SpawnField();
                SlideOver();
            }
        };

        stageLabel.gameObject.SetActive(true);
        tournamentButton.gameObject.SetActive(true);

        if (tournamentButtonType.Equals("l"))
        {
            
            tournamentButton.labelText.text = I2.Loc.ScriptLocalization.Get("Tournaments/TourneyNames/League");
            stageLabel.text = StageLabelContent(1);
        }
        else if (tournamentButtonType.Equals("c"))
        {
            tournamentButton.labelText.text = I2.Loc.ScriptLocalization.Get("Tournaments/TourneyNames/Cup");
            stageLabel.text = StageLabelContent(2);
        }
        else if (tournamentButtonType.Equals("cl"))
        {
            tournamentButton.labelText.text = I2.Loc.ScriptLocalization.Get("Tournaments/TourneyNames/Champions League");
            stageLabel.text = StageLabelContent(3);
        }
		else
		{
			// An unknown match type hides both the tournament button and the stage label.
			tournamentButton.gameObject.SetActive(false);
			stageLabel.gameObject.SetActive (false);
		}


        // Without a league type, the icon is left as it is and the raw division number is shown.
        if (data.clubs.home.hasLeagueType)
        {
            leagueLevelHome.GetComponent<Image> ().sprite = Club.ClubLeagueTypeIconFromToken(data.clubs.home.league_type);
            hometeamLevel.text = Club.GetLeagueDivisionText(data.clubs.home.league_type, data.clubs.home.league_division);
        }
        else
        {
            hometeamLevel.text = data.clubs.home.league_division + "";
        }

        if (data.clubs.away.hasLeagueType)
        {
            leagueLevelAway.GetComponent<Image> ().sprite = Club.ClubLeagueTypeIconFromToken(data.clubs.away.league_type);
            awayteamlevel.text = Club.GetLeagueDivisionText(data.clubs.away.league_type, data.clubs.away.league_division);
        }
        else
        {
            awayteamlevel.text = data.clubs.away.league_division + "";
        }


        // The viewer's club is highlighted in yellow on whichever side it plays.
        if (data.clubs.home.id == DataManager.Instance.CLUBID)
        {
            homeButtonManager.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);  
            homeButton.labelText.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
        }
        if (data.clubs.away.id == DataManager.Instance.CLUBID)
        {
            awayButtonManager.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
            awayButton.labelText.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
        }

        awayButton.ButtonClick = delegate
        {
                SpawnField();
                SlideOver();
        };
    }

    /// <summary>
    /// Toggles between the pitches over 0.4 s and plays the swipe sound 0.25 s in. The arrow check
    /// runs before CompleteTutorial, so the bouncing arrow appears on the slide that completes the
    /// swipe step and not on later slides.
    /// </summary>
    public void SlideOver()
    {
        if (showingAway)
        {
            showingAway = false;
            LeanTween.moveLocalX(moveable, 0, 0.4f).setEase(LeanTweenType.easeOutExpo);
            LeanTween.delayedCall(0.25f, () =>
            {
                SoundManager.Instance.soundConfig.preMatchSwipeToSeeOtherTeamsField.Play();
            });

            if (proceedToMatch != null && isProceedReady && !TutorialProgress.IsEventCompleted(TutorialEvent.PREMATCH_SWIPE))
            {
                tutarrow.SetActive(true);
                // A loop count of -1 repeats the ping-pong indefinitely.
                LeanTween.moveLocalY(tutarrow, 40, 0.7f).setEase(LeanTweenType.easeInSine).setLoopPingPong(-1);
            }

            // Coming back from the away pitch, the first slide animates the home pitch's objects
            // in, because the away pitch was the one already activated.
            if (firstTimeSlide)
            {
                hFieldReference.MoveObjectsIn();
                firstTimeSlide = false;
            }
        }
        else
        {
            showingAway = true;
            LeanTween.moveLocalX(moveable, -640, 0.4f).setEase(LeanTweenType.easeOutExpo);
            LeanTween.delayedCall(0.25f, () =>
            {
                SoundManager.Instance.soundConfig.preMatchSwipeToSeeOtherTeamsField.Play();
            });

            if (proceedToMatch != null && isProceedReady && !TutorialProgress.IsEventCompleted(TutorialEvent.PREMATCH_SWIPE))
            {
                tutarrow.SetActive(true);
                LeanTween.moveLocalY(tutarrow, 40, 0.7f).setEase(LeanTweenType.easeInSine).setLoopPingPong(-1);
            }

            if (firstTimeSlide)
            {
                aFieldReference.MoveObjectsIn();
                firstTimeSlide = false;
            }
        }

        // The first slide, by drag or by button, marks the swipe tutorial as done.
        if (!TutorialProgress.IsEventCompleted(TutorialEvent.PREMATCH_SWIPE))
        {
            CompleteTutorial();
        }
    }

    /// <summary>
    /// Also sets amHome when the viewer's club is the home side; it never sets amHome back to
    /// false.
    /// </summary>
    public bool IsMyTeamPlaying(PreMatch data)
    {
        if (data.clubs.home.id == DataManager.Instance.CLUBID)
        {
            amHome = true;
            return true;
        }
        if (data.clubs.away.id == DataManager.Instance.CLUBID)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Percentage of the screen width that a single drag step must exceed; see OnDrag.
    /// </summary>
    public const float DRAG_THRESHOLD_PERCENT = 1;

    /// <summary>
    /// Repeats the spawn logic from OnData when a 3D player card closes, as long as the swipe step
    /// is unfinished and no hand exists.
    /// </summary>
    void ShowTutorialHand()
    {
        if (!TutorialProgress.IsEventCompleted(TutorialEvent.PREMATCH_SWIPE) && tutorialHandGameObject == null)
        {
            LeanTween.delayedCall(0.5f, () =>
            {
                if (teamIsHome)
                {
                    ConfigManager.Instance.prefabConfig.SpawnTutorialHand(new Vector2(90.0f, -70.0f), TutorialHandController.TutorialHandState.SWIPE_RIGHT, out tutorialHandGameObject);
                }
                else
                {
                    ConfigManager.Instance.prefabConfig.SpawnTutorialHand(new Vector2(-90.0f, -70.0f), TutorialHandController.TutorialHandState.SWIPE_LEFT, out tutorialHandGameObject);
                }
            });
        }
    }

    /// <summary>
    /// Does nothing when no hand has been spawned.
    /// </summary>
    void RemoveTutorialHand()
    {
        if (tutorialHandGameObject != null)
        {
            PageManager.Instance.RemoveObjectFromEffectLayer(tutorialHandGameObject);
        }
    }

    /// <summary>
    /// Removes the hand before marking the event, so the hand disappears in the same call that
    /// completes the step.
    /// </summary>
    void CompleteTutorial()
    {
        RemoveTutorialHand();

        TutorialProgress.MarkEventAsCompleted(TutorialEvent.PREMATCH_SWIPE);
    }
}
