/*
 * Drives the inbox, the friends center, Facebook invites and account linking through GameRun
 * sessions of a user past the tutorials, checking posted fields and screen text. Facebook and
 * Google Play sign-ins come from FacebookStandIn and GooglePlayStandIn users set before the step
 * that uses them. Server answers are replaced per test, some of them built from the server's data
 * files with Newtonsoft JObject. Several tests run two sessions in turn, one for the normal path
 * and one for an error answer.
 */
using System;
using System.Linq;
using Facebook.Unity;
using GooglePlayGamesPlugin;
using Newtonsoft.Json.Linq;
using Server;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The inbox, the friends center with its gifts, inviting Facebook friends, and linking the
    /// account to Facebook or Google Play (with the choice between two clubs on one login).
    /// </summary>
    public class SocialTests
    {
        /// <summary>
        /// Opens settings from the menu, then taps the top bar's second scroll marker. It runs 60
        /// frames so the slide holding the Facebook and Google buttons is shown before callers tap
        /// them.
        /// </summary>
        static void OpenGameSettings(GameRun run)
        {
            run.OpenFromMenu("buttonMenuSettings", PageState.Page_Settings);
            // The top bar's second slide marker.
            Assert.True(PlayerLoop.Tap(PageManager.Instance.GetTopBar()._listOfScrollMarkerRecs[1].gameObject));
            PlayerLoop.RunFrames(60);
        }

        /// <summary>
        /// FindActive returns null for a missing object, so this must only be called for an object
        /// that is on screen.
        /// </summary>
        static bool Interactable(string name)
        {
            return PlayerLoop.FindActive(name).GetComponent<UnityEngine.UI.Button>().interactable;
        }

        // ---------------------------------------------------------------- inbox

        [Fact]
        public void InboxOpensTheFirstUnreadMessageClaimsItsRewardAndRepliesToAManager()
        {
            // Opening the inbox reads the first unread message, a staff message whose reward is
            // then claimed. The next message, from a manager, is answered through the compose
            // page.
            using (GameRun run = GameRun.PastTutorials())
            {
                run.OpenFromMenu("buttonMenuInbox", PageState.Page_Inbox);
                Assert.Contains("Friendly match?", run.Screen);
                Assert.Contains("Jonas Berg", run.Screen);
                // The first unread message, from the staff, is open and marked read.
                Assert.Contains("Staff/Messages/MSG_14", run.Screen);
                // Opening marks message 301 read, sent with type personnel because it comes from
                // the staff.
                Assert.Equal("301", run.Server.LastFields("user/read-message")["message_id"]);
                Assert.Equal("personnel", run.Server.LastFields("user/read-message")["type"]);

                Assert.Contains("Misc/Buttons/Claim", run.Screen);
                run.Tap("button_center");
                Assert.Equal("301", run.Server.LastFields("user/claim-message")["message_id"]);
                Assert.Contains("Misc/Claimed", run.Screen);
                // 60 frames pass before the credit balance with the reward is read.
                PlayerLoop.RunFrames(60);
                Assert.Contains("<sprite=12>85", run.Screen);
                // After the claim the claim button is no longer interactable, so the reward cannot
                // be taken twice.
                Assert.False(Interactable("button_center"));

                run.Tap("buttonNextMessage");
                Assert.Contains("Fancy a friendly at Kestrel Park next week?", run.Screen);
                // The staff title above the message goes with the staff picture.
                Assert.Null(PlayerLoop.FindActive("textTitle"));
                Assert.Equal("302", run.Server.LastFields("user/read-message")["message_id"]);
                // A manager's message is marked read with an empty type and shows no claim button.
                Assert.Equal("", run.Server.LastFields("user/read-message")["type"]);
                Assert.Null(PlayerLoop.FindActive("button_center"));

                run.Tap("buttonReply");
                run.WaitForPage(PageState.Page_InboxCompose);
                Assert.Contains("Jonas Berg / Kestrel Vale", run.Screen);
                Assert.True(PlayerLoop.Type("inputFieldMessage", "See you at Kestrel Park"));
                run.Tap("buttonSendMessage");
                var sent = run.Server.LastFields("user/send-message");
                // The reply goes to the sender's user id 1044 and club 644.
                Assert.Equal("1044", sent["user_id"]);
                Assert.Equal("644", sent["club_id"]);
                Assert.Equal("See you at Kestrel Park", sent["content"]);
                Assert.Contains("Users/Message sent", run.Screen);
                // After the sent notice the compose page returns to the inbox without a further
                // tap.
                run.WaitForPage(PageState.Page_Inbox);
            }
        }

        /// <summary>
        /// Marking all as read posts a read for each message and reloads the inbox. A reply with no
        /// text shows an error briefly and posts nothing.
        /// </summary>
        [Fact]
        public void MarkAllAsReadSendsEveryMessageAndAnEmptyReplyIsNotSent()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                run.OpenFromMenu("buttonMenuInbox", PageState.Page_Inbox);
                run.Tap("buttonMarkAllRead");
                // One as the inbox opens the first unread message, one for each of the three
                // messages, and one as the reopened inbox opens it again.
                Assert.Equal(5, run.Server.Requests.Count(r => r == "POST user/read-message"));
                // The list is loaded twice: when the inbox first opens and when it reloads after
                // marking all.
                Assert.Equal(2, run.Server.Requests.Count(r => r == "POST user/get-messages"));
                Assert.Equal(PageState.Page_Inbox, run.Page);

                run.Tap("buttonNextMessage");
                run.Tap("buttonReply");
                run.WaitForPage(PageState.Page_InboxCompose);
                run.Tap("buttonSendMessage");
                // An empty reply is rejected in the client with the Oops error.
                Assert.Contains("Game/Error/Oops", run.Screen);
                Assert.Null(run.Server.LastFields("user/send-message"));
                PlayerLoop.RunFrames(60);
                // The error clears by itself within 60 frames.
                Assert.DoesNotContain("Game/Error/Oops", run.Screen);
                run.Tap("buttonCancel");
                run.WaitForPage(PageState.Page_Inbox);
            }
        }

        /// <summary>
        /// With total_count 2 and one message loaded, Show More appears and the next page is asked
        /// for at offset 10 and appended. An error answer leaves the inbox empty with the loading
        /// overlay hidden.
        /// </summary>
        [Fact]
        public void MoreMessagesThanLoadedAreFetchedWithShowMoreAndAnErrorShowsNone()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                string page = "{\"data\":{\"total_count\":2,\"messages\":[{\"id\":401,\"time\":1765900000,\"subject\":\"First\",\"content\":\"One\",\"read\":true,\"from_name\":\"Ida Holm\"}]}}";
                run.Server.Set("user/get-messages", page);
                run.OpenFromMenu("buttonMenuInbox", PageState.Page_Inbox);
                Assert.Contains("Misc/Buttons/Show More", run.Screen);
                // The second page reuses the first with a new id, subject and earlier time.
                run.Server.Set("user/get-messages", page.Replace("401", "402").Replace("First", "Second").Replace("1765900000", "1765800000"));
                run.Tap("showMoreButton");
                Assert.Equal("10", run.Server.LastFields("user/get-messages")["offset"]);
                Assert.Contains("Second", run.Screen);
                // messageIDList keeps the load order, first page then second.
                Assert.Equal(new[] { 401, 402 }, UnityEngine.Object.FindObjectOfType<InboxScrollerController>().messageIDList);
                // With both of the two messages loaded, the button is gone.
                Assert.DoesNotContain("Misc/Buttons/Show More", run.Screen);
            }
            using (GameRun run = GameRun.PastTutorials())
            {
                run.Server.Set("user/get-messages", "{\"error\":\"inbox_unavailable\"}");
                run.OpenFromMenu("buttonMenuInbox", PageState.Page_Inbox);
                Assert.DoesNotContain("Friendly match?", run.Screen);
                Assert.False(PageManager.Instance.loadingOverlay.activeSelf);
            }
        }

        // ---------------------------------------------------------------- friends

        [Fact]
        public void FriendsCenterListsTheFriendsAndClaimsAndSendsGifts()
        {
            // While signed in to Facebook, the friends center sends the token, shows clubs with
            // country flags, claims received gifts, then sends gifts first to one friend and then
            // to all Facebook friends.
            using (GameRun run = GameRun.PastTutorials())
            {
                FacebookStandIn.SetUser("fb-31", "fbtok-31");
                run.WaitForPage(PageState.Page_Next_Match);
                // Signed in to Facebook as the settings' connect button does.
                FacebookConnectionSystem.FacebookConnect();
                run.WaitForPage(PageState.Page_Next_Match);
                run.OpenFromMenu("buttonMenuFriends", PageState.Page_Friends_Center);

                // The token given to FacebookStandIn.SetUser is posted with the friends request.
                Assert.Equal("fbtok-31", run.Server.LastFields("user/get-friends")["facebook_token"]);
                Assert.Contains("Northbridge<sprite name=\"gb\">", run.Screen);
                Assert.Contains("Kestrel Vale<sprite name=\"se\">", run.Screen);
                Assert.Contains("Lowfield<sprite name=\"gb\">", run.Screen);
                Assert.Contains("9120", run.Screen);
                // Only Facebook friends get a gift box.
                Assert.Equal(new[] { "Jonas Berg", "Mia Rowe" }, UnityEngine.Object.FindObjectsOfType<FriendBox>().Select(b => b.nameLabel.text).OrderBy(n => n));

                Assert.Contains("Users/FriendsCenter/You have received 30", run.Screen);
                Assert.Contains("Users/FriendsCenter/Send 10 to your friends and hope they send you <sprite=5> back", run.Screen);
                // Claiming posts the token and hides the claim button.
                run.Tap("claimButton");
                Assert.Equal("fbtok-31", run.Server.LastFields("user/claim-friend-gifts")["facebook_token"]);
                Assert.Null(PlayerLoop.FindActive("claimButton"));
                PlayerLoop.RunFrames(60);
                Assert.Contains("<sprite=12>65", run.Screen);

                // Tapping Mia Rowe's box selects only her; 30 frames let the selection update.
                PlayerLoop.Tap(UnityEngine.Object.FindObjectsOfType<FriendBox>().First(b => b.nameLabel.text == "Mia Rowe").gameObject);
                PlayerLoop.RunFrames(30);
                run.Tap("sendGift");
                var sent = run.Server.LastFields("user/send-friend-gifts");
                Assert.Equal("1102", sent["user_ids[0]"]);
                // Only one user id is posted, so no second indexed key exists.
                Assert.False(sent.ContainsKey("user_ids[1]"));
                Assert.Equal("fbtok-31", sent["facebook_token"]);

                run.Tap("selectMaximum");
                run.Tap("sendGift");
                sent = run.Server.LastFields("user/send-friend-gifts");
                // Select maximum takes both Facebook friends; the ids are sorted before comparing
                // so the check does not depend on their order in the request.
                Assert.Equal(new[] { "1044", "1102" }, new[] { sent["user_ids[0]"], sent["user_ids[1]"] }.OrderBy(i => i));
            }
        }

        /// <summary>
        /// Without Facebook the token is empty and gifts are not sent. Deleting a friend reloads
        /// the list from offset 0. A failed friends request leaves the list empty with the overlay
        /// hidden.
        /// </summary>
        [Fact]
        public void RemovingAFriendReloadsTheListAndGiftsNeedAFacebookLogin()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                run.OpenFromMenu("buttonMenuFriends", PageState.Page_Friends_Center);
                Assert.Equal("", run.Server.LastFields("user/get-friends")["facebook_token"]);
                // Not signed in to Facebook: the gift request goes nowhere.
                run.Tap("selectMaximum");
                run.Tap("sendGift");
                Assert.Null(run.Server.LastFields("user/send-friend-gifts"));

                // The reload answer is scripted before the delete so the list comes back with only
                // the own club.
                run.Server.Set("user/get-friends", "{\"data\":{\"total\":0,\"own_club\":{\"id\":501,\"name_medium\":\"Northbridge\",\"manager_name\":\"Alex Marlow\",\"country\":\"gb\"},\"friends\":[]}}");
                // As the friend's row does when the user removes him.
                UnityEngine.Object.FindObjectOfType<Friends_Slide>().DeleteFriend(1215);
                PlayerLoop.RunFrames(30);
                Assert.Equal("1215", run.Server.LastFields("user/delete-friend")["user_id"]);
                // The reload starts over from the first page.
                Assert.Equal("0", run.Server.LastFields("user/get-friends")["offset"]);
                Assert.Contains("Northbridge<sprite name=\"gb\">", run.Screen);
                Assert.DoesNotContain("Lowfield<sprite name=\"gb\">", run.Screen);
            }
            using (GameRun run = GameRun.PastTutorials())
            {
                run.Server.Set("user/get-friends", "{\"error\":\"friends_unavailable\"}");
                run.OpenFromMenu("buttonMenuFriends", PageState.Page_Friends_Center);
                Assert.DoesNotContain("Kestrel Vale", run.Screen);
                Assert.False(PageManager.Instance.loadingOverlay.activeSelf);
            }
        }

        // ---------------------------------------------------------------- invite friends

        [Fact]
        public void InviteFriendsConnectsFacebookThenListsSearchesAndSelectsFriends()
        {
            // The invite page first offers Facebook. Connecting posts the token and loads
            // invitable friends with expand set to 1, all of them selected at first. Searching and
            // tapping slots then change the selection count.
            using (GameRun run = GameRun.PastTutorials())
            {
                FacebookStandIn.SetUser("fb-31", "fbtok-31");
                // Only Lena Moss gets a picture URL, on the test server's domain.
                run.Server.Set("user/get-facebook-invitable-friends", "{\"data\":{\"fb_data\":{\"data\":["
                    + "{\"id\":\"fb-201\",\"name\":\"Lena Moss\",\"picture\":{\"data\":{\"url\":\"" + run.Server.Domain + "/api/v1/files/get-profile-image\"}}},"
                    + "{\"id\":\"fb-202\",\"name\":\"Omar Field\"},{\"id\":\"fb-203\",\"name\":\"Lena Park\"}]}}}");
                run.OpenFromMenu("buttonMenuFriends", PageState.Page_Friends_Center);
                run.Tap("inviteFriendsBtn");
                Assert.Contains("Users/Settings/Connect to never lose and play with friends", run.Screen);

                run.Tap("facebookConnect");
                PlayerLoop.RunFrames(30);
                Assert.Equal("fbtok-31", run.Server.LastFields("user/connect-facebook")["facebook_token"]);
                Assert.Equal("fbtok-31", run.Server.LastFields("user/get-facebook-invitable-friends")["facebook_token"]);
                Assert.Equal("1", run.Server.LastFields("user/get-facebook-invitable-friends")["expand"]);
                Assert.Contains("Lena Moss", run.Screen);
                Assert.Contains("Omar Field", run.Screen);
                // All three friends start selected.
                Assert.Contains("Users/FriendsCenter/3 friends selected", run.Screen);
                FacebookPicture picture = UnityEngine.Object.FindObjectsOfType<FacebookPicture>().First(p => p.transform.parent.Find("name").GetComponent<TextMeshProUGUI>().text == "Lena Moss");
                // The image loaded from that URL is 64 pixels wide.
                Assert.Equal(64, picture.image.sprite.texture.width);

                // Searching "lena" keeps Lena Moss and Lena Park, and the count follows the
                // friends still shown.
                Assert.True(PlayerLoop.Type("inputField", "lena"));
                PlayerLoop.RunFrames(30);
                Assert.DoesNotContain("Omar Field", run.Screen);
                Assert.Contains("Lena Park", run.Screen);
                Assert.Contains("Users/FriendsCenter/2 friends selected", run.Screen);
                // Tapping the first slot deselects that friend.
                run.Tap("friendSlot0");
                Assert.Contains("Users/FriendsCenter/1 friends selected", run.Screen);
                run.Tap("buttonSelectMaximum");
                Assert.Contains("Users/FriendsCenter/2 friends selected", run.Screen);
                run.Tap("buttonInvite");
                run.Tap("buttonClose");
                // Closing after the invite hides the modal.
                Assert.False(Modal.Instance.IsVisible);
            }
        }

        // ---------------------------------------------------------------- linking

        [Fact]
        public void SettingsLinkTheAccountToFacebook()
        {
            // Linking Facebook from the settings posts connect-facebook straight away, keeps the
            // token and logs in again.
            using (GameRun run = GameRun.PastTutorials())
            {
                FacebookStandIn.SetUser("fb-31", "fbtok-31");
                OpenGameSettings(run);
                Assert.Contains("Users/Settings/Connect to never lose and play with friends", run.Screen);
                run.Tap("facebookButton");
                Assert.Equal("fbtok-31", run.Server.LastFields("user/connect-facebook")["facebook_token"]);
                // No Facebook user lookup is requested for this account.
                Assert.DoesNotContain("POST public/get-facebook-user", run.Server.Requests);
                Assert.Equal("fbtok-31", DataManager.Instance.FacebookToken);
                // The login runs again under the token held.
                run.WaitForPage(PageState.Page_Next_Match);
                // Two logins are expected: the one at the start of the run and the one after
                // linking.
                Assert.Equal(2, run.Server.Requests.Count(r => r == "POST user/login"));
            }
        }

        /// <summary>
        /// An account already linked to fb-30 that signs in as fb-31 is refused after the lookup
        /// names another user.
        /// </summary>
        [Fact]
        public void AnAccountLinkedToAnotherFacebookUserIsRefused()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                // This account is already linked to a Facebook id.
                JObject login = JObject.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(StubServer.FindDataDir(), "user", "login@token=returning.json")));
                // The returning user's login data is read from the data dir and changed to carry
                // facebook_id fb-30.
                login["data"]["user"]["facebook_id"] = "fb-30";
                run.Server.Set("user/login@token=returning", login.ToString());
                // The lookup answers with a different user, 2002.
                run.Server.Set("public/get-facebook-user", "{\"data\":{\"user_id\":2002,\"name\":\"Dana Holt\"}}");
                FacebookStandIn.SetUser("fb-31", "fbtok-31");
                OpenGameSettings(run);
                run.Tap("facebookButton");
                Assert.Equal("fbtok-31", run.Server.LastFields("public/get-facebook-user")["facebook_token"]);
                Assert.Contains("Users/fbaccount_notmatching", run.Screen);
                Assert.Null(run.Server.LastFields("user/connect-facebook"));
                // After the refusal, Facebook is logged out and no token is kept.
                Assert.False(FB.IsLoggedIn);
                Assert.Equal("", DataManager.Instance.FacebookToken);
            }
        }

        /// <summary>
        /// connect-facebook reports two clubs on one login, reusing double_clubs from the Google
        /// data file; choosing the old club logs in as that club.
        /// </summary>
        [Fact]
        public void AFacebookLoginWithTwoClubsLetsTheUserKeepTheOldOne()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                // success false together with double_clubs makes the game offer the choice between
                // the two clubs.
                run.Server.Set("user/connect-facebook", "{\"data\":{\"success\":false,\"double_clubs\":"
                    + JObject.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(StubServer.FindDataDir(), "user", "get-double-users-google.json")))["data"]["double_clubs"] + "}}");
                FacebookStandIn.SetUser("fb-31", "fbtok-31");
                OpenGameSettings(run);
                run.Tap("facebookButton");
                Assert.Contains("Harbour Town", run.Screen);
                Assert.Contains("Northbridge Rovers", run.Screen);
                // The Facebook token is already used for the friends request while the choice is
                // on screen.
                Assert.Equal("fbtok-31", run.Server.LastFields("user/get-friends")["facebook_token"]);
                run.Tap("selectOldClub");
                var sent = run.Server.LastFields("user/select-from-double-users-facebook");
                Assert.Equal("1002", sent["selected_user_id"]);
                Assert.Equal("fbtok-31", sent["facebook_token"]);
                // RunUntil waits up to 300 frames for the switch to club 5002.
                Assert.True(PlayerLoop.RunUntil(() => DataManager.Instance.CLUBID == 5002, 300));
                // The login token saved in PlayerPrefs becomes the chosen club's token.
                Assert.Equal("recovered", PlayerPrefs.GetString(Connecting_Slide.PLAYERPREF_LOGIN_TOKEN));
                Assert.Equal(PageState.Page_Settings, run.Page);
            }
        }

        /// <summary>
        /// Linking Google Play sends connect-google as a GET and stores the game's own token with
        /// the Google account.
        /// </summary>
        [Fact]
        public void SettingsLinkTheAccountToGooglePlay()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                // The null token means this Google account holds no club yet.
                GooglePlayStandIn.SetUser("g-7", "Alex G", null);
                OpenGameSettings(run);
                Assert.Contains("Users/Settings/Connect to never lose your club", run.Screen);
                run.Tap("googleButton");
                PlayerLoop.RunFrames(60);
                Assert.Contains("GET user/connect-google", run.Server.Requests);
                // The game's token is kept with the Google account.
                Assert.Equal("returning", GooglePlayStandIn.Token);
                Assert.Contains("Users/Google ID: Alex G", run.Screen);
                // The Google button is hidden once the account is linked.
                Assert.Null(PlayerLoop.FindActive("googleButton"));
            }
        }

        /// <summary>
        /// A Google account holding the token recovered leads to the double-users choice. Choosing
        /// the old club disconnects the current token and user 1001 and logs in with recovered. A
        /// second run with no Google user set shows auth_failed and sends no connect request.
        /// </summary>
        [Fact]
        public void AGoogleAccountWithAnotherClubLetsTheUserChooseAndNoSignInShowsTheError()
        {
            using (GameRun run = GameRun.PastTutorials())
            {
                GooglePlayStandIn.SetUser("g-8", "Sam P", "recovered");
                OpenGameSettings(run);
                run.Tap("googleButton");
                PlayerLoop.RunFrames(30);
                Assert.Equal("recovered", run.Server.LastFields("user/get-double-users-google")["google_token"]);
                Assert.Contains("Harbour Town", run.Screen);
                run.Tap("selectOldClub");
                var sent = run.Server.LastFields("user/select-from-double-users-google");
                // The current user's token and id are sent to be disconnected.
                Assert.Equal("returning", sent["disconnect_token"]);
                Assert.Equal("1001", sent["disconnect_user_id"]);
                Assert.True(PlayerLoop.RunUntil(() => DataManager.Instance.CLUBID == 5002, 300));
                // The next login uses the Google account's token.
                Assert.Equal("recovered", run.Server.LastFields("user/login")["token"]);
            }
            using (GameRun run = GameRun.PastTutorials())
            {
                OpenGameSettings(run);
                run.Tap("googleButton");
                // No Google user was set in this run, so sign-in fails with auth_failed.
                Assert.Contains("Game/Error/auth_failed", run.Screen);
                Assert.DoesNotContain("GET user/connect-google", run.Server.Requests);
            }
        }
    }
}
