/*
 * Walks the settings, profile, club, kit, fan club, help and quit screens as a returning user past
 * every tutorial. Each test opens a page from the burger menu, taps or types into named controls,
 * and checks both the screen text and the fields of the last request the stub server recorded for
 * a route. Error cases first give a route an error object through Server.Set and then check that
 * the old values stay, the modal closes or stays as expected, and no extra request is made. The
 * static permission and picked-image switches are reset in finally, since they would otherwise
 * carry into later runs.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using PartaGames.Android;
using Tastybits.NativeGallery;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Settings (language, sound, email, promo codes, terms, privacy, rating), the manager profile,
    /// the club identity and kits, the supported fan club, help and quit.
    /// </summary>
    public class SettingsTests
    {
        static void OpenSettings(GameRun run)
        {
            // Used by the manager, club and kit tests, which work on the slide the settings page
            // first shows.
            run.OpenFromMenu("buttonMenuSettings", PageState.Page_Settings);
        }

        /// <summary>
        /// The game settings are reached from the top bar marker at index 1; the 60 frames let the
        /// slide finish before its controls are looked up.
        /// </summary>
        static void OpenGameSettings(GameRun run)
        {
            OpenSettings(run);
            // The top bar's second slide marker.
            Assert.True(PlayerLoop.Tap(PageManager.Instance.GetTopBar()._listOfScrollMarkerRecs[1].gameObject));
            PlayerLoop.RunFrames(60);
        }

        /// <summary>
        /// The slide shows the language, email, code and manager id from the server's settings;
        /// confirming the language list with buttonRight sends de, stores it and closes the modal.
        /// </summary>
        [Fact]
        public void GameSettingsShowTheServersSettingsAndChangeTheLanguage()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                OpenGameSettings(run);
                Assert.Contains("English", run.Screen);
                Assert.Contains("alex.manager@mail.example", run.Screen);
                Assert.Contains("TM-7Q2K-LX", run.Screen);
                Assert.Contains("Users/Settings/Manager ID: 1001", run.Screen);

                run.Tap("languageButton");
                Assert.Contains("Deutsch", run.Screen);
                Assert.Contains("Italiano", run.Screen);
                run.Tap("buttonRight");
                // The language goes out as a two-letter code.
                Assert.Equal("de", run.Server.LastFields("user/set-language")["language"]);
                Assert.Equal("de", DataManager.Instance.LANGUAGE);
                Assert.False(Modal.Instance.IsVisible);
            }
        }

        [Fact]
        public void SoundEmailPromoCodeTermsAndPrivacy()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                OpenGameSettings(run);
                run.Tap("soundButton");
                // One tap mutes; the button text then shows the off label.
                Assert.True(DataManager.Instance.SOUNDMUTED);
                Assert.Contains("<sprite=23> Users/Off", run.Screen);

                run.Tap("emailButton");
                Assert.Equal("alex.manager@mail.example", PlayerLoop.FindActive("inputField").GetComponent<TMP_InputField>().text);
                // Type replaces the prefilled address, and the edited one is what gets posted.
                Assert.True(PlayerLoop.Type("inputField", "coach@mail.example"));
                run.Tap("buttonConfirm");
                Assert.Equal("coach@mail.example", run.Server.LastFields("user/set-user-email")["email"]);
                Assert.False(Modal.Instance.IsVisible);

                run.Tap("rewardCodeButtonFMU");
                // The request names the game, and the code it returns appears on screen.
                Assert.Equal("fmu", run.Server.LastFields("user/get-promo-code")["game"]);
                Assert.Contains("FMU-3H8R-QA", run.Screen);

                run.Tap("termsButton");
                Assert.Contains("Users/ToU_Privacy/Refund policy", run.Screen);
                // Each document modal has its own close button; after the second close no modal is
                // left.
                run.Tap("closeButton");
                run.Tap("privacyPolicyButton");
                Assert.Contains("Users/ToU_Privacy/Cookies", run.Screen);
                run.Tap("closeButton");
                Assert.False(Modal.Instance.IsVisible);
            }
        }

        /// <summary>
        /// Error answers must leave the page usable: the promo button stays, an unchanged email
        /// sends nothing, and a refused email does not reload the settings.
        /// </summary>
        [Fact]
        public void PromoCodeErrorGivesTheButtonBackAndAnUnchangedEmailPostsNothing()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                // The error answer is set after the run starts but before the tap.
                run.Server.Set("user/get-promo-code", "{\"error\":\"no_code_left\"}");
                OpenGameSettings(run);
                run.Tap("rewardCodeButtonFMU");
                // The code button is still active after the error, ready for another try.
                Assert.NotNull(PlayerLoop.FindActive("rewardCodeButtonFMU"));
                Assert.DoesNotContain("FMU-3H8R-QA", run.Screen);

                run.Tap("emailButton");
                // Confirming the prefilled, unchanged address posts nothing, yet the modal still
                // closes.
                run.Tap("buttonConfirm");
                Assert.Null(run.Server.LastFields("user/set-user-email"));
                Assert.False(Modal.Instance.IsVisible);

                // A refused email is not taken as changed: the settings are not loaded again.
                run.Server.Set("user/set-user-email", "{\"error\":\"email_taken\"}");
                // Settings loads are counted before the refused change so the count after can be
                // compared.
                int loads = run.Server.Requests.Count(r => r == "POST user/get-settings");
                run.Tap("emailButton");
                Assert.True(PlayerLoop.Type("inputField", "coach@mail.example"));
                run.Tap("buttonConfirm");
                Assert.Equal("coach@mail.example", run.Server.LastFields("user/set-user-email")["email"]);
                Assert.False(Modal.Instance.IsVisible);
                // The address is still sent, but the number of get-settings requests is unchanged.
                Assert.Equal(loads, run.Server.Requests.Count(r => r == "POST user/get-settings"));
            }
        }

        /// <summary>
        /// Rating hides the rate button, shows a check mark and the thanks text, and stores 1 under
        /// the never-show key in PlayerPrefs.
        /// </summary>
        [Fact]
        public void RatingTheGameOpensTheStoreAndShowsTheThanks()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                OpenGameSettings(run);
                run.Tap("rateButton");
                Assert.Contains("Rate", run.Screen);
                run.Tap("rateBtn");
                Assert.Null(PlayerLoop.FindActive("rateButton"));
                Assert.NotNull(PlayerLoop.FindActive("rateCheckMark"));
                Assert.Contains("Users/Settings/Thank you for rating our game", run.Screen);
                Assert.Equal(1, PlayerPrefs.GetInt("AppRating_NeverShow_", 0));
            }
        }

        [Fact]
        public void ManagerProfileShowsTheManagerAndChangesNameAndNationality()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                OpenSettings(run);
                Assert.Contains("Alex Marlow", run.Screen);
                Assert.Contains("Northbridge Rovers<sprite name=\"gb\">", run.Screen);
                // The profile picture's texture must be 64 pixels wide.
                Assert.Equal(64, PlayerLoop.FindActive("profilePicture").GetComponent<UnityEngine.UI.Image>().sprite.texture.width);

                run.Tap("buttonEditName");
                Assert.True(PlayerLoop.Type("inputField", "Sam Keeling"));
                run.Tap("buttonConfirm");
                Assert.Equal("Sam Keeling", run.Server.LastFields("user/set-manager-name")["manager_name"]);
                Assert.Contains("Sam Keeling", run.Screen);
                // The new name is posted, shown and stored on the user.
                Assert.Equal("Sam Keeling", DataManager.Instance.User.managerName);

                run.Tap("buttonEditNationality");
                Assert.Contains("Europe", run.Screen);
                // Tapping the de entry posts the country, stores it as the nationality and sets
                // the flag sprite named de.
                run.Tap("de");
                Assert.Equal("de", run.Server.LastFields("user/set-user-country")["country"]);
                Assert.Equal("de", DataManager.Instance.NATIONALITY);
                Assert.Equal("de", PlayerLoop.FindActive("imageFlag").GetComponent<UnityEngine.UI.Image>().sprite.name);
            }
        }

        [Fact]
        public void NameChangeErrorKeepsTheOldName()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                // The name route answers with an error, so the old name stays on screen and in the
                // data, the modal closes and the loading overlay is off.
                run.Server.Set("user/set-manager-name", "{\"error\":\"name_taken\"}");
                OpenSettings(run);
                run.Tap("buttonEditName");
                Assert.True(PlayerLoop.Type("inputField", "Sam Keeling"));
                run.Tap("buttonConfirm");
                Assert.Equal("Alex Marlow", DataManager.Instance.User.managerName);
                Assert.DoesNotContain("Sam Keeling", run.Screen);
                Assert.False(Modal.Instance.IsVisible);
                Assert.False(PageManager.Instance.loadingOverlay.activeSelf);
            }
        }

        /// <summary>
        /// Upload needs both a storage permission and an image from the gallery; only then is the
        /// image posted and the profile image fetched again.
        /// </summary>
        [Fact]
        public void ProfilePictureNeedsThePermissionAndAPickedImage()
        {
            try
            {
                using (GameRun run = GameRun.PastTutorials())
                {
                    OpenSettings(run);
                    // No storage permission: the secretary asks, and the refusal is shown.
                    run.Tap("buttonUpload");
                    // Without permission the staff modal asks, and the main button leads to the
                    // refusal text.
                    Assert.Contains("Users/storage_permission_get", run.Screen);
                    run.Tap("mainButton");
                    Assert.Contains("Users/storage_permission_denied", run.Screen);
                    Modal_Staff.Instance.Hide();

                    // Permission held, but the gallery hands back no picture.
                    PermissionGranterUnity.Granted = true;
                    run.Tap("buttonUpload");
                    // With no picked image the upload stops at an error and posts nothing.
                    Assert.Contains("Sorry, image not found", run.Screen);
                    Assert.Null(run.Server.LastFields("user/set-profile-image"));
                    Modal.Instance.Hide();

                    // A 32 by 32 texture as the picked image lets the upload through; the profile
                    // image is then requested a second time, two GETs in all.
                    NativeGalleryController.PickedImage = new Texture2D(32, 32);
                    run.Tap("buttonUpload");
                    Assert.Contains("POST user/set-profile-image", run.Server.Requests);
                    Assert.Equal(2, run.Server.Requests.Count(r => r == "GET files/get-profile-image"));
                }
            }
            finally
            {
                PermissionGranterUnity.Granted = false;
                NativeGalleryController.PickedImage = null;
            }
        }

        [Fact]
        public void ClubNameAndCountryAreChanged()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                OpenSettings(run);
                run.Tap("clubNameEdit");
                Assert.True(PlayerLoop.Type("inputField", "northbridge athletic"));
                Assert.True(PlayerLoop.Type("secondaryInputField", "Nbr Athletic"));
                run.Tap("buttonConfirm");
                var sent = run.Server.LastFields("club/set-name");
                // Only the first letter is raised in the posted name, while the screen and the
                // stored club name show every word capitalised; the medium name is sent as typed.
                Assert.Equal("Northbridge athletic", sent["name"]);
                Assert.Equal("Nbr Athletic", sent["name_medium"]);
                Assert.Equal("501", sent["club_id"]);
                Assert.Contains("Northbridge Athletic<sprite name=\"gb\">", run.Screen);
                Assert.Equal("Northbridge Athletic", DataManager.Instance.Club.name);

                run.Tap("clubCountryEdit");
                Assert.Contains("Clubs/Select club country", run.Screen);
                // The country button is found by its code, then confirmPro posts the choice and
                // the club flag changes.
                PlayerLoop.Tap(Object.FindObjectsOfType<CountrySelecterButton>().First(b => b.countryCode == "de").mainButton.gameObject);
                run.Tap("confirmPro");
                Assert.Equal("de", run.Server.LastFields("club/set-country")["country"]);
                Assert.Contains("<sprite name=\"de\">", run.Screen);
                Assert.Equal("de", DataManager.Instance.Club.country);
            }
        }

        [Fact]
        public void StadiumAndCityNeedTwoLettersEach()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                run.OpenFromMenu("buttonMenuClub", PageState.Page_Club_Own_Hub);
                run.Tap("btnStadium");
                run.WaitForPage(PageState.Page_Club_Own_Stadium);
                run.Tap("editStad");
                // A single letter gets the minimum-length message and no request.
                Assert.True(PlayerLoop.Type("inputField", "L"));
                run.Tap("buttonConfirm");
                Assert.Contains("minimum 2 characters", run.Screen);
                Assert.Null(run.Server.LastFields("club/set-stadium-name"));

                Assert.True(PlayerLoop.Type("inputField", "lighthouse arena"));
                Assert.True(PlayerLoop.Type("secondaryInputField", "eastport"));
                run.Tap("buttonConfirm");
                var sent = run.Server.LastFields("club/set-stadium-name");
                // Same rule as the club name: first letter raised when sent, every word
                // capitalised on screen, with the city after a comma.
                Assert.Equal("Lighthouse arena", sent["stadium"]);
                Assert.Equal("Eastport", sent["city"]);
                Assert.Contains("Lighthouse Arena, Eastport", run.Screen);
                Assert.False(Modal.Instance.IsVisible);
            }
        }

        [Fact]
        public void HomeKitColourIsPickedAndSaved()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                OpenSettings(run);
                run.Tap("editHomeKit");
                run.WaitForPage(PageState.Page_KitSelecion);
                Assert.Contains("Pattern 1", run.Screen);
                // The first colour palette is opened and the navy swatch picked before confirming.
                run.Tap("color1PalletButton");
                run.Tap("swatchNavy");
                run.Tap("confirm");
                var sent = run.Server.LastFields("club/set-kit");
                Assert.Equal("primary", sent["type"]);
                // kit is a JSON string, so it is parsed to read shirt_color_1.
                Assert.Equal("#14306B", (string)JObject.Parse(sent["kit"])["shirt_color_1"]);
                // A saved kit returns to settings.
                run.WaitForPage(PageState.Page_Settings);
            }
        }

        [Fact]
        public void AwayKitTooCloseToTheHomeKitShowsTheError()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                // The kit route answers with an error, so confirming the away kit shows the
                // message and the page stays on kit selection.
                run.Server.Set("club/set-kit", "{\"error\":\"kits_too_similar\"}");
                OpenSettings(run);
                run.Tap("editAwayKit");
                run.WaitForPage(PageState.Page_KitSelecion);
                run.Tap("confirm");
                // The away kit is sent as secondary.
                Assert.Equal("secondary", run.Server.LastFields("club/set-kit")["type"]);
                Assert.Contains("shirt color too similar to other kit", run.Screen);
                Assert.Equal(PageState.Page_KitSelecion, run.Page);
            }
        }

        [Fact]
        public void SupportedFanClubIsChanged()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                run.OpenFromMenu("buttonMenuFans", PageState.Page_Fan_Menu);
                run.Tap("changeFranchise");
                Assert.Contains("POST club/get-franchises", run.Server.Requests);
                // Choosing gb loads its clubs; that club's select button is then tapped.
                PlayerLoop.Tap(Object.FindObjectsOfType<CountrySelecterButton>().First(b => b.countryCode == "gb").mainButton.gameObject);
                PlayerLoop.RunFrames(30);
                Assert.True(run.Screen.Contains("Kestrel City"), run.Screen);
                PlayerLoop.Tap(Object.FindObjectsOfType<ClubCreateCellView>().First(c => c.clubNameText.text == "Kestrel City").buttonSelectClub.gameObject);
                PlayerLoop.RunFrames(30);
                run.Tap("btnConfirmPro");
                // Confirming posts franchise_id 3, stores 3 and shows the new fan section name.
                Assert.Equal("3", run.Server.LastFields("club/set-franchise")["franchise_id"]);
                Assert.Contains("Clubs/FanSection/Kestrel Fan Section", run.Screen);
                Assert.Equal(3, DataManager.Instance.CLUBFRANCHISEID);
                Assert.False(Modal.Instance.IsVisible);
            }
        }

        [Fact]
        public void HelpOpensTheSupportChoicesAndQuitAsksFirst()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                run.WaitForPage(PageState.Page_Next_Match);
                run.Tap("buttonMenu");
                run.Tap("buttonMenuHelp");
                Assert.Contains("Game/Report a bug", run.Screen);
                Assert.Contains("Game/Problems with payment", run.Screen);
                // Opening a support choice and closing it leaves no modal.
                run.Tap("bug");
                run.Tap("close");
                Assert.False(Modal.Instance.IsVisible);

                // The quit prompt is opened through the modal config instead of a tap; 5 frames
                // let it show, and cancel closes it.
                ConfigManager.Instance.modalConfig.PopQuitApp();
                PlayerLoop.RunFrames(5);
                Assert.Contains("Do you want to quit Pro 11?", run.Screen);
                run.Tap("cancelBtn");
                Assert.False(Modal.Instance.IsVisible);
            }
        }
    }
}
