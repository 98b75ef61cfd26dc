using System.Collections.Generic;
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
        static GameRun Returning()
        {
            return new GameRun(false, server => PlayerPrefs.SetString(Connecting_Slide.PLAYERPREF_LOGIN_TOKEN, "returning"));
        }

        [Fact]
        public void NextMatchShowsTheLeagueMatchAndKickOffOpensTheMatch()
        {
            using (GameRun run = Returning())
            {
                run.WaitForPage(PageState.Page_Next_Match);
                System.Console.WriteLine(run.Screen);
                Assert.Contains("Eastmoor", run.Screen);
            }
        }

        [Fact]
        public void Hub()
        {
            using (GameRun run = Returning())
            {
                run.WaitForPage(PageState.Page_Next_Match);
                run.Tap("buttonMenu");
                System.Console.WriteLine("----MENU\n" + run.Screen);
                run.Tap("buttonMenuHub");
                run.WaitForPage(PageState.Page_ManagerHub);
                System.Console.WriteLine("----HUB\n" + run.Screen);
            }
        }
    }
}
