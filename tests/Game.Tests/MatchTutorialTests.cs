/*
 * Runs the scripted first match and the setup that leads to it. One case goes from picking a club
 * through the tactics tutorial and the preset apply. Another goes through the match's stops at
 * minutes 1, 5, 24 and 78, with the input each stop needs. A third resumes a match left midway
 * from the minute stored in player prefs. TutorialUser logs in with the tutorial token, runs an
 * optional setup in the run's callback and waits for the next-match page. Progress is kept in
 * TutorialProgress events and PlayerPrefs, so tests set them before login to choose where the
 * match resumes.
 */
using System.Linq;
using DraroLin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The tutorial (fake) first match and the live tactics modal: substitutions, attacking style
    /// and mentality changes sent as live orders. The "tutorial" login is a user with a club whose
    /// first match is still to come; match 9 is a live match of the returning user's club.
    /// </summary>
    public class MatchTutorialTests
    {
        /// <summary>
        /// The before action runs in the same setup callback right after the token is stored, so
        /// the tutorial events and prefs it sets are already in place when the game reads them.
        /// </summary>
        static GameRun TutorialUser(System.Action before = null)
        {
            GameRun run = new GameRun(false, server =>
            {
                PlayerPrefs.SetString(Connecting_Slide.PLAYERPREF_LOGIN_TOKEN, "tutorial");
                if (before != null)
                {
                    before();
                }
            });
            run.WaitForPage(PageState.Page_Next_Match);
            return run;
        }

        static MatchController Controller()
        {
            return Object.FindObjectOfType<MatchController>();
        }

        /// <summary>
        /// Shown returns null when that modal is not open, so this helper and Submit work only
        /// while the live tactics modal is shown.
        /// </summary>
        static Slider MentalitySlider()
        {
            return GameRun.Shown<LiveTactics_ModalContent>().tactics.tacticsSlider.GetComponent<Slider>();
        }

        static MainButton Submit()
        {
            return GameRun.Shown<LiveTactics_ModalContent>().tactics.liveTacticList.submit;
        }

        [Fact]
        public void NewClubsTacticsTutorialGoesThroughThePresetsToTheTutorialMatch()
        {
            // The parameterless GameRun starts with no login, so the club pick page comes first.
            using (GameRun run = new GameRun())
            {
                run.WaitForPage(PageState.Page_Login_Select_Team);
                run.Tap("en");
                run.Tap("ClubCell(Clone)");
                run.Tap("btnConfirm");
                run.WaitForPage(PageState.Page_Landing_Page);
                run.Tap("mainButton");
                run.Tap("buttonMenu");
                run.Tap("buttonMenuTactics");
                run.WaitForPage(PageState.Page_Tactics);
                Assert.Contains("Staff/Staff_modals/Let's prepare for our next match", run.Screen);
                run.Tap("mainButton");

                // The preset modal leads: the first formation, the best players, then apply.
                run.Tap("buttonRefreshPreset");
                // Apply stays disabled until a formation and players have been chosen.
                Assert.False(GameRun.Shown<TacticsPresetSelect_Modal>().applyTacticsButton.IsInteractable);
                run.Tap("buttonFormation1");
                run.Tap("bestPlayersButton");
                run.Tap("applyTacticsButton");
                Assert.NotNull(run.Server.LastFields("tactics/set-lineup"));
                // Applying completes the long-press tutorial event, and within 60 frames the staff
                // modal points the user to the match.
                Assert.True(TutorialProgress.IsEventCompleted(TutorialEvent.TACTICS_LONGPRESS_TUTORIAL_B));
                Assert.True(PlayerLoop.RunUntil(() => run.Screen.Contains("Staff/Staff_modals/When you are ready let’s play a match"), 60));
                run.Tap("mainButton");

                run.Tap("buttonMenu");
                run.Tap("buttonMenuNextMatch");
                run.WaitForPage(PageState.Page_Next_Match);
                // The new club's next-match page asks for the tutorial match.
                Assert.Contains("POST tutorial/get-fake-match", run.Server.Requests);
            }
        }

        [Fact]
        public void TutorialMatchRunsThroughItsStepsToTheFirstVictory()
        {
            using (GameRun run = TutorialUser())
            {
                // The next-match page offers the scripted match instead of the league.
                Assert.Contains("POST tutorial/get-fake-match", run.Server.Requests);
                Assert.DoesNotContain("POST match/get-next-match", run.Server.Requests);
                Assert.Contains("Harbour Town", run.Screen);
                run.Tap("matchReadyButton");
                run.WaitForPage(PageState.Page_MatchCenter);
                MatchController controller = Controller();
                // The match center uses the tutorial controller subclass for this match.
                Assert.IsType<TutorialMatchController>(controller);
                Assert.Equal(MatchController.MatchRunningType.TUTORIALMATCH, controller.matchRunningType);
                Assert.Contains("Tournaments/TourneyNames/Pre-Season Tournament - Tournaments/RoundNames/Final", run.Screen);

                // Minute 1: the assistant's briefing holds the clock.
                Assert.True(PlayerLoop.RunUntil(() => Modal_Staff.Instance.IsVisible, 600), run.Screen);
                Assert.Contains("Staff/Staff_modals/tutmatch", run.Screen);
                // Sixty frames pass with the briefing open and the clock still reads minute 1,
                // which shows that the briefing stops the clock.
                PlayerLoop.RunFrames(60);
                Assert.Equal(1, controller.currentMinute);
                run.Tap("mainButton");

                // Minute 5: the booster cards; the attack card is raised, its activation goes on.
                Assert.True(PlayerLoop.RunUntil(() => controller.currentMinute == 5, 3000), "minute " + controller.currentMinute);
                // 30 frames let the step's text and cards appear after the clock stops.
                PlayerLoop.RunFrames(30);
                Assert.Contains("Staff/Livematch/use_order", run.Screen);
                Assert.Contains("Misc/Activate", run.Screen);
                run.Tap("activateButton");
                // Activating the card sets boostUsed on the controller.
                Assert.True(controller.boostUsed);

                // Minute 24: the tactics button opens the live tactics; only a defensive mentality frees the submit.
                Assert.True(PlayerLoop.RunUntil(() => controller.currentMinute == 24, 6000), "minute " + controller.currentMinute);
                PlayerLoop.RunFrames(30);
                Assert.Contains("Staff/Livematch/play_defensive", run.Screen);
                run.Tap("tacticsButton");
                Assert.True(GameRun.Shown<LiveTactics_ModalContent>().blackBG.activeSelf);
                // Submit starts disabled and the attacking style is locked; the slider is set
                // directly to 2, and five frames let its change take effect before submit is
                // checked again.
                Assert.False(Submit().IsInteractable);
                Assert.False(GameRun.Shown<LiveTactics_ModalContent>().tactics.atackingStyle.IsInteractable);
                MentalitySlider().value = 2;
                PlayerLoop.RunFrames(5);
                Assert.True(Submit().IsInteractable);
                run.Tap("submit");
                // Submitting closes the modal and the match goes on.
                Assert.False(Modal.Instance.IsVisible);

                // Minute 78: the tired forward makes way for the fifth substitute.
                Assert.True(PlayerLoop.RunUntil(() => controller.currentMinute == 78, 20000), "minute " + controller.currentMinute);
                PlayerLoop.RunFrames(30);
                Assert.Contains("Staff/Livematch/player_tired", run.Screen);
                Assert.True(PlayerLoop.FindActive("endMatchButton") != null);
                run.Tap("tacticsButton");
                LiveTactics_ModalContent tactics = GameRun.Shown<LiveTactics_ModalContent>();
                // The forward's slot holds Lowe and the fifth substitute's slot holds Quinn;
                // tapping the substitute and then the forward swaps them.
                Assert.Equal("Lowe", tactics.fcr.playerbox.player.name.lastName);
                Assert.Equal("Quinn", tactics.sub5.playerbox.player.name.lastName);
                run.Tap("Box_SUB5");
                run.Tap("Box_FCR");
                Assert.Equal("Quinn", tactics.fcr.playerbox.player.name.lastName);
                Assert.True(Submit().IsInteractable);
                run.Tap("submit");

                // Full time: the victory, the retention start, and the arrow back to the menu.
                Assert.True(PlayerLoop.RunUntil(() => Modal.Instance.IsVisible && run.Screen.Contains("Matches/Postmatch/Victory"), 20000), run.Screen);
                PlayerLoop.RunFrames(30);
                Assert.Contains("Staff/Postmatch/firstwin", run.Screen);
                Assert.Contains("Kirby scores for Northbridge!", run.Screen);
                Assert.True(TutorialProgress.IsEventCompleted(TutorialEvent.FIRST_MATCH_DONE));
                // The retention start request can arrive after the modal, so it is awaited for up
                // to 60 frames.
                Assert.True(PlayerLoop.RunUntil(() => run.Server.Requests.Contains("POST tutorial/start-tutorial-retention"), 60));
                // The scripted orders are never sent.
                Assert.Null(run.Server.LastFields("match/run-live-orders"));
                run.Tap("buttonClose");
                Assert.False(Modal.Instance.IsVisible);
                // After the modal closes, the top bar's tutorial arrow is active.
                Assert.True(PageManager.Instance.GetTopBar().tutorialArrow.activeSelf);
            }
        }

        [Fact]
        public void ReenteringTheTutorialMatchResumesAtTheNextBreakOrEndsIt()
        {
            // Left during the minute-24 step: the match goes on at the substitution step.
            using (GameRun run = TutorialUser(() =>
            {
                // With both check events completed the match counts as underway, so the page
                // offers the live button; the stored minute 24 makes it resume after the defensive
                // step.
                TutorialProgress.MarkEventAsCompleted(TutorialEvent.FIRST_MATCH_CHECK);
                TutorialProgress.MarkEventAsCompleted(TutorialEvent.FIRST_MATCH_UNDERWAY_CHECK);
                PlayerPrefs.SetInt(MatchController.PLAYER_PREF_TUT_MATCH_TIME, 24);
            }))
            {
                run.Tap("matchLiveButton");
                run.WaitForPage(PageState.Page_MatchCenter);
                MatchController controller = Controller();
                // Within 3000 frames the clock has to reach 78 with the tired-player text on
                // screen.
                Assert.True(PlayerLoop.RunUntil(() => controller.currentMinute == 78 && run.Screen.Contains("Staff/Livematch/player_tired"), 3000), "minute " + controller.currentMinute + "\n" + run.Screen);
                // No staff modal is open once the match resumes at the substitution step.
                Assert.False(Modal_Staff.Instance.IsVisible);
            }

            // Left after the last step: the match ends at once with the result.
            using (GameRun run = TutorialUser(() =>
            {
                TutorialProgress.MarkEventAsCompleted(TutorialEvent.FIRST_MATCH_CHECK);
                TutorialProgress.MarkEventAsCompleted(TutorialEvent.FIRST_MATCH_UNDERWAY_CHECK);
                // Minute 80 is past the last stop at 78, so the match ends as soon as it is
                // entered.
                PlayerPrefs.SetInt(MatchController.PLAYER_PREF_TUT_MATCH_TIME, 80);
            }))
            {
                run.Tap("matchLiveButton");
                run.WaitForPage(PageState.Page_MatchCenter);
                // Only 600 frames are allowed, so the victory must show almost at once.
                Assert.True(PlayerLoop.RunUntil(() => Modal.Instance.IsVisible && run.Screen.Contains("Matches/Postmatch/Victory"), 600), run.Screen);
                Assert.False(Modal_Staff.Instance.IsVisible);
                Assert.True(TutorialProgress.IsEventCompleted(TutorialEvent.FIRST_MATCH_DONE));
            }
        }
    }
}
