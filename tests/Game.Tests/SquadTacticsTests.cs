using System.Linq;
using DraroLin;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    /// <summary>
    /// The squad, the player card and the tactics pages, reached from the burger menu of a
    /// returning user.
    /// </summary>
    public class SquadTacticsTests
    {
        readonly ITestOutputHelper output;

        public SquadTacticsTests(ITestOutputHelper output)
        {
            this.output = output;
        }

        static GameRun Returning()
        {
            return new GameRun(false, server =>
            {
                PlayerPrefs.SetString(Connecting_Slide.PLAYERPREF_LOGIN_TOKEN, "returning");
                TutorialProgress.MarkALLEventsAsCompleted();
            });
        }

        static void OpenFromMenu(GameRun run, string button, PageState page)
        {
            run.WaitForPage(PageState.Page_Next_Match);
            run.Tap("buttonMenu");
            run.Tap(button);
            run.WaitForPage(page);
        }

        [Fact]
        public void SquadShowsThePlayersFromTheServer()
        {
            using (GameRun run = Returning())
            {
                OpenFromMenu(run, "buttonMenuSquad", PageState.Page_Squad);
                PlayerLoop.RunFrames(120);
                output.WriteLine(run.Screen);
                Assert.Equal("501", run.Server.LastFields("player/get-players")["club_id"]);
                Assert.Contains("Emil Castor", run.Screen);
            }
        }
    }
}
