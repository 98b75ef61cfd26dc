/*
 * Runs the scripted tutorial match on top of MatchController. InitTutMatch subscribes the tutorial
 * handlers, resets counters and loads match data from the tutorial/get-fake-match endpoint unless
 * data is passed in. While running, Update advances an elapsed clock and, whenever no action is
 * playing, turns it into a match minute; RunTutorialMatchTimerActions pauses at scripted minutes
 * to show a staff modal or overlay steps, and ContinueWithMatch resumes play. The last handled
 * minute is saved to PlayerPrefs so OnTutMatchStart can resume from a checkpoint or end an already
 * finished tutorial.
 */
using I2.Loc;
using Newtonsoft.Json.Linq;
using Privelia;
using UnityEngine;
using UnityEngine.Events;

public class TutorialMatchController : MatchController
{
    /// <summary>
    /// A caller may supply the match JSON; with null it is fetched and OnGetMatchSuccess runs when
    /// the response arrives.
    /// </summary>
    public void InitTutMatch(JObject data = null)
    {
        Trophy_DeltaDNA.SendTutEvent("tut_match");

        tutorialOverlay.gameObject.SetActive(true);
        tutorialOverlay.Init(this);

        OnContinue += ContinueWithMatch;
        OnHideTutorialOverlay += OnResetOverlay;
        OnTutStart += OnTutMatchStart;
        isTut = true;
        currentMinute = 1;
        lastMinute = -1; // has to be -1 at start otherwise Time Counter won't start at 0 ( +1 as it checks if it is larger than lastMinute ) 
        subs = 3;
        tempSubs = 3;
        movesLeft = 5;
        
        if (data == null)
        {
            APICallManager.Instance.Get("tutorial/get-fake-match", (JObject response) =>
            {
                OnGetMatchSuccess(response);
            });
        }
        else
        {
            OnGetMatchSuccess(data);
        }
    }

    void Update()
    {
        if (!matchActive)
        {
            return;
        }

        if (_running)
        {
            // Ends any effect being shown at once while the burger menu or either modal is open.
            if ((PageManager.Instance.burgerMenu.MenuIsOpen || Modal.Instance.IsVisible || Modal_Staff.Instance.IsVisible) && effectsPresenter != null)
            {
                effectsPresenter.EndEffectInstant();
                HideMatchEffectPresenter();
            }

            // Tutorial clock in seconds; it advances only while _running is true.
            _timeGoneBy += Time.deltaTime;
        }

        if (_running)
        {
            if (matchRunningType == MatchRunningType.TUTORIALMATCH)
            {
                // _timer is -1 between actions, so minute logic runs only when no action is
                // playing.
                if (_timer == -1)
                {
                    RunTutorialMatchTimerActions(_timeGoneBy);
                }
            }

            bool nextMinuteTrigger = false;

            // This timer keeps track of the current action time, not of the match in general
            if (_timer >= 0)
            {
                _timer += Time.deltaTime;
            }

            // Reaching the action's length sets _timer to -1, which also stops the increment
            // above, and triggers a minute step.
            if (_timer >= _actionTime)
            {
                _timer = -1;
                nextMinuteTrigger = true;
            }

            // Queued actions take priority: when another action starts, the minute step is skipped
            // for this frame.
            if (_timer == -1 && _actionQue.Count > 0)
            {
                _timer = 0;
                ShowNextAction();
            }
            else if (nextMinuteTrigger)
            {
                if (!_mainActionsPlayed)
                {
                    EndMainActions(currentMinute);
                }

                if (matchRunningType == MatchRunningType.TUTORIALMATCH)
                {
                    JumpToNextMinute();
                }
            }
        }
    }

    void OnTutMatchStart()
    {
        // PlayerPrefs returns 0 when the key is absent, and 0 to 2 match no branch, so the
        // tutorial starts from the beginning.
        int currentProgress = PlayerPrefs.GetInt(PLAYER_PREF_TUT_MATCH_TIME);

        if (Config.DEBUG)
            Debug.Log("prog: " + currentProgress);

        // Go to first break
        if (currentProgress > 2 && currentProgress <= 14)
        {
            if (Config.DEBUG)
                Debug.Log("prog UPDATE TO MIN: " + currentProgress);

            // Progress 3 to 14 resumes at the saved minute. Example: 10 fast-forwards events to
            // minute 9, sets minute 10, clears queued actions and plays on.
            _lastUpdatedStatsMin = 0;
            // Update fake match events to go faster
            UpdateTUTMatchToMin(currentProgress - 1);


            currentMinute = currentProgress;
            SetMatchTimeMinutes(currentMinute);
            OnNewMinute(currentMinute);

            _actionQue.Clear();
            EndMainActions(currentMinute);
            Play();
        }
        else if (currentProgress > 14 && currentProgress <= 76)
        {
            //go to second break
            if (Config.DEBUG)
                Debug.Log("prog UPDATE TO MIN: " + currentProgress);

            // Progress 15 to 76 jumps to the second break: events are fast-forwarded to 76, the
            // clock shows 77 and OnNewMinute receives 78.
            _lastUpdatedStatsMin = 0;

            // Update fake match events to go faster
            UpdateTUTMatchToMin(76);
            tutorialOverlay.SetTutorialMoment26();

            currentMinute = 77;
            SetMatchTimeMinutes(currentMinute);
            OnNewMinute(78);

            _actionQue.Clear();
            EndMainActions(currentMinute);
            Play();
        }
        else if (currentProgress > 76)
        {
            //End tutorial if player wants to enter the match tab again
            if (Config.DEBUG)
                Debug.Log("prog END: " + currentProgress);

            // Above 76 the tutorial already passed its last step: the match restarts at minute 1
            // and ends after one second.
            _lastUpdatedStatsMin = 0;

            SetMatchTimeMinutes(0);

            currentMinute = 1;
            // With lastMinute at 1, no minute event fires until minute 2, so minute 1's staff
            // modal does not reappear before the match ends.
            lastMinute = 1;

            OnNewMinute(1);

            Play();
            StartCoroutine(DelayedEnd());
        }
    }

