/*
 * Covers the start of a GameRun: the login of a new and of a returning user, the server choice and
 * the modal shown when the connection fails. Each test waits for a page and then checks
 * PlayerPrefs, DataManager, Config and the requests the run's server received.
 */
using DraroLin;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The start: AppInitializer, the connecting page, the login and the first page.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void NewUserGetsATokenAndLandsOnTeamSelect()
        {
            // A plain GameRun starts as a new user.
            using (GameRun run = new GameRun())
            {
                run.WaitForPage(PageState.Page_Login_Select_Team);
                // The token is stored in PlayerPrefs and DataManager and is sent with the login.
                string token = PlayerPrefs.GetString(Connecting_Slide.PLAYERPREF_LOGIN_TOKEN);
                Assert.False(string.IsNullOrEmpty(token));
                Assert.Equal(token, DataManager.Instance.ApiToken);
                Assert.Equal(token, run.Server.LastFields("user/login")["token"]);
                // Team select asks for the franchise list.
                Assert.Contains("POST public/get-franchises", run.Server.Requests);
            }
        }

        [Fact]
        public void ReturningUserLandsOnTheFirstPageAfterLogin()
        {
            // A returning run logs in with the token "returning" and lands on the next match for
            // club 501.
            using (GameRun run = GameRun.Returning())
            {
                run.WaitForPage(PageState.Page_Next_Match);
                Assert.Equal("returning", run.Server.LastFields("user/login")["token"]);
                Assert.Equal(501, DataManager.Instance.CLUBID);
                Assert.NotNull(run.Server.LastFields("match/get-next-match"));
                Assert.Contains("Northbridge", run.Screen);
                Assert.Contains("<sprite=3>", run.Screen);
            }
        }

        [Fact]
        public void ServerSelectComesFirstAndEachChoiceSetsTheDomain()
        {
            // With true the run stops on the server select page, whose four choices are listed one
            // per line.
            using (GameRun run = new GameRun(true))
            {
                run.WaitForPage(PageState.Page_ServerSelect);
                Assert.Equal("Live\nDev\nTest\nLocal", run.Screen);
                // Each choice sets Config.API_DOMAIN after one frame; a later tap overwrites the
                // earlier one.
                Assert.True(PlayerLoop.Tap("Local"));
                PlayerLoop.RunFrames(1);
                Assert.Equal("http://local.sample-studio.example", Config.API_DOMAIN);
                Assert.True(PlayerLoop.Tap("Dev"));
                PlayerLoop.RunFrames(1);
                Assert.Equal("https://api-dev1.sample-studio.example", Config.API_DOMAIN);
            }
        }

        [Fact]
        public void LostConnectionShowsTheModalAndRetryConnectsOnceTheServerIsUp()
        {
            // The callback stops the run's server before the start, so the first request fails.
            using (GameRun run = new GameRun(false, server => server.Stop()))
            {
                // Waits up to 900 frames for the error message or the failure text.
                Assert.True(PlayerLoop.RunUntil(() => PlayerLoop.FindActive("errorMsg") != null || run.Screen.Contains("connect fail"), 900));
                PlayerLoop.RunFrames(60);
                Assert.Contains("connect fail", run.Screen);
                Assert.Contains("Game/Error/No Connection", run.Screen);
                // Closing the modal leaves the retry button.
                run.Tap("buttonClose");
                Assert.DoesNotContain("Game/Error/No Connection", run.Screen);
                Assert.Contains("Misc/Buttons/Retry", run.Screen);
                // The server restarts on the port of the current domain, so the retry reaches it
                // and the login goes on to team select.
                run.Server.Start(new System.Uri(Config.API_DOMAIN).Port);
                run.Tap("RetryBtn");
                run.WaitForPage(PageState.Page_Login_Select_Team);
            }
        }
    }
}
