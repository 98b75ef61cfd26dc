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
        static void OpenCardOf(GameRun run, string fullName)
        {
            PlayerCardController2D card = Object.FindObjectsOfType<PlayerCardController2D>().First(c => c.CardInfo.name.fullName == fullName);
            Assert.True(PlayerLoop.Tap(card.gameObject));
            PlayerLoop.RunFrames(60);
        }

        [Fact]
        public void PlayerCardShowsThePlayerAndTurnsToStatsDetailsAndHistory()
        {
            using (GameRun run = Returning())
            {
                OpenFromMenu(run, "buttonMenuSquad", PageState.Page_Squad);
                OpenCardOf(run, "Emil Castor");
                Assert.Equal("2011", run.Server.LastFields("player/get-player")["player_id"]);
                // The card opens on its front and turns by itself to the attributes.
                Assert.Contains("Players/Attributes/Routine: 12.5", run.Screen);
                Assert.Contains("Players/Attributes/Finishing", run.Screen);
                run.Tap("buttonSlideRight");
                Assert.Contains("ID: 2011", run.Screen);
                Assert.Contains("Clubs/Finances/Wage per day: <sprite=4>435", run.Screen);
                Assert.Contains("Players/Transfer/Sell", run.Screen);
                run.Tap("buttonSlideRight");
                Assert.Contains("6.4", run.Screen);
                Assert.Null(PlayerLoop.FindActive("buttonSlideRight"));
                PlayerLoop.Tap("buttonCloseCard");
                PlayerLoop.RunFrames(30);
                Assert.False(PlayerCard.playerCard3DIsActive);
            }
        }

        [Fact]
        public void SellingFromTheCardPostsThePlayerAndTakesHimOutOfTheSquad()
        {
            using (GameRun run = Returning())
            {
                OpenFromMenu(run, "buttonMenuSquad", PageState.Page_Squad);
                OpenCardOf(run, "Emil Castor");
                run.Tap("buttonSlideRight");
                run.Tap("detailsSellPlayerButton");
                Assert.Null(run.Server.LastFields("player/sell-player"));
                run.Tap("detailsSellPlayerButton");
                PlayerLoop.RunFrames(60);
                Assert.Equal("2011", run.Server.LastFields("player/sell-player")["player_id"]);
                Assert.False(PlayerCard.playerCard3DIsActive);
                Assert.DoesNotContain("Emil Castor", run.Screen);
                Assert.Contains("Ivo Marsh", run.Screen);
            }
        }
    }
}
