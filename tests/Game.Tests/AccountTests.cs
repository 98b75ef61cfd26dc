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
                run.Tap("en");
                Assert.Contains("Ashford Athletic", run.Screen);
                Assert.DoesNotContain("Rheinfeld 04", run.Screen);

                TapClub(run, "Ashford Athletic");
                Assert.Equal("en", run.Server.LastFields("public/get-random-manager-name")["country"]);
                Assert.Contains("Sam Whitfield", run.Screen);
                run.Tap("btnConfirm");
                Assert.Equal("2", run.Server.LastFields("user/create-club")["franchise_id"]);
                Assert.Equal("Sam Whitfield", run.Server.LastFields("user/set-manager-name")["manager_name"]);

                run.WaitForPage(PageState.Page_Landing_Page);
                Assert.Equal(5001, DataManager.Instance.CLUBID);
                Assert.Contains("Staff/Staff_modals/Welcome to the club", run.Screen);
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
                run.Server.Set("public/get-random-manager-name", "{\"error\":\"no names\"}");
                run.Server.Set("user/create-club", "{\"error\":\"franchise closed\"}");
                TapClub(run, "Rheinfeld 04");
                Assert.Equal("Error", Object.FindObjectOfType<TeamSelectConfirmSelection_ModalContent>().playerName.text);

                Object.FindObjectOfType<TeamSelectConfirmSelection_ModalContent>().playerName.text = "  ";
                run.Tap("btnConfirm");
                Assert.Null(run.Server.LastFields("user/create-club"));

                Object.FindObjectOfType<TeamSelectConfirmSelection_ModalContent>().playerName.text = "Kim Vale";
                run.Tap("btnConfirm");
                Assert.Equal("4", run.Server.LastFields("user/create-club")["franchise_id"]);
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
                bool before = DataManager.Instance.SOUNDMUTED;
                run.Tap("buttonMute");
                Assert.Equal(!before, DataManager.Instance.SOUNDMUTED);
                run.Tap("buttonMute");
                Assert.Equal(before, DataManager.Instance.SOUNDMUTED);
            }
        }
    }
}
