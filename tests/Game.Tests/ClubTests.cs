using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The club pages: own club hub, club overview and dealing with another manager, club search,
    /// fixtures, players, history and records, staff, stadium.
    /// </summary>
    public class ClubTests
    {
        /// <summary>
        /// A returning user (stored token "returning", tutorials done on this device) on the first
        /// page after login.
        /// </summary>
        static GameRun Returning()
        {
            // PastTutorials stores the login token and marks the tutorials done before the host
            // starts. The wait below fails the test unless the next-match page appears within
            // WaitForPage's default 600 frames.
            GameRun run = GameRun.PastTutorials();
            run.WaitForPage(PageState.Page_Next_Match);
            return run;
        }

        static void OpenClubHub(GameRun run)
        {
            // Each Tap asserts that an active object of that name exists and then runs 30 frames,
            // so a missing button fails here and reports the current screen text.
            run.Tap("buttonMenu");
            run.Tap("buttonMenuClub");
            run.WaitForPage(PageState.Page_Club_Own_Hub);
        }

        static void OpenOwnClub(GameRun run)
        {
            OpenClubHub(run);
            // The hub's overview button leads to the own club on Page_Club, where the search
            // helper's button is expected.
            run.Tap("btnOverview");
            run.WaitForPage(PageState.Page_Club);
        }

        static void Search(GameRun run, string name)
        {
            run.Tap("buttonSearch");
            // Type must return true for the test to go on; the 60 frames after it let the search
            // request and the result list arrive before callers tap a result.
            Assert.True(PlayerLoop.Type("SearchInput", name));
            PlayerLoop.RunFrames(60);
        }

        /// <summary>
        /// Another manager's club (Harbour Town FC, 777), found through the search on the own club.
        /// </summary>
        static void OpenOtherClub(GameRun run)
        {
            OpenOwnClub(run);
            // With the search for Town, the clubBtn that a plain Tap picks is the one the tests
            // later check as club 777.
            Search(run, "Town");
            run.Tap("clubBtn");
            run.WaitForPage(PageState.Page_Club);
        }

        /// <summary>
        /// A tap on the top bar's marker of that slide (as a swipe there would do).
        /// </summary>
        static void GoToSlide(GameRun run, int index)
        {
            // The container's children are the slide markers in order, so the index picks a slide
            // by position: 2 loads the players slide and 3 the fixtures slide in the tests below.
            Transform markers = PlayerLoop.FindActive("ScrollContainer").transform;
            // This taps the marker object itself rather than going through GameRun.Tap, because
            // the markers are found by position and not by name.
            Assert.True(PlayerLoop.Tap(markers.GetChild(index).gameObject));
            // The 60 frames let the chosen slide load its data before callers read the requests or
            // the screen.
            PlayerLoop.RunFrames(60);
        }

        [Fact]
        public void HubOpensTheOwnClubOverview()
        {
            using (GameRun run = Returning())
            {
                OpenClubHub(run);
                // The hub already shows the stadium key before any overview is opened.
                Assert.Contains("Clubs/Stadiums/stadium", run.Screen);
                run.Tap("btnOverview");
                run.WaitForPage(PageState.Page_Club);
                // Reached from the hub's overview, the own club is requested by its id 501, while
                // the achievements and history pages below ask for club 0.
                Assert.Equal("501", run.Server.LastFields("club/get-club")["club_id"]);
                Assert.Contains("Northbridge Rovers", run.Screen);
                Assert.Contains("4521", run.Screen);
            }
        }

        [Fact]
        public void HubAchievementsListTheOwnedApartFromTheLocked()
        {
            using (GameRun run = Returning())
            {
                OpenClubHub(run);
                run.Tap("btnAchievements");
                run.WaitForPage(PageState.Page_Achievements);
                Assert.Equal("0", run.Server.LastFields("club/get-achievements")["club_id"]);
                // Headers joins the shown headers in hierarchy order, so these checks also fix the
                // order of the achievements inside each holder.
                Assert.Equal("Clubs/Achievements/fairplay Clubs/Achievements/tikitaka Clubs/Achievements/giantkiller", Headers("Owned"));
                Assert.Equal("Clubs/Achievements/hattrickhero Clubs/Achievements/champion Clubs/Achievements/treble", Headers("Locked"));
            }
        }

        static string Headers(string holder)
        {
            // Finds the active holder by name and reads the header text of each
            // AchievementPrefabController below it, joined by single spaces;
            // GetComponentsInChildren leaves out inactive children by default.
            return string.Join(" ", PlayerLoop.FindActive(holder).GetComponentsInChildren<AchievementPrefabController>().Select(a => a.header.text));
        }

        [Fact]
        public void AnotherManagersClubOffersFriendChallengeBlockReportAndMessage()
        {
            using (GameRun run = Returning())
            {
                OpenOtherClub(run);
                Assert.Equal("777", run.Server.LastFields("club/get-club")["club_id"]);
                Assert.Contains("Harbour Town FC", run.Screen);
                Assert.DoesNotContain("100 / 400", run.Screen);
                // Before any friend call, the add-friend label carries sprite 25.
                Assert.Contains("<sprite=25> Users/FriendsCenter/Add friend", run.Screen);

                run.Tap("buttonAddFriend");
                // The friend, block and message calls send the manager's user id 2002, not the
                // club id 777.
                Assert.Equal("2002", run.Server.LastFields("user/add-friend")["user_id"]);
                // The club is loaded again after the friend call.
                Assert.Contains("POST club/get-club", run.Server.Requests.SkipWhile(r => r != "POST user/add-friend"));

                // Blocking needs a confirmation tap, while the second tap below unblocks at once;
                // the button shows sprite 23 once blocked and sprite 22 once unblocked.
                run.Tap("buttonBlockPlayer");
                run.Tap("confirmButton");
                Assert.Equal("2002", run.Server.LastFields("user/block-user")["user_id"]);
                Assert.Contains("<sprite=23>", run.Screen);
                run.Tap("buttonBlockPlayer");
                Assert.Equal("2002", run.Server.LastFields("user/unblock-user")["user_id"]);
                Assert.Contains("<sprite=22>", run.Screen);

                // The report sends the typed text together with the club id, and the modal must be
                // closed afterwards.
                run.Tap("buttonReport");
                Assert.True(PlayerLoop.Type("ReportInput", "rude club name"));
                run.Tap("reportButton");
                Assert.Equal("rude club name", run.Server.LastFields("club/report-club")["message"]);
                Assert.Equal("777", run.Server.LastFields("club/report-club")["club_id"]);
                Assert.False(Modal.Instance.IsVisible);

                // buttonSendMessage names both the club page's button and the compose page's send
                // button: the first tap opens compose and the second sends the message.
                run.Tap("buttonSendMessage");
                run.WaitForPage(PageState.Page_InboxCompose);
                Assert.Contains("Sam Keeper / Harbour Town FC", run.Screen);
                Assert.True(PlayerLoop.Type("inputFieldMessage", "Fancy a friendly?"));
                run.Tap("buttonSendMessage");
                var sent = run.Server.LastFields("user/send-message");
                Assert.Equal("2002", sent["user_id"]);
                Assert.Equal("777", sent["club_id"]);
                Assert.Equal("Fancy a friendly?", sent["content"]);
                Assert.Contains("Users/Message sent", run.Screen);
                // After the sent notice, 60 more frames pass and the run is expected to have moved
                // to the inbox.
                PlayerLoop.RunFrames(60);
                Assert.Equal(PageState.Page_Inbox, run.Page);

                // The club is opened again from the menu because the run now sits in the inbox;
                // the challenge creates a friendly against club 777 and then shows match 9 in the
                // match center.
                OpenOtherClub(run);
                run.Tap("buttonChallenge");
                Assert.Equal("777", run.Server.LastFields("match/create-friendly")["club_id"]);
                run.WaitForPage(PageState.Page_MatchCenter);
                Assert.Equal("9", run.Server.LastFields("match/get-match-info")["match_id"]);
            }
        }

        [Fact]
        public void SearchFindsClubsByNameAndOpensTheOneTapped()
        {
            using (GameRun run = Returning())
            {
                OpenOwnClub(run);
                Search(run, "Town");
                // The query is sent exactly as typed, in the q field.
                Assert.Equal("Town", run.Server.LastFields("club/search")["q"]);
                Assert.Contains("Sam Keeper", run.Screen);
                Assert.Contains("Ben Carter", run.Screen);
                // Tapping by index picks another of the clubBtn results; that one opens club 602
                // rather than the 777 a plain tap opens.
                Assert.True(PlayerLoop.Tap("clubBtn", 2));
                run.WaitForPage(PageState.Page_Club);
                Assert.Equal("602", run.Server.LastFields("club/get-club")["club_id"]);
                Assert.Contains("Harrowgate Town", run.Screen);
            }
        }

        [Fact]
        public void ClubPlayersListTheSquadWithStats()
        {
            using (GameRun run = Returning())
            {
                OpenOwnClub(run);
                // Searching Vale leads to a third club, 778, whose squad the players slide loads.
                Search(run, "Vale");
                run.Tap("clubBtn");
                run.WaitForPage(PageState.Page_Club);
                GoToSlide(run, 2);
                Assert.Equal("778", run.Server.LastFields("player/get-players")["club_id"]);
                string screen = run.Screen;
                Assert.Contains("Danny Whitlow", screen);
                Assert.Contains("Gareth Pell", screen);
                Assert.Contains("7.2", screen);
                // Ten more frames let the 2D cards build before counting; FindObjectsOfType counts
                // only active cards, and this squad must show four.
                PlayerLoop.RunFrames(10);
                Assert.Equal(4, Object.FindObjectsOfType<PlayerCardController2D>().Length);
            }
        }

        [Fact]
        public void ClubFixturesListResultsFilterByTournamentAndOpenTheMatch()
        {
            using (GameRun run = Returning())
            {
                OpenOtherClub(run);
                GoToSlide(run, 3);
                // The fixtures slide asks for the shown club's id, 777.
                Assert.Equal("777", run.Server.LastFields("club/get-fixtures-2")["club_id"]);
                Assert.Contains("2-1", run.Screen);
                Assert.Contains("Tournaments/TourneyNames/Cup", run.Screen);
                // Choosing Cup in the filter and updating hides the cup fixtures and leaves the
                // league ones; the same three taps again bring the cup fixtures back, so Cup acts
                // as a toggle.
                run.Tap("buttonFilter");
                run.Tap("Cup");
                run.Tap("updateButton");
                Assert.DoesNotContain("Tournaments/TourneyNames/Cup", run.Screen);
                Assert.Contains("Tournaments/TourneyNames/League", run.Screen);
                run.Tap("buttonFilter");
                run.Tap("Cup");
                run.Tap("updateButton");
                // With the filter restored, buttonPlay opens fixture 3102 on the pre-match page,
                // and back returns to the club page.
                run.Tap("buttonPlay");
                run.WaitForPage(PageState.Page_PreMatch);
                Assert.Equal("3102", run.Server.LastFields("match/get-match-info")["match_id"]);
                Assert.Contains("Harbour Town", run.Screen);
                run.Tap("buttonBack");
                run.WaitForPage(PageState.Page_Club);
            }
        }

        [Fact]
        public void ClubHistoryShowsTrophiesAndLeadsToStatsRecordsTransfersAndAchievements()
        {
            using (GameRun run = Returning())
            {
                OpenClubHub(run);
                run.Tap("btnHistory");
                // History shares Page_Club with the overview and with staff, so the page state
                // alone does not tell them apart; the requested paths do.
                run.WaitForPage(PageState.Page_Club);
                // The own club is asked for as club 0, here and on the pages it leads to.
                Assert.Equal("0", run.Server.LastFields("club/get-history2")["club_id"]);
                string screen = run.Screen;
                // The founded line joins translation keys with the server's founding date and the
                // own club's real id 501, although the request asked for club 0.
                Assert.Contains("Clubs/Founded: 2025-03-02 (Users/Club ID: 501)", screen);
                Assert.Contains("+34", screen);
                Assert.Contains("6-0", screen);
                Assert.Contains("Ben Castell", screen);

                run.Tap("buttonStats");
                run.WaitForPage(PageState.Page_Club_HistoryStats);
                Assert.Equal("0", run.Server.LastFields("club/get-history-stats-2")["club_id"]);
                Assert.Contains("58-30", run.Screen);
                Assert.Contains("1/2", run.Screen);

                run.Tap("buttonBack");
                run.WaitForPage(PageState.Page_Club);
                run.Tap("buttonRecords");
                run.WaitForPage(PageState.Page_ClubRecords);
                Assert.Equal("0", run.Server.LastFields("club/get-records")["club_id"]);
                Assert.Contains("Jack Penrose", run.Screen);
                Assert.Contains("6-0 v Valemont", run.Screen);

                run.Tap("buttonBack");
                run.WaitForPage(PageState.Page_Club);
                run.Tap("buttonTransfers");
                run.WaitForPage(PageState.Page_Club_Transfers);
                // Transfers are paged: the first request starts at offset 0 with a limit of 21.
                var asked = run.Server.LastFields("club/get-history-transfers");
                Assert.Equal("0", asked["club_id"]);
                Assert.Equal("0", asked["offset"]);
                Assert.Equal("21", asked["limit"]);
                Assert.Contains("Carl Whitby", run.Screen);

                run.Tap("buttonBack");
                run.WaitForPage(PageState.Page_Club);
                // The history page has its own achievements button, leading to the same page the
                // hub opens.
                run.Tap("buttonAchievements");
                run.WaitForPage(PageState.Page_Achievements);
            }
        }

        [Fact]
        public void StaffShowsLevelsAndSpendsABoosterOnTheChosenStaff()
        {
            using (GameRun run = Returning())
            {
                OpenClubHub(run);
                run.Tap("btnStaff");
                run.WaitForPage(PageState.Page_Club);
                // Staff asks with the real id 501, unlike the history pages' 0.
                Assert.Equal("501", run.Server.LastFields("personnel/get-personnel2")["club_id"]);
                // The counter is read straight from its TextMeshPro text; matching the countdown
                // only up to 01:59:5 leaves its last seconds digit free.
                Assert.Contains("1", PlayerLoop.FindActive("boosterCounter").GetComponent<TMPro.TextMeshProUGUI>().text);
                Assert.Contains("Staff/staff_unlockcountdown01:59:5", run.Screen);

                // Choosing the financial staff shows its booster hint, and levelling up then
                // spends a booster on personnel type 3.
                run.Tap("buttonFinancial");
                Assert.Contains("Staff/StaffBooster/Lower wages first", run.Screen);
                run.Tap("buttonLevelUp");
                Assert.Equal("3", run.Server.LastFields("club/add-booster")["personnel_type"]);
                // Two personnel loads, the opening one and one after the booster, show that the
                // page reloads its staff after spending.
                Assert.Equal(2, run.Server.Requests.Count(r => r == "POST personnel/get-personnel2"));
            }
        }

        static string Personnel(int[] unlocked, int[] available, int level, int boosters)
        {
            // Builds eight staff entries, types 1 to 8, each with boost 1 and the same levels_diff
            // list running from 0 to 35 in steps of 5.
            string staff = string.Join(",", Enumerable.Range(1, 8).Select(t => "{\"personnel_type\":" + t + ",\"boost\":1,\"levels_diff\":[0,5,10,15,20,25,30,35]}"));
            // The reply holds the manager level, with the next level set to level plus one, the
            // booster count, reset_cost 150, and the unlocked and available type lists; for
            // example, unlocked {1..6} and available {7, 8} give unlocked_personnel [1,2,3,4,5,6]
            // and available [7,8].
            return "{\"data\":{\"id\":501,\"manager_level\":{\"current\":{\"xp\":300,\"level\":" + level + "},\"next\":{\"xp\":600,\"level\":" + (level + 1)
                + "},\"xp\":420,\"percent\":40,\"available_boosters\":" + boosters + "},\"personnel\":[" + staff + "],\"reset_cost\":150,"
                + "\"unlock\":{\"unlocked_personnel\":[" + string.Join(",", unlocked) + "],\"to_next_personnel\":0,\"available\":[" + string.Join(",", available) + "]}}}";
        }

        [Fact]
        public void StaffHiresOneOfTheOfferedStaff()
        {
            using (GameRun run = Returning())
            {
                // Six types are hired and two are offered, with no boosters, so the page has staff
                // to hire.
                run.Server.Set("personnel/get-personnel2", Personnel(new[] { 1, 2, 3, 4, 5, 6 }, new[] { 7, 8 }, 3, 0));
                OpenClubHub(run);
                run.Tap("btnStaff");
                run.WaitForPage(PageState.Page_Club);
                Assert.Contains("Staff/Stafftitle/", run.Screen);
                run.Tap("hireButton");
                // Either offered type is accepted, since the test does not fix which offer the
                // hire button belongs to.
                Assert.Contains(run.Server.LastFields("personnel/hire-personnel")["type"], new[] { "7", "8" });
            }
        }

        [Fact]
        public void StaffResetOfBoostersShowsTheButtonAgainWhenTheServerRefuses()
        {
            using (GameRun run = Returning())
            {
                // All eight types are hired and none are offered at level 10; the reply's
                // reset_cost of 150 must then appear after sprite 12.
                run.Server.Set("personnel/get-personnel2", Personnel(Enumerable.Range(1, 8).ToArray(), new int[0], 10, 0));
                run.Server.Set("club/reset-boosters", "{\"error\":\"not_enough_credits\"}");
                OpenClubHub(run);
                run.Tap("btnStaff");
                run.WaitForPage(PageState.Page_Club);
                Assert.Contains("<sprite=12>150", run.Screen);
                run.Tap("resetStaffButton");
                Assert.Contains("POST club/reset-boosters", run.Server.Requests);
                // After the refused reset, the request has been sent but the reset button is still
                // shown.
                Assert.NotNull(PlayerLoop.FindActive("resetStaffButton"));

                // With the error answer set to null, the second reset is followed by a second
                // personnel load.
                run.Server.Set("club/reset-boosters", null);
                run.Tap("resetStaffButton");
                Assert.Equal(2, run.Server.Requests.Count(r => r == "POST personnel/get-personnel2"));
            }
        }

        [Fact]
        public void StadiumUpgradesTheChosenFacilityAndRenamesTheStadium()
        {
            using (GameRun run = Returning())
            {
                OpenClubHub(run);
                run.Tap("btnStadium");
                run.WaitForPage(PageState.Page_Club_Own_Stadium);
                Assert.Contains("POST club/getStadium2", run.Server.Requests);
                Assert.Contains("<color=green>+12%", run.Screen);
                Assert.Contains("Clubs/Stadium/Seats", run.Screen);

                // Opening the seats facility shows its text; the upgrade sends facility_name
                // seats, hides the upgrade button and shows a countdown starting at 59:5.
                run.Tap("facilityButton");
                Assert.Contains("Clubs/Stadium/Seats_text", run.Screen);
                run.Tap("btnUpgrade");
                Assert.Equal("seats", run.Server.LastFields("club/upgrade-facility")["facility_name"]);
                Assert.Null(PlayerLoop.FindActive("btnUpgrade"));
                Assert.Contains("59:5", run.Screen);

                // Renaming sends the typed stadium name together with the city Northbridge.
                run.Tap("editStad");
                Assert.True(PlayerLoop.Type("inputField", "Harbour Arena"));
                run.Tap("buttonConfirm");
                var sent = run.Server.LastFields("club/set-stadium-name");
                Assert.Equal("Harbour Arena", sent["stadium"]);
                Assert.Equal("Northbridge", sent["city"]);
            }
        }

        [Fact]
        public void StadiumUpgradeWithoutEnoughCashOffersCashAndKeepsTheButton()
        {
            using (GameRun run = Returning())
            {
                // The refusal is set before the stadium is opened, so the first upgrade fails for
                // lack of cash.
                run.Server.Set("club/upgrade-facility", "{\"error\":\"not_enough_cash\"}");
                OpenClubHub(run);
                run.Tap("btnStadium");
                run.WaitForPage(PageState.Page_Club_Own_Stadium);
                run.Tap("facilityButton");
                run.Tap("btnUpgrade");
                Assert.Contains("POST club/upgrade-facility", run.Server.Requests);
                // On refusal the upgrade button stays, and the not-enough-cash modal appears.
                Assert.NotNull(PlayerLoop.FindActive("btnUpgrade"));
                Assert.Contains("Staff/Staff_modals/Not enough cash", run.Screen);
            }
        }

        [Fact]
        public void ClubPageErrorsShowNoClubAndTooManyFriendlies()
        {
            using (GameRun run = Returning())
            {
                // Too many friendlies shows a staff modal and leaves the run on Page_Club instead
                // of moving to the match center.
                run.Server.Set("match/create-friendly", "{\"error\":\"too_many_friendlies\"}");
                OpenOtherClub(run);
                run.Tap("buttonChallenge");
                Assert.Contains("Staff/Staff_modals/Too many friendlies played", run.Screen);
                Assert.Equal(PageState.Page_Club, run.Page);

                // The @club_id=777 suffix ties this answer to requests for club 777, so the own
                // club loaded on the way through OpenOtherClub still answers normally.
                run.Server.Set("club/get-club@club_id=777", "{\"error\":\"club_does_not_exist\"}");
                // The modal from the friendly error is hidden first so that the next menu taps
                // reach their buttons.
                Modal_Staff.Instance.Hide();
                OpenOtherClub(run);
                // The club page still opens, since OpenOtherClub waits for it, but it shows the
                // no-club text.
                Assert.Contains("Users/Sorry, no club was found", run.Screen);
            }
        }
    }
}
