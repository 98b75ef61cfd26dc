/*
 * Facebook invite modal. When the user is logged in to Facebook, Set builds the profile list from
 * DataManager's invitable friends and renders it, re-applying the last search. Otherwise it shows
 * a connect panel; finishing the connection fetches the friends, and that fetch's callback calls
 * Set again. Typing in the search box filters by name, and the invite button sends a request with
 * a localized message to the selected ids. The scroller controller holds the selection and calls
 * back into UpdateSelectedLabel and UpdateMaximumSelectedCheckMark.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using Newtonsoft.Json.Linq;
using Privelia;
using TMPro;
using UnityEngine;

public class InviteFriends_ModalContent : MonoBehaviour
{
    public MainButton buttonInvite;
    public MainButton buttonSelectMaximum;
    public MainButton buttonClose;
    public MainButton facebookConnect;
    public GameObject selectMaximumMark;
    public GameObject connectedPanel;
    public GameObject notConnectedPanel;
    public TextMeshProUGUI labelFriendsSelected;
    public TextMeshProUGUI labelHeader;
    public TextMeshProUGUI labelInputFieldPlaceholder;
    public TextMeshProUGUI connectToFacebook;
    public TMP_InputField inputField;
    public InviteFriendsScrollerController scrollerController;

    /// <summary>
    /// The cap passed to SelectProfiles by select maximum and by RenderList, and the count at which
    /// the maximum mark lights.
    /// </summary>
    private const int MAXIMUM_SELECTED_DEFAULT = 50;

    private List<InviteFriendsProfileInfo> allProfiles = new List<InviteFriendsProfileInfo>();
    /// <summary>
    /// Holds the result of the last non-empty search; emptying the search does not clear it.
    /// </summary>
    private List<InviteFriendsProfileInfo> filteredProfiles = new List<InviteFriendsProfileInfo>();

    /// <summary>
    /// Makes the first edit of the search box fetch invitable friends from the server, once per
    /// component instance.
    /// </summary>
    private bool dataUpdateCalled = false;
    /// <summary>
    /// Last search text. Set re-applies it after rebuilding the list, and the listener uses it to
    /// skip unchanged values.
    /// </summary>
    private string previousInput;

    private void Awake()
    {
        labelHeader.text = ScriptLocalization.Get("Users/Invite friends");
        buttonInvite.SetLabel(ScriptLocalization.Get("Users/Invite"));
        buttonSelectMaximum.SetLabel(ScriptLocalization.Get("Users/FriendsCenter/Select maximum"));
        labelInputFieldPlaceholder.text = ScriptLocalization.Get("Users/FriendsCenter/Search friends");

        buttonInvite.ButtonClick = delegate {
            string message = ScriptLocalization.Get("Users/FriendsCenter/Hi.. I'm playing this football manager game. Join me, it is pretty cool!");
            AppManager.Instance.faceBookModule.Trophy_FBFriendsRequest(scrollerController.selectedIDs, message);
        };
        buttonSelectMaximum.ButtonClick = delegate {
            scrollerController.SelectProfiles(MAXIMUM_SELECTED_DEFAULT);
        };
        buttonClose.ButtonClick = delegate {
            Modal.Instance.Hide();
        };

        inputField.onValueChanged.AddListener(delegate(string s)
        {
            if (!dataUpdateCalled)
            {
                UpdateInviatables();
                dataUpdateCalled = true;
            }

            // FilterProfiles re-renders, which can select up to 50 of the shown profiles, and any
            // selection is then cleared. A new search therefore always starts with nothing
            // selected.
            if (previousInput != s)
            {
                FilterProfiles(s);
                previousInput = s;
                if (scrollerController.selectedIDs.Count > 0)
                    scrollerController.ClearAllSelected();
            }

        });
        
    }

    public void Set()
    {
        if (DataManager.Instance.FacebookIsLoggedIn)
        {
            connectedPanel.SetActive(true);
            allProfiles = new List<InviteFriendsProfileInfo>();
            // Without invitable friends nothing is rendered and allProfiles stays empty.
            if (DataManager.Instance.InvitableFriends != null)
            {
                foreach (InvitableFriend user in DataManager.Instance.InvitableFriends)
                {
                    InviteFriendsProfileInfo data = new InviteFriendsProfileInfo();
                    data.id = user.id;
                    data.name = user.name;
                    data.picture = user.url;
                    allProfiles.Add(data);
                }

                // previousInput is null until the first search, so the first render shows the full
                // list.
                if (previousInput != null)
                    FilterProfiles(previousInput);
                else
                    FilterProfiles(string.Empty);
            }
        }
        else
        {
            notConnectedPanel.SetActive(true);
            connectToFacebook.text = ScriptLocalization.Get("Users/Settings/Connect to never lose and play with friends");
            // ResetModal runs when the Facebook connection finishes; it hides this panel and
            // fetches the friends.
            FacebookConnectionSystem.onFacebookDone = ResetModal;
            facebookConnect.SetLabel("<sprite=16>" + ScriptLocalization.Get("Users/Connect"));
            facebookConnect.ButtonColor = MainButton.ButtonColors.Green;
            facebookConnect.ButtonClick = delegate {
                FacebookConnectionSystem.FacebookConnect();
            };
        }
    }

    /// <summary>
    /// The fetched friends reach Set through OnInvitableFriendsUpdated, which then shows the
    /// connected panel.
    /// </summary>
    void ResetModal()
    {
        notConnectedPanel.SetActive(false);
        UpdateInviatables();
    }

    void FilterProfiles(string keyWord) {
        // Matching is a case-insensitive substring test on the name, so "ab" matches both "Abc"
        // and "xAB".
        if (keyWord != string.Empty)
        {
            filteredProfiles.Clear();
            for (int i = 0; i < allProfiles.Count; i++)
            {
                if (allProfiles[i].name.Contains(keyWord, StringComparison.OrdinalIgnoreCase))
                {
                    filteredProfiles.Add(allProfiles[i]);
                }
            }
            RenderList(filteredProfiles);
        }
        else
        {
            // An empty keyword renders allProfiles directly and leaves filteredProfiles untouched.
            RenderList(allProfiles);
        }
    }

    void RenderList(List<InviteFriendsProfileInfo> profilesToRender)
    {
        scrollerController.FillData(profilesToRender);
        // On a fresh render with nothing selected, this picks the first 50 profiles shown. Because
        // SelectProfiles toggles, it clears instead when the selection already reaches 50 or the
        // new list's size.
        scrollerController.SelectProfiles(MAXIMUM_SELECTED_DEFAULT);
    }

    public void UpdateSelectedLabel() {
        // The [amount] placeholder in the localized template is replaced by the count, so 12
        // selected ids put 12 in its place.
        labelFriendsSelected.text = ScriptLocalization.Get("Users/FriendsCenter/[amount] friends selected");
        labelFriendsSelected.text = labelFriendsSelected.text.Replace("[amount]", scrollerController.selectedIDs.Count + string.Empty);
    }

    public void UpdateMaximumSelectedCheckMark() {
        // The mark lights when 50 or more ids are selected, or when a non-zero selection equals
        // the size of the last filtered result or of the full list.
        if (scrollerController.selectedIDs.Count >= MAXIMUM_SELECTED_DEFAULT ||
            (scrollerController.selectedIDs.Count == filteredProfiles.Count && scrollerController.selectedIDs.Count != 0) ||
            (scrollerController.selectedIDs.Count == allProfiles.Count && scrollerController.selectedIDs.Count != 0))
        {
            selectMaximumMark.SetActive(true);
        } 
        else
        {
            selectMaximumMark.SetActive(false);
        }
    }

    public void UpdateInviatables()
    {
        Dictionary<string, string> _params = new Dictionary<string, string>();
        // Sends the stored Facebook token with expand set to 1; OnInvitableFriendsUpdated handles
        // the reply.
        _params["facebook_token"] = DataManager.Instance.FacebookToken;
        _params["expand"] = "1";
        APICallManager.Instance.Post(_params, "user/get-facebook-invitable-friends", OnInvitableFriendsUpdated);
    }

    void OnInvitableFriendsUpdated(JObject data)
    {
        // Only a response containing data.fb_data.data replaces the invitable friends and re-runs
        // Set; any other response leaves the modal unchanged.
        if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]))
        {
            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["fb_data"]))
            {
                if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["fb_data"]["data"]))
                {
                    DataManager.Instance.InvitableFriends = InvitableFriend.FriendsFromToken(data["data"]["fb_data"]["data"]);
                    Set();
                }
            }
        }
    }
}
