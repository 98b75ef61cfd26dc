/*
 * Plays matches through the match center against the stub server. The cases are preparing and
 * kicking off match 5 and watching it to the result, replaying a finished match from the hub, a
 * live match whose feed has sent nothing, error replies, and a lost match that claims a gift.
 * Every test starts from the local Returning helper, which waits for the next-match page before
 * any tap. The match clock moves as frames run, so the waits use PlayerLoop.RunUntil with frame
 * limits and pass the screen text as the failure message.
 */
using DraroLin;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Matches: prepare, watch live or replayed, result and rewards. Match 5 is the club's next
    /// league match (not prepared yet), 7 a played match to replay, 9 a live match.
    /// </summary>
    public class MatchTests
    {
        /// <summary>
        /// Wraps GameRun.Returning with a wait of up to 600 frames for the next-match page; on
        /// timeout the message names the page that was reached instead. Five more frames let the
        /// page finish setting up before the first tap.
        /// </summary>
        static GameRun Returning(System.Action<Server.StubServer> before = null)
        {
            GameRun run = GameRun.Returning(before);
            Assert.True(PlayerLoop.RunUntil(() => run.Page == PageState.Page_Next_Match, 600), "no login: " + run.Page);
            PlayerLoop.RunFrames(5);
            return run;
        }

        /// <summary>
        /// True only while the shared modal is open and the text is somewhere on screen; the text
        /// alone could match another element, so visibility is checked as well.
        /// </summary>
        static bool ModalShows(GameRun run, string text)
        {
            return Modal.Instance.IsVisible && run.Screen.Contains(text);
        }

        [Fact]
        public void PrepareMatchShowsBothClubsAndKickOffMarksItPrepared()
        {
            using (GameRun run = Returning())
            {
                run.Tap("matchReadyButton");
                run.WaitForPage(PageState.Page_PreMatch);
                Assert.Equal("5", run.Server.LastFields("match/get-match-info")["match_id"]);
                string screen = run.Screen;
                Assert.Contains("Northbridge", screen);
                Assert.Contains("Harbour Town", screen);
                Assert.Contains("Alex Marlow", screen);
                Assert.Contains("Sam Keeper", screen);
                Assert.Contains("Adam Irwin", screen);
                Assert.Contains("Matches/Kick-off", screen);

                // Kick-off first marks match 5 as prepared; the live play request can follow after
                // the page switch, so it is awaited for up to 300 frames.
                run.Tap("proceedToMatch");
                Assert.Equal("5", run.Server.LastFields("match/set-match-prepped")["match_id"]);
                run.WaitForPage(PageState.Page_MatchCenter);
                Assert.True(PlayerLoop.RunUntil(() => run.Server.LastFields("match/play-match-live") != null, 300));
                Assert.Equal("5", run.Server.LastFields("match/play-match-live")["match_id"]);
            }
        }

        [Fact]
        public void PreparedMatchPlaysToFullTimeAndShowsTheResultAndRewards()
        {
            using (GameRun run = Returning())
            {
                run.Tap("matchReadyButton");
                run.WaitForPage(PageState.Page_PreMatch);
                run.Tap("proceedToMatch");
                run.WaitForPage(PageState.Page_MatchCenter);

                // The controller is looked up once and then polled; by minute 20 the 12th-minute
                // event and its scorer must be on screen.
                MatchController controller = Object.FindObjectOfType<MatchController>();
                Assert.True(PlayerLoop.RunUntil(() => controller.currentMinute >= 20, 3000), "clock at " + controller.currentMinute);
                Assert.Contains("12'", run.Screen);
                Assert.Contains("Kirby", run.Screen);

                // Allows up to 6000 frames to reach full time and the victory modal.
                Assert.True(PlayerLoop.RunUntil(() => ModalShows(run, "Matches/Postmatch/Victory"), 6000), run.Screen);
                // 120 frames let the result modal finish filling in its rewards and goals.
                PlayerLoop.RunFrames(120);
                string screen = run.Screen;
                Assert.Contains("+45,000", screen);
                Assert.Contains("+20,000", screen);
                Assert.Contains("+120", screen);
                Assert.Contains("Staff/Postmatch/good_win", screen);
                Assert.Contains("Lowe", screen);
                Assert.Contains("77'", screen);
                // matchStats is keyed by player id: 501 scored twice and 777 once, which fits the
                // stored 2-1 score.
                Assert.Equal(2, controller.matchStats[501].goals);
                Assert.Equal(1, controller.matchStats[777].goals);
                // The result triggers a session-info request, and the top bar then shows the
                // updated balances.
                Assert.Contains("POST user/session-info", run.Server.Requests);
                Assert.Contains("<sprite=3>5,000,000", screen);
                Assert.Contains("<sprite=12>75", screen);

                run.Tap("buttonClose");
                Assert.False(Modal.Instance.IsVisible);
            }
        }

        [Fact]
        public void ReplayedMatchRunsWithoutIntroAndEndButtonJumpsToFullTime()
        {
            using (GameRun run = Returning())
            {
                // The played match in the manager hub's fixtures.
                run.OpenFromMenu("buttonMenuHub", PageState.Page_ManagerHub);
                // The hub's match button opens the finished match as a replay.
                run.Tap("buttonGoToMatch");
                run.WaitForPage(PageState.Page_MatchCenter);
                Assert.Contains("Matches/relive_text", run.Screen);
                Assert.Contains("Tournaments/TourneyNames/League - Tournaments/Matchday 6", run.Screen);
                // Waits for the first goal's text, after which the score reads 1 - 0.
                Assert.True(PlayerLoop.RunUntil(() => run.Screen.Contains("Kirby fires it home!"), 3000), run.Screen);
                Assert.Contains("1 - 0", run.Screen);

                // The end button jumps to full time, so the report also lists the equaliser at 58
                // minutes.
                run.Tap("endButton");
                PlayerLoop.RunFrames(120);
                string screen = run.Screen;
                Assert.Contains("Matches/Match Report", screen);
                Assert.Contains("Lam", screen);
                Assert.Contains("58'", screen);
                Assert.Contains("Lam levels it!", screen);
                // Each event of the minutes played before the end shows once in the report.
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(screen, "Kirby fires it home!"));
                // A replay has no post-match data: no result modal, no session refresh.
                Assert.False(Modal.Instance.IsVisible);
                Assert.DoesNotContain("POST user/session-info", run.Server.Requests);
                Assert.DoesNotContain("POST match/play-match-live", run.Server.Requests);
                run.Tap("buttonBack");
                run.WaitForPage(PageState.Page_ManagerHub);
            }
        }

        [Fact]
        public void LiveMatchWaitsForTheFeedAndRefusesToSkipMeanwhile()
        {
            // The feed takes the subscription but has sent no minute yet.
            using (GameRun run = Returning(server => server.Set("live/9", "[]")))
            {
                // The next-match page's cup tab: match 9.
                run.Tap("buttonSelectionCup");
                run.Tap("waitingPrepareTacticsButton");
                run.WaitForPage(PageState.Page_MatchCenter);
                MatchController controller = Object.FindObjectOfType<MatchController>();
                // With no minute from the feed yet, the controller runs in live mode with tactics
                // locked.
                Assert.Equal(MatchController.MatchRunningType.LIVEMATCH, controller.matchRunningType);
                Assert.Contains("Matches/Tactics/Tactics", run.Screen);
                Assert.True(controller.tacticsLocked);

                // Skipping is refused while the live match runs, and the manager_changes1 text is
                // shown instead of jumping ahead.
                run.Tap("skipButton");
                Assert.Contains("Matches/MatchText/manager_changes1", run.Screen);
            }
        }

        [Fact]
        public void MatchErrorsShowAMessageOrBlockKickOff()
        {
            // The @match_id=5 suffix ties this reply to requests whose match_id is 5.
            using (GameRun run = Returning(server => server.Set("match/get-match-info@match_id=5", "{\"error\":\"match_not_found\"}")))
            {
                run.Tap("matchReadyButton");
                // match_not_found leads to the redirect page with an error message; closing it
                // returns to next match.
                Assert.Equal(PageState.Page_MatchRedirect, run.Page);
                Assert.Contains("Game/Error/Match could not be found", run.Screen);
                run.Tap("buttonClose");
                run.WaitForPage(PageState.Page_Next_Match);

                // Another match of the club is live: the pre-match screen shows, kick-off is blocked.
                string prematch = System.IO.File.ReadAllText(System.IO.Path.Combine(Server.StubServer.FindDataDir(), "match", "get-match-info@match_id=5.json"));
                // Inserting at index 1 puts the error field right after the opening brace, so the
                // reply keeps all its pre-match data and also carries another_match_live; this
                // needs the stored file to start with { and to have at least one field.
                run.Server.Set("match/get-match-info@match_id=5", prematch.Insert(1, "\"error\":\"another_match_live\","));
                run.Tap("matchReadyButton");
                run.WaitForPage(PageState.Page_PreMatch);
                Assert.Contains("Matches/awayteam_inlive", run.Screen);
                // The pre-match page still shows, but without the kick-off button.
                Assert.Null(PlayerLoop.FindActive("proceedToMatch"));
            }
        }

        [Fact]
        public void SecondLostMatchClaimsTheConsolationGift()
        {
            using (GameRun run = Returning())
            {
                // Clearing MATCH_LOST_2 sends this loss down the gift path, which completes the
                // event again at the end.
                TutorialProgress.MarkEventAsUncompleted(TutorialEvent.MATCH_LOST_2);
                string played = System.IO.File.ReadAllText(System.IO.Path.Combine(Server.StubServer.FindDataDir(), "match", "play-match-live@match_id=5.json"));
                // Turns the stored 2-1 into 0-2 so the match ends in defeat; Replace needs the
                // exact text, so a stored score with different spacing would stay unchanged.
                run.Server.Set("match/play-match-live@match_id=5", played.Replace("\"score\":\"2-1\"", "\"score\":\"0-2\""));
                run.Tap("matchReadyButton");
                run.WaitForPage(PageState.Page_PreMatch);
                run.Tap("proceedToMatch");
                run.WaitForPage(PageState.Page_MatchCenter);
                Assert.True(PlayerLoop.RunUntil(() => ModalShows(run, "Matches/Postmatch/Defeat"), 6000), run.Screen);
                // The gift claim follows the defeat modal within 60 frames, and it sends the field
                // type rather than gift_type.
                Assert.True(PlayerLoop.RunUntil(() => run.Server.LastFields("tutorial/claim-gift2") != null, 60));
                Assert.Equal("MATCH_LOST", run.Server.LastFields("tutorial/claim-gift2")["type"]);
                // Ten frames let the claim reply be handled before the event is checked.
                PlayerLoop.RunFrames(10);
                Assert.True(TutorialProgress.IsEventCompleted(TutorialEvent.MATCH_LOST_2));
            }
        }
    }
}
