/*
 * Holds static app settings: the game's identity and version numbers, service keys and
 * identifiers, and which API server is used. SetDomain rewrites API_DOMAIN. API_URL and
 * LIVE_MATCH_APP_ID are rebuilt from it on every read, so they follow the latest SetDomain call,
 * while the constants stay fixed.
 */
using UnityEngine;

public class Config
{
    public enum GAMES
    {
        PRIVELIA,
        WSM,
        CRICKET
    };

    public const string GAME_NAME = "Pro 11";

    public static GAMES GAME;

    /// <summary>
    /// The app version is an integer constant, separate from the string API_VERSION used in API
    /// paths.
    /// </summary>
    public const int APP_VERSION = 10049;
    public const string API_VERSION = "v1";

    //FB
    public const string FB_GIFT = "1";
    public const string FB_APP_ID = "FACEBOOK_APP_ID_PLACEHOLDER";

    //SERVER LINK
    public const string CDN_DOMAIN = "https://cdn.sample-studio.example";

    //TEST_API_TOKEN
    public const string TEST_API_TOKEN = "TEST_API_TOKEN_PLACEHOLDER";

    //STEAM
    public const int STEAM_ID = 0;

    //Licence
    public const string ANDROID_LICENCE_KEY = "ANDROID_LICENCE_KEY_PLACEHOLDER";


    //IOS APP ID
    public const string IOS_APPSTORE_ID = "IOS_APPSTORE_ID_PLACEHOLDER";

    public const string WIN_APP_ID = "WINDOWS_APP_ID_PLACEHOLDER";

    public const string IRONSOURCE_ANDROID_KEY = "IRONSOURCE_ANDROID_KEY_PLACEHOLDER";
    public const string IRONSOURCE_IOS_KEY = "IRONSOURCE_IOS_KEY_PLACEHOLDER";


    /// <summary>
    /// DEBUG always returns false, so DELTADNA_KEY returns the live key and every
    /// Config.DEBUG-guarded log in the code is skipped.
    /// </summary>
    public static bool DEBUG
    {
        get { return false; }
    }


    public static ANDROID_STORES ANDROID_STORE
    {
        get { return ANDROID_STORES.GOOGLEPLAY; }
    }

    public static FACEBOOK_PLATFORMS FACEBOOK_PLATFORM
    {
        get { return FACEBOOK_PLATFORMS.GAMEROOM; }
    }

    /// <summary>
    /// Starts with the same value that SetDomain assigns for LIVE, and stays that way until
    /// SetDomain is called.
    /// </summary>
    public static string API_DOMAIN = "https://api.sample-studio.example";

    public enum SERVER_SELECT
    {
        LIVE,
        DEV,
        LOCAL,
        TEST
    };

    /// <summary>
    /// The domain is logged before and after the change. A value not listed in the switch falls to
    /// the default case and leaves API_DOMAIN as it was.
    /// </summary>
    public static void SetDomain(SERVER_SELECT server)
    {
        Debug.Log("SET DOMAIN :" + server);
        switch (server)
        {
            case SERVER_SELECT.LIVE:
                API_DOMAIN = "https://api.sample-studio.example";
                break;
            case SERVER_SELECT.DEV:
                API_DOMAIN = "https://api-dev1.sample-studio.example";
                break;
            case SERVER_SELECT.TEST:
                API_DOMAIN = "https://api-test.sample-studio.example";
                break;
            case SERVER_SELECT.LOCAL:
                API_DOMAIN = "http://local.sample-studio.example";
                break;
            default:
                break;
        }

        Debug.Log("SET DOMAIN API_DOMAIN: " + API_DOMAIN);
    }


    /// <summary>
    /// This is CDN_DOMAIN plus "/privelia". Unlike API_URL, it does not follow SetDomain.
    /// </summary>
    public static string CDN_URL
    {
        get { return CDN_DOMAIN + "/privelia"; }
    }


    /// <summary>
    /// Exact string comparison picks the id: the LIVE domain gives "privelia_prod" and the TEST
    /// domain gives "privelia_test". DEV, LOCAL or any other domain falls through to
    /// "privelia_dev", so after SetDomain(LOCAL) it returns "privelia_dev".
    /// </summary>
    public static string LIVE_MATCH_APP_ID
    {
        get
        {

            if (API_DOMAIN.Equals("https://api.sample-studio.example") )
            {
                return "privelia_prod";
            }

            else if (API_DOMAIN.Equals("https://api-test.sample-studio.example"))
            {
                return "privelia_test";
            }

            else {
                return "privelia_dev";
            }
        }
    }

    /// <summary>
    /// Joins API_DOMAIN, "/api/" and API_VERSION, so the path always ends in "/api/v1" after
    /// whichever domain SetDomain chose last.
    /// </summary>
    public static string API_URL
    {
        get { return API_DOMAIN + "/api/" + API_VERSION; }
    }


    #region [APPSFLYER]
    /// <summary>
    /// These are static fields rather than constants, so other code can reassign them at run time.
    /// </summary>
    public static string APPSFLYER_DEVKEY = "APPSFLYER_DEVKEY_PLACEHOLDER";
    public static string APPSFLYER_ANDROID_PACKAGE_NAME = "com.samplestudio.privelia";
    public static string APPSFLYER_IOSAPPID = "IOS_APPSTORE_ID_PLACEHOLDER";
    #endregion

    public const string DELTADNA_KEY_LIVE = "DELTADNA_KEY_LIVE_PLACEHOLDER";
    public const string DELTADNA_KEY_DEV = "DELTADNA_KEY_DEV_PLACEHOLDER";

    /// <summary>
    /// Chooses between the two key constants on DEBUG; since DEBUG is fixed to false, the dev key
    /// is never returned.
    /// </summary>
    public static string DELTADNA_KEY
    {
        get
        {

            if (DEBUG)
            {
                return DELTADNA_KEY_DEV;
            }
            else
            {
                return DELTADNA_KEY_LIVE;
            }

        }
    }

    public const string DELTADNA_COLLECT_URL = "https://collect.deltadna-account.example/collect/api";
    public const string DELTADNA_ENGAGE_URL = "https://engage.deltadna-account.example";

    public const bool DELTADNA_PLATFORM_ANDROID = true;
    public const bool DELTADNA_PLATFORM_IOS = true;
    public const bool DELTADNA_PLATFORM_WINDOWS = true;

    public const bool DELTADNA_ENGAGEMENTS_ANDROID = true;
    public const bool DELTADNA_ENGAGEMENTS_IOS = true;
    public const bool DELTADNA_ENGAGEMENTS_WINDOWS = true;

    //TROPHY NOTIFICATIONS
    public static string TROPHY_NOTIFICATIONS_API_TOKEN = "NOTIFICATIONS_API_TOKEN_PLACEHOLDER";

    //HELPSHIFT INITIALIZATION
    public static string TROPHY_HELPSHIFT_APIKEY = "HELPSHIFT_APIKEY_PLACEHOLDER";
    public static string TROPHY_HELPSHIT_APIID = "HELPSHIFT_APPID_PLACEHOLDER";

}
