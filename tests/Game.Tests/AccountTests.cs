/*
 * Drives the game's first-run and account flows through a GameRun harness and checks their
 * effects. Each test starts a run as a new user, a returning user or the recovered user, and can
 * replace the stub server's answers with Server.Set before or during the run. It then waits for
 * pages, taps controls by name and checks three things: the text on screen, the fields of the last
 * request sent to each endpoint, and the DataManager, PlayerPrefs and Modal state. The static
 * helpers build the shared starting points: a tapped club cell, a stub data file, a recovered
 * user, the game settings slide and the club-create page.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// First run and account: the fan club pick, recovering or creating a club, the landing page,
    /// restarting or closing the account.
    /// </summary>
    public class AccountTests
    {
        /// <summary>
        /// Picks the first active cell whose name matches, so cells of a list that is switched off
        /// are skipped. First throws if no active cell matches. The 30 frames let the confirmation
        /// modal open before the caller reads the screen.
        /// </summary>
        static void TapClub(GameRun run, string clubName)
        {
            ClubCellView cell = Object.FindObjectsOfType<ClubCellView>().First(c => c.gameObject.activeInHierarchy && c.clubNameText.text == clubName);
            Assert.True(PlayerLoop.Tap(cell.gameObject));
            PlayerLoop.RunFrames(30);
        }

        [Fact]
        public void NewUserPicksAFanClubNamesHimselfAndLandsOnTheWelcome()
        {
            using (GameRun run = new GameRun())
            {
                run.WaitForPage(PageState.Page_Login_Select_Team);
                Assert.Contains("Misc/Countries/de", run.Screen);
                Assert.Contains("Rheinfeld 04", run.Screen);
                // Switching the country list to "en" replaces the German clubs, so Rheinfeld 04
                // must no longer be on screen.
                run.Tap("en");
                Assert.Contains("Ashford Athletic", run.Screen);
                Assert.DoesNotContain("Rheinfeld 04", run.Screen);

                TapClub(run, "Ashford Athletic");
                // The random manager name request carries the country of the list the club was
                // picked from, here the "en" chosen above.
                Assert.Equal("en", run.Server.LastFields("public/get-random-manager-name")["country"]);
                Assert.Contains("Sam Whitfield", run.Screen);
                run.Tap("btnConfirm");
                // Confirming sends create-club with the franchise of the tapped cell, "2" for
                // Ashford Athletic in the stub data, and then sends the shown name to
                // set-manager-name.
                Assert.Equal("2", run.Server.LastFields("user/create-club")["franchise_id"]);
                Assert.Equal("Sam Whitfield", run.Server.LastFields("user/set-manager-name")["manager_name"]);

                run.WaitForPage(PageState.Page_Landing_Page);
                Assert.Equal(5001, DataManager.Instance.CLUBID);
                Assert.Contains("Staff/Staff_modals/Welcome to the club", run.Screen);
                // While the welcome modal is up, the top bar's cash button is not interactable;
                // tapping mainButton closes the modal.
                Assert.False(PageManager.Instance.GetTopBar().buttonCash.IsInteractable);
                run.Tap("mainButton");
                Assert.DoesNotContain("Welcome to the club", run.Screen);
            }
        }

        [Fact]
        public void AFailedClubCreationKeepsTheUserOnTheConfirmation()
        {
            using (GameRun run = new GameRun())
            {
                run.WaitForPage(PageState.Page_Login_Select_Team);
                // Both the name lookup and the club creation are made to fail, so the test covers
                // the name error and the creation error in one run.
                run.Server.Set("public/get-random-manager-name", "{\"error\":\"no names\"}");
                run.Server.Set("user/create-club", "{\"error\":\"franchise closed\"}");
                TapClub(run, "Rheinfeld 04");
                // A failed name lookup leaves the text "Error" in the name field rather than an
                // empty field.
                Assert.Equal("Error", Object.FindObjectOfType<TeamSelectConfirmSelection_ModalContent>().playerName.text);

                // A name of only spaces is refused before any request, so create-club is never
                // sent.
                Object.FindObjectOfType<TeamSelectConfirmSelection_ModalContent>().playerName.text = "  ";
                run.Tap("btnConfirm");
                Assert.Null(run.Server.LastFields("user/create-club"));

                Object.FindObjectOfType<TeamSelectConfirmSelection_ModalContent>().playerName.text = "Kim Vale";
                run.Tap("btnConfirm");
                // Rheinfeld 04 is franchise "4" in the stub data; this request goes out and gets
                // the error answer.
                Assert.Equal("4", run.Server.LastFields("user/create-club")["franchise_id"]);
                // The 150 frames give the failed answer time to be handled. After it,
                // set-manager-name is never sent, the page and the typed name stay, and CLUBID
                // stays 0.
                PlayerLoop.RunFrames(150);
                Assert.Null(run.Server.LastFields("user/set-manager-name"));
                Assert.Equal(PageState.Page_Login_Select_Team, run.Page);
                Assert.Equal(0, DataManager.Instance.CLUBID);
                Assert.Contains("Kim Vale", run.Screen);
            }
        }

        [Fact]
        public void TheMuteButtonTogglesTheStoredSoundSetting()
        {
            using (GameRun run = new GameRun())
            {
                run.WaitForPage(PageState.Page_Login_Select_Team);
                // The starting flag is read rather than assumed, so the test holds either way; two
                // taps must bring it back.
                bool before = DataManager.Instance.SOUNDMUTED;
                run.Tap("buttonMute");
                Assert.Equal(!before, DataManager.Instance.SOUNDMUTED);
                run.Tap("buttonMute");
                Assert.Equal(before, DataManager.Instance.SOUNDMUTED);
            }
        }
        [Fact]
        public void AUserWithAClubOnFacebookRecoversItOnANewDevice()
        {
            using (GameRun run = new GameRun())
            {
                Facebook.Unity.FacebookStandIn.SetUser("fb-77", "fb-token-77");
                run.WaitForPage(PageState.Page_Login_Select_Team);
                run.Tap("buttonAlreadyHaveClub");
                run.Tap("buttonFacebook");
                run.WaitForPage(PageState.Page_Landing_Page);
                // The flow sends the Facebook token to reconnect, then logs in with the token it
                // gets back ("recovered"). It stores that token under the login key and loads the
                // recovered club.
                Assert.Equal("fb-token-77", run.Server.LastFields("user/reconnect-facebook")["facebook_token"]);
                Assert.Equal("recovered", run.Server.LastFields("user/login")["token"]);
                Assert.Equal("recovered", PlayerPrefs.GetString(Connecting_Slide.PLAYERPREF_LOGIN_TOKEN));
                Assert.Equal("Harbour Town", DataManager.Instance.Club.name);
            }
        }

        [Fact]
        public void AGooglePlayAccountWithAnotherClubDisconnectsTheNewUser()
        {
            using (GameRun run = new GameRun())
            {
                GooglePlayGamesPlugin.GooglePlayStandIn.SetUser("g-5", "Gee", "recovered");
                run.WaitForPage(PageState.Page_Login_Select_Team);
                // The new user's token is captured before the reconnect, because reconnect-google
                // must name this user, and user 1001, as the one to disconnect.
                string newUserToken = DataManager.Instance.ApiToken;
                run.Tap("buttonAlreadyHaveClub");
                run.Tap("buttonGoogle");
                run.WaitForPage(PageState.Page_Landing_Page);
                Assert.Equal(newUserToken, run.Server.LastFields("user/reconnect-google")["disconnect_token"]);
                Assert.Equal("1001", run.Server.LastFields("user/reconnect-google")["disconnect_user_id"]);
                Assert.Equal(5002, DataManager.Instance.CLUBID);
            }
        }

        [Fact]
        public void NoClubOnTheAccountShowsAnErrorAndKeepsTheNewUser()
        {
            using (GameRun run = new GameRun())
            {
                Facebook.Unity.FacebookStandIn.SetUser("fb-78", "fb-token-78");
                run.WaitForPage(PageState.Page_Login_Select_Team);
                // An empty data object means the login holds no club.
                run.Server.Set("user/reconnect-facebook", "{\"data\":{}}");
                run.Tap("buttonAlreadyHaveClub");
                run.Tap("buttonFacebook");
                Assert.Contains("Users/Sorry, no club was found", run.Screen);
                Assert.Equal(PageState.Page_Login_Select_Team, run.Page);
                // Only the first new-user login has been sent; the failed reconnect does not log
                // in again.
                Assert.Equal(1, run.Server.Requests.Count(r => r == "POST user/login"));

                // With the server stopped, the same taps show a different error from the no-club
                // answer.
                run.Server.Stop();
                run.Tap("buttonAlreadyHaveClub");
                run.Tap("buttonFacebook");
                Assert.Contains("Game/Error/Club could not be found", run.Screen);
            }
        }

        /// <summary>
        /// Reads a stub answer as text from the stub data directory; the path is an endpoint name
        /// such as "club/get-manager-hub" plus ".json".
        /// </summary>
        static string Data(string path)
        {
            return System.IO.File.ReadAllText(System.IO.Path.Combine(Server.StubServer.FindDataDir(), path + ".json"));
        }

        [Fact]
        public void TwoClubsOnOneLoginLetTheUserKeepOne()
        {
            // The manager hub offers to link Facebook, and that login holds another club.
            using (GameRun run = GameRun.Returning(server =>
            {
                // All tutorial events are marked done so the menu and hub open without tutorial
                // steps in the way.
                TutorialProgress.MarkALLEventsAsCompleted();
                Newtonsoft.Json.Linq.JObject hub = Newtonsoft.Json.Linq.JObject.Parse(Data("club/get-manager-hub"));
                // Setting show_connect on the stored hub answer makes the hub offer the Facebook
                // link button.
                hub["data"]["show_connect"] = true;
                server.Set("club/get-manager-hub", hub.ToString());
                // connect-facebook answers with success false and the double_clubs list from the
                // Google double-users file, which sends the client to the choose-a-club modal.
                server.Set("user/connect-facebook", "{\"data\":{\"success\":false,\"double_clubs\":"
                    + Newtonsoft.Json.Linq.JObject.Parse(Data("user/get-double-users-google"))["data"]["double_clubs"] + "}}");
            }))
            {
                Facebook.Unity.FacebookStandIn.SetUser("fb-9", "fb-token-9");
                run.OpenFromMenu("buttonMenuHub", PageState.Page_ManagerHub);
                run.Tap("fbConnectBtn");
                Assert.Contains("Harbour Town", run.Screen);
                run.Tap("selectOldClub");
                // Keeping the old club posts its user id 1002 with the same Facebook token used to
                // connect.
                Assert.Equal("1002", run.Server.LastFields("user/select-from-double-users-facebook")["selected_user_id"]);
                Assert.Equal("fb-token-9", run.Server.LastFields("user/select-from-double-users-facebook")["facebook_token"]);
                // The login comes back to the page the modal was popped on.
                Assert.True(PlayerLoop.RunUntil(() => DataManager.Instance.CLUBID == 5002, 300));
                Assert.Equal("recovered", run.Server.LastFields("user/login")["token"]);
                Assert.Equal(PageState.Page_ManagerHub, run.Page);
            }
        }
        // A user with the recovered club on a device past the tutorials, so the menu offers the settings.
        static GameRun Recovered()
        {
            // The stored login token makes the run log in as the recovered user (CLUBID 5002 in
            // the other tests), and the tutorials are marked done.
            return new GameRun(false, server =>
            {
                PlayerPrefs.SetString(Connecting_Slide.PLAYERPREF_LOGIN_TOKEN, "recovered");
                TutorialProgress.MarkALLEventsAsCompleted();
            });
        }

        // The game settings slide, where the close and restart account buttons are.
        static void OpenGameSettings(GameRun run)
        {
            run.OpenFromMenu("buttonMenuSettings", PageState.Page_Settings);
            // The second scroll marker on the top bar switches the settings page to its game
            // settings part; the 60 frames let the slide move in.
            Assert.True(PlayerLoop.Tap(PageManager.Instance.GetTopBar()._listOfScrollMarkerRecs[1].gameObject));
            PlayerLoop.RunFrames(60);
        }

        [Fact]
        public void ClosingTheAccountDeletesTheUserAndWipesTheDevice()
        {
            using (GameRun run = Recovered())
            {
                OpenGameSettings(run);
                run.Tap("closeAccountButton");
                Assert.Contains("Users/confirm_closeaccount", run.Screen);
                // Closing asks twice: after the first confirm no delete-user request has been
                // sent, and the second confirm sends it.
                run.Tap("confirmButton");
                Assert.Null(run.Server.LastFields("user/delete-user"));
                run.Tap("confirmButton");
                Assert.Equal("recovered", run.Server.LastFields("user/delete-user")["token"]);
                Assert.Contains("Users/account_closed", run.Screen);
                // A closed account clears the token both in memory and in PlayerPrefs. The final
                // modal has no close button.
                Assert.Equal(string.Empty, DataManager.Instance.ApiToken);
                Assert.False(PlayerPrefs.HasKey(Connecting_Slide.PLAYERPREF_LOGIN_TOKEN));
                Assert.False(Object.FindObjectOfType<ConfirmModal_ModalContent>().closeButton.gameObject.activeSelf);
            }
        }

        [Fact]
        public void RestartingTheAccountAsksTheSameAndAnErrorKeepsEverything()
        {
            using (GameRun run = Recovered())
            {
                OpenGameSettings(run);
                // A failing delete-user answer checks that a refused restart changes nothing.
                run.Server.Set("user/delete-user", "{\"error\":\"not now\"}");
                run.Tap("restartAccountButton");
                Assert.Contains("Users/confirm_restartaccount", run.Screen);
                run.Tap("confirmButton");
                run.Tap("confirmButton");
                Assert.NotNull(run.Server.LastFields("user/delete-user"));
                // After the error the modal is hidden and the token and club stay as they were.
                Assert.False(Modal.Instance.IsVisible);
                Assert.Equal("recovered", DataManager.Instance.ApiToken);
                Assert.Equal(5002, DataManager.Instance.CLUBID);

                // The error answer is removed before a second restart, which then succeeds and
                // leaves the user with no club (CLUBID 0).
                run.Server.Set("user/delete-user", null);
                run.Tap("restartAccountButton");
                run.Tap("confirmButton");
                run.Tap("confirmButton");
                Assert.Contains("Users/account_restarted", run.Screen);
                Assert.Equal(0, DataManager.Instance.CLUBID);
            }
        }
        // A finished season's next match offers a club change; its modal leads to the club-create page.
        static GameRun AtClubCreate(string changeClubAnswer = null)
        {
            GameRun run = GameRun.Returning(server =>
            {
                // The next match reports a finished season, so the Next Match page offers a club
                // change.
                server.Set("match/get-next-match", "{\"data\":{\"match\":{\"match_status\":{\"match_tab\":\"l\",\"l\":\"season_done\",\"c\":\"dnq\",\"cl\":\"dnq\"}}}}");
                // The change-club answer is null unless a test passes one; the failure test passes
                // an error.
                server.Set("user/change-club", changeClubAnswer);
            });
            run.WaitForPage(PageState.Page_Next_Match);
            // These two taps lead from the Next Match page through the club change modal to the
            // club-create page.
            run.Tap("buttonRelegated");
            run.Tap("buttonConfirmPro");
            run.WaitForPage(PageState.Page_ClubCreate);
            return run;
        }

        [Fact]
        public void AManagerFoundsACustomClubStepByStepAndEndsOnIt()
        {
            using (GameRun run = AtClubCreate())
            {
                Assert.Contains("Staff/intro_text1", run.Screen);
                run.Tap("startButton");
                Assert.Contains("Misc/Countries/en", run.Screen);
                run.Tap("nextButton");
                // Before any random pick the name field holds the default club name, Kingsport
                // United.
                Assert.Equal("Kingsport United", Object.FindObjectOfType<CreateClub_Slide>().clubNameInput.text);
                run.Tap("randomClubNameButton");
                // The random club name request uses the country chosen on the step before, "en".
                Assert.Equal("en", run.Server.LastFields("public/get-random-club-name")["country"]);
                Assert.Contains("Millbrook Town", run.Screen);
                run.Tap("nextButton");
                run.Tap("editKitButton");
                run.Tap("shuffleKitButton");
                run.Tap("confirmKitButton");
                run.Tap("nextButton");

                // The summary shows the club name followed by the sprite tag of its country.
                Assert.Contains("Millbrook Town<sprite name=\"en\">", run.Screen);
                Assert.Contains("Alex Marlow", run.Screen);
                run.Tap("btnConfirm");
                // Every field entered in the steps goes to change-club, and the kit goes as text
                // that includes shirt_pattern.
                var fields = run.Server.LastFields("user/change-club");
                Assert.Equal("Millbrook Town", fields["name"]);
                Assert.Equal("Millbrook", fields["city"]);
                Assert.Equal("en", fields["country"]);
                Assert.Equal("Alex Marlow", fields["manager_name"]);
                Assert.Contains("shirt_pattern", fields["kit"]);
                run.WaitForPage(PageState.Page_Landing_Page);
                run.Tap("mainButton");
                // The new club's season is under way.
                run.Server.Set("match/get-next-match", null);
                // The Next Match page is opened again from the menu to check that it now shows the
                // new club's name.
                run.Tap("buttonMenu");
                run.Tap("buttonMenuNextMatch");
                run.WaitForPage(PageState.Page_Next_Match);
                Assert.Contains("<sprite name=\"en\"> Millbrook", run.Screen);
            }
        }

        [Fact]
        public void AClubChangeCreatesNoClubAndAFailureKeepsTheModal()
        {
            using (GameRun run = AtClubCreate("{\"error\":\"name taken\"}"))
            {
                run.Tap("startButton");
                run.Tap("nextButton");
                // The three nexts accept every default, so the request carries the default name.
                run.Tap("nextButton");
                run.Tap("nextButton");
                run.Tap("btnConfirm");
                Assert.Equal("Kingsport United", run.Server.LastFields("user/change-club")["name"]);
                // A club change goes only to change-club; it never sends create-club.
                Assert.Null(run.Server.LastFields("user/create-club"));
                // After the error answer is handled, the page stays on club create and the modal
                // stays visible.
                PlayerLoop.RunFrames(150);
                Assert.Equal(PageState.Page_ClubCreate, run.Page);
                Assert.True(Modal.Instance.IsVisible);
            }
        }

        [Fact]
        public void AUserWhoseClubWasDeletedIsToldOnTeamSelect()
        {
            // The login answer flags club_deleted and gives the user an empty name, which sends
            // them to team select with a notice about the inactive club.
            using (GameRun run = new GameRun(false, server => server.Set("user/login",
                "{\"data\":{\"user\":{\"id\":1003,\"name\":\"\",\"credits\":0},\"club_deleted\":true}}")))
            {
                run.WaitForPage(PageState.Page_Login_Select_Team);
                Assert.Contains("Users/clubinactive_startnew", run.Screen);
            }
        }
    }
}