    System.Collections.IEnumerator DelayedEnd()
    {
        // WaitForSeconds uses scaled time, so the delay stretches if the time scale is lowered.
        yield return new WaitForSeconds(1.0f);

        EndMatch();
    }

    /// <summary>
    /// The cast applies before the division: 150.7 s becomes 150, and 150 / 60 gives minute 2.
    /// </summary>
    protected void RunTutorialMatchTimerActions(float newTime)
    {
        currentMinute = (int)newTime / 60;

        //fire the event only the first time we are at this minute
        if (currentMinute > lastMinute)
        {
            OnNewMinute(currentMinute);

            switch (currentMinute)
            {
                case 1: //enter match for first time

                    //STOP BOOSTER TIMER
                    Pause();
                    var modalContent = Instantiate(ConfigManager.Instance.modalConfig.staffModal);
                    // Closing the staff modal invokes OnContinue, which resumes the match.
                    Modal_Staff.Instance
                      .OnHide = () => OnContinue();
                    Modal_Staff.Instance.SetContent(modalContent.gameObject).Show();
                    modalContent.Set(PersonnelTypes.ASSISTANT_MANAGER, ScriptLocalization.Get("Staff/Staff_modals/tutmatch"), ScriptLocalization.Get("Misc/Buttons/Got It"), PageState.Page_Empty, 0);

                    break;
                case 5: //show cards
                        //STOP BOOSTER TIMER
                    Pause();

                    //Go to the team view
                    PageManager.Instance.GoToSlide(0, true);

                    //Stop the player from moving
                    PageManager.BlockSliding(true);

                    // Unlocks tactics for this step; ContinueWithMatch locks them again.
                    tacticsLocked = false;

                    tutorialOverlay.gameObject.SetActive(true);
                    tutorialOverlay.SetTutorialMoment5();
                    OnSetUpBoosterCards();

                    break;
                case 10:
                    //Set the tutorial overlay in place
                    tutorialOverlay.gameObject.SetActive(true);
                    tutorialOverlay.SetTutorialMoment10();

                    if (OnContinue != null)
                        OnContinue();

                    break;
                case 23:  //remove cards

                    tacticsLocked = false;

                    // Minute 23 clears the overlay and continues without pausing.
                    tutorialOverlay.Reset();
                    tutorialOverlay.gameObject.SetActive(false);

                    if (OnContinue != null)
                        OnContinue();

                    break;
                case 24:
                         //STOP BOOSTER TIMER
                    Pause();

                    tacticsLocked = false;

                    //Go to the team view
                    PageManager.Instance.GoToSlide(0, true);

                    //Stop the player from moving
                    PageManager.BlockSliding(true);

                    //Set the tutorial overlay in place
                    tutorialOverlay.gameObject.SetActive(true);
                    tutorialOverlay.SetTutorialMoment24Part1();

                    if (OnShowTacticsButtonForTutorial != null)
                        OnShowTacticsButtonForTutorial();

                    break;

                case 26:
                    tutorialOverlay.SetTutorialMoment26();

                    if (OnContinue != null)
                        OnContinue();

                    break;
                case 78: //Tactics on last one
                         //STOP BOOSTER TIMER
                    Pause();

                    tacticsLocked = false;

                    //Go to the team view
                    PageManager.Instance.GoToSlide(0, true);

                    //Stop the player from moving
                    PageManager.BlockSliding(true);

                    //Set the tutorial overlay in place
                    tutorialOverlay.gameObject.SetActive(true);
                    // Last name of the club's player in the FCR position, shown by the minute-78
                    // overlay.
                    string subInName = match.clubs.FindPlayerByPos(DataManager.Instance.CLUBID, MatchPlayer.FieldPositions.FCR).name.lastName;
                    tutorialOverlay.SetTutorialMoment78Part1(subInName);

                    if (OnShowTacticsButtonForTutorial != null)
                        OnShowTacticsButtonForTutorial();

                    break;

                default: //continue match

                    if (OnContinue != null)
                        OnContinue();

                    break;
            }

            // Saved after each new minute is handled, so OnTutMatchStart can resume from it.
            PlayerPrefs.SetInt(PLAYER_PREF_TUT_MATCH_TIME, currentMinute);
        }
    }

    void OnResetOverlay(bool deactivate)
    {
        tutorialOverlay.Reset();


        // With false the overlay is reset but stays active.
        if (deactivate)
        {
            tutorialOverlay.gameObject.SetActive(false);
        }
    }

    public void ContinueWithMatch()
    {
        // Locks tactics again and releases the slide block set at the paused minutes before
        // playing on.
        tacticsLocked = true;
        PageManager.UnblockSliding(true);
        Play();
        // Set before PlayMatchMinute so the minute handler does not fire again for this minute.
        lastMinute = currentMinute;

        SetMatchStateForMin(currentMinute);

        PlayMatchMinute(currentMinute);
    }

    void OnDestroy()
    {
        // Releases sliding, which minutes 5, 24 and 78 block, in case the controller is destroyed
        // before ContinueWithMatch runs.
        PageManager.UnblockSliding(true);
    }
}
