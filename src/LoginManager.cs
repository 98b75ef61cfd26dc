using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Privelia;

/// <summary>
/// Logs the user in with DataManager.ApiToken and opens the first page: team select when the user
/// has no club yet, else the page AppManager names once the club is loaded.
/// </summary>
public class LoginManager : MonoBehaviour
{
    private static LoginManager _instance;

    public bool isConnected;
    public Action<string> OnConnectFail;

    public static LoginManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<LoginManager>();
            }
            if (_instance == null)
            {
                _instance = new GameObject("LoginManager").AddComponent<LoginManager>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void Connect()
    {
        APICallManager.Instance.Post(new Dictionary<string, string>(), "user/login", OnLogin, ConnectFailed);
    }

    private void ConnectFailed(string error)
    {
        isConnected = false;
        if (OnConnectFail != null)
        {
            OnConnectFail(error);
        }
    }

    private void OnLogin(JObject data)
    {
        if (JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) || !JsonUtilityFunctions.CheckIfJTokenExists(data["data"]))
        {
            ConnectFailed(data["error"] != null ? data["error"].ToString() : "no data");
            return;
        }
        JToken login = data["data"];
        DataManager.Instance.SetUser(User.UserFromToken(login["user"]));
        // The rewarded videos start once the user is known (the ad SDK takes the user id).
        OffersManager.Instance.Init(OffersManager.Providers.IronSource);
        // Tutorial steps are kept on the device; a user the server knows as past the tutorial
        // does not go through it again on a new install.
        if (DataManager.Instance.TutorialHasBeenCompleted)
        {
            TutorialProgress.MarkALLEventsAsCompleted();
        }
        DataManager.Instance.OldClubWasDeleted = JsonUtilityFunctions.CheckIfJTokenExists(login["club_deleted"]) && login["club_deleted"].ToObject<bool>();
        if (JsonUtilityFunctions.CheckIfJTokenExists(login["club"]))
        {
            OnClubData(login["club"]);
            ClubLoaded();
        }
        else
        {
            isConnected = true;
            PageManager.Instance.ShowPage(PageState.Page_Login_Select_Team, null, false);
        }
    }

    public void OnClubData(JToken club)
    {
        DataManager.Instance.SetClub(Club.ClubFromToken(club));
    }

    /// <summary>
    /// The club is known: the first page after login opens, with no history behind it.
    /// </summary>
    public void ClubLoaded()
    {
        isConnected = true;
        PageManager.Instance.ClearHistory();
        PageManager.Instance.ShowPage(AppManager.Instance.FirstPageAfterLogin, null, false);
    }

    public void CreateClub(long franchiseId, Action<bool> callback)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["franchise_id"] = franchiseId.ToString();
        PostCreateClub(data, callback);
    }

    public void CreateClub(Club club, Action<bool> callback)
    {
        PostCreateClub(ClubFields(club), callback);
    }

    /// <summary>
    /// A club built on the club-create page as the server takes it, for a new club or a change.
    /// </summary>
    public Dictionary<string, string> ClubFields(Club club)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["name"] = club.name;
        data["city"] = club.city;
        data["country"] = club.country;
        data["manager_name"] = club.managerName;
        if (club.kit != null)
        {
            data["kit"] = JToken.FromObject(club.kit).ToString(Newtonsoft.Json.Formatting.None);
        }
        return data;
    }

    private void PostCreateClub(Dictionary<string, string> data, Action<bool> callback)
    {
        APICallManager.Instance.Post(data, "user/create-club", delegate (JObject result)
        {
            bool success = !JsonUtilityFunctions.CheckIfJTokenExists(result["error"]) && JsonUtilityFunctions.CheckIfJTokenExists(result["data"]["club"]);
            if (success)
            {
                OnClubData(result["data"]["club"]);
            }
            callback(success);
        }, delegate (string error) { callback(false); });
    }

    /// <summary>
    /// Asks the server to match the friends of the linked Facebook account again (user/get-friends
    /// with the Facebook token), so the friends lists show them. Without a token nothing is sent.
    /// </summary>
    public void UpdateFacebookFriends()
    {
        if (string.IsNullOrEmpty(DataManager.Instance.FacebookToken))
        {
            return;
        }
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["offset"] = "0";
        data["facebook_token"] = DataManager.Instance.FacebookToken;
        APICallManager.Instance.Post(data, "user/get-friends", delegate (JObject result)
        {
            if (Config.DEBUG && JsonUtilityFunctions.CheckIfJTokenExists(result["data"]))
            {
                AlreRix.Log("FACEBOOK FRIENDS", result["data"]["total"]);
            }
        }, delegate (string error)
        {
            AlreRix.Log("FACEBOOK FRIENDS", error);
        });
    }

    public void ResetLoginManager()
    {
        isConnected = false;
        OnConnectFail = null;
    }
}
