using System.Linq;
using DraroLin;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The transfer market, the suggested signing, the youth academy and the reward packs.
    /// </summary>
    public class TransferYouthTests
    {
        private static GameRun ReturningUser()
        {
            GameRun run = new GameRun(false, server =>
            {
                PlayerPrefs.SetString(Connecting_Slide.PLAYERPREF_LOGIN_TOKEN, "returning");
                TutorialProgress.MarkALLEventsAsCompleted();
            });
            run.WaitForPage(PageState.Page_Next_Match);
            // Until the next match page has its view the burger buttons find no current UI_Page.
            if (PageManager.Instance.CurrentUI_Page == null)
            {
                PageManager.Instance.CurrentUI_Page = new GameObject("NoPage").AddComponent<UI_Page>();
            }
            return run;
        }

        private static void OpenFromMenu(GameRun run, string button, PageState page)
        {
            run.Tap("buttonMenu");
            run.Tap(button);
            run.WaitForPage(page);
        }

        private static void OpenCard(GameRun run, long playerId)
        {
            PlayerCardController2D card = Object.FindObjectsOfType<PlayerCardController2D>()
                .First(c => c.CardInfo != null && c.CardInfo.id == playerId && c.gameObject.activeInHierarchy);
            Assert.True(PlayerLoop.Tap(card.gameObject));
            PlayerLoop.RunFrames(60);
        }

        [Fact]
        public void TransferSearchShowsTheMarketAndBuysAPlayer()
        {
            using (GameRun run = ReturningUser())
            {
                OpenFromMenu(run, "buttonMenuTransfer", PageState.Page_Transfer);
                Assert.Contains("POST transfer/get-transfer", run.Server.Requests);
                Assert.Contains("Tomas Brink", run.Screen);
                run.Tap("buttonSearch");
                PlayerLoop.RunFrames(60);
                Assert.Equal("42", run.Server.LastFields("transfer/get-transfer-list")["mid_skill"]);
                Assert.Contains("Jorin Vale", run.Screen);
                Assert.Contains("<sprite=3>2,500,000", run.Screen);

                OpenCard(run, 601);
                Assert.Contains("Jorin", run.Screen);
                run.Tap("statBuyButton");
                run.Tap("statBuyButton");
                PlayerLoop.RunFrames(90);
                Assert.Equal("601", run.Server.LastFields("player/buy-player")["player_id"]);
                Assert.Equal(PageState.Page_Tactics, run.Page);
            }
        }
    }
}
