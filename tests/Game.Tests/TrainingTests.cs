/*
 * Checks the training pages of a returning user: the daily training with its minigame, the report,
 * the training camps and personal training. Each test starts a GameRun past the tutorials, opens
 * training from the burger menu and checks the screen, the fields of slide objects and the fields
 * posted to training paths. Which page the menu opens depends on the next-training answer: while a
 * training is due it is the training page, after today's training it is the report. TrainedToday
 * and run.Server.Set replace single answers to reach camps, offers and error cases.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Training: the daily team training, the dribble minigame, the training camp, the training
    /// report and the personal training of single players.
    /// </summary>
    public class TrainingTests
    {
        /// <summary>
        /// 3725 seconds are 1 h 2 min 5 s, so the report's countdown begins with "1:0".
        /// </summary>
        const string NEXT_TRAINING_TOMORROW = "{\"data\":{\"seconds\":3725}}";

        /// <summary>
        /// Today's training done (the next one is tomorrow), with the server's answer at path replaced.
        /// </summary>
        static GameRun TrainedToday(string path = null, string answer = null)
        {
            // Answers the next-training check with tomorrow, so the menu opens the report; a
            // non-null path also replaces that one answer, while null keeps the default answers.
            return GameRun.PastTutorials(server =>
            {
                server.Set("training/get-next-training", NEXT_TRAINING_TOMORROW);
                if (path != null)
                {
                    server.Set(path, answer);
                }
            });
        }

        /// <summary>
        /// The caller states the page that opening training must reach: Page_Training while a
        /// training is due, Page_Training_Report after it.
        /// </summary>
        static void OpenTraining(GameRun run, PageState expected)
        {
            run.OpenFromMenu("buttonMenuTraining", expected);
        }

        /// <summary>
        /// The training report's button to the camp or the personal training.
        /// </summary>
        static void OpenFromReport(GameRun run, string button, PageState page)
        {
            // Opens the report, taps the given button and waits for the page it leads to.
            OpenTraining(run, PageState.Page_Training_Report);
            run.Tap(button);
            run.WaitForPage(page);
        }

        static void Proceed(GameRun run)
        {
            // Waits up to 600 frames for the proceed button and passes the screen as the failure
            // message.
            Assert.True(PlayerLoop.RunUntil(() => PlayerLoop.FindActive("buttonProceed") != null, 600), run.Screen);
            run.Tap("buttonProceed");
            run.WaitForPage(PageState.Page_Training_Report);
        }

        [Fact]
        public void DailyTrainingShowsTheTopThreeAndLeadsToTheReport()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                OpenTraining(run, PageState.Page_Training);
                Assert.Contains("Players/Training/Daily training", run.Screen);
                // The daily training posts camp 0 with minigame 100, which gives no bonus.
                run.Tap("buttonStartTraining");
                Assert.Equal("0", run.Server.LastFields("training/use-training-camp")["camp_id"]);
                Assert.Equal("100", run.Server.LastFields("training/use-training-camp")["minigame"]);
                // The 300 frames let the result overlay come up.
                PlayerLoop.RunFrames(300);
                string overlay = run.Screen;
                Assert.Contains("25<sprite=8>", overlay);
                // The overlay lists the top three players by gain in order and leaves the fourth
                // out.
                Assert.True(overlay.IndexOf("Tom Hayes") < overlay.IndexOf("Ben Carter") && overlay.IndexOf("Ben Carter") < overlay.IndexOf("Luis Ortega"), overlay);
                Assert.DoesNotContain("Owen Price", overlay);
                Assert.Contains("+10<sprite=8>", overlay);

                // The next check must answer tomorrow, so that proceeding reaches the report
                // instead of a new training.
                run.Server.Set("training/get-next-training", NEXT_TRAINING_TOMORROW);
                Proceed(run);
                Assert.Null(PlayerLoop.FindActive("buttonProceed"));
                Assert.Contains("+25<sprite=8>", run.Screen);
                Assert.Contains("T. Hayes", run.Screen);
            }
        }

        [Fact]
        public void TheReportListsEachPlayersGainsAndCountsDownToTheNextTraining()
        {
            using (GameRun run = TrainedToday())
            {
                OpenTraining(run, PageState.Page_Training_Report);
                TrainingReport_Slide report = Object.FindObjectOfType<TrainingReport_Slide>();
                // The report totals the player gains at 25 and the gains of the four skill sums at
                // 4, 6, 5 and 2.
                Assert.Equal(25, report.playerGainsTotal);
                Assert.Equal(new[] { 4, 6, 5, 2 }, report.skillSumTotal);
                string screen = run.Screen;
                Assert.StartsWith("1:0", report.timeLeftText.text);
                // outfield players by total gain, then the keepers under their own heading
                Assert.True(screen.IndexOf("T. Hayes") < screen.IndexOf("B. Carter") && screen.IndexOf("B. Carter") < screen.IndexOf("L. Ortega")
                            && screen.IndexOf("L. Ortega") < screen.IndexOf("Players/Position/Goalkeepers")
                            && screen.IndexOf("Players/Position/Goalkeepers") < screen.IndexOf("O. Price"), screen);
                // The cell of player 7001 shows his gain in total, in attack and in skill index 9;
                // no defence gain is shown.
                TrainingReportCellView hayes = Object.FindObjectsOfType<TrainingReportCellView>().First(c => c.playerNameText.text == "T. Hayes");
                Assert.Equal("+10<sprite=8>", hayes.playerGain.text);
                Assert.Equal("+4", hayes.attStatGainText.text);
                Assert.False(hayes.defenseStatGain.activeSelf);
                Assert.Equal("+3<sprite=8>", hayes.gainLabels[9].text);
                // With the training done there is no button to start it.
                Assert.Null(PlayerLoop.FindActive("buttonStartDailyTraining"));
            }
        }

        [Fact]
        public void TheDribbleMinigameSendsItsScoreAndShowsTheBonus()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                OpenTraining(run, PageState.Page_Training);
                Assert.Contains("Players/Training/MiniGame/Dribble Challenge", run.Screen);
                // Skipping the minigame costs 5.
                Assert.Equal("5<sprite=8>", DoubleDribbleUI.instance.skipButtonPrice.text);
                run.Tap("buttonPlayMinigame");
                Assert.True(PlayerLoop.RunUntil(() => DoubleDribbleUI.instance.currentGameState == DoubleDribbleUI.gameState.Playing, 120));
                // Taps once a frame, at most 400 times, until the result has been posted.
                for (int i = 0; i < 400 && run.Server.LastFields("training/use-training-camp") == null; i++)
                {
                    PlayerLoop.Tap("TapArea");
                    PlayerLoop.RunFrames(1);
                }
                Assert.Contains("Players/Training/MiniGame/World Class", run.Screen);
                // World Class posts minigame 120, which is 100 plus the 20% bonus shown later;
                // playing sends no skip field.
                Assert.Equal("120", run.Server.LastFields("training/use-training-camp")["minigame"]);
                Assert.Equal("0", run.Server.LastFields("training/use-training-camp")["camp_id"]);
                Assert.False(run.Server.LastFields("training/use-training-camp").ContainsKey("skip"));
                PlayerLoop.RunFrames(300);
                Assert.Contains("+20%", run.Screen);
                Assert.Contains("25<sprite=8>", run.Screen);
                Proceed(run);
            }
        }

        [Fact]
        public void AnUntappedRunEarnsNoBonusAndSkippingNeedsCredits()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                OpenTraining(run, PageState.Page_Training);
                run.Tap("buttonPlayMinigame");
                // Without taps the run ends by itself and posts its score.
                Assert.True(PlayerLoop.RunUntil(() => run.Server.LastFields("training/use-training-camp") != null, 600));
                // only the tackles dodged on the way count: a small bonus, the same one sent and shown
                int score = int.Parse(run.Server.LastFields("training/use-training-camp")["minigame"]);
                Assert.InRange(score, 100, 107);
                // Example: a score of 104 shows "+4%", and 100 shows the no-boost key.
                Assert.Contains(score == 100 ? "Matches/MotivationalSpeech/No Boost" : "+" + (score - 100) + "%", run.Screen);
                Assert.DoesNotContain("Players/Training/MiniGame/World Class", run.Screen);
                PlayerLoop.RunFrames(300);
                Assert.DoesNotContain("+20%", run.Screen);
            }

            // Every use of a camp in this run fails with not_enough_credits.
            using (GameRun run = GameRun.PastTutorials(server => server.Set("training/use-training-camp", "{\"error\":\"not_enough_credits\"}")))
            {
                OpenTraining(run, PageState.Page_Training);
                run.Tap("buttonPlayMinigame");
                Assert.True(PlayerLoop.RunUntil(() => PlayerLoop.FindActive("buttonSkipMinigame") != null, 120));
                run.Tap("buttonSkipMinigame");
                // Skipping posts skip=1 with the full score of 120.
                Assert.Equal("1", run.Server.LastFields("training/use-training-camp")["skip"]);
                Assert.Equal("120", run.Server.LastFields("training/use-training-camp")["minigame"]);
                PlayerLoop.RunFrames(60);
                // After the error the page stays on training and no result overlay is created.
                Assert.Equal(PageState.Page_Training, run.Page);
                Assert.Null(Object.FindObjectOfType<StatOverlayScript>());
            }
        }

        [Fact]
        public void ACampIsChosenFromTheReportAndItsClubValueGainIsShown()
        {
            using (GameRun run = TrainedToday())
            {
                OpenFromReport(run, "buttonTrainingCamp", PageState.Page_Training_Camp);
                TrainingCamp_Slide camp = Object.FindObjectOfType<TrainingCamp_Slide>();
                // The left camp is free, the middle one costs 150, and the right one is closed and
                // shows when it reopens.
                Assert.True(camp.buttonTrainLeftFree.gameObject.activeSelf);
                Assert.False(camp.buttonTrainLeft.gameObject.activeSelf);
                Assert.Equal("<sprite=12>150", camp.buttonTrainMiddle.labelTextCurrency.text);
                Assert.False(camp.buttonTrainRight.gameObject.activeSelf);
                Assert.Equal("<sprite=6> Players/Training/ReOpens_inXdays", camp.inactiveRight.text);
                // camp 2 trains defence 3 of 5
                Assert.Equal(Color.white, camp.trainingTwoDefence[2].color);
                Assert.NotEqual(Color.white, camp.trainingTwoDefence[3].color);

                // The first tap on the middle camp posts nothing; the second posts camp 2 without
                // a bonus pack.
                run.Tap("buttonTrainMiddle");
                Assert.Null(run.Server.LastFields("training/use-training-camp"));
                run.Tap("buttonTrainMiddle");
                Assert.Equal("2", run.Server.LastFields("training/use-training-camp")["camp_id"]);
                Assert.False(run.Server.LastFields("training/use-training-camp").ContainsKey("bonus_pack_id"));
                // The club value gain is kept in a static field of TrainingReport_Slide and shown
                // on the report after proceeding.
                Assert.Equal("250,000", TrainingReport_Slide.clubValueIncrease);
                Proceed(run);
                PlayerLoop.RunFrames(200);
                Assert.Contains("<sprite=4> +250,000", run.Screen);
            }
        }

        [Fact]
        public void ABonusPackCampAndADiscountOfferChangeTheCampPage()
        {
            // The camp cost answer carries a bonus pack for camp 3 with id 77.
            string reward = "{\"data\":{\"training_values\":[[1,2,2],[3,2,3],[4,4,5]],\"bonus_pack\":{\"camp_id\":3,\"id\":77}}}";
            using (GameRun run = TrainedToday("training/get-camp-cost", reward))
            {
                OpenFromReport(run, "buttonTrainingCamp", PageState.Page_Training_Camp);
                TrainingCamp_Slide camp = Object.FindObjectOfType<TrainingCamp_Slide>();
                // A bonus pack hides the regular frame and shows the camp's image; camp 3 takes
                // sprite index 2.
                Assert.False(camp.frameRegular.activeSelf);
                Assert.Same(camp.trainingCampSprites[2], camp.rewardTrainingCampImage.sprite);
                // Training from the reward posts the pack's camp and id.
                run.Tap("buttonRewardTraining");
                Assert.Equal("3", run.Server.LastFields("training/use-training-camp")["camp_id"]);
                Assert.Equal("77", run.Server.LastFields("training/use-training-camp")["bonus_pack_id"]);
            }

            // This answer opens camps 2 and 3 and has an offer of 20% off camp 2.
            string offer = "{\"data\":{\"training_values\":[[1,2,2],[3,2,3],[4,4,5]],\"cost\":{\"camp_open\":[false,true,true,false],\"camp_cost\":[0,0,150,300],\"next_season\":3600},"
                + "\"offer\":{\"type\":\"training_camp_price\",\"expires_in\":600,\"price_off\":{\"2\":20}}}}";
            using (GameRun run = TrainedToday("training/get-camp-cost", offer))
            {
                OpenFromReport(run, "buttonTrainingCamp", PageState.Page_Training_Camp);
                TrainingCamp_Slide camp = Object.FindObjectOfType<TrainingCamp_Slide>();
                // 150 with 20% off gives the new price of 120; camp 1 gets no tag.
                Assert.Equal("-20%", camp.camp2TagText.text);
                Assert.Equal("<sprite=12>120", camp.camp2NewPrice.text);
                Assert.False(camp.camp1DiscountTag.activeSelf);
                // The offer shows its timer, and the right camp now reads "reopens soon" instead
                // of a count of days.
                Assert.True(camp.timerHolder.activeSelf);
                Assert.Equal("<sprite=6> Players/Training/ReOpens_soon", camp.inactiveRight.text);
            }
        }

        [Fact]
        public void PersonalTrainingRaisesOnePlayersSkills()
        {
            using (GameRun run = TrainedToday())
            {
                OpenFromReport(run, "buttonPersonalTraining", PageState.Page_Training_Personal);
                string screen = run.Screen;
                // by potential, keepers last
                Assert.True(screen.IndexOf("T. Hayes") < screen.IndexOf("B. Carter") && screen.IndexOf("B. Carter") < screen.IndexOf("L. Ortega")
                            && screen.IndexOf("L. Ortega") < screen.IndexOf("O. Price"), screen);
                PersonalTrainingCellView hayes = Object.FindObjectsOfType<PersonalTrainingCellView>().First(c => c.playerNameText.text == "T. Hayes");
                // Before training, player 7001 costs 40 and has 63 at skill index 9.
                Assert.Equal("<sprite=7> <sprite=12>40", hayes.buttonUpgrade.labelTextCurrency.text);
                Assert.Equal("63", hayes.statLabels[9].text);

                // The upgrade posts player 7001 and raises index 9 to 64 with a gain of one and
                // its effect; index 0 shows no effect, the attack gain is 3 and the next upgrade
                // costs 55.
                Assert.True(PlayerLoop.Tap(hayes.buttonUpgrade.gameObject));
                PlayerLoop.RunFrames(60);
                Assert.Equal("7001", run.Server.LastFields("training/extra-train-player")["player_id"]);
                Assert.Equal("64", hayes.statLabels[9].text);
                Assert.Equal("+1<sprite=8>", hayes.statGainLables[9].text);
                Assert.True(hayes.levelUpEffect[9].activeSelf);
                Assert.False(hayes.levelUpEffect[0].activeSelf);
                Assert.Equal("+3", hayes.attStatGainText.text);
                Assert.Equal("<sprite=7> <sprite=12>55", hayes.buttonUpgrade.labelTextCurrency.text);
            }
        }

        [Fact]
        public void PersonalTrainingWithoutEnoughCreditsOffersCredits()
        {
            // Every personal training in this run fails with not_enough_credits.
            using (GameRun run = TrainedToday("training/extra-train-player", "{\"error\":\"not_enough_credits\"}"))
            {
                OpenFromReport(run, "buttonPersonalTraining", PageState.Page_Training_Personal);
                PersonalTrainingCellView carter = Object.FindObjectsOfType<PersonalTrainingCellView>().First(c => c.playerNameText.text == "B. Carter");
                // The upgrade for player 7003 is posted, the modal offers credits and his skill at
                // index 2 stays 57.
                Assert.True(PlayerLoop.Tap(carter.buttonUpgrade.gameObject));
                PlayerLoop.RunFrames(60);
                Assert.Equal("7003", run.Server.LastFields("training/extra-train-player")["player_id"]);
                Assert.Contains("Staff/Staff_modals/We do not have enough credits to send B. Carter to this personal training", run.Screen);
                Assert.Equal("57", carter.statLabels[2].text);
            }
        }

        [Fact]
        public void AFailedTrainingCheckOpensAnEmptyReport()
        {
            // When the next-training check fails, the menu still opens the report, but no player
            // gains are requested and no cells are built.
            using (GameRun run = GameRun.PastTutorials(server => server.Set("training/get-next-training", "{\"error\":\"maintenance\"}")))
            {
                OpenTraining(run, PageState.Page_Training_Report);
                Assert.Null(run.Server.LastFields("training/get-player-gains"));
                Assert.Null(Object.FindObjectOfType<TrainingReportCellView>());
            }
        }
    }
}
