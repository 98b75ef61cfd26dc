/*
 * Drives the squad, player card and tactics pages of a returning user through a GameRun and checks
 * what reaches the screen and the run's server. Each test opens a page from the burger menu, taps
 * or drags named objects through PlayerLoop, lets frames pass so requests and animations finish,
 * then compares run.Screen and the last fields posted to a path. Some tests first replace a server
 * answer with run.Server.Set, so the next request to that path gets a chosen reply or error. The
 * tactics tests also read saved presets from PlayerPrefs and the strength label of Tactics_Slide.
 */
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
        /// <summary>
        /// Receives the whole screen text in several tests, so that a failing order or Contains
        /// check can be compared with what was shown.
        /// </summary>
        readonly ITestOutputHelper output;

        /// <summary>
        /// xUnit passes the output helper through the constructor.
        /// </summary>
        public SquadTacticsTests(ITestOutputHelper output)
        {
            this.output = output;
        }


        [Fact]
        public void SquadShowsThePlayersFromTheServer()
        {
            // Each test builds its own run inside using, so it is disposed when the test ends,
            // even when an assertion throws.
            using (GameRun run = GameRun.PastTutorials())
            {
                run.OpenFromMenu("buttonMenuSquad", PageState.Page_Squad);
                // The 120 frames give the squad request time to answer and the list time to fill
                // before the screen is read.
                PlayerLoop.RunFrames(120);
                output.WriteLine(run.Screen);
                // The squad is requested for club 501, the same club id the returning login sets
                // in StartTests.
                Assert.Equal("501", run.Server.LastFields("player/get-players")["club_id"]);
                Assert.Contains("Emil Castor", run.Screen);
            }
        }
        /// <summary>
        /// Opens the card of the first PlayerCardController2D whose name matches; First throws if
        /// no card on the page carries that name. The tap must report a hit, and the 150 frames let
        /// the card open, request the player and turn to its attributes.
        /// </summary>
        static void OpenCardOf(GameRun run, string fullName)
        {
            PlayerCardController2D card = Object.FindObjectsOfType<PlayerCardController2D>().First(c => c.CardInfo.name.fullName == fullName);
            Assert.True(PlayerLoop.Tap(card.gameObject));
            PlayerLoop.RunFrames(150);
        }

        [Fact]
        public void PlayerCardShowsThePlayerAndTurnsToStatsDetailsAndHistory()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                run.OpenFromMenu("buttonMenuSquad", PageState.Page_Squad);
                OpenCardOf(run, "Emil Castor");
                // Opening the card asks the server for player 2011.
                Assert.Equal("2011", run.Server.LastFields("player/get-player")["player_id"]);
                // The card opens on its front and turns by itself to the attributes.
                Assert.Contains("Players/Attributes/Routine: 12.5", run.Screen);
                Assert.Contains("Players/Attributes/Finishing", run.Screen);
                // The first slide right shows the details page with id, daily wage and the sell
                // button.
                run.Tap("buttonSlideRight");
                Assert.Contains("ID: 2011", run.Screen);
                Assert.Contains("Clubs/Finances/Wage per day: <sprite=4>435", run.Screen);
                Assert.Contains("Players/Transfer/Sell", run.Screen);
                // The second slide shows the history; with no slide-right button left, it is the
                // last page.
                run.Tap("buttonSlideRight");
                Assert.Contains("6.4", run.Screen);
                Assert.Null(PlayerLoop.FindActive("buttonSlideRight"));
                // Closing the card clears the static flag once its 90 frames have run.
                PlayerLoop.Tap("buttonCloseCard");
                PlayerLoop.RunFrames(90);
                Assert.False(PlayerCard.playerCard3DIsActive);
            }
        }

        [Fact]
        public void SellingFromTheCardPostsThePlayerAndTakesHimOutOfTheSquad()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                run.OpenFromMenu("buttonMenuSquad", PageState.Page_Squad);
                OpenCardOf(run, "Emil Castor");
                run.Tap("buttonSlideRight");
                // The first tap only asks for confirmation, so nothing is posted yet; the second
                // tap posts the sale.
                run.Tap("detailsSellPlayerButton");
                Assert.Null(run.Server.LastFields("player/sell-player"));
                run.Tap("detailsSellPlayerButton");
                PlayerLoop.RunFrames(60);
                Assert.Equal("2011", run.Server.LastFields("player/sell-player")["player_id"]);
                // After the sale the screen shows the new balance, the card is closed and the
                // squad list no longer holds the sold player while the others stay.
                Assert.Contains("<sprite=3>2,542,000", run.Screen);
                Assert.False(PlayerCard.playerCard3DIsActive);
                Assert.DoesNotContain("Emil Castor", run.Screen);
                Assert.Contains("Ivo Marsh", run.Screen);
            }
        }

        [Fact]
        public void FilterSwitchesTheSquadToTheSkillListSortedByValue()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                run.OpenFromMenu("buttonMenuSquad", PageState.Page_Squad);
                // The filter panel is opened once before each choice: first sort by value, then
                // show the skill list.
                run.Tap("buttonFilter");
                run.Tap("toggleValue");
                run.Tap("buttonFilter");
                run.Tap("toggleDispBySkills");
                // Both choices land in DataManager, which the squad page reads.
                Assert.Equal(Squad_Slide.DisplayOption.LIST, DataManager.Instance.SquadDisplayOption);
                Assert.Equal(Binder.SortingOption.VALUE, DataManager.Instance.SquadSortingOption);
                string screen = run.Screen;
                output.WriteLine(screen);
                // Outfield players by value, then the goalkeepers under their header.
                Assert.True(screen.IndexOf("Emil Castor") < screen.IndexOf("Dario Fenn"));
                Assert.True(screen.IndexOf("Dario Fenn") < screen.IndexOf("Goalkeepers"));
                Assert.True(screen.IndexOf("Goalkeepers") < screen.IndexOf("Tomas Varga"));
                // The list's card button spawns a card for player 2011, the first outfield player
                // by value.
                run.Tap("buttonSpawnPlayerCard");
                PlayerLoop.RunFrames(30);
                Assert.Equal("2011", run.Server.LastFields("player/get-player")["player_id"]);
            }
        }

        [Fact]
        public void ForcedSaleWhenTheSquadIsFullSellsFromTheWeakestPlayers()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                run.OpenFromMenu("buttonMenuSquad", PageState.Page_Squad);
                // From here every card request answers with player 3100 of another club, so the
                // card opened below shows him with his transfer price of 90000, written as 90K.
                run.Server.Set("player/get-player", "{\"data\":{\"player\":{\"id\":3100,\"name\":{\"first_name\":\"Rico\",\"last_name\":\"Vale\",\"full_name\":\"Rico Vale\"},"
                    + "\"skills\":[50,50,50,50,50,50,50,50,50,50],\"skill_sum\":{\"a\":60,\"m\":40,\"d\":20},\"age\":{\"years\":24},\"status\":{\"is_fit\":true},"
                    + "\"club\":{\"id\":777,\"name\":\"Lakeside Rovers\"},\"transfer\":{\"price\":90000,\"expiry\":1765680000}}}}");
                // The purchase fails with squad_is_full, which starts the forced sale.
                run.Server.Set("player/buy-player", "{\"error\":\"squad_is_full\",\"data\":{\"count\":1}}");
                OpenCardOf(run, "Emil Castor");
                Assert.Contains("<sprite=3>90K", run.Screen);
                // Buying also takes two taps, the first to confirm; the post names player 3100.
                run.Tap("statBuyButton");
                run.Tap("statBuyButton");
                Assert.Equal("3100", run.Server.LastFields("player/buy-player")["player_id"]);
                // The failed purchase closes the card and asks the server for the club's worst
                // players with amount 3.
                Assert.False(PlayerCard.playerCard3DIsActive);
                Assert.Equal("3", run.Server.LastFields("club/get-worst-players")["amount"]);
                output.WriteLine(run.Screen);
                Assert.Contains("Milo Grange", run.Screen);
                Assert.Contains("Players/TooLarge_squad/WemustsellXplayers", run.Screen);
                // Selling from the first row of that list posts player 2013 and stamps the row as
                // sold.
                run.Tap("player1SellButton");
                Assert.Equal("2013", run.Server.LastFields("player/sell-player")["player_id"]);
                Assert.Contains("Players/Stamps/Sold", run.Screen);
            }
        }

        /// <summary>
        /// Each server error on a sale shows its own localisation key in a modal; in every case the
        /// card closes and the player stays in the squad.
        /// </summary>
        [Theory]
        [InlineData("squad_too_small", "Staff/Staff_modals/squad_too_small")]
        [InlineData("squad_gk_too_small", "Staff/Staff_modals/squad_too_smallGK")]
        [InlineData("cant_sell_player", "Staff/Staff_modal/toogreattalent_tosell")]
        public void ASaleTheServerRefusesClosesTheCardAndKeepsThePlayer(string error, string message)
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                run.OpenFromMenu("buttonMenuSquad", PageState.Page_Squad);
                // Every sale request in this run gets the given error back.
                run.Server.Set("player/sell-player", "{\"error\":\"" + error + "\"}");
                OpenCardOf(run, "Emil Castor");
                run.Tap("buttonSlideRight");
                run.Tap("detailsSellPlayerButton");
                run.Tap("detailsSellPlayerButton");
                Assert.Equal("2011", run.Server.LastFields("player/sell-player")["player_id"]);
                Assert.False(PlayerCard.playerCard3DIsActive);
                Assert.Contains(message, run.Screen);
                Assert.Contains("Emil Castor", run.Screen);
            }
        }

        [Fact]
        public void TacticsShowsTheLineUpAndAPlayerPutInFromTheListIsSaved()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                run.OpenFromMenu("buttonMenuTactics", PageState.Page_Tactics);
                // Opening the page requests the tactics; the strength label then holds the sum in
                // the comment below.
                Assert.Contains("POST tactics/get-tactics", run.Server.Requests);
                output.WriteLine(run.Screen);
                // Strength: the starters' skill in their line (62 + 58+64+61+55 + 57+63+60+55 + 66+59).
                Assert.Equal("660", Object.FindObjectOfType<Tactics_Slide>().strength.text);
                Assert.Contains("N. Brandt", run.Screen);
                // The list row of player 2002, who is not in the starting line-up.
                TacticsPlayerRow row = Object.FindObjectsOfType<TacticsPlayerRow>().First(r => r.player != null && r.player.id == 2002);
                // Tapping the row picks him up, and tapping the keeper's box puts him there and
                // posts the new line-up.
                Assert.True(PlayerLoop.Tap(row.gameObject));
                PlayerLoop.RunFrames(10);
                run.Tap("Box_GK");
                var saved = run.Server.LastFields("tactics/set-lineup");
                // Player 2001 leaves the line-up entirely, while bench player 2013 keeps sub1.
                Assert.Equal("gk", saved["players[2002]"]);
                Assert.False(saved.ContainsKey("players[2001]"));
                Assert.Equal("sub1", saved["players[2013]"]);
                // Strength drops from 660 to 646, so the new keeper adds 14 less in the keeper
                // line than the one he replaced.
                Assert.Equal("646", Object.FindObjectOfType<Tactics_Slide>().strength.text);
            }
        }

        [Fact]
        public void APresetSavesTheLineUpAndAppliesItInAnotherFormation()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                run.OpenFromMenu("buttonMenuTactics", PageState.Page_Tactics);
                // Opens the preset modal, which lists the formations and an empty slot offering to
                // save the line-up.
                run.Tap("buttonRefreshPreset");
                output.WriteLine(run.Screen);
                Assert.True(Modal.Instance.IsVisible);
                Assert.Contains("4-4-2", run.Screen);
                Assert.Contains("4-3-3", run.Screen);
                Assert.Contains("Matches/Preset/Save lineup", run.Screen);
                run.Tap("saveLineUp1Button");
                // The saved line-up is the 16 player ids in line order, each followed by a comma:
                // 11 starters, then 5 bench players.
                Assert.Equal("2001,2003,2004,2005,2006,2007,2008,2009,2010,2011,2012,2013,2014,2015,2016,2017,", PlayerPrefs.GetString("playerSavedLineup1"));
                // A filled slot offers to choose its line-up instead of saving one.
                Assert.NotNull(PlayerLoop.FindActive("choseLineUp1Button"));
                Assert.Null(PlayerLoop.FindActive("saveLineUp1Button"));
                // Picks the second formation and saved line-up 1; applying closes the modal.
                run.Tap("buttonFormation2");
                run.Tap("choseLineUp1Button");
                run.Tap("applyTacticsButton");
                Assert.False(Modal.Instance.IsVisible);
                // The second formation button leaves 1 in this key; the key name is read as the
                // code spells it.
                Assert.Equal(1, PlayerPrefs.GetInt("lastUsedFormaion"));
                // Entry i of the saved line-up plays at entry i of the 4-3-3, the bench stays.
                var saved = run.Server.LastFields("tactics/set-lineup");
                // Example: 2007 is the sixth saved entry and the sixth slot of the 4-3-3 is mcl,
                // 2010 and 2012 are entries nine and eleven for fcl and fcr, and 2017, entry
                // sixteen, stays sub5.
                Assert.Equal("mcl", saved["players[2007]"]);
                Assert.Equal("fcl", saved["players[2010]"]);
                Assert.Equal("fcr", saved["players[2012]"]);
                Assert.Equal("sub5", saved["players[2017]"]);
                // All 16 players are posted: 11 starters and 5 substitutes.
                Assert.Equal(16, saved.Keys.Count(k => k.StartsWith("players[")));
                // The same players placed in the 4-3-3 give a strength of 649, and the forward box
                // holds a player.
                Assert.Equal("649", Object.FindObjectOfType<Tactics_Slide>().strength.text);
                Assert.NotNull(Object.FindObjectOfType<TacticsField>().FC.playerbox);
            }
        }

        [Fact]
        public void PresetRulesIncompleteLineUpDeletingSlotsAndBestAvailable()
        {
            // The setup callback runs before the start: it marks every tutorial event done and
            // stores a line-up of only 15 ids.
            using (GameRun run = GameRun.Returning(server =>
            {
                TutorialProgress.MarkALLEventsAsCompleted();
                // A saved line-up one player short.
                PlayerPrefs.SetString("playerSavedLineup1", "2001,2003,2004,2005,2006,2007,2008,2009,2010,2011,2012,2013,2014,2015,2016,");
            }))
            {
                run.OpenFromMenu("buttonMenuTactics", PageState.Page_Tactics);
                run.Tap("buttonRefreshPreset");
                // The close button hides the modal without applying anything.
                run.Tap("closeButton");
                Assert.False(Modal.Instance.IsVisible);

                run.Tap("buttonRefreshPreset");
                run.Tap("choseLineUp1Button");
                run.Tap("applyTacticsButton");
                // Applying the short line-up shows the error, keeps the modal open and posts
                // nothing.
                Assert.Contains("Matches/Preset/errortxt_applyerror", run.Screen);
                Assert.True(Modal.Instance.IsVisible);
                Assert.Null(run.Server.LastFields("tactics/set-lineup"));
                // Deleting the slot removes its key and brings back the save button.
                run.Tap("deleteLineUp1Button");
                Assert.False(PlayerPrefs.HasKey("playerSavedLineup1"));
                Assert.NotNull(PlayerLoop.FindActive("saveLineUp1Button"));
                Assert.Null(PlayerLoop.FindActive("choseLineUp1Button"));

                // An empty formation slot takes the current formation; from the fifth slot on a
                // saved one can be deleted.
                run.Tap("buttonFormation5");
                // Tapping an empty formation slot stores the current formation as 11 position
                // codes, each followed by a comma.
                Assert.Equal("GK,DL,DCL,DCR,DR,ML,MCL,MCR,MR,FCL,FCR,", PlayerPrefs.GetString("savedFormation5"));
                Assert.DoesNotContain("Matches/Preset/errortxt_applyerror", run.Screen);
                // The delete button removes the stored formation again.
                run.Tap("buttonDeleteFormation5");
                Assert.False(PlayerPrefs.HasKey("savedFormation5"));

                // Best available in the current formation: the strongest for each slot, the bench
                // from who is left.
                run.Tap("bestPlayersButton");
                run.Tap("applyTacticsButton");
                // Applying the best players closes the modal and posts a line-up.
                Assert.False(Modal.Instance.IsVisible);
                var saved = run.Server.LastFields("tactics/set-lineup");
                // Player 2001 is back in goal, 2002 goes to the bench, and 2013 is left out;
                // strength returns to 660.
                Assert.Equal("gk", saved["players[2001]"]);
                Assert.Equal("dl", saved["players[2004]"]);
                Assert.Equal("ml", saved["players[2008]"]);
                Assert.Equal("sub1", saved["players[2002]"]);
                Assert.False(saved.ContainsKey("players[2013]"));
                Assert.Equal("660", Object.FindObjectOfType<Tactics_Slide>().strength.text);
            }
        }

        [Fact]
        public void DraggingPlayersFromTheListAndAcrossTheFieldSavesTheLineUp()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                run.OpenFromMenu("buttonMenuTactics", PageState.Page_Tactics);
                TacticsPlayerRow brandt = Object.FindObjectsOfType<TacticsPlayerRow>().First(r => r.player != null && r.player.id == 2002);
                // A long press on the list row picks the keeper up; dropped on the keeper's box.
                Assert.True(PlayerLoop.Drag(brandt.gameObject, PlayerLoop.FindActive("Box_GK")));
                PlayerLoop.RunFrames(10);
                var saved = run.Server.LastFields("tactics/set-lineup");
                // The drag gives the same result as picking the row and tapping the box: 2002 in
                // goal, 2001 out, strength 646.
                Assert.Equal("gk", saved["players[2002]"]);
                Assert.False(saved.ContainsKey("players[2001]"));
                Assert.Equal("646", Object.FindObjectOfType<Tactics_Slide>().strength.text);

                // Field to field: the two forwards swap boxes.
                Assert.True(PlayerLoop.Drag(PlayerLoop.FindActive("Box_FCL"), PlayerLoop.FindActive("Box_FCR")));
                PlayerLoop.RunFrames(10);
                saved = run.Server.LastFields("tactics/set-lineup");
                Assert.Equal("fcr", saved["players[2011]"]);
                Assert.Equal("fcl", saved["players[2012]"]);

                // A bench player dropped on the list leaves the field.
                Assert.True(PlayerLoop.Drag(PlayerLoop.FindActive("Box_SUB5"), Object.FindObjectOfType<Tactics_Slide>().tacticsListOverlay.gameObject));
                PlayerLoop.RunFrames(10);
                saved = run.Server.LastFields("tactics/set-lineup");
                Assert.False(saved.ContainsKey("players[2017]"));
                // With the bench player gone, 15 players are posted.
                Assert.Equal(15, saved.Keys.Count(k => k.StartsWith("players[")));
                // After the drop the figure that followed the finger is hidden again.
                Assert.False(Object.FindObjectOfType<Tactics_Slide>().flyingMan.gameObject.activeSelf);
            }
        }

        [Fact]
        public void AdvancedTacticsSetStyleMentalityFocusAndCaptain()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                run.OpenFromMenu("buttonMenuTactics", PageState.Page_Tactics);
                TopAppBar topBar = PageManager.Instance.GetTopBar();
                // The second scroll marker of the top bar moves the page to slide index 1, the
                // advanced tactics.
                Assert.True(PlayerLoop.Tap(topBar._listOfScrollMarkerRecs[1].gameObject));
                PlayerLoop.RunFrames(30);
                Assert.Equal(1, PageManager.Instance.CurrentSlideIndex);
                Assert.Contains("Matches/AttackStyle/Wing", run.Screen);
                Assert.Contains("K. Hallow", run.Screen);

                // One step right in the attacking style posts style 3.
                run.Tap("button_StyleRight");
                Assert.Equal("3", run.Server.LastFields("tactics/set-attacking-style")["attacking_style"]);

                // The slider value is set directly; the five frames let its SliderEvents post the
                // mentality.
                Object.FindObjectOfType<SliderEvents>().GetComponent<UnityEngine.UI.Slider>().value = 6;
                PlayerLoop.RunFrames(5);
                Assert.Equal("6", run.Server.LastFields("tactics/set-mentality")["mentality"]);

                // The focus-side dropdown must be opened before its left button can be tapped;
                // left is posted as 2.
                run.Tap("focusSideDropdown");
                run.Tap("buttonFocusLeft");
                Assert.Equal("2", run.Server.LastFields("tactics/set-focus-side")["focus_side"]);
                Assert.Contains("Matches/FocusSide/Left", run.Screen);

                // The captain dropdown lists a select button for each player; tapping the one for
                // 2011 posts him and shows his short name.
                run.Tap("captainDropdown");
                Assert.Contains("Matches/Tactics/SelectCaptain", run.Screen);
                TacticsPlayerSelectButton castor = Object.FindObjectsOfType<TacticsPlayerSelectButton>().First(b => b.id == 2011);
                Assert.True(PlayerLoop.Tap(castor.gameObject));
                PlayerLoop.RunFrames(30);
                Assert.Equal("2011", run.Server.LastFields("tactics/set-captain")["player_id"]);
                Assert.Contains("E. Castor", run.Screen);
            }
        }
    }
}
