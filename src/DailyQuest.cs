using System;
using System.Collections.Generic;
using I2.Loc;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One of the three daily quest slots on the manager hub. A quest slot shows the quest's text,
/// progress and reward and can be skipped through the cancel-quest modal; an empty slot counts
/// down to the next quest. Drags on the slot are passed on to the hub's scroll view, so the slot's
/// buttons do not stop the page from scrolling.
/// </summary>
public class DailyQuest : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [Header("Quest")]
    public GameObject questHolder;
    public TextMeshProUGUI questDescription;
    public TextMeshProUGUI progressLabel;
    public RectTransform progressFill;
    public TextMeshProUGUI rewardLabel;
    public GameObject completedMark;
    public MainButton skipButton;

    [Header("Empty Slot")]
    public GameObject emptyHolder;
    public TextMeshProUGUI emptyLabel;

    [HideInInspector] public long questID;
    [HideInInspector] public Pro11Helper.I2LConversionTypes questTypeEnum = Pro11Helper.I2LConversionTypes.non_existing;

    private ManagerHub_Slide _hubSlide;
    private Pro11ScrollRect _scrollRect;
    private bool _isEmpty;
    private int _placement;
    private long _secondsToNextQuest;

    /// <summary>
    /// For a quest, data is one entry of "quests": {"id", "type", "progress", "target", "reward":
    /// {"type", "amount"}, "replace"}. For an empty slot it is the whole manager hub response, and
    /// placement 0 is the slot that counts down to data.to_next_quest; later empty slots only say
    /// that more quests come tomorrow.
    /// </summary>
    public void SetValues(ManagerHub_Slide hubSlide, JToken data, Pro11ScrollRect scrollRect, bool isEmpty = false, int placement = 0)
    {
        _hubSlide = hubSlide;
        _scrollRect = scrollRect;
        _isEmpty = isEmpty;
        _placement = placement;
        CancelInvoke("UpdateCountdown");

        if (isEmpty)
        {
            SetEmpty(data);
        }
        else
        {
            SetQuest(data);
        }
    }

    private void SetQuest(JToken quest)
    {
        emptyHolder.SetActive(false);
        questHolder.SetActive(true);

        questID = JsonUtilityFunctions.CheckIfJTokenExists(quest["id"]) ? quest["id"].ToObject<long>() : 0;
        string type = JsonUtilityFunctions.CheckIfJTokenExists(quest["type"]) ? quest["type"].ToObject<string>() : string.Empty;

        Pro11Helper.I2LConversionTypes parsedType;
        if (!string.IsNullOrEmpty(type) && Enum.TryParse(type, out parsedType) && Enum.IsDefined(typeof(Pro11Helper.I2LConversionTypes), parsedType) && !char.IsDigit(type[0]))
        {
            questTypeEnum = parsedType;
        }
        else
        {
            // A type the game has no text for; the hub destroys this slot.
            questTypeEnum = Pro11Helper.I2LConversionTypes.non_existing;
            return;
        }

        questDescription.text = ReplaceKeys(ScriptLocalization.Get("Game/Quests/" + type), quest["replace"]);

        int progress = JsonUtilityFunctions.CheckIfJTokenExists(quest["progress"]) ? quest["progress"].ToObject<int>() : 0;
        int target = JsonUtilityFunctions.CheckIfJTokenExists(quest["target"]) ? quest["target"].ToObject<int>() : 1;
        target = Mathf.Max(1, target);
        progress = Mathf.Clamp(progress, 0, target);
        progressLabel.text = progress + "/" + target;
        progressFill.localScale = new Vector3((float)progress / target, 1f, 1f);

        rewardLabel.text = RewardText(quest["reward"]);

        // A finished quest can no longer be skipped.
        bool completed = progress >= target;
        completedMark.SetActive(completed);
        skipButton.gameObject.SetActive(!completed);
        skipButton.ButtonClick = () =>
        {
            ConfigManager.Instance.modalConfig.PopCancelQuestModal(gameObject);
        };
    }

    private void SetEmpty(JToken hubData)
    {
        questID = 0;
        questTypeEnum = Pro11Helper.I2LConversionTypes.non_existing;
        questHolder.SetActive(false);
        emptyHolder.SetActive(true);

        if (_placement == 0)
        {
            _secondsToNextQuest = _hubSlide != null ? _hubSlide.timeToNextQuestValue : 0;
            JToken hubRoot = hubData != null ? hubData["data"] : null;
            if (hubRoot != null && JsonUtilityFunctions.CheckIfJTokenExists(hubRoot["to_next_quest"]))
            {
                _secondsToNextQuest = hubRoot["to_next_quest"].ToObject<long>();
            }
            // The first tick runs at once so the label never shows an empty text.
            InvokeRepeating("UpdateCountdown", 0f, 1f);
        }
        else
        {
            emptyLabel.text = ScriptLocalization.Get("Game/Quests/new_quests_tomorrow");
        }
    }

    /// <summary>
    /// When the countdown runs out the page is loaded again, which brings the new quest.
    /// </summary>
    private void UpdateCountdown()
    {
        emptyLabel.text = ScriptLocalization.Get("Game/Quests/new_quest_in").Replace("[countdown]", Pro11Helper.SecondsToHours(_secondsToNextQuest));
        if (_secondsToNextQuest <= 0)
        {
            CancelInvoke("UpdateCountdown");
            if (_hubSlide != null && _hubSlide.gameObject.activeInHierarchy)
            {
                PageManager.Instance.ReloadPage();
            }
            return;
        }
        _secondsToNextQuest--;
    }

    /// <summary>
    /// Called once the server has deleted the quest: the slot shrinks away, leaves the hub's quest
    /// list and an empty slot takes its place, counting down when it is the only empty one.
    /// </summary>
    public void HideThisObject()
    {
        CancelInvoke("UpdateCountdown");
        skipButton.ButtonClick = null;

        LeanTween.scale(gameObject, new Vector3(1f, 0f, 1f), 0.2f).setEase(LeanTweenType.easeInQuad).setOnComplete(() =>
        {
            if (_hubSlide != null)
            {
                _hubSlide.dailyObjects.Remove(gameObject);
                _hubSlide.SpawnEmptyQuest(CountEmptySlots());
            }
            Destroy(gameObject);
        });
    }

    private int CountEmptySlots()
    {
        int empty = 0;
        if (transform.parent == null)
        {
            return empty;
        }
        foreach (DailyQuest quest in transform.parent.GetComponentsInChildren<DailyQuest>(true))
        {
            if (quest != this && quest._isEmpty)
            {
                empty++;
            }
        }
        return empty;
    }

    /// <summary>
    /// Cash shows with the cash sprite and credits with the credit sprite; other rewards show the
    /// amount and the localized reward name.
    /// </summary>
    private static string RewardText(JToken reward)
    {
        if (!JsonUtilityFunctions.CheckIfJTokenExists(reward))
        {
            return string.Empty;
        }
        string type = JsonUtilityFunctions.CheckIfJTokenExists(reward["type"]) ? reward["type"].ToObject<string>() : "cash";
        long amount = JsonUtilityFunctions.CheckIfJTokenExists(reward["amount"]) ? reward["amount"].ToObject<long>() : 0;
        switch (type)
        {
            case "cash":
                return "<sprite=3>" + UtilityFunctions.CashToString(amount);
            case "credits":
                return "<sprite=12>" + amount;
            default:
                return amount + " " + ScriptLocalization.Get("Game/Quests/Rewards/" + type);
        }
    }

    /// <summary>
    /// Each "replace" key is a placeholder in the text; keys naming a rarity get the rarity's name,
    /// the others their value as text.
    /// </summary>
    private static string ReplaceKeys(string text, JToken replace)
    {
        if (!JsonUtilityFunctions.CheckIfJTokenExists(replace) || replace.Type != JTokenType.Object)
        {
            return text;
        }
        foreach (KeyValuePair<string, JToken> pair in replace.ToObject<JObject>())
        {
            if (pair.Key.Contains("rarity"))
            {
                text = text.Replace(pair.Key, Pro11Helper.GetPlayerRarityName(pair.Value.ToObject<int>()));
            }
            else
            {
                text = text.Replace(pair.Key, pair.Value + string.Empty);
            }
        }
        return text;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (_scrollRect != null)
        {
            _scrollRect.OnBeginDrag(eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (_scrollRect != null)
        {
            _scrollRect.OnDrag(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (_scrollRect != null)
        {
            _scrollRect.OnEndDrag(eventData);
        }
    }
}
