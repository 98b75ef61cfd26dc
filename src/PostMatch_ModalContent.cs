/*
 * Fills the post-match modal from a MatchController's postMatchData and picks one of three
 * layouts: tutorial, ladder challenge (match type "ld") or regular. SetContent runs first, and its
 * SetScore step parses the score and stores the outcome in _value. Later steps read _value for the
 * challenge colour, the result sound, the lost-match tutorial steps and the player pose that
 * SetPlayerPose applies 0.1 seconds later. The amount setters tween their labels and raise flags
 * that FlyBabyFly reads to spawn cash and XP particles toward the top bar. Update watches tutorial
 * events so it can move the 3D player model back onto the TopLevel2D layer after a lost-match
 * staff modal.
 */
using I2.Loc;
using Newtonsoft.Json.Linq;
using Privelia;
using static Privelia.PostMatch;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PostMatch_ModalContent : MonoBehaviour
{
    // Public
    [Header("Close Button")]
    public MainButton buttonClose;

    [Header("Photo Requester")]
    public PhotoShootRequester requester;

    [Header("Header")]
    public TMPro.TextMeshProUGUI header;
    public TMPro.TextMeshProUGUI headerShadow;

    [Header("Hilights")]
    public Transform revenuePanel;
    public Transform victoryPanel;
    public Transform routinePanel;

    [Header("Texts")]
    public Image staffImage;
    public TMPro.TextMeshProUGUI staffText;
    public TMPro.TextMeshProUGUI matchRevenueAmount;
    public TMPro.TextMeshProUGUI victoryBonusAmount;
    public TMPro.TextMeshProUGUI routineEarned;
    public TMPro.TextMeshProUGUI buttonText;
    /// <summary>
    /// Delay in seconds before the won, drawn or lost sound plays. The regular and tutorial paths
    /// both use it.
    /// </summary>
    float soundDelay = 0.5f;

    [Header("EP Texts")]
    public TMPro.TextMeshProUGUI xpTexts;
    public TMPro.TextMeshProUGUI xpAdded;
    // Private

    enum result
    {
        /// <summary>
        /// Only SetScore assigns the outcome. Because win is the first member it is also the
        /// default, so the tutorial path, which never calls SetScore, poses the player as a winner.
        /// </summary>
        win,
        loose,
        draw
    }

    result _value;
    /// <summary>
    /// Set when attendance or bonus cash is above zero. FlyBabyFly then spawns cash particles from
    /// the match revenue label.
    /// </summary>
    bool _showCashFly;
    /// <summary>
    /// Total XP of the match, kept so FlyBabyFly can decide whether to spawn XP particles and how
    /// many.
    /// </summary>
    int _totalXP;
    GameObject playerModel;
    public GameObject guyHolder;
    public GameObject victoryGlow;

    /// <summary>
    /// Assigned only on the tutorial path.
    /// </summary>
    MatchController _con;
    [Header("Modes")]
    public GameObject RegPanel;
    public GameObject TutPanel;
    public GameObject ChallengePanel;

    [Header("Ladder Challenge PostMatch")]
    bool wasLadderChallengeMatch = false;
    public Image challengePointsImage;
    public TMPro.TextMeshProUGUI challengePoints;
    public TMPro.TextMeshProUGUI challengeRevenue;
    /// <summary>
    /// Set when challenge revenue is positive, and read by FlyBabyFly for the challenge revenue
    /// label.
    /// </summary>
    bool _showCashFlyChallengeMatch;

    [Header("Tutorial")]
    public TMPro.TextMeshProUGUI tutText;

    // Methods
    public void SetContent(MatchController controller, Match_Slide parentSlide)
    {
        // Common

        staffImage.sprite = UtilityFunctions.CheckAvailablePersonnelSprite(PersonnelTypes.ASSISTANT_MANAGER);
        if (Config.DEBUG)
        {
            Debug.Log(controller.postMatchData);
        }

        // Tutorial matches go entirely to SetTutorialPostmatch and return before the score is
        // parsed, so _value keeps its default.
        if (controller.matchRunningType == MatchController.MatchRunningType.TUTORIALMATCH)
        {
            _con = controller;
            SetTutorialPostmatch(controller);

            return;
        }

        // Only one of ChallengePanel and RegPanel is activated here. Neither is switched off
        // elsewhere in SetContent.
        if (controller.matchType.Equals("ld"))
        {
            wasLadderChallengeMatch = true;
            ChallengePanel.SetActive(true);
        }
        else
        {
            RegPanel.SetActive(true);
        }

        // The routine panel starts hidden. SetRoutineMessage shows it only when the routine value
        // converts to a float.
        routinePanel.gameObject.SetActive(false);

        // The user counts as the home side when their club id matches the home club. This flag
        // picks which half of each home/away pair is shown.
        bool homeTeam = controller.match.clubs.home.id == DataManager.Instance.CLUBID;
        requester.gameObject.SetActive(false);

        // Must run before the branches below, because SetScore sets _value and
        // SetChallengePointColor reads it right away.
        SetScore(controller.postMatchData.score, homeTeam);

        if (homeTeam)
        {
            // Ladder matches show challenge points and revenue and hand the points to the parent
            // slide. Regular matches show XP, attendance cash, bonus cash and the routine value
            // instead.
            if (wasLadderChallengeMatch)
            {
                parentSlide.ladderPoints = controller.postMatchData.challengePoints;
                SetChallengePointColor(_value);
                SetChallengeRevnue(controller.postMatchData.attendanceCash.home);
                SetChallengePoints(controller.postMatchData.challengePoints);
                SetStaffMessage(controller.postMatchData.personnelText.home);
            }
            else
            {
                SetXP(controller.postMatchData.xp.home);
                SetAttendanceCash(controller.postMatchData.attendanceCash.home);
                SetBonusCash(controller.postMatchData.bonusCash.home);
                SetStaffMessage(controller.postMatchData.personnelText.home);
                SetRoutineMessage(controller.postMatchData.routine.home);
            }
        }
        else
        {
            if (wasLadderChallengeMatch)
            {
                parentSlide.ladderPoints = controller.postMatchData.challengePoints;
                SetChallengePointColor(_value);
                SetChallengeRevnue(controller.postMatchData.attendanceCash.away);
                SetChallengePoints(controller.postMatchData.challengePoints);
                SetStaffMessage(controller.postMatchData.personnelText.away);
            }
            else
            {
                SetXP(controller.postMatchData.xp.away);
                SetAttendanceCash(controller.postMatchData.attendanceCash.away);
                SetBonusCash(controller.postMatchData.bonusCash.away);
                SetStaffMessage(controller.postMatchData.personnelText.away);
                SetRoutineMessage(controller.postMatchData.routine.away);
            }
        }

        // Uses the same club test as homeTeam to pick the user's own squad for the 3D figure.
        List<MatchPlayer> players = controller.match.clubs.home.id == DataManager.Instance.CLUBID ? controller.match.clubs.home.players : controller.match.clubs.away.players;

        // The model is parented to this modal, and its world position is assigned again after
        // instantiation. A scale of 270 on each axis sizes it for the modal.
        playerModel = Instantiate(ConfigManager.Instance.prefabConfig.playerModel, new Vector3(380.0f, -240.0f, -240.0f), new Quaternion(0.0f, 1f, 0f, 0f), gameObject.transform);
        playerModel.transform.position = new Vector3(380.0f, -240.0f, -240.0f);
        playerModel.transform.localScale = new Vector3(270f, 270f, 270f);

        // Every child moves to TopLevel2D so the whole model renders on that layer. The true
        // argument includes inactive children.
        foreach (Transform child in playerModel.GetComponentsInChildren<Transform>(true))
        {
            child.gameObject.layer = LayerMask.NameToLayer("TopLevel2D");
        }

        // The first player whose attack skill sum is above zero is shown as a full 3D card, and
        // the pose follows 0.1 seconds later. If no player qualifies, the model gets neither a
        // card nor a pose.
        if (players.FirstOrDefault(p => p.skillSum.attack > 0) != null)
        {
            playerModel.GetComponent<PlayerModel>().SetPlayer3DCard(players.FirstOrDefault(p => p.skillSum.attack > 0), PlayerModel.ViewModes.FULL);
            Invoke("SetPlayerPose", 0.1f);
        }

        PageManager.Instance.burgerMenu.CloseMenuPanel(false);

        // Hides the 3D model first, since it is a separate object from the modal itself.
        buttonClose.ButtonClick = delegate
        {
            playerModel.SetActive(false);
            Modal.Instance.Hide();
        };

        // Lost matches step through two tutorial stages. On the first loss (MATCH_LOST_1 open), an
        // assistant manager modal is queued after one second, the stage is marked and the model
        // moves to the UI layer. A later loss with stage one done and MATCH_LOST_2 open requests
        // the gift, which OnDataSuccess handles. Once both stages are done, only the sound plays.
        if (_value == result.loose)
        {
            if (!TutorialProgress.IsEventCompleted(TutorialEvent.MATCH_LOST_2) && TutorialProgress.IsEventCompleted(TutorialEvent.MATCH_LOST_1))
            {
                var param = new Dictionary<string, string>();
                param["type"] = "MATCH_LOST";
                APICallManager.Instance.Post(param, "tutorial/claim-gift2", OnDataSuccess);
            }
            else if (!TutorialProgress.IsEventCompleted(TutorialEvent.MATCH_LOST_1))
            {
                LeanTween.delayedCall(1f, () =>
                {
                    ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.ASSISTANT_MANAGER, ScriptLocalization.Get("Staff/Staff_modals/We need to buy better players to win matches"), ScriptLocalization.Get("Misc/Buttons/Okay"), PageState.Page_Empty);
                });
                TutorialProgress.MarkEventAsCompleted(TutorialEvent.MATCH_LOST_1);

                foreach (Transform child in playerModel.GetComponentsInChildren<Transform>(true))
                {
                    child.gameObject.layer = LayerMask.NameToLayer("UI");
                }
            }
            // The delayed call is tied to this gameObject.
            LeanTween.delayedCall(gameObject, soundDelay, () => SoundManager.Instance.soundConfig.postMatchLostMatch.Play());
        }
        else if (_value == result.draw)
        {
            LeanTween.delayedCall(gameObject, soundDelay, () => SoundManager.Instance.soundConfig.postMatchDrawnMatch.Play());
        }
        else
        {
            LeanTween.delayedCall(gameObject, soundDelay, () => SoundManager.Instance.soundConfig.postMatchWonMatch.Play());
        }
    }

    /// <summary>
    /// Tints the points image green for a win, red for a loss and blue for anything else, which can
    /// only be a draw.
    /// </summary>
    void SetChallengePointColor(result gameResult)
    {
        if (gameResult == result.win)
        {
            challengePointsImage.color = new Color32(26, 165, 0, 255);
        }

        else if (gameResult == result.loose)
        {
            challengePointsImage.color = new Color32(227, 18, 18, 255);
        }

        else
        {
            challengePointsImage.color = new Color32(22, 117, 229, 255);
        }
    }

    /// <summary>
    /// The tutorial variant always shows a victory, with the "firstwin" staff message and level 1
    /// in tutText. It uses the home club's squad whichever side the user played. Its close button
    /// also finishes the tutorial overlay arrow.
    /// </summary>
    void SetTutorialPostmatch(MatchController controller)
    {
        RegPanel.gameObject.SetActive(false);
        TutPanel.gameObject.SetActive(true);

        DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken,DataManager.Instance.USERID.ToString(), 3, 1, 50, 2);

        List<MatchPlayer> players;

        players = controller.match.clubs.home.players;

        playerModel = Instantiate(ConfigManager.Instance.prefabConfig.playerModel, new Vector3(380.0f, -240.0f, -240.0f), new Quaternion(0.0f, 1f, 0f, 0f), gameObject.transform);
        playerModel.transform.position = new Vector3(380.0f, -240.0f, -240.0f);
        playerModel.transform.localScale = new Vector3(270f, 270f, 270f);

        foreach (Transform child in playerModel.GetComponentsInChildren<Transform>(true))
        {
            child.gameObject.layer = LayerMask.NameToLayer("TopLevel2D");
        }

        if (players.FirstOrDefault(p => p.skillSum.attack > 0) != null)
        {
            playerModel.GetComponent<PlayerModel>().SetPlayer3DCard(players.FirstOrDefault(p => p.skillSum.attack > 0), PlayerModel.ViewModes.FULL);
            Invoke("SetPlayerPose", 0.1f);
        }

        PageManager.Instance.burgerMenu.CloseMenuPanel(false);

        buttonText.text = ScriptLocalization.Get("Misc/Buttons/Awesome");

        buttonClose.ButtonClick = delegate
        {
            playerModel.SetActive(false);
            controller.tutorialOverlay.FinishArrow();
            Modal.Instance.Hide();
        };

        victoryGlow.SetActive(true);

        header.text = ScriptLocalization.Get("Matches/Postmatch/Victory");
        header.color = ColorSwatches.GetTextColor(TextColorPresets.DRIBBLE_GAME_PULSE);
        header.fontSizeMax = 100;
        header.fontSize = 83;

        headerShadow.text = ScriptLocalization.Get("Matches/Postmatch/Victory");
        headerShadow.fontSizeMax = 100;
        headerShadow.fontSize = 83;

        Pro11Helper.ScreenShake(gameObject);

        SetStaffMessage("firstwin");

        tutText.text = ScriptLocalization.Get("Staff/Postmatch/firstwin_enterleague").Replace("[level]", "1");
        LeanTween.delayedCall(gameObject, soundDelay, () => SoundManager.Instance.soundConfig.postMatchWonMatch.Play());

        // Clears the stored tutorial match time from PlayerPrefs.
        PlayerPrefs.DeleteKey(MatchController.PLAYER_PREF_TUT_MATCH_TIME);

        // Runs only between FIRST_MATCH_CHECK and FIRST_MATCH_DONE. The retention request is
        // silent, and FIRST_MATCH_DONE is marked immediately without waiting for it. An error in
        // its response marks RETENTION_REWARD_CHECK.
        if (TutorialProgress.IsEventCompleted(TutorialEvent.FIRST_MATCH_CHECK) && !TutorialProgress.IsEventCompleted(TutorialEvent.FIRST_MATCH_DONE))
        {
            if (!DataManager.Instance.HasGottenRetetionRewards && !DataManager.Instance.TutorialHasBeenCompleted)
            {
                var param = new Dictionary<string, string>();
                APICallManager.Instance.PostSilent(param, "tutorial/start-tutorial-retention", (data) =>
                {
                    if (JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
                    {
                        TutorialProgress.MarkEventAsCompleted(TutorialEvent.RETENTION_REWARD_CHECK);
                    }
                }
                );
            }
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.FIRST_MATCH_DONE);
        }
    }
    /// <summary>
    /// Callback for the claim-gift2 post. It acts only when the response has no error and
    /// data.success is true: it shows the president modal with the amount filled in, marks
    /// MATCH_LOST_2 and moves the model to the UI layer. Otherwise MATCH_LOST_2 stays open, so the
    /// next loss requests the gift again.
    /// </summary>
    void OnDataSuccess(JObject data)
    {
        if(!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            bool success = data["data"]["success"].ToObject<bool>();
            if(success)
            {
                string message = ScriptLocalization.Get("Staff/Staff_modals/Heres amount to buy a new player.");
                message = message.Replace("[amount]", "10M<sprite=4>");
                LeanTween.delayedCall(1f, () =>
                {
                    ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.PRESIDENT, message, ScriptLocalization.Get("Misc/Buttons/Thanks"), PageState.Page_Empty);
                });
                TutorialProgress.MarkEventAsCompleted(TutorialEvent.MATCH_LOST_2);
                foreach (Transform child in playerModel.GetComponentsInChildren<Transform>(true))
                {
                    child.gameObject.layer = LayerMask.NameToLayer("UI");
                }
            }
        }
    }

    /// <summary>
    /// Polls every frame. When a lost-match stage has its RESPAWN event completed but not its
    /// ANTISPAM event, it marks ANTISPAM and returns the model to TopLevel2D, so the switch happens
    /// once per stage. Stage two is checked only when stage one's condition fails.
    /// </summary>
    private void Update()
    {
        if(TutorialProgress.IsEventCompleted(TutorialEvent.MATCH_LOST_1) && TutorialProgress.IsEventCompleted(TutorialEvent.MATCH_LOST_RESPAWN1) && !TutorialProgress.IsEventCompleted(TutorialEvent.MATCH_LOST_ANTISPAM1))
        {
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.MATCH_LOST_ANTISPAM1);
            Set3DModelToRightLayer();
        }
        else if (TutorialProgress.IsEventCompleted(TutorialEvent.MATCH_LOST_2) && TutorialProgress.IsEventCompleted(TutorialEvent.MATCH_LOST_RESPAWN2) && !TutorialProgress.IsEventCompleted(TutorialEvent.MATCH_LOST_ANTISPAM2))
        {
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.MATCH_LOST_ANTISPAM2);
            Set3DModelToRightLayer();
        }
    }

    /// <summary>
    /// Reverses the UI-layer moves from the lost-match steps, including on inactive children.
    /// </summary>
    public void Set3DModelToRightLayer()
    {
        foreach (Transform child in playerModel.GetComponentsInChildren<Transform>(true))
        {
            child.gameObject.layer = LayerMask.NameToLayer("TopLevel2D");
        }
    }

    /// <summary>
    /// Called through Invoke after the card is set. It stops any running pose and then picks an
    /// animation from _value: a win plays a celebration from keyframe 45, a loss plays
    /// disappointment, and a draw plays a different celebration pose.
    /// </summary>
    void SetPlayerPose()
    {
        playerModel.GetComponent<PlayerModel>().StopPose();
        if (Config.DEBUG)
        {
            AlreRix.Log("VALUE: " + _value);
        }
        if (_value == result.win)
        {
            playerModel.GetComponent<PlayerModel>().PlayAnimationStateFromKeyFrame("FP_celebration_04", 45);
        }
        else if (_value == result.loose)
        {
            playerModel.GetComponent<PlayerModel>().PlayerAnimPose("FP_dissapointment_01");
        }
        else if (_value == result.draw)
        {
            playerModel.GetComponent<PlayerModel>().PlayerAnimPose("FP_celebration_01");
        }
    }

    /// <summary>
    /// Tweens over 1.5 seconds, but each update writes pointAmount itself rather than val. A plus
    /// sign is added unless the amount is negative, so 12 gives "+12 pts" and -5 gives "-5 pts".
    /// </summary>
    void SetChallengePoints(int pointAmount)
    {
        LeanTween.value(gameObject, 0.0f, pointAmount, 1.5f).setOnUpdate
        (
            (float val) =>
            {
                if (pointAmount < 0)
                {
                    challengePoints.text = pointAmount + " pts";
                }

                else
                {
                    challengePoints.text = "+" + pointAmount + " pts";
                }
            }
        );
    }

    /// <summary>
    /// Counts the label up from 0 to the amount over 1.5 seconds, using group separators ("n0").
    /// Any positive amount arms the challenge cash particles.
    /// </summary>
    void SetChallengeRevnue(long revenueAmount)
    {
        if (revenueAmount > 0)
        {
            _showCashFlyChallengeMatch = true;
        }

        LeanTween.value(gameObject, 0.0f, revenueAmount, 1.5f).setOnUpdate
        (
            (float val) =>
            {
                challengeRevenue.text = "+" + val.ToString("n0") + "<sprite=4><size=20>";
            }
        );
    }

    /// <summary>
    /// The XP label counts up over 0.5 seconds. Breakdown entries are appended as "value name"
    /// lines to whatever xpTexts already holds. Both comeback keys share one localisation key, so
    /// match_comeback_win of 5 becomes 5 followed by the comeback text. A null breakdown leaves the
    /// list unchanged.
    /// </summary>
    void SetXP(TeamXP xp)
    {
        if (Config.DEBUG)
        {
            Debug.Log("SetXP");
        }
        _totalXP = xp.total_xp;
        LeanTween.value(gameObject, 0.0f, _totalXP, 0.5f).setOnUpdate
        (
            (float val) =>
            {
                xpAdded.text = "+" + (val) + "<size=30> <sprite=13>";
            }
        );

        if (Config.DEBUG)
        {
            Debug.Log("BREAKDOWN: " + xp.breakdown);
        }
        if (xp.breakdown != null)
        {
            foreach (var element in xp.breakdown)
            {
                string xpName = element.Key;
                if (xpName.Equals("match_comeback_draw") || xpName.Equals("match_comeback_win"))
                {
                    xpName = "match_comeback";
                }
                string xpLine = ScriptLocalization.Get("Matches/Postmatch/" + xpName);
                xpTexts.text += element.Value + " " + xpLine + " \n";
                xpTexts.color = ColorSwatches.GetTextColor(TextColorPresets.LIGHTGREY);
            }

        }
    }

    /// <summary>
    /// Same tween as the challenge revenue, shown on matchRevenueAmount. For example, 12500 ends as
    /// "+12,500" in an English culture, followed by the sprite tag.
    /// </summary>
    void SetAttendanceCash(long cash)
    {
        if (cash > 0)
        {
            _showCashFly = true;
        }

        LeanTween.value(gameObject, 0.0f, cash, 1.5f).setOnUpdate
        (
            (float val) =>
            {
                matchRevenueAmount.text = "+" + val.ToString("n0") + "<sprite=4><size=20>";
            }
        );
    }

    /// <summary>
    /// Either this amount or the attendance cash being positive is enough to arm _showCashFly.
    /// </summary>
    void SetBonusCash(long cash)
    {
        if (cash > 0)
        {
            _showCashFly = true;
        }

        LeanTween.value(gameObject, 0.0f, cash, 1.5f).setOnUpdate
        (
            (float val) =>
            {
                victoryBonusAmount.text = "+" + val.ToString("n0") + "<sprite=4><size=20>";
            }
        );
    }

    /// <summary>
    /// Expects "home-away". With "2-1" the home team wins and the away team loses, and equal
    /// numbers give a draw. A parse or index error blanks the header and leaves _value unchanged.
    /// </summary>
    void SetScore(string scores, bool homeTeam)
    {
        try
        {
            string[] scoreArr  = scores.Split('-');
            int homeTeamScore = int.Parse(scoreArr[0]);
            int awayTeamScore = int.Parse(scoreArr[1]);

            // Color based on result.
            if (homeTeamScore == awayTeamScore)
            {
                header.text = ScriptLocalization.Get("Matches/Postmatch/Draw");
                headerShadow.text = ScriptLocalization.Get("Matches/Postmatch/Draw");
                buttonText.text = ScriptLocalization.Get("Misc/Buttons/Great");
                _value = result.draw;
            }
            else if ((!homeTeam && awayTeamScore > homeTeamScore) || (homeTeam && homeTeamScore > awayTeamScore))
            {
                victoryGlow.SetActive(true);
                header.text = ScriptLocalization.Get("Matches/Postmatch/Victory");
                header.color = ColorSwatches.GetTextColor(TextColorPresets.DRIBBLE_GAME_PULSE);
                header.fontSizeMax = 100;
                header.fontSize = 83;
                headerShadow.text = ScriptLocalization.Get("Matches/Postmatch/Victory");
                headerShadow.fontSizeMax = 100;
                headerShadow.fontSize = 83;
                buttonText.text = ScriptLocalization.Get("Misc/Buttons/Awesome");
                Pro11Helper.ScreenShake(gameObject);
                _value = result.win;
            }
            else
            {
                header.text = headerShadow.text = ScriptLocalization.Get("Matches/Postmatch/Defeat");
                buttonText.text = ScriptLocalization.Get("Misc/Buttons/Proceed");
                _value = result.loose;
            }
        }
        catch (Exception)
        {
            header.text = string.Empty;
        }
    }

    /// <summary>
    /// Any exception from the lookup leaves "-" as the staff text.
    /// </summary>
    void SetStaffMessage(string message)
    {
        try
        {
            staffText.text = ScriptLocalization.Get("Staff/Postmatch/" + message);
        }
        catch (Exception)
        {
            staffText.text = "-";
        }
    }

    /// <summary>
    /// Shows the value with one decimal, so 3 becomes "+3.0". A null or non-numeric routine throws,
    /// which is caught; the panel then stays hidden and the label is cleared.
    /// </summary>
    void SetRoutineMessage(JToken routine)
    {
        try
        {
            float value = routine.ToObject<float>();
            routinePanel.gameObject.SetActive(true);
            routineEarned.text = "+" + value.ToString("N1");
        }
        catch (Exception)
        {
            routineEarned.text = string.Empty;
        }
    }

    /// <summary>
    /// Public, and meant to be called after the modal is shown. Each armed cash flag spawns 20
    /// particles. XP particles are capped at 20, so 7 XP spawns 7 and 150 spawns 20. Particles fly
    /// to the top bar's cash or menu button, and exceptions are swallowed, logged only in debug
    /// builds.
    /// </summary>
    public void FlyBabyFly()
    {
        try
        {
            if (_showCashFly)
            {
                ParticleSpawner.StaticSpawner(matchRevenueAmount.transform, PageManager.Instance.GetTopBar().buttonCash.transform, ParticleSpawner.ParticleType.Cash, 20, 0.5f);
            }
            if (_showCashFlyChallengeMatch)
            {
                ParticleSpawner.StaticSpawner(challengeRevenue.transform, PageManager.Instance.GetTopBar().buttonCash.transform, ParticleSpawner.ParticleType.Cash, 20, 0.5f);
            }
            if (_totalXP > 0)
            {
                Transform target = PageManager.Instance.GetTopBar().GetComponent<BurgerMenu>().buttonMenu.transform;
                ParticleSpawner.StaticSpawner(xpAdded.transform, target, ParticleSpawner.ParticleType.XP, Math.Min(_totalXP, 20), 0.5f);
            }
        }
        catch (Exception e)
        {
            if (Config.DEBUG)
            {
                AlreRix.LogError("PARTICLE ERROR", e.StackTrace);
            }
        }
    }
}
