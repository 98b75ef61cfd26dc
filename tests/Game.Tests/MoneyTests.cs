/*
 * Drives the game's money screens end to end through a GameRun session for a returning user,
 * checking both the form fields the client posts to the server and the text it renders. Each test
 * reaches a screen by tapping named buttons and waiting for page states, then reads run.Screen and
 * run.Server.LastFields. Some tests change server answers or static hooks before or during the
 * run. Tests that touch static state reset it in a finally block so later tests start from the
 * defaults. OpenFinances and Active carry the shared navigation and visibility checks.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Money: finances, sponsor deals and the negotiation minigame, wages, the cash injection, the
    /// shop and free credits. The finances page is opened from the own club page's finance or
    /// sponsor button; then the top bar's slide marker N (if not 0) shows its Nth slide.
    /// </summary>
    public class MoneyTests
    {
        /// <summary>
        /// Walks from the menu to the own club hub, then its overview page, then the finances page
        /// through the given button, waiting for each page before the next tap. A marker of 0
        /// leaves the first slide. A marker of 2 or 3 taps that slide marker clone and runs 60
        /// frames so the slide's request and layout finish before the caller reads the screen.
        /// </summary>
        static void OpenFinances(GameRun run, int marker, string button = "financesButton")
        {
            run.OpenFromMenu("buttonMenuClub", PageState.Page_Club_Own_Hub);
            run.Tap("btnOverview");
            run.WaitForPage(PageState.Page_Club);
            run.Tap(button);
            run.WaitForPage(PageState.Page_Club_Finances);
            if (marker > 0)
            {
                // run.Screen is passed as the failure message, so a missing marker reports what
                // was on screen.
                Assert.True(PlayerLoop.Tap("SlideMarker(Clone)", marker), run.Screen);
                PlayerLoop.RunFrames(60);
            }
        }

        /// <summary>
        /// True only when an active object with this name exists; inactive or missing objects count
        /// as absent.
        /// </summary>
        static bool Active(string name)
        {
            return PlayerLoop.FindActive(name) != null;
        }

        /// <summary>
        /// Checks the day view's figures and the colours of the two totals, then the season view.
        /// Expenses stay hidden until the expense button is tapped. The injection button opens the
        /// cash injection modal with a fresh cash-buy request.
        /// </summary>
        [Fact]
        public void FinancesShowTheDayThenTheSeasonWithExpensesAndLeadToTheCashInjection()
        {
            using (GameRun run = GameRun.Returning())
            {
                OpenFinances(run, 0);
                // A non-null field set proves the finances request was posted while the page
                // opened.
                Assert.NotNull(run.Server.LastFields("club/get-finances"));
                string screen = run.Screen;
                Assert.Contains("Misc/Time/Today", screen);
                Assert.Contains("147,000", screen);
                Assert.Contains("-73,000", screen);
                Assert.Contains("-143,000", screen);
                Assert.Contains("2,500,000", screen);
                Finances_Slide slide = Object.FindObjectOfType<Finances_Slide>();
                // This season's total is drawn in green and last season's in red; the cast to
                // Color32 compares exact byte components rather than floats.
                Assert.Equal(new Color32(71, 229, 8, 255), (Color32)slide.thisSeasonTotal.color);
                Assert.Equal(new Color32(216, 43, 43, 255), (Color32)slide.lastSeasonTotal.color);

                run.Tap("periodToggle");
                Assert.Contains("Clubs/This season", run.Screen);
                Assert.Contains("1,825,000", run.Screen);
                Assert.Contains("426,000", run.Screen);
                // -793,000 belongs to the expense breakdown, so it must not appear before
                // expenseButton is tapped.
                Assert.DoesNotContain("-793,000", run.Screen);
                run.Tap("expenseButton");
                Assert.Contains("-793,000", run.Screen);
                run.Tap("periodToggle");
                // Toggling back to the day view keeps the expense breakdown open, which is why
                // -61,000 is shown.
                Assert.Contains("-61,000", run.Screen);

                run.Tap("buttonMoneyInjection");
                Assert.NotNull(GameRun.Shown<CashInjection_ModalContent>());
                Assert.NotNull(run.Server.LastFields("club/get-cash-buy"));
            }
        }

        /// <summary>
        /// Follows a sponsor offer from picking the 14-day deal, through one round of the
        /// negotiation minigame, to signing with the won percentage applied to the payout.
        /// </summary>
        [Fact]
        public void SponsorDealIsNegotiatedInTheMinigameThenSigned()
        {
            using (GameRun run = GameRun.Returning())
            {
                OpenFinances(run, 2);
                // 501 is the returning user's club id in the server data.
                Assert.Equal("501", run.Server.LastFields("club/get-sponsors")["club_id"]);
                Assert.Contains("<sprite=4><#423f36> 120,000", run.Screen);
                run.Tap("button14days");
                // The 14-day deal pays 672,000 cash plus 5 credits.
                Assert.Contains("672,000 + <sprite=5> 5", run.Screen);
                // The three-day deal has no credits: none are carried over from the other deal.
                run.Tap("button3days");
                Assert.DoesNotContain("<sprite=5>", run.Screen);
                run.Tap("button14days");

                // Signing before any negotiation opens the minigame instead of posting, which the
                // null check on sign-sponsor confirms.
                run.Tap("buttonSignContract");
                run.WaitForPage(PageState.Page_Negotiation_Game);
                Assert.Null(run.Server.LastFields("club/sign-sponsor"));
                run.Tap("buttonStop");
                run.WaitForPage(PageState.Page_Club_Finances);
                // The minigame leaves its result in PlayerPrefs; stopping it must give a bonus
                // between 101 and 150 percent.
                int score = PlayerPrefs.GetInt("NegotiationScore", 0);
                Assert.InRange(score, 101, 150);
                // 150 frames pass before the percentage label is read.
                PlayerLoop.RunFrames(150);
                Assert.Contains(score + "%", run.Screen);

                // The deal is picked again before the second sign, which now posts the contract
                // with the stored score.
                run.Tap("button14days");
                run.Tap("buttonSignContract");
                PlayerLoop.RunFrames(120);
                var sign = run.Server.LastFields("club/sign-sponsor");
                Assert.Equal("2", sign["sponsor_id"]);
                Assert.Equal("2", sign["sponsor_type"]);
                // minigame_result carries the raw score, and skip is 0 because the game was
                // played.
                Assert.Equal(score.ToString(), sign["minigame_result"]);
                Assert.Equal("0", sign["skip"]);
                // With a default of 1, this passes only if signing wrote 0 back, clearing the
                // played flag for the next offer.
                Assert.Equal(0, PlayerPrefs.GetInt("NegotiationGamePlayed", 1));
                Assert.Contains("Clubs/Finances/Expires in 14 days", run.Screen);
                Assert.Contains("<sprite=12>40", run.Screen);
                // The payout is 672,000 scaled by the score as a percentage; (100 + (score - 100))
                // / 100 reduces to score / 100, so a score of 120 gives 806,400 before
                // CashToString formats it.
                Assert.Contains(UtilityFunctions.CashToString((long)(672000f * ((100 + (float)(score - 100)) / 100f))), run.Screen);
            }
        }

        /// <summary>
        /// A skipped negotiation signs at 100 percent with skip set to 1. When the server answers
        /// not_enough_credits, the user lands on the club page and the played flag is still
        /// cleared.
        /// </summary>
        [Fact]
        public void SkippedNegotiationWithoutCreditsSendsTheUserBackToTheClub()
        {
            // The setup lambda scripts the sign-sponsor answer as the not_enough_credits error.
            using (GameRun run = GameRun.Returning(server => server.Set("club/sign-sponsor", "{\"error\":\"not_enough_credits\"}")))
            {
                OpenFinances(run, 2);
                run.Tap("buttonSignContract");
                run.WaitForPage(PageState.Page_Negotiation_Game);
                // The skip cost of the club's answer.
                Assert.Contains("5<sprite=8>", run.Screen);
                run.Tap("buttonSkip");
                run.WaitForPage(PageState.Page_Club_Finances);
                PlayerLoop.RunFrames(150);
                // Skipping gives a neutral result of 100 percent.
                Assert.Contains("100%", run.Screen);
                run.Tap("buttonSignContract");
                PlayerLoop.RunFrames(120);
                Assert.Equal("1", run.Server.LastFields("club/sign-sponsor")["skip"]);
                Assert.Equal("100", run.Server.LastFields("club/sign-sponsor")["minigame_result"]);
                // The error answer takes the user off the finances page and back to the club page.
                Assert.Equal(PageState.Page_Club, run.Page);
                Assert.Equal(0, PlayerPrefs.GetInt("NegotiationGamePlayed", 1));
            }
        }

        /// <summary>
        /// Uses two runs. In the first, a deal the server reports as running is shown with its
        /// expiry and payout and cannot be signed again. In the second, a negotiation already
        /// played before start is signed, the server refuses with offer_expired, and the offer
        /// stays on screen.
        /// </summary>
        [Fact]
        public void RunningSponsorDealIsShownSignedAndASigningErrorKeepsTheOffer()
        {
            // The running deal pays 300,000 in total, 42,857 a day and 5 credits.
            string running = "{\"data\":{\"sponsors\":{\"sponsor_id\":1,\"sponsor_expiry\":200000," +
                             "\"sponsor_income\":{\"total_cash\":300000,\"cash_per_day\":42857,\"credits\":5}}}}";
            using (GameRun run = GameRun.Returning(server => server.Set("club/get-sponsors", running)))
            {
                OpenFinances(run, 2);
                Assert.Contains("Clubs/Finances/Expires in 3 days", run.Screen);
                Assert.Contains("300,000 + <sprite=5> 5", run.Screen);
                // No sign button is offered while a deal is running.
                Assert.False(Active("buttonSignContract"));
            }
            using (GameRun run = GameRun.Returning(server =>
            {
                // These keys are set in the setup lambda, before the game starts, so the renew
                // page opens showing a 110 percent result without playing the minigame.
                PlayerPrefs.SetInt("NegotiationGamePlayed", 1);
                PlayerPrefs.SetInt("NegotiationAnimted", 1);
                PlayerPrefs.SetInt("NegotiationScore", 110);
                server.Set("club/sign-sponsor", "{\"error\":\"offer_expired\"}");
            }))
            {
                OpenFinances(run, 0, "renewSponsorButton");
                Assert.Contains("110%", run.Screen);
                // 132,000 is 110 percent of 120,000.
                Assert.Contains("132,000", run.Screen);
                run.Tap("buttonSignContract");
                PlayerLoop.RunFrames(120);
                Assert.Equal("110", run.Server.LastFields("club/sign-sponsor")["minigame_result"]);
                // After offer_expired the user stays on finances, no running deal is shown, and
                // the loading overlay must be hidden again.
                Assert.Equal(PageState.Page_Club_Finances, run.Page);
                Assert.DoesNotContain("Expires in", run.Screen);
                Assert.False(PageManager.Instance.loadingOverlay.activeSelf);
                // With a default of 0, this passes only if the played flag was left at 1, so the
                // score is kept after a failed sign.
                Assert.Equal(1, PlayerPrefs.GetInt("NegotiationGamePlayed", 0));
            }
        }

        /// <summary>
        /// The third slide asks for the club's wages and shows the daily and total sums. It lists
        /// the players ordered by daily wage, which is checked by where three names appear in the
        /// screen text.
        /// </summary>
        [Fact]
        public void WagesListThePlayersByDailyWageWithTotals()
        {
            using (GameRun run = GameRun.Returning())
            {
                OpenFinances(run, 3);
                Assert.Equal("501", run.Server.LastFields("club/get-wages")["club_id"]);
                string screen = run.Screen;
                Assert.Contains("8,600", screen);
                // 240,800 is 28 times 8,600.
                Assert.Contains("240,800", screen);
                int ollie = screen.IndexOf("Ollie Brandt"), marco = screen.IndexOf("Marco Vell"), tom = screen.IndexOf("Tom Eriksen");
                // IndexOf gives -1 for a missing name, so ollie >= 0 rules that out and the
                // comparisons then prove the order of all three names.
                Assert.True(ollie >= 0 && ollie < marco && marco < tom, screen);
                Assert.Contains("117,600", screen);
            }
        }

        /// <summary>
        /// Tests WageHandler on its own, built by hand with bare RectTransforms and labels, so only
        /// the sizing and label switching of SetWagesStats are checked; 451 is the full bar width.
        /// </summary>
        [Fact]
        public void WageBarFillsWithSpendingAndClampsWhenOverspent()
        {
            using (GameRun run = GameRun.Returning())
            {
                GameObject go = new GameObject("wageBar");
                WageHandler bar = go.AddComponent<WageHandler>();
                bar.wageAvailable = new GameObject("available", typeof(RectTransform)).GetComponent<RectTransform>();
                bar.wageSpent = new GameObject("spent", typeof(RectTransform)).GetComponent<RectTransform>();
                bar.wageSpentMinimumLabel = new GameObject("min").AddComponent<TextMeshProUGUI>();
                bar.wageSpentCurrentLabel = new GameObject("current").AddComponent<TextMeshProUGUI>();
                bar.wageAvailableLabel = new GameObject("availableLabel").AddComponent<TextMeshProUGUI>();
                bar.wageUnlimitedLabel = new GameObject("unlimited").AddComponent<TextMeshProUGUI>();

                // Spending half the budget gives half of 451, that is 225.5; the third argument of
                // Assert.Equal compares to two decimal places.
                bar.SetWagesStats(10000, 5000);
                Assert.Equal(225.5f, bar.wageSpent.sizeDelta.x, 2);
                Assert.True(bar.wageSpentCurrentLabel.gameObject.activeSelf);
                bar.SetWagesStats(10000, 1000);
                // At a 10 percent share the minimum label is checked to be active.
                Assert.True(bar.wageSpentMinimumLabel.gameObject.activeSelf);
                // Spending 25,000 of 10,000 clamps the spent bar at the full 451 and shrinks the
                // available bar to 0 instead of overflowing.
                bar.SetWagesStats(10000, 25000);
                Assert.Equal(451f, bar.wageSpent.sizeDelta.x);
                Assert.Equal(0f, bar.wageAvailable.sizeDelta.x);
                // The third argument marks an unlimited budget: the unlimited label appears and
                // the available bar fills the full width even with zero figures.
                bar.SetWagesStats(0, 0, true);
                Assert.True(bar.wageUnlimitedLabel.gameObject.activeSelf);
                Assert.Equal(451f, bar.wageAvailable.sizeDelta.x);
            }
        }

        /// <summary>
        /// The free injection is opened from the next-match page and shows 50,000. It is claimed
        /// through buy-cash, the cash is added to the balance, and the modal switches to its used
        /// state with a reset countdown.
        /// </summary>
        [Fact]
        public void FreeCashInjectionIsClaimedThenTheBankCountsDown()
        {
            using (GameRun run = GameRun.Returning())
            {
                run.WaitForPage(PageState.Page_Next_Match);
                run.Tap("buttonCash");
                Assert.NotNull(run.Server.LastFields("club/get-cash-buy"));
                Assert.Contains("50,000<sprite=4>", run.Screen);
                // No paid injection button is shown while the free one is available.
                Assert.False(Active("buttonProInjection"));

                // The server is re-scripted before the claim, so the refresh after buy-cash
                // reports the bank as used with 3,725 seconds to reset.
                run.Server.Set("club/get-cash-buy", "{\"data\":{\"cash\":0,\"cost\":0,\"resets_int\":3725}}");
                run.Tap("buttonFreeInjection");
                Assert.NotNull(run.Server.LastFields("club/buy-cash"));
                // Claiming also fires the cash injection tutorial event.
                Assert.True(DataManager.Instance.CASH_INJECT_TUT_EVENT);
                Assert.False(Active("buttonFreeInjection"));
                PlayerLoop.RunFrames(60);
                // 2,500,000 plus the 50,000 claimed gives 2,550,000.
                Assert.Contains("<sprite=3>2,550,000", run.Screen);
                Assert.True(Active("moneyInjectionUsed"));
                // 3,725 seconds is 1 h 2 min 5 s; only 1:02:0 is matched, so the check still holds
                // after the countdown ticks during the 60 frames.
                Assert.Contains("1:02:0", run.Screen);
                run.Tap("buttonClose");
                Assert.Null(GameRun.Shown<CashInjection_ModalContent>());
            }
        }

        /// <summary>
        /// Shows a paid injection with an extra-cash offer, then with a price offer, then a closed
        /// bank while a reset is pending.
        /// </summary>
        [Fact]
        public void PaidCashInjectionShowsItsOffersAndAClosedBank()
        {
            using (GameRun run = GameRun.Returning(server => server.Set("club/get-cash-buy",
                "{\"data\":{\"cash\":75000,\"cost\":10,\"resets_int\":0,\"offer\":{\"type\":\"cash_extra\",\"percent_extra\":20,\"expires_in\":600}}}")))
            {
                run.WaitForPage(PageState.Page_Next_Match);
                run.Tap("buttonCash");
                Assert.True(Active("buttonProInjection"));
                // 75,000 plus the 20 percent extra gives 90,000.
                Assert.Contains("90,000<sprite=4>", run.Screen);
                Assert.Contains("+20%", run.Screen);
                run.Tap("buttonClose");

                run.Server.Set("club/get-cash-buy",
                    "{\"data\":{\"cash\":75000,\"cost\":10,\"resets_int\":0,\"offer\":{\"type\":\"cash_price\",\"price_off\":25,\"expires_in\":600}}}");
                run.Tap("buttonCash");
                // A cost of 10 credits less 25 percent is 7.5, and the label is expected to show
                // 7.
                Assert.Contains("<sprite=12>7", run.Screen);
                Assert.Contains("-25%", run.Screen);
                run.Tap("buttonProInjection");
                Assert.NotNull(run.Server.LastFields("club/buy-cash"));
                run.Tap("buttonClose");

                // A reset of 259,200 seconds is exactly 3 days, the figure in the closed-bank
                // text.
                run.Server.Set("club/get-cash-buy", "{\"data\":{\"cash\":0,\"cost\":0,\"resets_int\":259200}}");
                run.Tap("buttonCash");
                Assert.Contains("Game/Cash Injection/Bank closed. Re-opens in 3 days", run.Screen);
            }
        }

        /// <summary>
        /// The shop asks for Google Play products with specials and lists them. A purchase
        /// completes, and is verified on the server, only once the product is in
        /// BillingStandIn.OwnedProducts.
        /// </summary>
        [Fact]
        public void ShopListsTheServersProductsAndOnlyAPaidPurchaseCompletes()
        {
            using (GameRun run = GameRun.Returning())
            {
                // OwnedProducts is static, so the finally clears it even when an assertion fails,
                // and later tests' products start unowned.
                try
                {
                    run.WaitForPage(PageState.Page_Next_Match);
                    run.Tap("buttonPro");
                    var ask = run.Server.LastFields("payment/get-products");
                    Assert.Equal("googleplay", ask["platform"]);
                    Assert.Equal("1", ask["get_specials"]);
                    string screen = run.Screen;
                    Assert.Contains("100<sprite=5>", screen);
                    Assert.Contains("<color=#FFFF37>+100K</color><sprite=4>", screen);
                    Assert.Contains("Game/Shop/Starter pack", screen);
                    Assert.Contains("Star striker", screen);
                    Assert.Contains("$0.99", screen);

                    // The product is not owned yet, so the tap ends with no purchase in progress
                    // and no first purchase recorded.
                    run.Tap("Product fmu.credits.100");
                    Assert.False(ShopManager.Instance.IsPurchaseInProgress());
                    Assert.False(DataManager.Instance.FIRSTPURCHASE);

                    BillingStandIn.OwnedProducts.Add("fmu.credits.100");
                    run.Tap("Product fmu.credits.100");
                    Assert.True(DataManager.Instance.FIRSTPURCHASE);
                    var booked = run.Server.LastFields("payment/verify-purchase");
                    Assert.Equal("fmu.credits.100", booked["product_id"]);
                    // The transaction id starts with "standin-" and the product id, and the
                    // receipt must contain it.
                    Assert.StartsWith("standin-fmu.credits.100", booked["transaction_id"]);
                    Assert.Contains(booked["transaction_id"], booked["receipt"]);
                    PlayerLoop.RunFrames(60);
                    // The credit balance is read after the 100 credits are booked.
                    Assert.Contains("<sprite=12>135", run.Screen);

                    run.Tap("Product fmu.starter.1");
                    // Buying the starter pack sets HasBoughtStarterPack.
                    Assert.True(DataManager.Instance.HasBoughtStarterPack);
                    run.Tap("closeBtn");
                    Assert.Null(GameRun.Shown<BuyPro_ModalContent>());
                }
                finally
                {
                    BillingStandIn.OwnedProducts.Clear();
                }
            }
        }

        /// <summary>
        /// With the shop reward event reset, the shop opens on a free gift that must be claimed
        /// before the close button appears. An unreadable product list still opens the shop, but
        /// empty.
        /// </summary>
        [Fact]
        public void ShopGiftMustBeClaimedFirstAndAFailedListLeavesTheShopEmpty()
        {
            using (GameRun run = GameRun.Returning())
            {
                run.WaitForPage(PageState.Page_Next_Match);
                // Marking the event uncompleted makes the shop show its free 25,000 gift first.
                TutorialProgress.MarkEventAsUncompleted(TutorialEvent.SHOP_REWARD_EVENT);
                run.Tap("buttonPro");
                Assert.Contains("Misc/Free", run.Screen);
                Assert.Contains("25,000<sprite=4>", run.Screen);
                Assert.False(Active("closeBtn"));
                run.Tap("Product shop_gift");
                // Claiming posts gift_type shop_gift and completes the tutorial event.
                Assert.Equal("shop_gift", run.Server.LastFields("tutorial/claim-gift2")["gift_type"]);
                Assert.True(TutorialProgress.IsEventCompleted(TutorialEvent.SHOP_REWARD_EVENT));
                Assert.Contains("Staff/Staff_modals/use_credits", run.Screen);
                Assert.True(Active("closeBtn"));
            }
            // "shop closed" is not JSON, so the product list cannot be parsed.
            using (GameRun run = GameRun.Returning(server => server.Set("payment/get-products", "shop closed")))
            {
                run.WaitForPage(PageState.Page_Next_Match);
                run.Tap("buttonPro");
                Assert.NotNull(GameRun.Shown<BuyPro_ModalContent>());
                Assert.DoesNotContain("$0.99", run.Screen);
                run.Tap("closeBtn");
                Assert.Null(GameRun.Shown<BuyPro_ModalContent>());
            }
        }

        /// <summary>
        /// Without an available video the offers page still shows both entries, but neither button
        /// is interactable and tapping the video button sends nothing.
        /// </summary>
        [Fact]
        public void FreeOffersPageShowsVideosAndOfferwallUnavailableWithoutAds()
        {
            using (GameRun run = GameRun.Returning())
            {
                run.WaitForPage(PageState.Page_Next_Match);
                run.Tap("buttonMenu");
                run.Tap("buttonMenuVideo");
                run.WaitForPage(PageState.Page_Offers);
                string screen = run.Screen;
                Assert.Contains("Game/Offers/Free Offers", screen);
                Assert.Contains("Game/Offers/Rewarded videos", screen);
                Assert.Contains("Game/Offers/Watch", screen);
                Assert.Contains("Game/Offers/Complete tasks", screen);
                Offers_Slide slide = Object.FindObjectOfType<Offers_Slide>();
                Assert.False(slide.videoButton.IsInteractable);
                Assert.False(slide.tasksButton.IsInteractable);
                run.Tap("videoButton");
                // No engagement request means the tap started no video flow.
                Assert.Null(run.Server.LastFields("get/engagement"));
                Assert.Equal(PageState.Page_Offers, run.Page);
            }
        }

        /// <summary>
        /// With a rewarded-video campaign and a ready video, tapping watch sends the campaign's
        /// transaction id, credits the reward and disables the button.
        /// </summary>
        [Fact]
        public void AnOfferedVideoWatchedToItsEndClaimsItsRewardOnTheServer()
        {
            // Both static hooks are set before the run and reset in finally, so other tests keep
            // the default of no video.
            try
            {
                DeltaDNA.DeltaDNAStandIn.SetCampaign("rewarded_videos", "{\"transactionID\":\"tx-9\",\"parameters\":{\"action\":\"rewarded_video\"}}");
                IronSourceStandIn.VideoAvailable = true;
                using (GameRun run = GameRun.Returning())
                {
                    run.OpenFromMenu("buttonMenuVideo", PageState.Page_Offers);
                    run.Tap("videoButton");
                    // tx-9 comes from the campaign JSON set above.
                    Assert.Equal("tx-9", run.Server.LastFields("get/engagement")["transaction_id"]);
                    PlayerLoop.RunFrames(60);
                    Assert.Contains("<sprite=12>40", run.Screen);
                    // After one watch the video button is no longer interactable.
                    Assert.False(Object.FindObjectOfType<Offers_Slide>().videoButton.IsInteractable);
                }
            }
            finally
            {
                DeltaDNA.DeltaDNAStandIn.SetCampaign("rewarded_videos", null);
                IronSourceStandIn.VideoAvailable = false;
            }
        }
    }
}
