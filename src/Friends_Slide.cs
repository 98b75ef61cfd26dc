/*
 * Fetches the manager's friends from the server, shows them in a profile scroller, and adjusts the
 * layout to how many clubs have arrived. LoadData posts the request. OnUpdatData parses the total,
 * the own club and the friend list and passes them to OnData, which sets localized labels, updates
 * clubsGotten, refills the scroller and toggles scrolling. ShowUI positions the search bar once
 * per load cycle. DeleteFriend posts a removal, and OnDeleteSuccess resets search and counters,
 * flags the removal and reloads from offset 0.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using TMPro;
using Privelia;
using EnhancedUI.EnhancedScroller;
using Newtonsoft.Json.Linq;

public class Friends_Slide : Slide
{
    [SerializeField]
    public TextMeshProUGUI searchPlaceholderText;
    [SerializeField]
    public TextMeshProUGUI infoBarTeamManager;
    [SerializeField]
    public TextMeshProUGUI infoBarClubRank;
    [SerializeField]
    public TextMeshProUGUI infoBarLeagueLevel;
    [SerializeField]
    public TextMeshProUGUI bannerText;

    [SerializeField]
    public GameObject inviteFriendsObj;

    [SerializeField]
    public MainButton inviteFriendsBtn;
    [SerializeField]
    public RectTransform friendsFrameBG;
    [SerializeField]
    public EnhancedScroller enhancedScroller;
    [SerializeField]
    public FriendsProfile_ScrollerController scrollerToFill;

    [SerializeField]
    public MagicScroll magicScroller;

    [SerializeField]
    public TMP_InputField inputField;

    [SerializeField]
    public GameObject searchBarObj;

    [SerializeField]
    public RectTransform infoBarObj;

    /// <summary>
    /// Holds only the latest response's list and is replaced on each response, so UpdateFriendsList
    /// filters only this batch.
    /// </summary>
    private List<Club> friendData;

    public int numberOfFriends;

    public int showMoreIteration = 1;

    /// <summary>
    /// Starts at 1 and grows by each batch's count, so it is one more than the friends received.
    /// After a first response with 4 friends it is 5, which enables the magic scroller.
    /// </summary>
    public int clubsGotten = 1;

    /// <summary>
    /// Set by OnDeleteSuccess and cleared by the next OnData, which then resets clubsGotten and
    /// passes true to FillFriendsProfile.
    /// </summary>
    private bool friendRemoved;

    public GameObject containerForScroller;

    private Club ownClub;


    /// <summary>
    /// The overlay shown here is hidden either in OnUpdatData's error branch or at the end of
    /// OnData.
    /// </summary>
    public void LoadData(int offset)
    {
        ShowLoadingOverlay(true);

        Dictionary<string, string> postData = new Dictionary<string, string>();

        postData["offset"] = offset.ToString();

        postData["facebook_token"] = DataManager.Instance.FacebookToken;

        APICallManager.Instance.Post(postData, "user/get-friends", OnUpdatData);
    }


    /// <summary>
    /// On an error or missing "data", only the overlay is hidden and all fields keep their old
    /// values. A missing total becomes 0 and a missing own_club becomes null.
    /// </summary>
    private void OnUpdatData(JObject data)
    {
        // Check for error for each server call .....

        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]))
        {
            // Set total count for friends:

            int totalCount = 0;

            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["total"]))
            {
                totalCount = data["data"]["total"].ToObject<int>();
            }

            Club ownClub = null;

            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["own_club"]))
            {
                ownClub = Club.ClubFromToken( data["data"]["own_club"] );
            }

            List<Club> friendData = new List<Club>();

            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["friends"]))
            {
                friendData = Club.ClubsFromToken( data["data"]["friends"] );
            }

            OnData(ownClub, friendData, totalCount );
        }
        else
        {
            HideLoadingOverlay();
        }
    }


    public void OnData(Club club, List<Club> data, int total)
    {
        // Set Placeholder text:
        searchPlaceholderText.text = ScriptLocalization.Get("Users/FriendsCenter/Search friends");

        // Set Banner Text:
        bannerText.text = ScriptLocalization.Get("Users/FriendsCenter/A manager with friends is more powerful!");

        // Set Info bar text:
        infoBarTeamManager.text = ScriptLocalization.Get("Users/Manager");

        infoBarClubRank.text = ScriptLocalization.Get("Clubs/World Rank");


        infoBarLeagueLevel.text = ScriptLocalization.Get("Misc/Stats/League Level");

        numberOfFriends = total;
        // Sets the own club of the manager:
        this.ownClub = club;
        // data is an empty list when the response has no "friends" entry.
        this.friendData = data;
        // If there is an update to friend list. The friend was removed:
        if (!friendRemoved)
        {
            // For example, 1 + 6 friends gives 7, which crosses both scroll thresholds below.
            clubsGotten += data.Count;
            
            // Sets the scroller data:
            scrollerToFill.FillFriendsProfile(this.friendData, "", false, this.ownClub);
        }
        else if (friendRemoved)
        {
            // The count restarts at 1 because a reload after deletion begins again at offset 0.
            clubsGotten = 1;
            clubsGotten += data.Count;
            friendRemoved = false;

            // Sets the scroller data:
            scrollerToFill.FillFriendsProfile(this.friendData, "", true, this.ownClub);
        }

        

        if (clubsGotten >= 5)
        {
            magicScroller.Set();
            magicScroller.EnabledScroller();
        }
        else
        {
            magicScroller.UnSet();
        }

        // Vertical scrolling is only ever switched on here, never back off.
        if (clubsGotten >= 7)
        {
            this.gameObject.GetComponentInChildren<Pro11ScrollRect>().vertical = true;
        }

        HideLoadingOverlay();
    }


    public void UpdateFriendsList()
    {
        // Filters by the current search text against the last received friendData.
        scrollerToFill.FillFriendsProfile(this.friendData, inputField.text, true, this.ownClub);
    }

    private bool ShowUIHasRunOnce;
    /// <summary>
    /// Its layout runs only on the first call after each delete, because OnDeleteSuccess clears the
    /// flag. Called before OnData, clubsGotten is still 1, so the search bar is hidden.
    /// </summary>
    public void ShowUI()
    {
        if (!ShowUIHasRunOnce)
        {

            // With fewer than 20 clubs the search bar is hidden, and the list and info bar move up
            // to take its space.
            if (clubsGotten < 20)
            {
                searchBarObj.SetActive(false);
                enhancedScroller.padding.top = 160;
                enhancedScroller.GetComponent<RectTransform>().offsetMax = new Vector2(enhancedScroller.GetComponent<RectTransform>().offsetMax.x, -110f);

                infoBarObj.transform.localPosition = new Vector3(0, 105f, 0);
            }
            else
            {
                enhancedScroller.padding.top = 150;
                enhancedScroller.GetComponent<RectTransform>().offsetMax = new Vector2(enhancedScroller.GetComponent<RectTransform>().offsetMax.x, -178.4f);

                searchBarObj.SetActive(true);

                infoBarObj.transform.localPosition = new Vector3(0, 52f, 0);
            }

            // Removing before adding keeps a single handler when this block runs again after a
            // delete.
            inviteFriendsBtn.ButtonClick -= OpenInviteFriendsModal;
            inviteFriendsBtn.ButtonClick += OpenInviteFriendsModal;
        }
        
        
        ShowUIHasRunOnce = true;
    }


    private void OpenInviteFriendsModal()
    {
        ConfigManager.Instance.modalConfig.PopInviteFriends();
    }

    public void DeleteFriend(long userID)
    {
        ShowLoadingOverlay( true );

        Dictionary<string, string> postData = new Dictionary<string, string>();

        postData["user_id"] = userID.ToString();

        APICallManager.Instance.Post(postData, "user/delete-friend", OnDeleteSuccess);
    }


    /// <summary>
    /// The response body is not inspected; any reply triggers the reset and reload.
    /// </summary>
    public void OnDeleteSuccess(JObject data)
    {
        inputField.text = "";
        friendRemoved = true;
        ShowUIHasRunOnce = false;
        showMoreIteration = 1;

        // Scrolls back to the first row so the reloaded list is shown from the top.
        scrollerToFill.myReportScroller.JumpToDataIndex(0);

        LoadData( 0 );
    }
}
