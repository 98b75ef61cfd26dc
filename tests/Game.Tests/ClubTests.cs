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
            GameRun run = new GameRun(false, server =>
            {
                PlayerPrefs.SetString(Connecting_Slide.PLAYERPREF_LOGIN_TOKEN, "returning");
                TutorialProgress.MarkALLEventsAsCompleted();
            });
            run.WaitForPage(PageState.Page_Next_Match);
            return run;
        }

        static void OpenClubHub(GameRun run)
        {
            run.Tap("buttonMenu");
            run.Tap("buttonMenuClub");
            run.WaitForPage(PageState.Page_Club_Own_Hub);
        }

        static void OpenOtherClub(GameRun run, long clubId)
        {
            PageManager.Instance.ShowPage(PageState.Page_Club, PageOptions.GetInstance("club_id", clubId));
            run.WaitForPage(PageState.Page_Club);
        }

        [Fact]
        public void HubOpensTheOwnClubOverview()
        {
            using (GameRun run = Returning())
            {
                OpenClubHub(run);
                Assert.Contains("Clubs/Stadiums/stadium", run.Screen);
                run.Tap("btnOverview");
                run.WaitForPage(PageState.Page_Club);
                Assert.Equal("501", run.Server.LastFields("club/get-club")["club_id"]);
                Assert.Contains("Northbridge Rovers", run.Screen);
                Assert.Contains("4521", run.Screen);
            }
        }
    }
}
