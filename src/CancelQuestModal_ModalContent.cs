using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Modal body asking whether to skip a daily quest; Show must run before confirm, since DeleteQuest
/// reads the quest object it stores.
/// </summary>
public class CancelQuestModal_ModalContent : MonoBehaviour
{
    public TextMeshProUGUI mainLabel;

    public MainButton confirmButton;
    public MainButton cancelButton;
    public MainButton closeButton;

    GameObject dailyQuest;

    public void Show(GameObject obj)
    {
        dailyQuest = obj;
        confirmButton.SetLabel(I2.Loc.ScriptLocalization.Get("Misc/Buttons/Confirm"));

        cancelButton.SetLabel(I2.Loc.ScriptLocalization.Get("Misc/Buttons/Cancel"));

        mainLabel.text = I2.Loc.ScriptLocalization.Get("Game/Quests/skipquest");
    }

    /// <summary>
    /// Handlers are reassigned on every enable, so reopening the modal replaces them rather than
    /// stacking extra ones.
    /// </summary>
    private void OnEnable()
    {
        cancelButton.ButtonClick = delegate
        {
            Modal.Instance.Hide();
        };

        closeButton.ButtonClick = delegate
        {
            Modal.Instance.Hide();
        };

        confirmButton.ButtonClick = delegate
        {
            DeleteQuest();
        };


    }

    public void DeleteQuest()
    {
        var dictionary = new Dictionary<string, string>();

        // The quest id is sent as a string, since every request field is a string.
        dictionary["quest_id"] = (dailyQuest.GetComponent<DailyQuest>().questID + string.Empty);

        APICallManager.Instance.Post(dictionary, "club/delete-quest",
            new System.Action<JObject>(OnDataSuccess));
    }

    private void OnDataSuccess(JObject data)
    {
        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            // The quest row hides 0.2 s after the modal closes; on an error reply the modal stays
            // open and the quest is kept.
            LeanTween.delayedCall(0.2f, new System.Action(() =>
            {
                dailyQuest.GetComponent<DailyQuest>().HideThisObject();
            }));
            Modal.Instance.Hide();
        }
    }
}
