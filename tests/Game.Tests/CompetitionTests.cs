using System.IO;
using System.Linq;
using DraroLin;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Competitions: the tournaments hub, the leagues, the international cup, the fan ladder and
    /// the world tour, reached from the burger menu by a returning user past the first match.
    /// </summary>
    public class CompetitionTests
    {
        /// <summary>
        /// The shared start for the hub and ladder tests: a returning user who stands on the
        /// next-match page.
        /// </summary>
        static GameRun Returning()
        {
            GameRun run = GameRun.Returning(server =>
            {
                // The setup callback takes the stub server but only sets tutorial progress here.
                // It marks the first match and the tactics long-press tutorial as done, which
                // gives the returning user past the first match that the class summary describes.
                TutorialProgress.MarkEventAsCompleted(TutorialEvent.FIRST_MATCH_DONE);
                TutorialProgress.MarkEventAsCompleted(TutorialEvent.TACTICS_LONGPRESS_TUTORIAL_A);
            });
            // The helpers built on this one tap from the next-match page, so the wait has to
            // finish before the run is returned.
            run.WaitForPage(PageState.Page_Next_Match);
            return run;
        }

        /// <summary>
        /// The hub, opened by a user who has not yet seen what the unseen events stand for.
        /// </summary>
        static GameRun AtTournaments(params TutorialEvent[] unseen)
        {
            GameRun run = Returning();
            // Events are reset only after the next-match page is reached and before the hub opens,
            // so the hub treats them as unseen. With no arguments, nothing is reset.
            foreach (TutorialEvent e in unseen)
            {
                TutorialProgress.MarkEventAsUncompleted(e);
            }
            // The burger menu opens first, then its tournaments entry.
            run.Tap("buttonMenu");
            run.Tap("buttonMenuTournament");
            run.WaitForPage(PageState.Page_Tournaments);
            return run;
        }

        // A tap on the top bar's marker of that slide.
        static void GoToSlide(GameRun run, int index)
        {
            // Tap gets the slide index plus one, so slide 2 passes 3. The assert fails the test
            // when the tap reports false.
            Assert.True(PlayerLoop.Tap("SlideMarker(Clone)", index + 1));
            // The slide change gets 30 frames to run before any screen text is read.
            PlayerLoop.RunFrames(30);
        }

        [Fact]
        public void HubLeadsToTheLeagueTableFixturesStatsTransfersAndRanks()
        {
            // Resetting LEAGUE_EVENT and the league notification makes the hub show the notice. It
            // also lets the test see LEAGUE_EVENT marked done again once the league page opens.
            using (GameRun run = AtTournaments(TutorialEvent.LEAGUE_EVENT, TutorialEvent.TOURNAMENTS_LEAGUE_NOTIFICATION))
            {
                // The five boxes by name, the super league still coming soon, the league notice on.
                Assert.Contains("Tournaments/TourneyNames/League\nTournaments/TourneyNames/Super League\nMisc/Coming soon\n"
                    + "Tournaments/TourneyNames/Cup\nTournaments/TourneyNames/Champions League\nTournaments/Fixtures\n", run.Screen);
                Assert.NotNull(PlayerLoop.FindActive("leagueNotification"));
                run.Tap("buttonLeague");
                run.WaitForPage(PageState.Page_Tournaments_League);
                // The table request must carry club_id 501.
                Assert.Equal("501", run.Server.LastFields("tournament/get-league-2")["club_id"]);
                Assert.Contains("Eastfield Athletic", run.Screen);
                Assert.Contains("+9", run.Screen);
                // This modal term is on screen when the league page opens, and mainButton
                // dismisses it, as the next assert checks.
                Assert.Contains("Staff/Staff_modals/Finish top 7", run.Screen);
                Assert.True(TutorialProgress.IsEventCompleted(TutorialEvent.LEAGUE_EVENT));
                run.Tap("mainButton");
                Assert.DoesNotContain("Staff/Staff_modals/Finish top 7", run.Screen);

                // The slides as the asserts show them: 1 is the fixtures, 2 the stats, 3 the
                // transfers, and 4 sends the plain league request.
                GoToSlide(run, 1);
                Assert.Contains("Tournaments/Matchday:  1", run.Screen);
                Assert.Contains("1-2", run.Screen);
                GoToSlide(run, 2);
                Assert.Contains("Players/Stats/Goals(scored by player): 7", run.Screen);
                Assert.Contains("Players/Stats/AvrRating: 7.9", run.Screen);
                GoToSlide(run, 3);
                Assert.Contains("Niko Varga", run.Screen);
                // The transfers slide asks for 10 entries.
                Assert.Equal("10", run.Server.LastFields("tournament/get-league-transfers")["limit"]);
                GoToSlide(run, 4);
                // Requests holds entries in the form "POST path".
                Assert.Contains("POST tournament/get-league", run.Server.Requests);

                // From the stats slide, the assisters' show-more button opens the top players page
                // and asks for stats_type assists.
                GoToSlide(run, 2);
                run.Tap("buttonShowMoreTopAssister");
                run.WaitForPage(PageState.Page_Tournaments_League_Top_Players);
                Assert.Equal("assists", run.Server.LastFields("tournament/get-league-stats")["stats_type"]);
                Assert.Contains("Players/Stats/Top Assistmaker", run.Screen);
                Assert.Contains("Liam Ashcombe", run.Screen);
            }
        }

        [Fact]
        public void SuperLeagueOpensOnThePremierDivisionAndTheDivisionPickerLoadsAnother()
        {
            using (GameRun run = AtTournaments())
            {
                // The league table's answer tells the game the super league is open.
                run.Tap("buttonLeague");
                // Opening the league table first is what lets the super league button open its
                // page.
                run.WaitForPage(PageState.Page_Tournaments_League);
                run.Tap("buttonBack");
                run.WaitForPage(PageState.Page_Tournaments);
                run.Tap("buttonSuperLeague");
                run.WaitForPage(PageState.Page_Tournaments_SuperLeague);
                // The super league opens on division pd1, named Premier Division on screen.
                Assert.Equal("pd1", run.Server.LastFields("tournament/get-league-2")["division"]);
                Assert.Contains("Kingsport United", run.Screen);
                Assert.Contains("Tournaments/TourneyNames/Premier Division", run.Screen);

                run.Tap("changeLeagueBtn");
                run.Tap("btnDivision");
                // Only active division button clones count. Three are expected.
                GameObject[] divisions = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(PlayerLoop.SceneObjects(), o => o.name == "DivisionButton(Clone)" && o.activeInHierarchy));
                Assert.Equal(3, divisions.Length);
                // The third button is the one whose request later carries division sl2.
                Assert.True(PlayerLoop.Tap(divisions[2]));
                PlayerLoop.RunFrames(30);
                // Its 40 groups are too many for buttons: the group is typed, and a typed group
                // past the last is the last; an empty field selects nothing.
                run.Tap("btnGroup");
                // The group button shows the term about the highest group number instead of group
                // buttons.
                Assert.Contains("Tournaments/selectgroup_maxnumber", run.Screen);
                // The first tap on btnGroupSearch shows the input field and the second hides it,
                // as the asserts around the typing check.
                run.Tap("btnGroupSearch");
                Assert.NotNull(PlayerLoop.FindActive("groupSearchInputField"));
                // Type must report success for the test to go on.
                Assert.True(PlayerLoop.Type("groupSearchInputField", "99"));
                run.Tap("btnGroupSearch");
                Assert.Null(PlayerLoop.FindActive("groupSearchInputField"));
                run.Tap("updateLeagueSelection");
                PlayerLoop.RunFrames(60);
                // With 40 groups, the typed 99 lies past the last one, so the request carries
                // group 40.
                Assert.Equal("sl2", run.Server.LastFields("tournament/get-league-2")["division"]);
                Assert.Equal("40", run.Server.LastFields("tournament/get-league-2")["group"]);
                Assert.Contains("Montclair SC", run.Screen);
                Assert.Contains("Tournaments/TourneyNames/Super League", run.Screen);
                // The picker opens again on the second super league division's page.
                run.Tap("changeLeagueBtn");
                // The reopened picker shows SL2, the division chosen above.
                Assert.Contains("Tournaments/Select league", run.Screen);
                Assert.Contains("SL2", run.Screen);
            }
        }

        [Fact]
        public void SuperLeagueButtonShowsThePresidentNoticeWhileItIsNotOpen()
        {
            using (GameRun run = AtTournaments())
            {
                // No league table has told the game yet that the super league is open.
                run.Tap("buttonSuperLeague");
                // The page stays on the hub and the president's modal term is shown instead.
                Assert.Equal(PageState.Page_Tournaments, run.Page);
                Assert.Contains("Staff/Staff_modals/Super League", run.Screen);
            }
        }

        [Fact]
        public void LeagueDuringASeasonUpdateShowsThePendingNoticeInsteadOfTheTable()
        {
            using (GameRun run = AtTournaments())
            {
                // This answer holds only season_update true, so no club row such as Eastfield
                // Athletic can appear.
                run.Server.Set("tournament/get-league-2", "{\"data\":{\"season_update\":true}}");
                run.Tap("buttonLeague");
                run.WaitForPage(PageState.Page_Tournaments_League);
                Assert.DoesNotContain("Eastfield Athletic", run.Screen);
                Assert.NotNull(PlayerLoop.FindActive("suPendingObj"));
            }
        }

        [Fact]
        public void InternationalCupOpensOnOurGroupWithItsStandingsAndMatches()
        {
            using (GameRun run = AtTournaments())
            {
                run.Tap("buttonChampions");
                run.WaitForPage(PageState.Page_Tournaments_CL_GroupView);
                Assert.Contains("POST tournament/get-international-cup", run.Server.Requests);
                // The cup opens on slide 1, which holds our group B. Slide 0 holds group A.
                Assert.Equal(1, PageManager.Instance.CurrentSlideIndex);
                Assert.Contains("Tournaments/Group B", run.Screen);
                Assert.Contains("Northbridge Rovers", run.Screen);
                Assert.Contains("2 - 1", run.Screen);
                GoToSlide(run, 0);
                Assert.Contains("Tournaments/Group A", run.Screen);
                Assert.Contains("Aurora FC", run.Screen);
            }
        }

        [Fact]
        public void InternationalCupGroupOfThreeShowsItsThreeClubs()
        {
            // Helvetia Basel B (713) leaves our group B with its standing and matches.
            JObject cup = JObject.Parse(File.ReadAllText(Path.Combine(Server.StubServer.FindDataDir(), "tournament", "get-international-cup.json")));
            // Group B as the stub file has it. The file is parsed fresh for this test, so the data
            // on disk is not changed.
            JToken group = cup["data"]["all_groups_standings"]["B"];
            foreach (string list in new[] { "clubs", "standings", "matches" })
            {
                // Every entry whose JSON text contains 713 is dropped from each of the three
                // lists, so that club's entries, standings and matches all go.
                group[list] = new JArray(group[list].Where(t => !t.ToString().Contains("713")));
            }
            using (GameRun run = AtTournaments())
            {
                // The edited data goes in after the hub is open and before the cup button sends
                // its request.
                run.Server.Set("tournament/get-international-cup", cup.ToString());
                run.Tap("buttonChampions");
                run.WaitForPage(PageState.Page_Tournaments_CL_GroupView);
                Assert.Contains("Tournaments/Group B", run.Screen);
                Assert.Contains("Northbridge Rovers", run.Screen);
                Assert.Contains("Sol Levante B", run.Screen);
                Assert.DoesNotContain("Helvetia", run.Screen);
            }
        }

        [Fact]
        public void InternationalCupShowsNotQualifiedOrWaitingForTheDraw()
        {
            using (GameRun run = AtTournaments())
            {
                // A cup that is drawn but does not include us leads to the not-qualified page,
                // whose back button returns to the hub.
                run.Server.Set("tournament/get-international-cup", "{\"data\":{\"cup_drawn\":true,\"in_cup\":false,\"status\":\"group\"}}");
                run.Tap("buttonChampions");
                run.WaitForPage(PageState.Page_Tournaments_CL_NotQualified);
                Assert.Contains("Matches/NextMatch/NotQualified_CL", run.Screen);
                Assert.Contains("Misc/Buttons/Back", run.Screen);
                run.Tap("backButton");
                run.WaitForPage(PageState.Page_Tournaments);

                // A cup that is not drawn opens the cup hub with the waiting-for-draw term
                // instead.
                run.Server.Set("tournament/get-international-cup", "{\"data\":{\"cup_drawn\":false}}");
                run.Tap("buttonChampions");
                run.WaitForPage(PageState.Page_Tournaments_ChampionsLeagueHub);
                Assert.Contains("Matches/NextMatch/WaitingForDraw", run.Screen);
            }
        }

        /// <summary>
        /// The cells of one bracket column, taken from that column's scroll content.
        /// </summary>
        static CLMatchCellView[] Column(KnockOutScroller board, int column)
        {
            return board.divisionScrollRects[column].content.GetComponentsInChildren<CLMatchCellView>();
        }

        [Fact]
        public void InternationalCupKnockoutBracketShowsTheTiesAndScoresOfEachRound()
        {
            using (GameRun run = AtTournaments())
            {
                // The stand-in's cup data holds the knockout rounds; in the knockout stage the hub opens the bracket.
                JObject cup = JObject.Parse(File.ReadAllText(Path.Combine(Server.StubServer.FindDataDir(), "tournament", "get-international-cup.json")));
                // Only the status changes; the knockout stage opens the bracket page instead of
                // the group view.
                cup["data"]["status"] = "knock_out";
                run.Server.Set("tournament/get-international-cup", cup.ToString());
                run.Tap("buttonChampions");
                run.WaitForPage(PageState.Page_Tournaments_CL_Knockout);
                KnockOutScroller board = GameRun.Shown<KnockOutScroller>();
                Assert.Equal(2, board.currentRoundClub);

                // Column 0 holds 8 cells, and its second cell is labelled group B. Column 1 holds
                // 8 ties, each with three results per club.
                Assert.Equal(8, Column(board, 0).Length);
                Assert.Equal("Tournaments/Group B", Column(board, 0)[1].groupName.text);
                CLMatchCellView tie = Column(board, 1)[0];
                Assert.Equal(8, Column(board, 1).Length);
                Assert.StartsWith("Aurora", tie.clubNames[0].text);
                Assert.StartsWith("Northbridge", tie.clubNames[1].text);
                // The tie's three results are 1, 1 and 2 for the first club against 2, 1 and 3 for
                // the second.
                Assert.Equal(new[] { "1", "1", "2" }, System.Array.ConvertAll(tie.resultsThreeClubA, t => t.text));
                Assert.Equal(new[] { "2", "1", "3" }, System.Array.ConvertAll(tie.resultsThreeClubB, t => t.text));
                // The quarter-final has one result per club, here 3 against 0.
                CLMatchCellView quarter = Column(board, 2)[0];
                Assert.StartsWith("Northbridge", quarter.clubNames[0].text);
                Assert.Equal("3", quarter.resultsTwoClubA[0].text);
                Assert.Equal("0", quarter.resultsTwoClubB[0].text);
                // Column 3 holds two cells. The final in column 4 shows X, meaning not yet played,
                // and its first club name is hidden.
                Assert.Equal(2, Column(board, 3).Length);
                CLMatchCellView final = Column(board, 4)[0];
                Assert.Equal("X", final.resultsFinal[0].text);
                Assert.False(final.clubNames[0].gameObject.activeSelf);
                Assert.Contains("Valdoria", run.Screen);

                // The tie's first collider opens the club page with club_id 700.
                Assert.True(PlayerLoop.Tap(tie.buttonCollidersMatch[0].gameObject));
                run.WaitForPage(PageState.Page_Club);
                Assert.Equal("700", PageManager.Instance.CurrentPageOptions.GetString("club_id"));
            }
        }

        /// <summary>
        /// The same column lookup as above, for the national cup's cells.
        /// </summary>
        static CupScheduleMatchCellView[] CupColumn(KnockOutScroller board, int column)
        {
            return board.divisionScrollRects[column].content.GetComponentsInChildren<CupScheduleMatchCellView>();
        }

        [Fact]
        public void NationalCupBracketShowsEachRoundFromTheFirstToTheFinal()
        {
            using (GameRun run = AtTournaments())
            {
                run.Tap("buttonCup");
                run.WaitForPage(PageState.Page_Tournaments_Cup);
                Assert.Contains("POST tournament/get-cup", run.Server.Requests);
                KnockOutScroller board = GameRun.Shown<KnockOutScroller>();
                Assert.Equal(2, board.currentRoundClub);
                // The five columns halve from 16 ties down to the single final.
                Assert.Equal(new[] { 16, 8, 4, 2, 1 }, System.Linq.Enumerable.Select(System.Linq.Enumerable.Range(0, 5), i => CupColumn(board, i).Length));

                CupScheduleMatchCellView first = CupColumn(board, 0)[0];
                Assert.Equal("Northbridge", first.clubNames[0].text);
                Assert.Equal("Eastmoor", first.clubNames[1].text);
                Assert.Equal("2", first.results[0].text);
                Assert.Equal("1", first.results[1].text);
                CupScheduleMatchCellView quarter = CupColumn(board, 2)[0];
                Assert.Equal("Northbridge", quarter.clubNames[0].text);
                Assert.Equal("Pellham", quarter.clubNames[1].text);
                // The quarter-final between Northbridge and Pellham is still unplayed and shows X.
                Assert.Equal("X", quarter.results[0].text);
                CupScheduleMatchCellView final = CupColumn(board, 4)[0];
                // The final has neither its first club name nor an arrow to a next round.
                Assert.False(final.clubNames[0].gameObject.activeSelf);
                Assert.False(final.nextRoundArrow.gameObject.activeSelf);
                Assert.Contains("Coldharbour", run.Screen);

                // The quarter's second collider opens the second club, 606, Pellham City.
                Assert.True(PlayerLoop.Tap(quarter.buttonColliders[1].gameObject));
                run.WaitForPage(PageState.Page_Club);
                Assert.Equal("606", PageManager.Instance.CurrentPageOptions.GetString("club_id"));
                Assert.Contains("Pellham City", run.Screen);
            }
        }

        [Fact]
        public void NationalCupBeforeTheDrawShowsTheNoticeInsteadOfTheBracket()
        {
            using (GameRun run = AtTournaments())
            {
                // An empty data object leaves the error label up and no cells in the scene.
                run.Server.Set("tournament/get-cup", "{\"data\":{}}");
                run.Tap("buttonCup");
                run.WaitForPage(PageState.Page_Tournaments_Cup);
                Assert.NotNull(PlayerLoop.FindActive("errorLabel"));
                Assert.Empty(Object.FindObjectsOfType<CupScheduleMatchCellView>());
            }
        }

        /// <summary>
        /// Each call parses the stub file again, so an edit made in one test never reaches another.
        /// </summary>
        static JObject Data(string path)
        {
            return JObject.Parse(File.ReadAllText(Path.Combine(Server.StubServer.FindDataDir(), path + ".json")));
        }

        // The world tour as the stand-in has it, with Brazil's remaining clubs played: a finished country.
        static string FinishedBrazil()
        {
            // Brazil is entry 1 of the world_tour list.
            JObject tour = Data("tournament/get-world-tour");
            JToken brazil = tour["data"]["world_tour"][1];
            string[] results = { "3-2", "1-0", "0-0" };
            int[] points = { 3, 3, 1 };
            // Matches 2, 3 and 4 get ids 7103, 7104 and 7105, results 3-2, 1-0 and 0-0, and points
            // 3, 3 and 1.
            for (int i = 0; i < 3; i++)
            {
                brazil["matches"][i + 2]["match_id"] = 7103 + i;
                brazil["matches"][i + 2]["result"] = results[i];
                brazil["matches"][i + 2]["points"] = points[i];
            }
            // 11 is Brazil's 4 points from its first two clubs plus 3, 3 and 1 from the three set
            // above.
            brazil["points"] = 11;
            brazil["done"] = true;
            return tour.ToString();
        }

        // The world tour is opened from the next-match page's challenges tab, as a user does.
        static GameRun AtWorldTour(System.Action<Server.StubServer> setup = null)
        {
            // The same start as Returning, but the extra setup runs in the same callback, so a
            // test can change answers before the world tour is opened.
            GameRun run = GameRun.Returning(server =>
            {
                TutorialProgress.MarkEventAsCompleted(TutorialEvent.FIRST_MATCH_DONE);
                TutorialProgress.MarkEventAsCompleted(TutorialEvent.TACTICS_LONGPRESS_TUTORIAL_A);
                if (setup != null)
                {
                    setup(server);
                }
            });
            run.WaitForPage(PageState.Page_Next_Match);
            // First the challenges tab, then the world tour inside it.
            run.Tap("buttonSelectionFanLeague");
            run.Tap("worldTourButton");
            run.WaitForPage(PageState.Page_World_Tour);
            return run;
        }

        [Fact]
        public void WorldTourShowsTheCountriesAndTheNextClubsKickOffCreatesTheMatch()
        {
            using (GameRun run = AtWorldTour())
            {
                Assert.Contains("POST tournament/get-world-tour", run.Server.Requests);
                WorldTour_Slide tour = GameRun.Shown<WorldTour_Slide>();
                // Country 1 is Brazil, and club 2 is its first unplayed club, the first x-x score.
                Assert.Equal(1, tour.currentCountry);
                Assert.Equal(2, tour.currentClub);
                // Italy is done with 8 points; Brazil is open with two of its five clubs played.
                Assert.Equal("8", tour.flagArrayHolder.GetComponentInChildren<FlagBehavior>().pointsLabel.text);
                Assert.Contains("Misc/Countries/br", run.Screen);
                Assert.Equal("4", tour.pointsLabel.text);
                Assert.Equal(new[] { "2-0", "1-1", "x-x", "x-x", "x-x" }, System.Array.ConvertAll(tour.nationClubs, c => c.scoreLabel.text));
                Assert.Contains("Porto Real", run.Screen);
                // Not every club is played yet, so there is no reward to claim.
                Assert.Null(PlayerLoop.FindActive("claimPrizeButton"));

                run.Tap("kickOffButton");
                // LastFields is non-null only when the create-match request was recorded.
                Assert.NotNull(run.Server.LastFields("tournament/create-world-tour-match"));
                // The match redirect loads the created match and opens its pre-match page.
                Assert.Equal("7103", PlayerPrefs.GetString("ShowPointsOnReturn"));
                Assert.True(DataManager.Instance.PROCEED_TO_FIRST_WORLDTOUR_MATCH);
                run.WaitForPage(PageState.Page_PreMatch);
                Assert.Equal("7103", run.Server.LastFields("match/get-match-info")["match_id"]);
                Assert.Contains("Porto Real", run.Screen);
            }
        }

        [Fact]
        public void WorldTourAfterTheMatchCountsItsPointsAndOpensTheNextClub()
        {
            using (GameRun run = AtWorldTour(server =>
            {
                // The key is set to 7103, the same id that club 2's match gets below.
                PlayerPrefs.SetString("ShowPointsOnReturn", "7103");
                JObject tour = Data("tournament/get-world-tour");
                JToken club = tour["data"]["world_tour"][1]["matches"][2];
                club["match_id"] = 7103;
                club["result"] = "3-2";
                club["points"] = 3;
                // 7 is the earlier 4 points plus the 3 points from club 2's 3-2 win.
                tour["data"]["world_tour"][1]["points"] = 7;
                server.Set("tournament/get-world-tour", tour.ToString());
            }))
            {
                WorldTour_Slide tour = GameRun.Shown<WorldTour_Slide>();
                PlayerLoop.RunFrames(60);
                // After the points are counted, the next club becomes current, its kick-off button
                // shows, and the key drops to "0".
                Assert.Equal(3, tour.currentClub);
                Assert.Equal("7", tour.pointsLabel.text);
                Assert.Equal("3", tour.nationClubs[2].pointsScoredLabel.text);
                Assert.True(tour.nationClubs[3].kickOffButton.gameObject.activeInHierarchy);
                Assert.Equal("0", PlayerPrefs.GetString("ShowPointsOnReturn"));
            }
        }

        [Fact]
        public void WorldTourFinishedCountryRewardIsClaimedAndThePlaneTravelsOn()
        {
            using (GameRun run = AtWorldTour(server => server.Set("tournament/get-world-tour", FinishedBrazil())))
            {
                // The finished country shows the 11 points built by FinishedBrazil.
                Assert.Equal("11", GameRun.Shown<WorldTour_Slide>().pointsLabel.text);
                Assert.Contains("Misc/Buttons/Claim!", run.Screen);
                run.Tap("claimPrizeButton");
                Assert.NotNull(run.Server.LastFields("tournament/claim-world-tour-reward"));
                // A successful claim brings up the gift modal and takes the claim button away.
                Assert.NotNull(GameRun.Shown<AchievementGift_ModalContent>());
                Assert.Null(PlayerLoop.FindActive("claimPrizeButton"));
                // The chest shrinks away before the modal closes.
                run.Tap("continueBtn");
                PlayerLoop.RunFrames(30);
                Assert.NotNull(PlayerLoop.FindActive("travelCountDownHolder"));
                Assert.Contains("Tournaments/Travelling", run.Screen);
            }
        }

        [Fact]
        public void WorldTourClaimErrorGivesTheClaimButtonBack()
        {
            using (GameRun run = AtWorldTour(server =>
            {
                server.Set("tournament/get-world-tour", FinishedBrazil());
                // An error answer to the claim leaves no gift modal, gives the button back and
                // starts no travel countdown.
                server.Set("tournament/claim-world-tour-reward", "{\"error\":\"not_claimable\"}");
            }))
            {
                run.Tap("claimPrizeButton");
                Assert.NotNull(run.Server.LastFields("tournament/claim-world-tour-reward"));
                Assert.Null(GameRun.Shown<AchievementGift_ModalContent>());
                Assert.NotNull(PlayerLoop.FindActive("claimPrizeButton"));
                Assert.Null(PlayerLoop.FindActive("travelCountDownHolder"));
            }
        }

        [Fact]
        public void WorldTourNotStartedYetStartsOnTheStartButton()
        {
            // The real rewards are copied out before the run so that the not-started answer can
            // keep them.
            string rewards = Data("tournament/get-world-tour")["data"]["rewards"].ToString();
            using (GameRun run = AtWorldTour(server =>
            {
                // Without a world_tour list, the page shows the four country flags and no club
                // holder.
                server.Set("tournament/get-world-tour", "{\"data\":{\"countries\":[\"it\",\"br\",\"jp\",\"us\"],\"rewards\":" + rewards + "}}");
                JObject fresh = Data("tournament/get-world-tour");
                // Entry 0 becomes a copy of entry 2, marked active, as the tour looks once
                // started.
                fresh["data"]["world_tour"][0] = fresh["data"]["world_tour"][2];
                fresh["data"]["world_tour"][0]["active"] = true;
                // A second answer for the same path, registered under the @start=1 key. The start
                // button's request carries start=1, as checked below.
                server.Set("tournament/get-world-tour@start=1", fresh.ToString());
            }))
            {
                Assert.Null(PlayerLoop.FindActive("clubHolder"));
                Assert.Equal(4, GameRun.Shown<WorldTour_Slide>().flagArrayHolder.GetComponentsInChildren<FlagBehavior>().Length);
                run.Tap("startTourButton");
                Assert.Equal("1", run.Server.LastFields("tournament/get-world-tour")["start"]);
                Assert.Null(PlayerLoop.FindActive("startTourHolder"));
                Assert.Contains("Kawaguchi", run.Screen);
                Assert.NotNull(PlayerLoop.FindActive("kickOffButton"));
            }
        }

        // The fan ladder is opened from the next-match page's challenges tab, as a user does.
        static GameRun AtLadder(string ladderMain = null)
        {
            // The ladder answer is replaced only after the next-match page is reached. Null keeps
            // the stub file's answer.
            GameRun run = Returning();
            if (ladderMain != null)
            {
                run.Server.Set("tournament/get-ladder-main", ladderMain);
            }
            run.Tap("buttonSelectionFanLeague");
            run.Tap("fanLadderButton");
            run.WaitForPage(PageState.Page_Ladder_Match);
            return run;
        }

        [Fact]
        public void LadderShowsOpponentsAndRanksAndAChallengeStartsAMatch()
        {
            using (GameRun run = AtLadder())
            {
                Assert.Contains("Tournaments/Ladder points: 1240", run.Screen);
                Assert.Contains("Eastfield", run.Screen);
                // The points gain and the untranslated points term are shown side by side with no
                // space between them.
                Assert.Contains("+15Tournaments/points.abbr_pts", run.Screen);
                Assert.Contains("812", run.Screen);
                run.Tap("challengeButton");
                // The challenge asks for a match against opponent 502, and the pre-match page
                // loads match 8801.
                Assert.Equal("502", run.Server.LastFields("tournament/create-ladder-match")["opponent_id"]);
                run.WaitForPage(PageState.Page_PreMatch);
                Assert.Equal("8801", run.Server.LastFields("match/get-match-info")["match_id"]);
                run.Tap("proceedToMatch");
                run.WaitForPage(PageState.Page_MatchCenter);
                // The second argument bounds the wait, and the screen text becomes the failure
                // message.
                Assert.True(PlayerLoop.RunUntil(() => run.Screen.Contains("Kirby fires it home!"), 3000), run.Screen);
                Assert.Contains("Eastfield", run.Screen);
                Assert.Contains("1 - 0", run.Screen);
            }
        }

        [Fact]
        public void LadderRanksListTheClubsAndSortByCountry()
        {
            using (GameRun run = AtLadder())
            {
                run.Tap("ShowMoreButton");
                run.WaitForPage(PageState.Page_Ladder_Ranks);
                // The ranks page first asks with global=1; the country tab then asks with
                // country=1.
                Assert.Equal("1", run.Server.LastFields("tournament/get-ladder")["global"]);
                Assert.Contains("Eastfield Athletic", run.Screen);
                run.Tap("countryRank");
                Assert.Equal("1", run.Server.LastFields("tournament/get-ladder")["country"]);
            }
        }

        [Fact]
        public void LadderRewardsAreClaimedBeforeTheOpponentsShow()
        {
            // There are no opponents and one country reward of 40, so the claim holder is shown
            // first.
            string main = "{\"data\":{\"opponents\":[],\"rating\":1500,\"rewards\":[{\"type\":\"ladder_country\",\"reward\":{\"amount\":40}}]}}";
            using (GameRun run = AtLadder(main))
            {
                Assert.Contains("40 <sprite=5>", run.Screen);
                run.Tap("claimCountryRewardBtn");
                Assert.Equal("ladder_country", run.Server.LastFields("tournament/claim-ladder-reward")["type"]);
                // After the claim, the screen shows 25 instead of 40, and the stats replace the
                // claim holder.
                Assert.Contains("25 <sprite=5>", run.Screen);
                Assert.DoesNotContain("40 <sprite=5>", run.Screen);
                Assert.Null(PlayerLoop.FindActive("claimHolder"));
                Assert.NotNull(PlayerLoop.FindActive("statsHolder"));
            }
        }

        [Fact]
        public void LadderAtTheDailyMaximumBlocksChallenges()
        {
            // A ladder_max_reached value brings up the block holder with the daily-max term in
            // place of the challenge button.
            string main = "{\"data\":{\"opponents\":[],\"rating\":1500,\"ladder_max_reached\":10}}";
            using (GameRun run = AtLadder(main))
            {
                Assert.NotNull(PlayerLoop.FindActive("challengeBlockHolder"));
                Assert.Contains("Tournaments/ladder_dailymax", run.Screen);
                Assert.Null(PlayerLoop.FindActive("challengeButton"));
            }
        }
    }
}
