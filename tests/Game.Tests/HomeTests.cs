/*
 * Drives the home screens end to end through GameRun. Each test logs in a returning user against
 * the stub server, waits for a page, taps objects by name, then checks the screen text, the page
 * state and the fields of the requests the server received. A test replaces a server reply before
 * login through the callback passed to GameRun.Returning, or afterwards through run.Server.Set, so
 * each case sees its own data. NextMatchWithGift builds such a reply from the stored next-match
 * data. State held outside a run, such as the engagement campaign, is restored in a finally block
 * so later tests see the default.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The home screens: next match, manager hub, login and retention rewards, offers and
    /// engagements, the live-match ticker, the burger menu and the top bar.
    /// </summary>
    public class HomeTests
    {
        /// <summary>
        /// Builds a next-match reply whose data.gifts is the given JSON and leaves the rest of the
        /// stored reply as it is; the gift must parse as a JSON object or JObject.Parse throws. For
        /// example, {"type":"DAY_1","countdown":0} gives the usual next match carrying a first-day
        /// gift with no time left to wait.
        /// </summary>
        static string NextMatchWithGift(string gift)
        {
            // Starts from the file the stub server's data directory holds, so every field besides
            // gifts matches the stored reply.
            JObject data = JObject.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(Server.StubServer.FindDataDir(), "match", "get-next-match.json")));
            // Replaces any gifts the stored reply already has rather than merging into them; a
            // reply with no data object would fail here with a null reference.
            data["data"]["gifts"] = JObject.Parse(gift);
            return data.ToString();
        }

        /// <summary>
        /// Uses the default data: both clubs and a player name show, kick-off asks for match 5's
        /// info, and Back returns without fetching it a second time.
        /// </summary>
        [Fact]
        public void NextMatchShowsTheLeagueMatchAndKickOffOpensTheMatch()
        {
            using (GameRun run = GameRun.Returning())
            {
                run.WaitForPage(PageState.Page_Next_Match);
                // LastFields gives the form fields of the last request to that endpoint, or null
                // if none was sent, so NotNull shows the page loaded its data from the server.
                Assert.NotNull(run.Server.LastFields("match/get-next-match"));
                Assert.Contains("Northbridge", run.Screen);
                Assert.Contains("Harbour Town", run.Screen);
                Assert.Contains("Sam Keeper", run.Screen);
                Assert.Contains("Matches/NextMatch/GoToMatch", run.Screen);
                run.Tap("matchReadyButton");
                // The request fields are strings, so the match id is compared as "5".
                Assert.Equal("5", run.Server.LastFields("match/get-match-info")["match_id"]);
                run.WaitForPage(PageState.Page_PreMatch);
                // Back leaves the match for the page that opened it.
                run.Tap("buttonBack");
                run.WaitForPage(PageState.Page_Next_Match);
                // This Assert.Single overload counts equal entries, so exactly one match-info POST
                // was made and going back did not request it again.
                Assert.Single(run.Server.Requests, "POST match/get-match-info");
            }
        }

        [Fact]
        public void NextMatchTabsJumpToTheRightCompetition()
        {
            using (GameRun run = GameRun.Returning())
            {
                run.WaitForPage(PageState.Page_Next_Match);
                // The cup tab switches the shown fixture, and its button then opens match 9
                // instead of the league's match 5.
                run.Tap("buttonSelectionCup");
                Assert.Contains("Harbour Town", run.Screen);
                run.Tap("waitingPrepareTacticsButton");
                Assert.Equal("9", run.Server.LastFields("match/get-match-info")["match_id"]);
                run.WaitForPage(PageState.Page_MatchCenter);

                run.Tap("buttonMenu");
                run.Tap("buttonMenuNextMatch");
                run.WaitForPage(PageState.Page_Next_Match);
                run.Tap("buttonSelectionFanLeague");
                run.Tap("worldTourButton");
                // The world tour page is read right after the tap without a wait, so the switch
                // has to be complete by the time Tap returns.
                Assert.Equal(PageState.Page_World_Tour, run.Page);
            }
        }

        [Fact]
        public void SeasonDoneOffersTheLeagueAndAClubChangeAtTheServersPrice()
        {
            // A minimal reply that holds only match_status: the l tab is selected and set to
            // season_done, while the c and cl competitions hold dnq.
            string done = "{\"data\":{\"match\":{\"match_status\":{\"match_tab\":\"l\",\"l\":\"season_done\",\"c\":\"dnq\",\"cl\":\"dnq\"}}}}";
            using (GameRun run = GameRun.Returning(server => server.Set("match/get-next-match", done)))
            {
                run.WaitForPage(PageState.Page_Next_Match);
                Assert.Contains("Matches/NextMatch/Season Done", run.Screen);
                run.Tap("buttonRelegated");
                // The settings request is made when the relegated button is tapped, before the
                // priced option is checked on screen.
                Assert.NotNull(run.Server.LastFields("user/get-settings"));
                Assert.Contains("<sprite=12>25", run.Screen);
                // Confirming the paid option leads to club creation.
                run.Tap("buttonConfirmPro");
                Assert.Equal(PageState.Page_ClubCreate, run.Page);
            }
        }

        [Fact]
        public void NextMatchErrorShowsNoMatch()
        {
            // An error reply with no data still leads to the next-match page, but with no fixture
            // on it.
            using (GameRun run = GameRun.Returning(server => server.Set("match/get-next-match", "{\"error\":\"Season is being prepared\"}")))
            {
                run.WaitForPage(PageState.Page_Next_Match);
                Assert.DoesNotContain("Harbour Town", run.Screen);
                // Null from FindActive means there is no active object with that name, so kick-off
                // cannot be tapped.
                Assert.Null(PlayerLoop.FindActive("matchReadyButton"));
            }
        }

        [Fact]
        public void ManagerHubShowsQuestsManagerLevelAndFixtures()
        {
            using (GameRun run = GameRun.Returning())
            {
                run.WaitForPage(PageState.Page_Next_Match);
                run.Tap("buttonMenu");
                run.Tap("buttonMenuHub");
                run.WaitForPage(PageState.Page_ManagerHub);
                // ContainsKey checks only whether the field is present, so even an empty
                // fake_match value would fail this check.
                Assert.False(run.Server.LastFields("club/get-manager-hub").ContainsKey("fake_match"));
                // Screen is read once so that every check below runs against the same text.
                string screen = run.Screen;
                Assert.Contains("Game/Quests/win_matches", screen);
                // Quest progress is shown as done/target, here 1 of 3.
                Assert.Contains("1/3", screen);
                Assert.Contains("<sprite=3>150,000", screen);
                Assert.Contains("Clubs/Experience Level 5", screen);
                // Experience is shown as the current amount over the amount the next level needs.
                Assert.Contains("1500 / 2000", screen);
                Assert.Contains("Harbour Town FC", screen);
                Assert.Contains("2-1", screen);
                Assert.Contains("Harbour Town", screen);
                // The hub's kick-off button leads back to the next-match page, which is checked
                // without waiting.
                run.Tap("btnKickoff");
                Assert.Equal(PageState.Page_Next_Match, run.Page);
            }
        }

        [Fact]
        public void FirstDayRewardIsClaimedWhenItsCountdownIsOver()
        {
            // A countdown of 0 makes the first-day gift claimable at login, so its modal is
            // already up when the page shows.
            using (GameRun run = GameRun.Returning(server => server.Set("match/get-next-match", NextMatchWithGift("{\"type\":\"DAY_1\",\"countdown\":0}"))))
            {
                run.WaitForPage(PageState.Page_Next_Match);
                Assert.NotNull(GameRun.Shown<LoginReward_ModalContent>());
                Assert.Contains("Game/Campaigns/Login reward", run.Screen);
                run.Tap("claimButton");
                // Login gifts are claimed with gift_type set to the gift's type string.
                Assert.Equal("DAY_1", run.Server.LastFields("tutorial/claim-gift2")["gift_type"]);
                Assert.Null(GameRun.Shown<LoginReward_ModalContent>());
                // A successful claim also records RETENTION_DAY1_ISON in the local tutorial
                // progress.
                Assert.True(TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISON));
            }
        }

        [Fact]
        public void SecondDayRewardClaimStartsTheNextCountdownAndAFailedClaimDoesNot()
        {
            // Both runs below get the same next-match reply, so the only difference between them
            // is the claim reply.
            string gift = NextMatchWithGift("{\"type\":\"DAY_2\",\"countdown\":0}");
            using (GameRun run = GameRun.Returning(server => server.Set("match/get-next-match", gift)))
            {
                run.WaitForPage(PageState.Page_Next_Match);
                Assert.Contains("Misc/Day X", run.Screen);
                run.Tap("claimButton");
                Assert.Equal("DAY_2", run.Server.LastFields("tutorial/claim-gift2")["gift_type"]);
                Assert.Null(GameRun.Shown<LoginReward2t4_ModalContent>());
                // A successful claim closes the modal and starts a new countdown of almost a day,
                // whose text begins with 23:59:.
                Assert.Contains("23:59:", run.Screen);
            }
            using (GameRun run = GameRun.Returning(server =>
            {
                server.Set("match/get-next-match", gift);
                // The second run's claim endpoint answers with an error.
                server.Set("tutorial/claim-gift2", "{\"error\":\"Gift already claimed\"}");
            }))
            {
                run.WaitForPage(PageState.Page_Next_Match);
                run.Tap("claimButton");
                Assert.Null(GameRun.Shown<LoginReward2t4_ModalContent>());
                // After the failed claim the modal still closes, but no new countdown is started.
                Assert.DoesNotContain("23:59:", run.Screen);
            }
        }

        [Fact]
        public void SeventhDayOfTheWeekRewardClaimsAndReportsTheTutorialStep()
        {
            // DAY_11 with days 7 brings up the modal for days 5 to 11, which shows the log-in-days
            // text.
            using (GameRun run = GameRun.Returning(server => server.Set("match/get-next-match", NextMatchWithGift("{\"type\":\"DAY_11\",\"countdown\":0,\"days\":7}"))))
            {
                run.WaitForPage(PageState.Page_Next_Match);
                Assert.NotNull(GameRun.Shown<LoginReward5t11_ModalContent>());
                Assert.Contains("Game/Campaigns/Log in X days", run.Screen);
                run.Tap("claimButton");
                Assert.Equal("DAY_11", run.Server.LastFields("tutorial/claim-gift2")["gift_type"]);
                // The claim is followed by a delta event whose params field is a JSON string, so
                // it is parsed to read tutorialStep.
                Dictionary<string, string> delta = run.Server.LastFields("public/send-delta-event");
                Assert.Equal("tutorialStep2", delta["name"]);
                Assert.Equal("1001", delta["user_id"]);
                Assert.Equal("12", (string)JObject.Parse(delta["params"])["tutorialStep"]);
                Assert.Null(GameRun.Shown<LoginReward5t11_ModalContent>());
            }
        }

        [Fact]
        public void RetentionRewardIntroShowsOnceAndTheCountdownRunsOnThePage()
        {
            // A countdown of 3600 seconds means the gift cannot be claimed yet, so no claim modal
            // opens at login.
            using (GameRun run = GameRun.Returning(server => server.Set("match/get-next-match", NextMatchWithGift("{\"type\":\"DAY_1\",\"countdown\":3600}"))))
            {
                run.WaitForPage(PageState.Page_Next_Match);
                // With NEXTMATCH_REWARD_CHECK already completed, as it is for this login, the
                // intro stays hidden.
                Assert.Null(GameRun.Shown<RetentionReward_ModalContent>());
                // Clearing the event and entering the page again makes the intro show.
                TutorialProgress.MarkEventAsUncompleted(TutorialEvent.NEXTMATCH_REWARD_CHECK);
                run.Tap("buttonMenu");
                run.Tap("buttonMenuNextMatch");
                run.WaitForPage(PageState.Page_Next_Match);
                Assert.NotNull(GameRun.Shown<RetentionReward_ModalContent>());
                Assert.Contains("Game/Login reward", run.Screen);
                run.Tap("mainButton");
                // Sixty frames give the modal time to close and the countdown text time to update.
                PlayerLoop.RunFrames(60);
                Assert.Null(GameRun.Shown<RetentionReward_ModalContent>());
                // 3600 seconds counts down to below an hour, so the page shows a 59: minutes part.
                Assert.Contains("59:", run.Screen);
                // Dismissing the intro completes the event again, so the intro shows only once.
                Assert.True(TutorialProgress.IsEventCompleted(TutorialEvent.NEXTMATCH_REWARD_CHECK));
            }
        }

        [Fact]
        public void TheHubsEngagementPopsTheTimedOfferThatLinksToItsPage()
        {
            // The campaign is held outside the run, so the finally block clears it even when an
            // assertion fails and keeps it from reaching other tests.
            try
            {
                // The manager_hub engagement answers with a bonus_offer action carrying a
                // youth_price offer that lasts 3600 seconds.
                DeltaDNA.DeltaDNAStandIn.SetCampaign("manager_hub",
                    "{\"parameters\":{\"action\":\"bonus_offer\",\"offer\":{\"type\":\"youth_price\",\"expires_in\":3600}}}");
                using (GameRun run = GameRun.Returning())
                {
                    run.OpenFromMenu("buttonMenuHub", PageState.Page_ManagerHub);
                    Assert.Contains("Push/offer_youthdiscount", run.Screen);
                    // The offer's button opens the page that matches its type, so youth_price
                    // leads to the youth page.
                    run.Tap("thanksButton");
                    Assert.Equal(PageState.Page_Youth, run.Page);
                }
            }
            finally
            {
                // Null removes the campaign again.
                DeltaDNA.DeltaDNAStandIn.SetCampaign("manager_hub", null);
            }
        }

        [Fact]
        public void TheServersBadgesAndLiveMatchShowInTheMenuAndTheMatchOpens()
        {
            using (GameRun run = GameRun.Returning())
            {
                run.WaitForPage(PageState.Page_Next_Match);
                run.Tap("buttonMenu");
                // With the default data, the inbox and youth badges are active and the training
                // badge is not.
                Assert.NotNull(PlayerLoop.FindActive("NotificationFrameInbox"));
                Assert.NotNull(PlayerLoop.FindActive("NotificationFrameYouth"));
                Assert.Null(PlayerLoop.FindActive("NotificationFrameTraining"));
                // NBR and HAR are the two clubs of the live match shown in the menu.
                Assert.Contains("NBR", run.Screen);
                Assert.Contains("HAR", run.Screen);
                run.Tap("goToMatchButton");
                run.WaitForPage(PageState.Page_MatchCenter);
                // The live-match entry opens match 9 and closes the burger menu on the way.
                Assert.Equal("9", run.Server.LastFields("match/get-match-info")["match_id"]);
                Assert.False(PageManager.Instance.burgerMenu.MenuIsOpen);
            }
        }

        [Fact]
        public void BurgerMenuAndTopBarTakeTheUserToEveryPageTheyName()
        {
            // The loop takes the entries in the order they were added, so the hub comes just
            // before next match and the Back tap after the loop lands on the hub.
            Dictionary<string, PageState> menu = new Dictionary<string, PageState>
            {
                { "buttonMenuSquad", PageState.Page_Squad }, { "buttonMenuTraining", PageState.Page_Training },
                { "buttonMenuClub", PageState.Page_Club_Own_Hub }, { "buttonMenuYouth", PageState.Page_Youth },
                { "buttonMenuTactics", PageState.Page_Tactics }, { "buttonMenuFans", PageState.Page_Fan_Menu },
                { "buttonMenuTransfer", PageState.Page_Transfer }, { "buttonMenuTournament", PageState.Page_Tournaments },
                { "buttonMenuSettings", PageState.Page_Settings }, { "buttonMenuVideo", PageState.Page_Offers },
                { "buttonMenuInbox", PageState.Page_Inbox }, { "buttonMenuFriends", PageState.Page_Friends_Center },
                { "buttonMenuHub", PageState.Page_ManagerHub }, { "buttonMenuNextMatch", PageState.Page_Next_Match },
            };
            using (GameRun run = GameRun.Returning())
            {
                run.WaitForPage(PageState.Page_Next_Match);
                // The top bar shows the user's balances next to sprite 3 and sprite 12.
                Assert.Contains("<sprite=3>2,500,000", run.Screen);
                Assert.Contains("<sprite=12>35", run.Screen);
                foreach (KeyValuePair<string, PageState> item in menu)
                {
                    // A page switch may leave the menu open or closed, so it is opened only when
                    // shut and the next entry can always be tapped.
                    if (!PageManager.Instance.burgerMenu.MenuIsOpen)
                    {
                        run.Tap("buttonMenu");
                    }
                    run.Tap(item.Key);
                    Assert.Equal(item.Value, run.Page);
                }
                run.Tap("buttonBack");
                Assert.Equal(PageState.Page_ManagerHub, run.Page);
                // FindObjectOfType finds only active objects, so a result here means the buy-pro
                // modal is open.
                run.Tap("buttonPro");
                Assert.NotNull(Object.FindObjectOfType<BuyPro_ModalContent>());
            }
        }
    }
}
