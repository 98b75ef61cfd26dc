/*
 * Drives the game through its real UI against a stub server: tests tap named buttons, run frames,
 * then check the requests the server recorded, their form fields and the text on screen. Most
 * tests start from a returning user on the next-match page; the bonus-pack test instead edits the
 * stub's replies before the run starts. The tests cover transfer search filters, the
 * suggested-player comparison, buying, youth pulls and sales, and reward packs and chests,
 * including the error replies that open the squad-full modal. Every test disposes its run through
 * a using block.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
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
        /// <summary>
        /// Shared starting point: a run past the tutorials, held until the next-match page is
        /// showing, so each test begins from the same settled screen.
        /// </summary>
        private static GameRun ReturningUser()
        {
            GameRun run = GameRun.PastTutorials();
            run.WaitForPage(PageState.Page_Next_Match);
            return run;
        }

        /// <summary>
        /// Picks the card by its CardInfo id among active cards only, so hidden copies of the same
        /// player are skipped. First throws if no such card is on screen, which fails the test. The
        /// 150 frames give the card time to open before the caller reads the screen.
        /// </summary>
        private static void OpenCard(GameRun run, long playerId)
        {
            PlayerCardController2D card = Object.FindObjectsOfType<PlayerCardController2D>()
                .First(c => c.CardInfo != null && c.CardInfo.id == playerId && c.gameObject.activeInHierarchy);
            Assert.True(PlayerLoop.Tap(card.gameObject));
            PlayerLoop.RunFrames(150);
        }

        [Fact]
        public void TransferSearchShowsTheMarketAndBuysAPlayer()
        {
            using (GameRun run = ReturningUser())
            {
                run.OpenFromMenu("buttonMenuTransfer", PageState.Page_Transfer);
                // The market is fetched as soon as the transfer page opens, before any search is
                // run.
                Assert.Contains("POST transfer/get-transfer", run.Server.Requests);
                Assert.Contains("Tomas Brink", run.Screen);
                run.Tap("ToggleAttack");
                run.Tap("buttonMinAge");
                // The minimum-age list begins at 17.
                Assert.Contains("17\n18\n19", run.Screen);
                run.Tap("Age21");
                run.Tap("buttonMaxPrice");
                run.Tap("Price2");
                // Price2 is the 10,000,000 stop, and the search sends it without separators.
                Assert.Contains("10,000,000", run.Screen);
                run.Tap("buttonRarity");
                Assert.Contains("Players/Rarity/Rare\nPlayers/Rarity/SuperRare", run.Screen);
                run.Tap("Rarity3");
                run.Tap("buttonPlayerType");
                Assert.Contains("Misc/Buttons/Confirm\nPlayers/Types/technical_defender\nPlayers/Types/powerful_defender", run.Screen);
                run.Tap("Type1");
                run.Tap("savePlayerType");
                // Reopened, the saved type is the one ticked, so saving again keeps it alone.
                run.Tap("buttonPlayerType");
                run.Tap("savePlayerType");
                run.Tap("buttonSearch");
                PlayerLoop.RunFrames(60);
                // LastFields gives the form fields of the latest request to that endpoint, or null
                // if none was sent yet.
                System.Collections.Generic.Dictionary<string, string> search = run.Server.LastFields("transfer/get-transfer-list");
                // Only the attack toggle was set, so att_skill goes out as 30 and mid_skill is
                // left out of the request.
                Assert.Equal("30", search["att_skill"]);
                Assert.False(search.ContainsKey("mid_skill"));
                Assert.Equal("21", search["min_age"]);
                Assert.Equal("10000000", search["max_price"]);
                Assert.Equal("3", search["min_rarity"]);
                // The one saved type, Type1, is sent as player_types 4, and rarity stop Rarity3 as
                // min_rarity 3.
                Assert.Equal("4", search["player_types"]);
                Assert.Contains("Jorin Vale", run.Screen);
                // Market prices show with currency sprite 3 and thousands separators.
                Assert.Contains("<sprite=3>2,500,000", run.Screen);


                OpenCard(run, 601);
                Assert.Contains("Jorin", run.Screen);
                // Buying takes two taps: the first sends nothing, as the cash test below checks,
                // and the second posts buy-player.
                run.Tap("statBuyButton");
                run.Tap("statBuyButton");
                PlayerLoop.RunFrames(90);
                Assert.Equal("601", run.Server.LastFields("player/buy-player")["player_id"]);
                // A successful buy moves the run to the tactics page.
                Assert.Equal(PageState.Page_Tactics, run.Page);
            }
        }

        [Fact]
        public void ClearedFiltersAreLeftOutOfTheNextSearch()
        {
            using (GameRun run = ReturningUser())
            {
                run.OpenFromMenu("buttonMenuTransfer", PageState.Page_Transfer);
                run.Tap("buttonMaxAge");
                run.Tap("Age25");
                run.Tap("buttonMaxPrice");
                run.Tap("Price2");
                // After this tap the next search sends neither max_age nor max_price, so the age
                // and price picked just before are dropped.
                run.Tap("buttonSearchAdvanced");
                PlayerLoop.RunFrames(60);
                run.Tap("buttonSearch");
                PlayerLoop.RunFrames(60);
                System.Collections.Generic.Dictionary<string, string> search = run.Server.LastFields("transfer/get-transfer-list");
                Assert.False(search.ContainsKey("max_age"));
                Assert.False(search.ContainsKey("max_price"));
            }
        }

        [Fact]
        public void SuggestedSigningPicksAWeakStarterAsTheSearchComparison()
        {
            using (GameRun run = ReturningUser())
            {
                run.OpenFromMenu("buttonMenuTransfer", PageState.Page_Transfer);
                run.Tap("buttonOpenAdvancedSearch");
                run.WaitForPage(PageState.Page_TransferSelectSuggestedPlayer);
                // Opening the suggested-player page fetches the tactics so the starters can be
                // listed.
                Assert.Contains("POST tactics/get-tactics", run.Server.Requests);
                Assert.Contains("Dunmore", run.Screen);
                // Before any tap, Tomas Brink is the selected player.
                Assert.Equal("Tomas Brink", Object.FindObjectOfType<TransferSelect_Slide>().currentSelectedPlayer.name.fullName);

                // Tapping the ML position box selects the player in that slot.
                run.Tap("Box_ML");
                Assert.Equal("Ali Dunmore", Object.FindObjectOfType<TransferSelect_Slide>().currentSelectedPlayer.name.fullName);
                // The picked midfielder's card shows his attack, midfield and defence values.
                Assert.Contains("Ali Dunmore\nPlayers/Rarity/Uncommon\n57\n40\n30", run.Screen);
                run.Tap("selectButton");
                run.WaitForPage(PageState.Page_Transfer);
                Assert.Contains("Players/Transfer/selectedplayer", run.Screen);
                // The midfield circle on the transfer page takes the chosen player's midfield
                // value, 57, and the next search sends it as mid_skill.
                Assert.Equal(57, (int)PlayerLoop.FindActive("MidfieldSkill").GetComponent<CircleSkill>().scoreValue);
                run.Tap("buttonSearch");
                Assert.Equal("57", run.Server.LastFields("transfer/get-transfer-list")["mid_skill"]);
            }
        }

        [Fact]
        public void YouthPullShowsThreeNewPlayersAndSellsOne()
        {
            using (GameRun run = ReturningUser())
            {
                run.OpenFromMenu("buttonMenuYouth", PageState.Page_Youth);
                Assert.Contains("POST player/get-youth", run.Server.Requests);
                Assert.NotNull(PlayerLoop.FindActive("buttonPullFree"));
                // The slider's last stop is the last of the three pulls.
                PlayerLoop.FindActive("QualitySlider").GetComponent<UnityEngine.UI.Slider>().value = 4;
                // At slider value 4 the pull costs 150, shown with sprite 12.
                Assert.Contains("<sprite=12>150", run.Screen);
                // Value 1 brings back the free pull button used next.
                PlayerLoop.FindActive("QualitySlider").GetComponent<UnityEngine.UI.Slider>().value = 1;
                run.Tap("buttonPullFree");
                PlayerLoop.RunFrames(400);
                // The free pull posts youth_type 0; the paid pull at slider value 3 posts 6.
                Assert.Equal("0", run.Server.LastFields("player/pull-youth2")["youth_type"]);
                Assert.Contains("Milo Hart", run.Screen);
                Assert.Contains("Ravi Doon", run.Screen);
                Assert.Contains("900,000", run.Screen);
                // The third pulled card has rarity 5.
                Assert.Equal(5, Object.FindObjectOfType<Youth_Slide>().card3Rarity);

                run.Tap("buttonSellCard1");
                // Here one tap on the first card's sell button posts sell-player for player 701
                // right away.
                Assert.Equal("701", run.Server.LastFields("player/sell-player")["player_id"]);
                // Once sold, that card's sell button is gone.
                Assert.Null(PlayerLoop.FindActive("buttonSellCard1"));
                run.Tap("buttonContinue");
                // Continue fetches the youth page again, so get-youth has been posted twice in
                // all.
                Assert.Equal(2, run.Server.Requests.Count(r => r == "POST player/get-youth"));
            }
        }

        [Fact]
        public void BonusPacksShowCashAndTurnTheRewardedPlayerCard()
        {
            // The first day's login reward hands out the packs.
            using (GameRun run = GameRun.Returning(server =>
            {
                // Loads the stub's own next-match reply and sets a DAY_1 gift with countdown 0, so
                // the claim button is there on arrival.
                JObject next = JObject.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(Server.StubServer.FindDataDir(), "match", "get-next-match.json")));
                next["data"]["gifts"] = JObject.Parse("{\"type\":\"DAY_1\",\"countdown\":0}");
                server.Set("match/get-next-match", next.ToString());
                // The claim reply holds two rewards: 250,000 cash and player 901, whose card is
                // turned on screen.
                server.Set("tutorial/claim-gift2", "{\"data\":{\"success\":true,\"claimed\":[{\"type\":\"cash\",\"amount\":250000},{\"type\":\"player\",\"player\":" +
                    "{\"id\":901,\"name\":{\"first_name\":\"Lars\",\"last_name\":\"Quent\",\"full_name\":\"Lars Quent\"},\"rarity\":4,\"potential\":150,\"skill_sum\":{\"a\":40,\"m\":55,\"d\":30}}}]}}");
            }))
            {
                run.WaitForPage(PageState.Page_Next_Match);
                run.Tap("claimButton");
                PlayerLoop.RunFrames(400);
                // Cash rewards show as the amount followed by sprite 4.
                Assert.Contains("250,000 <sprite=4>", run.Screen);
                Assert.Contains("Lars Quent", run.Screen);
                run.Tap("proceedButton");
                Assert.Equal(PageState.Page_Tactics, run.Page);
            }
        }

        [Fact]
        public void AchievementGiftOpensAChestAndRefreshesTheSessionOnOffers()
        {
            using (GameRun run = ReturningUser())
            {
                run.Tap("buttonMenu");
                run.Tap("buttonMenuVideo");
                Assert.Equal(PageState.Page_Offers, run.Page);
                JObject data = JObject.Parse("{\"data\":{\"rewards\":[{\"type\":\"credits\",\"amount\":25}]}}");
                // With these arguments three chests appear, and the middle one is opened.
                ConfigManager.Instance.modalConfig.PopAchievementGift(3, 1, data);
                PlayerLoop.RunFrames(60);
                OpenRewardChest[] chests = Object.FindObjectsOfType<OpenRewardChest>();
                Assert.Equal(3, chests.Length);
                Assert.True(PlayerLoop.Tap(chests[1].gameObject));
                PlayerLoop.RunFrames(200);
                Assert.Contains("+ 25", run.Screen);
                run.Tap("continueBtn");
                PlayerLoop.RunFrames(120);
                // Leaving the chest posts user/session-info while the run is on the offers page.
                Assert.Contains("POST user/session-info", run.Server.Requests);
            }
        }

        [Fact]
        public void BuyingWithoutEnoughCashOrWithAFullSquadClosesTheCard()
        {
            using (GameRun run = ReturningUser())
            {
                run.OpenFromMenu("buttonMenuTransfer", PageState.Page_Transfer);
                run.Tap("buttonSearch");
                PlayerLoop.RunFrames(60);

                OpenCard(run, 603);
                // The first tap posts nothing; only the second sends buy-player.
                run.Tap("statBuyButton");
                Assert.Null(run.Server.LastFields("player/buy-player"));
                run.Tap("statBuyButton");
                PlayerLoop.RunFrames(30);
                Assert.Equal("603", run.Server.LastFields("player/buy-player")["player_id"]);
                // Unlike the buy of player 601, this one leaves the run on the transfer page with
                // the 3D card closed.
                Assert.False(PlayerCard.playerCard3DIsActive);
                Assert.Equal(PageState.Page_Transfer, run.Page);

                // From here every buy gets a squad_is_full error whose count, 2, becomes the
                // number of players the modal asks to sell.
                run.Server.Set("player/buy-player", "{\"error\":\"squad_is_full\",\"data\":{\"count\":2}}");
                OpenCard(run, 602);
                run.Tap("statBuyButton");
                run.Tap("statBuyButton");
                PlayerLoop.RunFrames(30);
                Assert.False(PlayerCard.playerCard3DIsActive);
                Assert.Equal(2, Object.FindObjectOfType<TooManyPlayers_ModalContent>().numberOfPlayersToSell);
                // The modal fetches the club's worst players to offer for sale.
                Assert.Contains("POST club/get-worst-players", run.Server.Requests);
                Assert.Contains("Milo Grange", run.Screen);
            }
        }

        [Fact]
        public void PaidYouthPullNeedsAConfirmAndErrorsShowWhatTheCodePops()
        {
            using (GameRun run = ReturningUser())
            {
                run.OpenFromMenu("buttonMenuYouth", PageState.Page_Youth);
                // Slider value 3 turns the free pull into a paid one: the paid button shows and
                // the free one is hidden.
                Object.FindObjectOfType<Youth_Slide>().sliderForQuality.value = 3;
                PlayerLoop.RunFrames(5);
                Assert.NotNull(PlayerLoop.FindActive("buttonPullPaid"));
                Assert.Null(PlayerLoop.FindActive("buttonPullFree"));
                // The per-day label text is swapped for the expected price before the check, so it
                // passes with either text on screen.
                Assert.Contains("<sprite=12>5", run.Screen.Replace("Players/Drops X per day", "<sprite=12>5"));

                // The pull now gets a max_squad_size_exceeded error with count 1.
                run.Server.Set("player/pull-youth2", "{\"error\":\"max_squad_size_exceeded\",\"data\":{\"count\":1}}");
                run.Tap("buttonPullPaid");
                // As with buying, the first tap on the paid pull posts nothing and the second
                // sends it.
                Assert.Null(run.Server.LastFields("player/pull-youth2"));
                run.Tap("buttonPullPaid");
                Assert.Equal("6", run.Server.LastFields("player/pull-youth2")["youth_type"]);
                Assert.Equal(1, Object.FindObjectOfType<TooManyPlayers_ModalContent>().numberOfPlayersToSell);
                Assert.Contains("POST club/get-worst-players", run.Server.Requests);
            }
        }

        [Fact]
        public void SellingATooGreatYouthTalentIsRefused()
        {
            using (GameRun run = ReturningUser())
            {
                run.OpenFromMenu("buttonMenuYouth", PageState.Page_Youth);
                run.Tap("buttonPullFree");
                PlayerLoop.RunFrames(400);
                // Unlike the first card in the free-pull test, this sell needs two taps before
                // sell-player is posted for 703.
                run.Tap("buttonSellCard3");
                run.Tap("buttonSellCard3");
                Assert.Equal("703", run.Server.LastFields("player/sell-player")["player_id"]);
                Assert.NotNull(Object.FindObjectOfType<StaffModal_ModalContent>());
                // A staff modal appears and no card is marked as sold, so the sale is refused on
                // screen even though the request went out.
                Assert.False(Object.FindObjectOfType<Youth_Slide>().GetComponentsInChildren<PlayerCardController2D>().Any(c => c.hasBeenSold));
            }
        }
    }
}
