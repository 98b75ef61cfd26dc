/*
 * Drives the game's fan pages end to end through a GameRun for a returning player. Tests tap named
 * buttons and check page states, on-screen text, the active UI cells, and the fields of the last
 * request the server got on each endpoint. Small helpers open the fan menu, the fan section, the
 * fan league or the own club's manager ranks, and load JSON answers from the server's data
 * directory, editing them with Newtonsoft when a test needs a claimable reward. Each test builds
 * its own run in a using block and may pass GameRun.Returning a lambda that replaces an endpoint's
 * answer, often with an error. The order of taps matters, because each step starts on the page the
 * step before it opened.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The fans area: the fan menu, the fan section with its quest, the fan league, the rankings
    /// inside a fan club, of fan clubs and of managers, the new managers and the community links.
    /// </summary>
    public class FanTests
    {
        /// <summary>
        /// The shared first step of the other fan helpers: it reaches the fan menu through the main
        /// menu and waits for that page state.
        /// </summary>
        static void OpenFanMenu(GameRun run)
        {
            run.OpenFromMenu("buttonMenuFans", PageState.Page_Fan_Menu);
        }

        static void OpenFanSection(GameRun run)
        {
            // Goes from the fan menu to the fan section. Tests read the fan-ranks request fields
            // right after this returns, so by then the request has been sent and its answer shows
            // on screen.
            OpenFanMenu(run);
            run.Tap("buttonFanSection");
            run.WaitForPage(PageState.Page_FanSection);
        }

        static void OpenFanLeague(GameRun run)
        {
            // Same route, ending on the fan league page. Callers read the fan league request as
            // soon as this returns.
            OpenFanMenu(run);
            run.Tap("buttonFanLeague");
            run.WaitForPage(PageState.Page_Fan_League);
        }

        /// <summary>
        /// The own club page's world or country rank button.
        /// </summary>
        static void OpenManagerRanks(GameRun run, string button)
        {
            // Reaches the club page through the own club hub's overview button, then taps the rank
            // button the caller passes. The world button sends franchise_id 0 and the country
            // button sends franchise_id 1 to the ranks request.
            run.OpenFromMenu("buttonMenuClub", PageState.Page_Club_Own_Hub);
            run.Tap("btnOverview");
            run.WaitForPage(PageState.Page_Club);
            run.Tap(button);
            run.WaitForPage(PageState.Page_Club_Manager_Ranks);
        }

        static List<T> Cells<T>() where T : Component
        {
            // Keeps only components whose object is active in the hierarchy, so counts and lookups
            // see only the cells on show. The result is a new list, and it is empty when none are
            // active.
            return Object.FindObjectsOfType<T>().Where(c => c.gameObject.activeInHierarchy).ToList();
        }

        static string Data(string path)
        {
            // Reads path plus ".json" under the directory that Server.StubServer.FindDataDir
            // returns. Callers pass endpoint paths and edit the text before handing it to
            // server.Set. If the file is missing, ReadAllText throws.
            return System.IO.File.ReadAllText(System.IO.Path.Combine(Server.StubServer.FindDataDir(), path + ".json"));
        }

        /// <summary>
        /// The fan-ranks answer with its quest reward ready to claim.
        /// </summary>
        static string ClaimableQuest()
        {
            JObject data = JObject.Parse(Data("club/get-club-fan-ranks2"));
            // Only the first reward's flag is set, and the rest of the answer stays as loaded. The
            // file must hold data.quest_info.rewards with at least one entry, or the indexing
            // throws.
            data["data"]["quest_info"]["rewards"][0]["claimable"] = true;
            return data.ToString();
        }

        static string FanLeagueClaimable(bool personal, bool team)
        {
            JObject data = JObject.Parse(Data("tournament/get-fan-league-2"));
            // The two flags are set independently. For example, FanLeagueClaimable(true, false)
            // shows the personal claim button but not the season one.
            data["data"]["rewards"]["personal"]["claimable"] = personal;
            data["data"]["rewards"]["team"]["claimable"] = team;
            return data.ToString();
        }

        [Fact]
        public void FanMenuShowsTheSupportedFanClubAndLeadsToItsSections()
        {
            // Checks the fan menu of a player who supports a fan club: the club's name shows and
            // the "choose a club" block stays hidden. The change button still opens the franchise
            // modal, and the community button leads to its page.
            using (GameRun run = GameRun.Returning())
            {
                OpenFanMenu(run);
                Assert.Contains("Clubs/FanSection/Northbridge Fan Section", run.Screen);
                Assert.Contains("Clubs/Supporting", run.Screen);
                Assert.Null(PlayerLoop.FindActive("changeFranchiseObj"));
                run.Tap("changeFranchise");
                Assert.NotNull(GameRun.Shown<FranchiseFan_ModalContent>());
                // The modal is hidden and 30 frames are run before the next tap; every test in
                // this class pauses like this after a modal.
                Modal.Instance.Hide();
                PlayerLoop.RunFrames(30);
                run.Tap("buttonCommunity");
                Assert.Equal(PageState.Page_Fan_Community, run.Page);
            }
        }

        [Fact]
        public void WithoutAFanClubTheMenuAndTheFanLeagueOfferToChooseOne()
        {
            using (GameRun run = GameRun.Returning())
            {
                // The franchise id is cleared only after the first page is up, so the fan menu
                // opened next sees an id of 0.
                run.WaitForPage(PageState.Page_Next_Match);
                DataManager.Instance.SetClubFranchiseID(0);
                run.Tap("buttonMenu");
                run.Tap("buttonMenuFans");
                run.WaitForPage(PageState.Page_Fan_Menu);
                Assert.NotNull(PlayerLoop.FindActive("changeFranchiseObj"));
                Assert.Contains("Staff/Staff_modals/nofranchise_chosen_txt", run.Screen);
                run.Tap("changeFranchiseBtn");
                Assert.NotNull(GameRun.Shown<FranchiseFan_ModalContent>());
                Modal.Instance.Hide();
                PlayerLoop.RunFrames(30);

                run.Tap("buttonFanLeague");
                run.WaitForPage(PageState.Page_Fan_League);
                // With no fan club, opening the fan league sends no fan league request at all, and
                // the page shows the no-franchise text instead.
                Assert.Null(run.Server.LastFields("tournament/get-fan-league-2"));
                Assert.Contains("Staff/Staff_modals/nofranchise_chosen_txt", run.Screen);
                run.Tap("relegatedBtn");
                Assert.NotNull(GameRun.Shown<FranchiseFan_ModalContent>());
                Modal.Instance.Hide();
                PlayerLoop.RunFrames(30);

                // Confirming a club change from the fan league ends on the club creation page.
                run.Tap("changeClubBtn");
                Assert.Contains("Users/confirm_franchise_change", run.Screen);
                run.Tap("buttonConfirmFree");
                run.WaitForPage(PageState.Page_ClubCreate);
            }
        }

        [Fact]
        public void FanSectionShowsTheFanClubsStandingTopManagersAndQuestDuel()
        {
            using (GameRun run = GameRun.Returning())
            {
                OpenFanSection(run);
                // The returning player supports franchise 1, so that is the id the fan-ranks
                // request carries.
                Assert.Equal("1", run.Server.LastFields("club/get-club-fan-ranks2")["franchise_id"]);
                string screen = run.Screen;
                Assert.Contains("Clubs/FanSection/active_managers: 1200", screen);
                // Both rank texts are read straight from their components, because the bare
                // numbers could also match other text on screen.
                Assert.Equal("12", PlayerLoop.FindActive("worldRankText").GetComponent<TMPro.TextMeshProUGUI>().text);
                Assert.Equal("3", PlayerLoop.FindActive("countryRankText").GetComponent<TMPro.TextMeshProUGUI>().text);
                Assert.Contains("Ines Varga", screen);
                Assert.Contains("Priya Nair", screen);
                Assert.Contains("Lukas Brandt", screen);
                // The duel against Eastmoor: 30 goals to 10 split the 451-wide bar 3 to 1.
                Assert.Contains("Clubs/FanSection/Quests/most_goals", screen);
                Assert.Contains("Eastmoor", screen);
                // Worked number: 451 times 30/40 gives 338.25, the width of the home side of the
                // bar, compared to two decimal places.
                Assert.Equal(338.25f, PlayerLoop.FindActive("questHomeProgress").GetComponent<RectTransform>().sizeDelta.x, 2);
                // The default answer's reward is not claimable, so there is no claim button.
                Assert.Null(PlayerLoop.FindActive("buttonClaimReward"));

                // The top manager opens that manager's club.
                run.Tap("topManager");
                // Tapping the top manager changes the page at once, so the test reads the page
                // state and its club_id option without waiting.
                Assert.Equal(PageState.Page_Club, PageManager.Instance.CurrentPageState);
                Assert.Equal(733L, PageManager.Instance.CurrentPageOptions.GetLong("club_id"));
            }
        }

        [Fact]
        public void FanSectionQuestRewardIsClaimed()
        {
            // ClaimableQuest replaces only the fan-ranks answer; every other endpoint keeps its
            // default.
            using (GameRun run = GameRun.Returning(server => server.Set("club/get-club-fan-ranks2", ClaimableQuest())))
            {
                OpenFanSection(run);
                // With a reward to claim, the section shows the victory text and hides the duel
                // holder.
                Assert.Contains("Matches/Postmatch/Victory", run.Screen);
                Assert.Null(PlayerLoop.FindActive("questDuelHolder"));
                run.Tap("buttonClaimReward");
                // A quest claim from the fan section goes to the fan league claim endpoint with
                // reward_type "fan". On success the gift modal opens and the claim button goes
                // away.
                Assert.Equal("fan", run.Server.LastFields("tournament/claim-fan-league-reward")["reward_type"]);
                Assert.NotNull(GameRun.Shown<AchievementGift_ModalContent>());
                Assert.Null(PlayerLoop.FindActive("buttonClaimReward"));
            }
        }

        [Fact]
        public void FanSectionErrorsShowTheClubChangeOrLetTheClaimBeRetried()
        {
            // This test holds two separate runs, each with its own server setup. The first using
            // block is disposed before the second run starts.
            using (GameRun run = GameRun.Returning(server => server.Set("club/get-club-fan-ranks2", "{\"error\":\"no_franchise\"}")))
            {
                // A no_franchise error on the fan-ranks answer shows the no-franchise text and a
                // change button that opens the franchise modal.
                OpenFanSection(run);
                Assert.Contains("Staff/Staff_modals/nofranchise_chosen_txt", run.Screen);
                run.Tap("changeClubBtn");
                Assert.NotNull(GameRun.Shown<FranchiseFan_ModalContent>());
            }
            using (GameRun run = GameRun.Returning(server =>
            {
                server.Set("club/get-club-fan-ranks2", ClaimableQuest());
                server.Set("tournament/claim-fan-league-reward", "{\"error\":\"already_claimed\"}");
            }))
            {
                OpenFanSection(run);
                // The claim is sent, but the already_claimed error opens no gift modal, and the
                // button stays so the player can tap it again.
                run.Tap("buttonClaimReward");
                Assert.NotNull(run.Server.LastFields("tournament/claim-fan-league-reward"));
                Assert.Null(GameRun.Shown<AchievementGift_ModalContent>());
                Assert.NotNull(PlayerLoop.FindActive("buttonClaimReward"));
            }
        }

        [Fact]
        public void FirstVisitsToTheFanSectionAndFanLeagueShowTheSecretarysHint()
        {
            using (GameRun run = GameRun.Returning())
            {
                run.WaitForPage(PageState.Page_Next_Match);
                // The event is marked uncompleted after the first page loads, so opening the fan
                // section shows the secretary's hint once more.
                TutorialProgress.MarkEventAsUncompleted(TutorialEvent.FANSECTION_EVENT);
                run.Tap("buttonMenu");
                run.Tap("buttonMenuFans");
                run.WaitForPage(PageState.Page_Fan_Menu);
                run.Tap("buttonFanSection");
                run.WaitForPage(PageState.Page_FanSection);
                Assert.NotNull(GameRun.Shown<StaffModal_ModalContent>());
                Assert.Contains("Staff/Staff_modals/fansection_new", run.Screen);
                // Showing the hint also marks the event completed, so later visits skip it.
                Assert.True(TutorialProgress.IsEventCompleted(TutorialEvent.FANSECTION_EVENT));
                Modal.Instance.Hide();
                PlayerLoop.RunFrames(30);

                // The same is done for the fan league hint, again set uncompleted just before its
                // page is opened.
                TutorialProgress.MarkEventAsUncompleted(TutorialEvent.FANLEAGUE_EVENT);
                run.Tap("buttonMenu");
                run.Tap("buttonMenuFans");
                run.WaitForPage(PageState.Page_Fan_Menu);
                run.Tap("buttonFanLeague");
                run.WaitForPage(PageState.Page_Fan_League);
                Assert.Contains("Staff/Staff_modals/fanleague_new", run.Screen);
                Assert.True(TutorialProgress.IsEventCompleted(TutorialEvent.FANLEAGUE_EVENT));
            }
        }

        [Fact]
        public void SkippingADailyQuestDeletesIt()
        {
            using (GameRun run = GameRun.Returning())
            {
                run.WaitForPage(PageState.Page_Next_Match);
                run.Tap("buttonMenu");
                run.Tap("buttonMenuHub");
                run.WaitForPage(PageState.Page_ManagerHub);
                // The manager hub lists the daily quest that the skip button acts on.
                Assert.Contains("Game/Quests/win_matches", run.Screen);
                run.Tap("skipButton");
                Assert.NotNull(GameRun.Shown<CancelQuestModal_ModalContent>());
                Assert.Contains("Game/Quests/skipquest", run.Screen);

                // Cancel keeps the quest.
                run.Tap("cancelButton");
                Assert.False(Modal.Instance.IsVisible);
                Assert.Null(run.Server.LastFields("club/delete-quest"));

                run.Tap("skipButton");
                run.Tap("confirmButton");
                // Confirming sends the quest's id, 3101, closes the modal and removes the quest
                // from the screen.
                Assert.Equal("3101", run.Server.LastFields("club/delete-quest")["quest_id"]);
                Assert.False(Modal.Instance.IsVisible);
                Assert.DoesNotContain("Game/Quests/win_matches", run.Screen);
            }
        }

        [Fact]
        public void SkippingADailyQuestThatTheServerRefusesKeepsIt()
        {
            // The delete request gets the quest_not_found error.
            using (GameRun run = GameRun.Returning(server => server.Set("club/delete-quest", "{\"error\":\"quest_not_found\"}")))
            {
                run.WaitForPage(PageState.Page_Next_Match);
                run.Tap("buttonMenu");
                run.Tap("buttonMenuHub");
                run.WaitForPage(PageState.Page_ManagerHub);
                run.Tap("skipButton");
                run.Tap("confirmButton");
                // The request was sent, but after the error the modal stays open and the quest
                // stays listed.
                Assert.NotNull(run.Server.LastFields("club/delete-quest"));
                Assert.True(Modal.Instance.IsVisible);
                Assert.Contains("Game/Quests/win_matches", run.Screen);
            }
        }

        [Fact]
        public void FanLeagueShowsTheStandingsAndPersonalScore()
        {
            using (GameRun run = GameRun.Returning())
            {
                OpenFanLeague(run);
                // The fan league request carries franchise 1, the returning player's fan club.
                Assert.Equal("1", run.Server.LastFields("tournament/get-fan-league-2")["franchise_id"]);
                List<FanLeagueCellView> cells = Cells<FanLeagueCellView>();
                // The default standings hold four fan clubs, counted from the active cells.
                Assert.Equal(4, cells.Count);
                string screen = run.Screen;
                Assert.Contains("Rheinfeld 04", screen);
                Assert.Contains("Northbridge Rovers", screen);
                Assert.Contains("29", screen);
                // Fewer than 50 active managers show as "<50".
                Assert.Contains("<50", screen);
                Assert.Contains("142", screen);
                // These values come from the default fan league answer, and each is matched
                // anywhere in the screen text.
                Assert.Contains("96.5", screen);
                Assert.Contains("Clubs/FanSection/text_fanleague", screen);
                // Nothing is claimable by default, so neither claim button is active.
                Assert.Null(PlayerLoop.FindActive("personalClaimButton"));
                Assert.Null(PlayerLoop.FindActive("seasonClaimButton"));

                // A fan club in the table opens its fan section.
                PlayerLoop.Tap(cells.First(c => c.clubNameLabel.text == "Eastmoor Athletic").buttonGoToClub.gameObject);
                run.WaitForPage(PageState.Page_FanSection);
                // That fan club is franchise 2. Its answer shows N/A, fewer than 50 active
                // managers, and no rank list object.
                Assert.Equal("2", run.Server.LastFields("club/get-club-fan-ranks2")["franchise_id"]);
                Assert.Contains("Dev Okafor", run.Screen);
                Assert.Contains("N/A", run.Screen);
                Assert.Contains("Clubs/FanSection/active_managers: <50", run.Screen);
                Assert.Null(PlayerLoop.FindActive("rankListObj"));
            }
        }

        [Fact]
        public void FanLeaguePersonalAndSeasonRewardsAreClaimed()
        {
            using (GameRun run = GameRun.Returning(server => server.Set("tournament/get-fan-league-2", FanLeagueClaimable(true, true))))
            {
                OpenFanLeague(run);
                // The personal claim is sent with reward_type "personal" and opens the gift modal.
                run.Tap("personalClaimButton");
                Assert.Equal("personal", run.Server.LastFields("tournament/claim-fan-league-reward")["reward_type"]);
                Assert.NotNull(GameRun.Shown<AchievementGift_ModalContent>());
                Modal.Instance.Hide();
                PlayerLoop.RunFrames(30);

                // After the modal is hidden, the season button claims with reward_type "team".
                run.Tap("seasonClaimButton");
                Assert.Equal("team", run.Server.LastFields("tournament/claim-fan-league-reward")["reward_type"]);
                Assert.NotNull(GameRun.Shown<AchievementGift_ModalContent>());
            }
        }

        [Fact]
        public void FanLeagueErrorsShowTheRelegatedFanClubOrTheClaimAgain()
        {
            // A franchise_inactive error on the league answer shows the relegated text and no
            // standings cells.
            using (GameRun run = GameRun.Returning(server => server.Set("tournament/get-fan-league-2", "{\"error\":\"franchise_inactive\"}")))
            {
                OpenFanLeague(run);
                Assert.Contains("Users/franchise_relegated_new", run.Screen);
                Assert.Empty(Cells<FanLeagueCellView>());
            }
            using (GameRun run = GameRun.Returning(server =>
            {
                // Only the personal reward is claimable here, and claiming it gets the
                // no_franchise error.
                server.Set("tournament/get-fan-league-2", FanLeagueClaimable(true, false));
                server.Set("tournament/claim-fan-league-reward", "{\"error\":\"no_franchise\"}");
            }))
            {
                OpenFanLeague(run);
                run.Tap("personalClaimButton");
                // After that error the game is on the settings page.
                Assert.Equal(PageState.Page_Settings, run.Page);
            }
        }

        [Fact]
        public void ManagersOfTheFanClubAreRankedWithTheOwnClubLast()
        {
            using (GameRun run = GameRun.Returning())
            {
                OpenFanSection(run);
                // Show more on the fan section opens the fan club's manager ranks. It asks for
                // franchise 1 from offset 0 with a limit of 21.
                run.Tap("buttonShowMore");
                run.WaitForPage(PageState.Page_Fan_Manager_Ranks);
                Dictionary<string, string> sent = run.Server.LastFields("club/get-clubs-ranks");
                Assert.Equal("1", sent["franchise_id"]);
                Assert.Equal("21", sent["limit"]);
                Assert.Equal("0", sent["offset"]);
                string screen = run.Screen;
                // Rows are numbered with a dot and two spaces. The default answer gives three
                // rows, and the existing title says the own club comes last.
                Assert.Contains("1.  Ines Varga", screen);
                Assert.Contains("2.  Tom Ashby", screen);
                Assert.Contains("3.  Alex Marlow", screen);
                Assert.Equal(3, Cells<FanClubManagerRanksCellView>().Count);

                // The cell is picked by clubId "688". Tapping its button opens that club's page
                // with club_id 688.
                PlayerLoop.Tap(Cells<FanClubManagerRanksCellView>().First(c => c.clubId == "688").buttonStandardCell.gameObject);
                Assert.Equal(PageState.Page_Club, PageManager.Instance.CurrentPageState);
                Assert.Equal(688L, PageManager.Instance.CurrentPageOptions.GetLong("club_id"));
            }
        }

        [Fact]
        public void ManagerRanksLoadTheNextPageFromTheShowMoreCell()
        {
            // Builds a 21-row answer by cloning the first club of the default file. Row i gets id
            // 1000+i, rank i+1 and the name "Manager i+1".
            JObject page = JObject.Parse(Data("club/get-clubs-ranks"));
            JArray clubs = new JArray();
            for (int i = 0; i < 21; i++)
            {
                JObject c = (JObject)page["data"]["clubs"][0].DeepClone();
                c["id"] = 1000 + i;
                c["rank"] = i + 1;
                c["manager_name"] = "Manager " + (i + 1);
                clubs.Add(c);
            }
            page["data"]["clubs"] = clubs;
            using (GameRun run = GameRun.Returning(server => server.Set("club/get-clubs-ranks", page.ToString())))
            {
                OpenFanSection(run);
                run.Tap("buttonShowMore");
                run.WaitForPage(PageState.Page_Fan_Manager_Ranks);
                // With 21 rows served for a limit of 21, rows up to 20 are listed and row 21 is
                // not.
                Assert.Contains("20.  Manager 20", run.Screen);
                Assert.DoesNotContain("21.  Manager 21", run.Screen);
                // The show-more tap then asks for the next page with offset 20 and the same limit
                // of 21.
                run.Tap("buttonShowMore");
                Assert.Equal("20", run.Server.LastFields("club/get-clubs-ranks")["offset"]);
                Assert.Equal("21", run.Server.LastFields("club/get-clubs-ranks")["limit"]);
            }
        }

        [Fact]
        public void FanClubsAreRankedWorldwideAndByCountry()
        {
            using (GameRun run = GameRun.Returning())
            {
                OpenFanSection(run);
                // The world rank button on the fan section opens the fan club ranks and sends
                // country "world", limit 21 and offset 0.
                run.Tap("buttonWorldRank");
                run.WaitForPage(PageState.Page_Fan_Franchise_Ranks);
                Dictionary<string, string> sent = run.Server.LastFields("club/get-fan-league-standings");
                Assert.Equal("world", sent["country"]);
                Assert.Equal("21", sent["limit"]);
                Assert.Equal("0", sent["offset"]);
                // The world list adds the own fan club after the ranked ones.
                List<FanSectionGlobalRankCellView> cells = Cells<FanSectionGlobalRankCellView>();
                // Four cells: the ranked clubs at indexes 0 to 2 and the own fan club at index 3.
                Assert.Equal(4, cells.Count);
                Assert.Equal("Northbridge Rovers", cells[3].clubNameLabel.text);
                Assert.Equal("Rheinfeld 04", cells[0].clubNameLabel.text);
                // The total score shows two decimals, as in "88.50". The second club shows "<50"
                // active managers.
                Assert.Equal("88.50", cells[0].clubTotalScore.text);
                Assert.Equal("<50", cells[1].clubActiveManagers.text);
                Assert.Contains("Clubs/Global", run.Screen);

                // In its own country the fan club is added after the ranked ones.
                run.Tap("sortButton");
                Assert.NotNull(GameRun.Shown<SortByCountry_ModalContent>());
                // A country is picked in the sort modal by tapping the selector button with that
                // code. After 30 frames the modal has closed and the new request carries the code.
                PlayerLoop.Tap(Cells<CountrySelecterButton>().First(b => b.countryCode == "gb").mainButton.gameObject);
                PlayerLoop.RunFrames(30);
                Assert.False(Modal.Instance.IsVisible);
                Assert.Equal("gb", run.Server.LastFields("club/get-fan-league-standings")["country"]);
                cells = Cells<FanSectionGlobalRankCellView>();
                // For "gb" there are three cells, the own fan club last with position "3", and the
                // header shows that country's name.
                Assert.Equal(3, cells.Count);
                Assert.Equal("Northbridge Rovers", cells[2].clubNameLabel.text);
                Assert.Equal("3", cells[2].clubPosition.text);
                Assert.Contains("Misc/Countries/gb", run.Screen);

                run.Tap("sortButton");
                PlayerLoop.Tap(Cells<CountrySelecterButton>().First(b => b.countryCode == "de").mainButton.gameObject);
                PlayerLoop.RunFrames(30);
                Assert.Equal("de", run.Server.LastFields("club/get-fan-league-standings")["country"]);
                cells = Cells<FanSectionGlobalRankCellView>();
                // For "de" only the ranked club is shown, and the own fan club is not added.
                Assert.Single(cells);
                Assert.Equal("Rheinfeld 04", cells[0].clubNameLabel.text);

                // A fan club opens its fan section.
                PlayerLoop.Tap(cells[0].buttonPlayerCell.gameObject);
                run.WaitForPage(PageState.Page_FanSection);
                // Tapping that cell opens its fan section and asks for franchise 3.
                Assert.Equal("3", run.Server.LastFields("club/get-club-fan-ranks2")["franchise_id"]);
            }
        }

        [Fact]
        public void FanClubRanksWithoutAFanClubOfferTheChange()
        {
            using (GameRun run = GameRun.Returning(server => server.Set("club/get-fan-league-standings", "{\"error\":\"no_franchise\"}")))
            {
                OpenFanSection(run);
                // This time the country rank button is used, and the standings answer is a
                // no_franchise error.
                run.Tap("buttonCountryRank");
                run.WaitForPage(PageState.Page_Fan_Franchise_Ranks);
                // The country of the fan club's top manager.
                Assert.Equal("gb", run.Server.LastFields("club/get-fan-league-standings")["country"]);
                Assert.Contains("Staff/Staff_modals/nofranchise_chosen_txt", run.Screen);
                Assert.Contains("Misc/Error", run.Screen);
                // The error leaves the list empty and shows both the no-franchise text and the
                // error label.
                Assert.Empty(Cells<FanSectionGlobalRankCellView>());
            }
        }

        [Fact]
        public void NewManagersOfTheFanClubAreListed()
        {
            using (GameRun run = GameRun.Returning())
            {
                OpenFanSection(run);
                // The new managers page asks for the fan-ranks answer of franchise 1 again and
                // lists two new managers, numbered from 1.
                run.Tap("showMoreNewManagers");
                run.WaitForPage(PageState.Page_New_Managers);
                Assert.Equal("1", run.Server.LastFields("club/get-club-fan-ranks2")["franchise_id"]);
                string screen = run.Screen;
                Assert.Contains("1.  Priya Nair", screen);
                Assert.Contains("2.  Lukas Brandt", screen);
                Assert.Contains("Northbridge", screen);

                List<FanSectionNewManagerRanksCellView> cells = Cells<FanSectionNewManagerRanksCellView>();
                Assert.Equal(2, cells.Count);
                // The second cell's message button opens the inbox compose page, passing that
                // manager's player_id 3310 and club_id 911.
                PlayerLoop.Tap(cells[1].sendMessage.gameObject);
                Assert.Equal(PageState.Page_InboxCompose, PageManager.Instance.CurrentPageState);
                Assert.Equal(3310L, PageManager.Instance.CurrentPageOptions.GetLong("player_id"));
                Assert.Equal(911L, PageManager.Instance.CurrentPageOptions.GetLong("club_id"));
            }
        }

        [Fact]
        public void ManagersAreRankedWorldwideAndByCountry()
        {
            using (GameRun run = GameRun.Returning())
            {
                OpenManagerRanks(run, "buttonWorldRank");
                Dictionary<string, string> sent = run.Server.LastFields("club/get-clubs-ranks");
                // The world ranking from the own club page sends franchise_id 0 and an empty
                // country with a limit of 21.
                Assert.Equal("0", sent["franchise_id"]);
                Assert.Equal("", sent["country"]);
                Assert.Equal("21", sent["limit"]);
                string screen = run.Screen;
                Assert.Contains("Ines Varga", screen);
                Assert.Contains("1. Quayside United", screen);
                // Club rows are numbered with a single space. The own club appears at rank 3 of
                // the world list.
                Assert.Contains("3. Northbridge Rovers", screen);
                Assert.Contains("Clubs/Global", screen);

                run.Tap("sortButton");
                CountrySelecterButton de = Cells<CountrySelecterButton>().First(b => b.countryCode == "de");
                PlayerLoop.Tap(de.mainButton.gameObject);
                PlayerLoop.RunFrames(30);
                // Picking "de" in the sort modal sends that country. The list then shows only the
                // German managers.
                Assert.Equal("de", run.Server.LastFields("club/get-clubs-ranks")["country"]);
                screen = run.Screen;
                Assert.Contains("Jonas Weber", screen);
                Assert.DoesNotContain("Ines Varga", screen);
                // The own club is not in Germany: it is not added.
                Assert.DoesNotContain("Alex Marlow", screen);
            }
        }

        [Fact]
        public void ManagerRankingErrorShowsTheErrorLabel()
        {
            using (GameRun run = GameRun.Returning(server => server.Set("club/get-clubs-ranks", "{\"error\":\"server_busy\"}")))
            {
                // The country rank button sends franchise_id 1. The server_busy error shows the
                // error label and leaves no cells.
                OpenManagerRanks(run, "buttonCountryRank");
                Assert.Equal("1", run.Server.LastFields("club/get-clubs-ranks")["franchise_id"]);
                Assert.Contains("Misc/Error", run.Screen);
                Assert.Empty(Cells<FanClubManagerRanksCellView>());
            }
        }

        [Fact]
        public void CommunityLinksOpenTheFacebookPageAndGroups()
        {
            List<string> logged = new List<string>();
            // Collects every log message text; the link taps are checked through these lines.
            Application.LogCallback log = (text, stack, type) => logged.Add(text);
            using (GameRun run = GameRun.Returning())
            {
                // The handler is added after the run starts and removed in finally. The log event
                // is static, so a failed assertion would otherwise leave it attached for later
                // tests.
                Application.logMessageReceived += log;
                try
                {
                    OpenFanMenu(run);
                    run.Tap("buttonCommunity");
                    run.WaitForPage(PageState.Page_Fan_Community);
                    // The community page fetches its links when it opens, and the taps below use
                    // the names it gets back.
                    Assert.NotNull(run.Server.LastFields("user/get-community-links"));
                    Assert.Contains("Clubs/FanSection/Community/Game news", run.Screen);
                    run.Tap("news");
                    run.Tap("engDebate");
                    run.Tap("localDebate");
                }
                finally
                {
                    Application.logMessageReceived -= log;
                }
                // Checked after unsubscribing. The news button opens the news page, the
                // international button opens the international group, and the local button opens
                // the group whose name ends in ".uk".
                Assert.Contains("[Application.OpenURL] http://www.facebook.com/northbridgefootballnews", logged);
                Assert.Contains("[Application.OpenURL] http://www.facebook.com/groups/managersdebate", logged);
                Assert.Contains("[Application.OpenURL] http://www.facebook.com/groups/managersdebate.uk", logged);
            }
        }

        [Fact]
        public void CommunityWithoutANationalGroupShowsOnlyTheInternationalOne()
        {
            // The answer holds only the news and international names, with no national group.
            using (GameRun run = GameRun.Returning(server => server.Set("user/get-community-links", "{\"data\":{\"news\":\"northbridgefootballnews\",\"int\":\"managersdebate\"}}")))
            {
                OpenFanMenu(run);
                run.Tap("buttonCommunity");
                run.WaitForPage(PageState.Page_Fan_Community);
                // The international button stays active while the local one is hidden.
                Assert.NotNull(PlayerLoop.FindActive("engDebate"));
                Assert.Null(PlayerLoop.FindActive("localDebate"));
            }
        }
    }
}
