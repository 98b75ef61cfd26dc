/*
 * Fills a friends gift panel from a list of clubs and wires up its buttons. OnData creates one
 * FriendBox per Facebook friend into boxList, which the select-all toggle, the name search and the
 * send button all read, so OnData must run before any of them is used. Sending first hands a
 * callback to the Facebook module and starts a gift request there, then posts the token it
 * receives along with the chosen user ids. Claiming posts the Facebook token and hides the claim
 * panel when the reply arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Privelia;
using TMPro;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.Events;

public class Friends_Gifts_Slide : Slide
{
    public GameObject InvivteObj;
    public GameObject ClaimObj;
    public GameObject SendObj;
    public TextMeshProUGUI inviteText;
    public MainButton inviteButton;

    public TextMeshProUGUI claimText;
    public MainButton claimButton;

    public TextMeshProUGUI sendText;
    public FriendBox friendBox;
    public InputField search;
    public GameObject grid;
    public MainButton selectMaximum;
    public MainButton sendGift;
    public Image buttonImage;
    /// <summary>
    /// Boxes created by OnData, in data order; the button and search handlers all iterate this
    /// list.
    /// </summary>
    List<FriendBox> boxList=new List<FriendBox>();
    /// <summary>
    /// State of the select-all toggle, flipped on each press and mirrored by buttonImage.
    /// </summary>
    bool stlectMax;

    public void OnData(List<Club> data, int gifts, int giftval)
    {
        inviteText.text = I2.Loc.ScriptLocalization.Get("Users/FriendsCenter/More friends");
        claimButton.SetLabel(I2.Loc.ScriptLocalization.Get("Users/FriendsCenter/Claim all")) ;
        // With giftval 50, the text shows 50 in place of [credits] and a TMP sprite tag in place
        // of [creditsicon].
        sendText.text= I2.Loc.ScriptLocalization.Get("Users/FriendsCenter/Send [credits] to your friends and hope they send you [creditsicon] back").Replace("[credits]", giftval.ToString()).Replace("[creditsicon]", "<sprite=5>");

        // Clubs that are not Facebook friends get no box, so they cannot be searched for or sent
        // gifts.
        foreach (var item in data)
        {
            if (item.is_facebook_friend)
            {
                FriendBox fb = Instantiate(friendBox);
                fb.SetBox(item);
                UtilityFunctions.SetGameObjectParent(fb.gameObject, grid);
                boxList.Add(fb);
            }
        }

        inviteButton.ButtonClick = () =>
        {

            ConfigManager.Instance.modalConfig.PopInviteFriends();
        };

        selectMaximum.ButtonClick = () =>
        {
            if (stlectMax)
            {
                stlectMax = false;
                buttonImage.gameObject.SetActive(false);
            }
            else
            {
                stlectMax = true;
                buttonImage.gameObject.SetActive(true);
            }
            // Only boxes visible under the current search are toggled, so a filter narrows what
            // select-all touches; hidden boxes keep their earlier state.
            foreach (var item in boxList)
            {
                if (item.gameObject.activeSelf)
                {
                    item.Toggle(stlectMax);
                }
            }
        };

        sendGift.ButtonClick = () =>
        {
            List<string> ids = new List<string>();
            List<string> fbids = new List<string>();
            // ids and fbids are filled in the same pass, so index i refers to the same friend in
            // both lists.
            foreach (var item in boxList)
            {
                if (item.active)
                {
                    ids.Add(item.id);
                    fbids.Add(item.fbid);
                }
            }
            // The callback is set before the request is started, and it captures the ids collected
            // on this click.
            AppManager.Instance.faceBookModule.OnFBGifst = (string token) =>
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic["facebook_token"] = DataManager.Instance.FacebookToken;
                dic["request"] = token;
                // Two selected friends give the form keys user_ids[0] and user_ids[1], sent
                // alongside both tokens.
                for (int i = 0; i < ids.Count; i++)
                {
                    dic["user_ids[" + i + "]"] = ids[i];
                }
                APICallManager.Instance.Post(dic, "user/send-friend-gifts", OnSendData, null);
            };
            AppManager.Instance.faceBookModule.Trophy_FBGiftRequest(fbids);
          
        };

        search.onValueChanged.AddListener((s) =>
        {
            // A name matches when it contains the typed text, ignoring case; an empty field shows
            // every box again.
            if (!string.IsNullOrEmpty(s))
            {
                foreach (var item in boxList)
                {
                    if (item.friendClub.facebook_name.ToLower().StartsWith(s.ToLower()) || item.friendClub.facebook_name.ToLower().Contains(s.ToLower()))
                    {
                        item.gameObject.SetActive(true);
                    }
                    else
                    {
                        item.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                foreach (var item in boxList)
                {
                    item.gameObject.SetActive(true);
                }
            }
        });



        // With zero or negative gifts, the claim panel stays hidden and the claim button gets no
        // handler.
        if (gifts > 0)
        {
            ClaimObj.SetActive(true);
            claimText.text =I2.Loc.ScriptLocalization.Get("Users/FriendsCenter/You have received [credits]").Replace("[credits]",gifts.ToString());
            claimButton.SetLabel(I2.Loc.ScriptLocalization.Get("Users/FriendsCenter/Claim all"));
            claimButton.ButtonClick = () =>
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic["facebook_token"] = DataManager.Instance.FacebookToken;
                APICallManager.Instance.Post(dic, "user/claim-friend-gifts", OnClameData, null);
            };

        }
        else
        {
            ClaimObj.SetActive(false);
        }
    }



    /// <summary>
    /// Runs on the claim reply; hiding the panel removes the claim button from this view.
    /// </summary>
    void OnClameData(JObject data)
    {
        ClaimObj.SetActive(false);

    }
    void OnSendData(JObject data)
    {

    }
}
