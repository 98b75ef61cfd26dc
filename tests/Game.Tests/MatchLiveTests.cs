/*
 * Runs a live match through the host's real pages and checks both what the user sees and what
 * reaches the server. Each test builds a returning-user GameRun, opens the match centre from the
 * burger menu, then advances frames with RunLive until the controller or the screen reaches the
 * state it waits for. Tests that need a steady moment rewrite the replayed feed with
 * HoldAfterMinute so it stops after minute 20 with tactics unlocked, which is when boosters,
 * substitutions and skips are tried. Assertions read screen text, controller fields and the fields
 * of the last request the stub server recorded for a route, and the assembly runs tests one at a
 * time because PlayerLoop and the controller's reload time are static.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using CymeTia;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A live match: match 9 is live, its minutes come over the websocket feed the server stand-in
    /// replays from data/live/9.json (3-1 for the user's club, Northbridge).
    /// </summary>
    public class MatchLiveTests
    {
        /// <summary>
        /// The before callback runs with the server up but before the host starts, so feed
        /// contents, error answers or a downed feed are in place for the very first request. The
        /// method returns once the match centre is current and WaitForPage's extra 30 frames have
        /// run.
        /// </summary>
        static GameRun OpenLiveMatch(Action<Server.StubServer> before = null)
        {
            // The stall check's wait grows by 5 s per check and is static: start each run from 8 s.
            MatchController.reloadTime = 8;
            GameRun run = GameRun.Returning(before);
            // The burger menu's live match panel.
            run.WaitForPage(PageState.Page_Next_Match);
            // Each Tap fails the test when no active object has that name, then runs 30 frames, so
            // the second tap finds the menu already open.
            run.Tap("buttonMenu");
            run.Tap("goToMatchButton");
            run.WaitForPage(PageState.Page_MatchCenter);
            return run;
        }

        /// <summary>
        /// Frames until cond holds, each after a short real-time pause, and none while the feed
        /// owes an answer: frames run faster than real time here, and the page's stall check counts
        /// frames while the socket answers in real time.
        /// </summary>
        static bool RunLive(Func<bool> cond, int maxFrames = 3000)
        {
            // cond is checked before every frame, so a condition that already holds costs no
            // frame; if it never holds, the loop stops after maxFrames (3000 by default) and
            // returns false, letting the caller's Assert print its own message.
            for (int i = 0; i < maxFrames && !cond(); i++)
            {
                LiveMatchConnection con = LiveMatchConnection.Instance;
                Stopwatch waited = Stopwatch.StartNew();
                // While the connection owes an answer, the frame waits in real time for up to 5 s;
                // past that the frame runs anyway, so a silent feed cannot hang the test and the
                // frame-counted stall check still moves on.
                while (con.WaitingForService && waited.ElapsedMilliseconds < 5000)
                {
                    Thread.Sleep(1);
                }
                // Real time passes between frames even with nothing pending, since the feed
                // answers in real time while frames would otherwise run back to back.
                Thread.Sleep(1);
                PlayerLoop.RunFrames(1);
            }
            return cond();
        }

        /// <summary>
        /// Looks the controller up in the loaded scene; tests call it only after the match centre
        /// page is current.
        /// </summary>
        static MatchController Controller()
        {
            return UnityEngine.Object.FindObjectOfType<MatchController>();
        }

        /// <summary>
        /// Inserts a hold entry just before the next minute's message. For minute 20 the searched
        /// text is {"half":"half1","min":21, and it becomes
        /// {"hold":true},{"half":"half1","min":21,; from minute 45 on, half2 is searched instead.
        /// Replace changes every match and leaves the feed as it was when nothing matches.
        /// </summary>
        static string HoldAfterMinute(int minute)
        {
            string feed = System.IO.File.ReadAllText(System.IO.Path.Combine(Server.StubServer.FindDataDir(), "live", "9.json"));
            string next = "{\"half\":\"" + (minute < 45 ? "half1" : "half2") + "\",\"min\":" + (minute + 1) + ",";
            return feed.Replace(next, "{\"hold\":true}," + next);
        }

        /// <summary>
        /// Plays the unheld feed to full time: subscribe, a goal line, the victory modal with its
        /// rewards, then the match report and a closed connection.
        /// </summary>
        [Fact]
        public void LiveMatchPlaysFromTheFeedToFullTimeAndShowsTheResult()
        {
            using (GameRun run = OpenLiveMatch())
            {
                MatchController controller = Controller();
                Assert.Equal(MatchController.MatchRunningType.LIVEMATCH, controller.matchRunningType);
                // Waits for the subscribe answer to be recorded; the failure message is the
                // connection's state.
                Assert.True(RunLive(() => !string.IsNullOrEmpty(controller.loadWSSubscribeReceied), 600), LiveMatchConnection.Instance.LiveMatchGetConnectionState());
                var subscribed = run.Server.LastFields("live/subscribe");
                // On failure, prints every request the server saw plus what the controller
                // received.
                Assert.True(subscribed != null, string.Join("\n", run.Server.Requests) + controller.loadWSSubscribeReceied);
                Assert.Equal("9", subscribed["match_id"]);
                // 501 is the user's club id, the same key later used for its goals.
                Assert.Equal("501", subscribed["club_id"]);
                Assert.Equal(Config.LIVE_MATCH_APP_ID, subscribed["app"]);

                Assert.True(RunLive(() => run.Screen.Contains("Irwin curls it in!")), run.Screen);
                Assert.Contains("9'", run.Screen);
                // No order has been sent yet, so tactics stay unlocked while the minutes play out.
                Assert.False(controller.tacticsLocked);

                Assert.True(RunLive(() => Modal.Instance.IsVisible && run.Screen.Contains("Matches/Postmatch/Victory")), run.Screen);
                // Extra frames after the modal appears, before the reward amounts are read.
                PlayerLoop.RunFrames(120);
                string screen = run.Screen;
                Assert.Contains("+52,000", screen);
                Assert.Contains("+25,000", screen);
                Assert.Contains("+150", screen);
                // Goals are keyed by club id, 501 for the user's club and 777 for the opponent,
                // giving the 3-1.
                Assert.Equal(3, controller.matchStats[501].goals);
                Assert.Equal(1, controller.matchStats[777].goals);
                Assert.Contains("POST user/session-info", run.Server.Requests);

                run.Tap("buttonClose");
                screen = run.Screen;
                Assert.Contains("Matches/Match Report", screen);
                Assert.Contains("84'", screen);
                Assert.Contains("Smit pulls one back!", screen);
                // Full time takes the booster cards off with the boosters and tactics panel.
                Assert.DoesNotContain("Misc/Activate", screen);
                // The connection ends in the closed state once the match is over.
                Assert.Equal(LiveMatchConnection.STATE_CLOSED, LiveMatchConnection.Instance.State);
            }
        }

        /// <summary>
        /// Repeats one feed message in a row and expects the goal to count once, both in the stats
        /// and on the home score label.
        /// </summary>
        [Fact]
        public void MinuteSentTwiceByTheFeedIsCountedOnce()
        {
            // The feed repeats minute 9, Irwin's goal.
            string feed = System.IO.File.ReadAllText(System.IO.Path.Combine(Server.StubServer.FindDataDir(), "live", "9.json"));
            Newtonsoft.Json.Linq.JArray messages = Newtonsoft.Json.Linq.JArray.Parse(feed);
            // The clone goes straight after the original (index 8 copied to index 9), so the same
            // minute arrives twice back to back.
            messages.Insert(9, messages[8].DeepClone());
            // Set replaces the live/9 route's answer with the edited array before the host starts.
            using (GameRun run = OpenLiveMatch(server => server.Set("live/9", messages.ToString())))
            {
                MatchController controller = Controller();
                Assert.True(RunLive(() => Modal.Instance.IsVisible && run.Screen.Contains("Matches/Postmatch/Victory")), run.Screen);
                Assert.Equal(3, controller.matchStats[501].goals);
                Assert.Equal("3", PlayerLoop.FindActive("textHomeScore").GetComponent<TMPro.TextMeshProUGUI>().text);
            }
        }

        /// <summary>
        /// At the held minute 20 the attack card is picked and then played; the order must carry
        /// the match, the minute and boost_att, after which the booster counts as used and tactics
        /// lock.
        /// </summary>
        [Fact]
        public void BoosterPlayedDuringTheLiveMatchReachesTheServerAsALiveOrder()
        {
            using (GameRun run = OpenLiveMatch(server => server.Set("live/9", HoldAfterMinute(20))))
            {
                MatchController controller = Controller();
                // Both conditions matter: the feed must be held at 20 and tactics must still be
                // open for a card to be playable.
                Assert.True(RunLive(() => controller.currentMinute == 20 && !controller.tacticsLocked), "minute " + controller.currentMinute);
                // Lets the booster panel settle before the cards are searched.
                PlayerLoop.RunFrames(60);
                BoosterCard attack = Array.Find(UnityEngine.Object.FindObjectsOfType<BoosterCard>(), c => c.cardType == BoosterCard.MatchBooster.ACARD);
                Assert.NotNull(attack);
                Assert.Contains("Players/Quality/Attack", run.Screen);

                // Pick the card, then play it.
                Assert.True(PlayerLoop.Tap(attack.boosterClick.gameObject));
                PlayerLoop.RunFrames(10);
                Assert.True(attack.boosterSelected);
                Assert.True(PlayerLoop.Tap(attack.activateButton.gameObject));
                PlayerLoop.RunFrames(10);

                var order = run.Server.LastFields("match/run-live-orders");
                Assert.NotNull(order);
                Assert.Equal("9", order["match_id"]);
                // The minute is sent as text and equals the held minute.
                Assert.Equal("20", order["min"]);
                Assert.Equal("boost_att", order["orders[0][command]"]);
                Assert.True(controller.boostUsed);
                Assert.True(controller.tacticsLocked);
            }
        }

        /// <summary>
        /// The order route answers success false, so the played defence card must not count as
        /// used.
        /// </summary>
        [Fact]
        public void BoosterRefusedByTheServerIsOfferedAgain()
        {
            using (GameRun run = OpenLiveMatch(server =>
            {
                server.Set("live/9", HoldAfterMinute(20));
                server.Set("match/run-live-orders", "{\"data\":{\"success\":false}}");
            }))
            {
                MatchController controller = Controller();
                Assert.True(RunLive(() => controller.currentMinute == 20 && !controller.tacticsLocked), "minute " + controller.currentMinute);
                PlayerLoop.RunFrames(60);
                BoosterCard defence = Array.Find(UnityEngine.Object.FindObjectsOfType<BoosterCard>(), c => c.cardType == BoosterCard.MatchBooster.DCARD);
                PlayerLoop.Tap(defence.boosterClick.gameObject);
                PlayerLoop.RunFrames(10);
                PlayerLoop.Tap(defence.activateButton.gameObject);
                PlayerLoop.RunFrames(30);

                // The order still goes out, naming boost_def.
                Assert.Equal("boost_def", run.Server.LastFields("match/run-live-orders")["orders[0][command]"]);
                Assert.False(controller.boostUsed);
                // Counts cards on shown objects whose pick button is itself active; all three are
                // offered again after the refusal.
                Assert.Equal(3, Array.FindAll(UnityEngine.Object.FindObjectsOfType<BoosterCard>(), c => c.gameObject.activeInHierarchy && c.boosterClick.gameObject.activeSelf).Length);
            }
        }

        /// <summary>
        /// Skip at the held minute asks the server for the rest at once: live/skip carries the
        /// match id, and the result, rewards and later report events appear even though the feed is
        /// still held.
        /// </summary>
        [Fact]
        public void SkipDuringTheLiveMatchGetsTheWholeMatchAtOnce()
        {
            using (GameRun run = OpenLiveMatch(server => server.Set("live/9", HoldAfterMinute(20))))
            {
                MatchController controller = Controller();
                Assert.True(RunLive(() => controller.currentMinute == 20 && !controller.tacticsLocked), "minute " + controller.currentMinute);
                Assert.False(controller._matchEnded);

                run.Tap("skipButton");
                Assert.Equal("9", run.Server.LastFields("live/skip")["match_id"]);
                Assert.True(RunLive(() => Modal.Instance.IsVisible && run.Screen.Contains("Matches/Postmatch/Victory"), 600), run.Screen);
                PlayerLoop.RunFrames(120);
                Assert.Contains("+52,000", run.Screen);
                Assert.Equal(3, controller.matchStats[501].goals);
                Assert.Equal(1, controller.matchStats[777].goals);
                run.Tap("buttonClose");
                Assert.Contains("Jarvis restores the lead!", run.Screen);
                Assert.Contains("84'", run.Screen);
            }
        }

        /// <summary>
        /// The feed route is switched off, so no subscribe is ever sent; the stall check must log a
        /// MATCH RELOAD line with the connection state and match id, and the page reloads.
        /// </summary>
        [Fact]
        public void LiveFeedDownReloadsTheMatchAfterTheStallCheck()
        {
            string reload = null;
            // The log hook keeps the first reload line it sees; it is removed in finally so it
            // does not outlive this test.
            Application.LogCallback onLog = (text, trace, type) => { if (text.StartsWith("MATCH RELOAD")) reload = text; };
            Application.logMessageReceived += onLog;
            try
            {
                using (GameRun run = OpenLiveMatch(server => server.LiveFeedDown = true))
                {
                    Assert.True(RunLive(() => reload != null, 600), LiveMatchConnection.Instance.LiveMatchGetConnectionState());
                    Assert.Contains("WebSocket state: Closed (live match service not reachable", reload);
                    Assert.Contains("Match id: 9", reload);
                    Assert.Null(run.Server.LastFields("live/subscribe"));

                    // The page reloads through the redirect, which asks for the match again.
                    Assert.True(RunLive(() => run.Server.Requests.FindAll(r => r == "POST match/get-match-info").Count == 2, 300));
                    run.WaitForPage(PageState.Page_MatchCenter);
                }
            }
            finally
            {
                Application.logMessageReceived -= onLog;
            }
        }

        // A live match held at minute 20, its tactics opened by the match's tactics button.
        static MatchController OpenLiveTactics(GameRun run)
        {
            // Waits for the minute 20 hold with tactics open, as every tactics test needs it
            // before touching the modal.
            MatchController controller = Controller();
            Assert.True(RunLive(() => controller.currentMinute == 20 && !controller.tacticsLocked), "minute " + controller.currentMinute);
            run.Tap("tacticsButton");
            // The flag is set by the tap itself, with no wait beyond Tap's 30 frames.
            Assert.True(controller.tacticsModalOpen);
            return controller;
        }

        /// <summary>
        /// One substitution, a new attack style and a new mentality are made in the modal and sent
        /// together in one order request on submit.
        /// </summary>
        [Fact]
        public void LiveSubstitutionStyleAndMentalityAreSentAsOrders()
        {
            using (GameRun run = OpenLiveMatch(server => server.Set("live/9", HoldAfterMinute(20))))
            {
                MatchController controller = OpenLiveTactics(run);
                Assert.Contains("Matches/AttackStyle/Wing", run.Screen);
                // The moves counter reads 5/5 before any change and 4/5 after one swap.
                Assert.Contains("5/5", run.Screen);

                // Marsh comes off the bench for Lowe.
                run.Tap("Box_SUB1");
                run.Tap("Box_FCR");
                LiveTactics_ModalContent tactics = GameRun.Shown<LiveTactics_ModalContent>();
                Assert.Equal("Marsh", tactics.fcr.playerbox.player.name.lastName);
                // tempSubs drops by one per pending swap: here it reads 2, and in the limit test
                // it goes from 1 to 0.
                Assert.Equal(2, controller.tempSubs);
                Assert.Contains("4/5", run.Screen);
                // One swap gives one pending entry in the list.
                Assert.Single(tactics.tactics.liveTacticList.listData);

                // A more attacking mentality and long balls.
                GameRun.Shown<LiveTactics_ModalContent>().tactics.tacticsSlider.GetComponent<UnityEngine.UI.Slider>().value = 5;
                run.Tap("atackingStyle");
                Assert.Contains("Matches/AttackStyle/LongBalls", run.Screen);
                // The style row with value 4 is chosen; that 4 is sent as the att order's par1,
                // and picking it closes the change panel.
                TacticsChangeRow longBalls = UnityEngine.Object.FindObjectsOfType<TacticsChangeRow>().First(r => r.gameObject.activeInHierarchy && r.value == 4);
                Assert.True(PlayerLoop.Tap(longBalls.gameObject));
                PlayerLoop.RunFrames(10);
                Assert.False(tactics.tactics.tacticsChangePanel.gameObject.activeSelf);

                run.Tap("submit");
                var orders = run.Server.LastFields("match/run-live-orders");
                Assert.NotNull(orders);
                Assert.Equal("9", orders["match_id"]);
                Assert.Equal(controller.currentMinute.ToString(), orders["min"]);
                // Orders are numbered in the form fields: the swap first with two ids in par1 and
                // par2, then attack style, then mentality.
                Assert.Equal("sub", orders["orders[0][command]"]);
                Assert.Equal("5011", orders["orders[0][par1]"]);
                Assert.Equal("5012", orders["orders[0][par2]"]);
                Assert.Equal("att", orders["orders[1][command]"]);
                Assert.Equal("4", orders["orders[1][par1]"]);
                Assert.Equal("men", orders["orders[2][command]"]);
                Assert.Equal("5", orders["orders[2][par1]"]);
                Assert.False(Modal.Instance.IsVisible);
                Assert.True(controller.tacticsLocked);
                Assert.False(controller.tacticsModalOpen);
            }
        }

        /// <summary>
        /// With the budget lowered, one swap uses the last substitution and disables the bench;
        /// closing the modal sends nothing and restores the budget and the lineup.
        /// </summary>
        [Fact]
        public void LiveTacticsRefuseSubsBeyondTheLimitAndCloseWithoutSending()
        {
            using (GameRun run = OpenLiveMatch(server => server.Set("live/9", HoldAfterMinute(20))))
            {
                // Two substitutions were already made in this match.
                Controller().subs = 1;
                MatchController controller = OpenLiveTactics(run);
                LiveTactics_ModalContent tactics = GameRun.Shown<LiveTactics_ModalContent>();

                run.Tap("Box_SUB1");
                run.Tap("Box_FCR");
                Assert.Equal("Marsh", tactics.fcr.playerbox.player.name.lastName);
                Assert.Equal(0, controller.tempSubs);
                // At tempSubs 0 the controller flags substitutions as disabled.
                Assert.True(controller.subsDisabled);

                // No third substitute: the bench can no longer be picked.
                run.Tap("Box_SUB2");
                // The second swap is refused: the field player stays and the pending list still
                // holds one entry.
                run.Tap("Box_FCL");
                Assert.Equal("Kirby", tactics.tactics.tacticsField.FCL.playerbox.player.name.lastName);
                Assert.Single(tactics.tactics.liveTacticList.listData);

                // Closing drops the changes: nothing is sent and the budget is back.
                run.Tap("buttonClose");
                Assert.False(Modal.Instance.IsVisible);
                Assert.False(controller.tacticsModalOpen);
                Assert.Null(run.Server.LastFields("match/run-live-orders"));
                Assert.Equal(1, controller.tempSubs);
                Assert.Equal(5, controller.movesLeft);
                Assert.False(controller.subsDisabled);
                // The match data still has the original player at FCR.
                Assert.Equal("Lowe", controller.match.clubs.home.players.First(p => p.matchPositionEnum == Privelia.MatchPlayer.FieldPositions.FCR).name.lastName);
            }
        }
    }
}

