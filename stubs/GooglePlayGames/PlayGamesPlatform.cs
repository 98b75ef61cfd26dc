// Stand-in for Google Play Games sign-in (the GooglePlayGames plug-in's PlayGamesPlatform): nobody is signed in unless the host or a test set a stand-in user; its namespace is GooglePlayGamesPlugin so it does not hide the game's own DraroLin.GooglePlayGames class.
using System;

namespace GooglePlayGamesPlugin
{
    // Host / test hook: the Google Play Games user the stand-in signs in, and the token stored for it.
    public static class GooglePlayStandIn
    {
        internal static string UserId;
        internal static string UserName;

        // The token kept for the signed-in user (what the game saves and loads through Play Games).
        public static string Token { get; set; }

        // Sets the user Authenticate signs in (null = nobody); any current session is signed out.
        public static void SetUser(string id, string name, string token)
        {
            UserId = id;
            UserName = name;
            Token = token;
            if (PlayGamesPlatform.instance != null)
            {
                PlayGamesPlatform.instance.SignOut();
            }
        }
    }

    public class PlayGamesLocalUser
    {
        public string id { get; internal set; } = "";

        public string userName { get; internal set; } = "";

        public bool authenticated { get; internal set; }
    }

    public class PlayGamesPlatform
    {
        internal static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        public static PlayGamesPlatform Activate()
        {
            return Instance;
        }

        public PlayGamesLocalUser localUser { get; } = new PlayGamesLocalUser();

        // Signs the stand-in user in and answers true; with no stand-in user it answers false.
        public void Authenticate(Action<bool> callback)
        {
            bool success = !string.IsNullOrEmpty(GooglePlayStandIn.UserId);
            localUser.authenticated = success;
            localUser.id = success ? GooglePlayStandIn.UserId : "";
            localUser.userName = success ? (GooglePlayStandIn.UserName ?? "") : "";
            if (callback != null)
            {
                callback(success);
            }
        }

        public void SignOut()
        {
            localUser.authenticated = false;
            localUser.id = "";
            localUser.userName = "";
        }
    }
}
