using DraroLin;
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
        static GameRun Returning()
        {
            GameRun run = new GameRun(false, server =>
            {
                PlayerPrefs.SetString(Connecting_Slide.PLAYERPREF_LOGIN_TOKEN, "returning");
                TutorialProgress.MarkEventAsCompleted(TutorialEvent.FIRST_MATCH_DONE);
                TutorialProgress.MarkEventAsCompleted(TutorialEvent.TACTICS_LONGPRESS_TUTORIAL_A);
            });
            run.WaitForPage(PageState.Page_Next_Match);
            return run;
        }

        static GameRun AtTournaments()
        {
            GameRun run = Returning();
            run.Tap("buttonMenu");
            run.Tap("buttonMenuTournament");
            run.WaitForPage(PageState.Page_Tournaments);
            return run;
        }

        [Fact]
        public void HubOpensFromTheBurgerMenuAndLeadsToTheLeague()
        {
            using (GameRun run = AtTournaments())
            {
                run.Tap("buttonLeague");
                run.WaitForPage(PageState.Page_Tournaments_League);
                System.Console.WriteLine(run.Screen);
                Assert.Contains("Eastfield Athletic", run.Screen);
                Assert.Equal("501", run.Server.LastFields("tournament/get-league-2")["club_id"]);
            }
        }
    }
}
