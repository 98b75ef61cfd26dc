using System.Collections.Generic;
using I2.Loc;
using Newtonsoft.Json.Linq;
using Privelia;

/// <summary>
/// The friends center (Page_Friends_Center): the friends list slide and the daily gifts slide.
/// On opening it asks user/get-friends once (offset 0, with the Facebook token so the server can
/// match Facebook friends) and hands the answer to both slides: the own club, the friends and
/// their total to the list, the friends and the gift counts to the gifts slide. Next to
/// data.total, own_club and friends the answer carries gifts (credits received from friends and
/// not claimed yet) and gift_value (the credits one gift sends).
/// </summary>
public class FriendsCenter_Page : TalbeTo
{
    public Friends_Slide friendsSlide;
    public Friends_Gifts_Slide giftsSlide;

    public override string GetPageName()
    {
        return ScriptLocalization.Get("Users/FriendsCenter/Friends Center");
    }

    private void Start()
    {
        ShowLoadingOverlay();
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData["offset"] = "0";
        postData["facebook_token"] = DataManager.Instance.FacebookToken;
        APICallManager.Instance.Post(postData, "user/get-friends", OnFriends);
    }

    private void OnFriends(JObject data)
    {
        if (JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) || !JsonUtilityFunctions.CheckIfJTokenExists(data["data"]))
        {
            HideLoadingOverlay();
            return;
        }
        JToken friendsData = data["data"];
        Club ownClub = JsonUtilityFunctions.CheckIfJTokenExists(friendsData["own_club"]) ? Club.ClubFromToken(friendsData["own_club"]) : null;
        List<Club> friends = JsonUtilityFunctions.CheckIfJTokenExists(friendsData["friends"]) ? Club.ClubsFromToken(friendsData["friends"]) : new List<Club>();
        int total = ReadInt(friendsData["total"]);

        friendsSlide.OnData(ownClub, friends, total);
        friendsSlide.ShowUI();
        giftsSlide.OnData(friends, ReadInt(friendsData["gifts"]), ReadInt(friendsData["gift_value"]));
    }

    private static int ReadInt(JToken token)
    {
        return JsonUtilityFunctions.CheckIfJTokenExists(token) ? token.ToObject<int>() : 0;
    }
}
