using System;
using System.Collections.Generic;
using I2.Loc;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// The first day's login reward: claims the gift of the given type and keeps the answer in
/// rewardData for the page that opened it.
/// </summary>
public class LoginReward_ModalContent : MonoBehaviour
{
    public MainButton claimButton;
    public TextMeshProUGUI titleText;

    public JObject rewardData;
    private string _rewardType;

    private void OnEnable()
    {
        claimButton.ButtonClick = ClaimGift;
    }

    public void SetRewardType(string rewardType)
    {
        _rewardType = rewardType;
        titleText.text = ScriptLocalization.Get("Game/Campaigns/Login reward");
    }

    public void ClaimGift()
    {
        PageManager.ShowLoadingOverlay(true);
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict["gift_type"] = _rewardType;
        APICallManager.Instance.Post(dict, "tutorial/claim-gift2", (Action<JObject>)ClaimGiftSuccess);
    }

    private void ClaimGiftSuccess(JObject data)
    {
        PageManager.HideLoadingOverlay();
        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) && data["data"]["success"].ToObject<bool>())
        {
            rewardData = data;
        }
        Modal.Instance.Hide();
    }
}
