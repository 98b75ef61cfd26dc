using System;
using System.Collections.Generic;
using I2.Loc;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// The login reward of days 2 to 4: claims the day's gift and keeps the answer in savedData, and
/// the countdown to the next reward in savedTimer, for the page that opened it.
/// </summary>
public class LoginReward2t4_ModalContent : MonoBehaviour
{
    public MainButton claimButton;
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI timerText;

    public JObject savedData;
    public long savedTimer;
    private string _rewardType;
    private int _day;

    private void OnEnable()
    {
        claimButton.ButtonClick = ClaimGift;
    }

    public void SetData(string rewardType, int whichDay, long timeLeft)
    {
        _rewardType = rewardType;
        _day = whichDay;
        savedTimer = timeLeft;
        titleText.text = ScriptLocalization.Get("Misc/Day X").Replace("[day]", whichDay.ToString());
        timerText.text = Pro11Helper.SecondsToHours(timeLeft);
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
            savedData = data;
            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["time_left"]))
            {
                savedTimer = data["data"]["time_left"].ToObject<long>();
            }
        }
        Modal.Instance.Hide();
    }
}
