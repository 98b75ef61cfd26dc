/*
 * Wires a whole-number mentality slider (1 to 7) to the tactics field, its tooltip, and either a
 * server save or a live-match callback. SetUpSlider sets the range and registers one change
 * listener. StartSliderValue, or the first SaveMentality call, marks the initial value as applied.
 * After that, changes play a sound and, outside live matches, post to the server. Selecting or
 * deselecting the slider only shows or hides the tooltip.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SliderEvents : MonoBehaviour, UnityEngine.EventSystems.ISelectHandler, UnityEngine.EventSystems.IDeselectHandler
{
    public TacticsField tacticsField;
    public SliderTooltip tooltip;
    public System.Action<int> OnChange;
    public Image handgle;

    bool firstTimeSkipped = false;

    public void OnSelect(UnityEngine.EventSystems.BaseEventData eventData)
    {
        tooltip.gameObject.SetActive(true);
    }

    public void OnDeselect(UnityEngine.EventSystems.BaseEventData eventData)
    {
        tooltip.gameObject.SetActive(false);
    }

    public void ShowTooltip()
    {
        tooltip.gameObject.SetActive(true);
    }

    public void StartSliderValue(int val)
    {
        tacticsField.SetFieldStance(val);
        Slider slider = GetComponent<Slider>();
        slider.value = val;
        // The Slider clamps its value to 1..7, so an out-of-range val leaves the flag false.
        // Setting the value can also fire the change listener, whose SaveMentality call skips the
        // post and sets the flag.
        if (slider.value == val)
        {
            firstTimeSkipped = true;
        }
    }

    public void SetUpSlider(bool liveMatch = false)
    {
        Slider slider = GetComponent<Slider>();
        slider.minValue = 1;
        slider.maxValue = 7;
        slider.value = 4;
        slider.wholeNumbers = true;

        tooltip.liveTactics = liveMatch;
        tooltip.SetTooltip((int)slider.value);

        // liveMatch is captured by this lambda, so the choice between saving and invoking OnChange
        // is fixed when SetUpSlider runs.
        slider.onValueChanged.AddListener((float val) =>
        {
            if (firstTimeSkipped)
                ConfigManager.Instance.soundConfig.tacticsAdjustMentality.Play();

            tacticsField.SetFieldStance((int)val);
            tooltip.SetTooltip((int)val);
            if (!liveMatch)
            {
               
                SaveMentality((int)val);
            }
            else
            {
                if (OnChange != null)
                    OnChange((int)val);
            }
        });
    }

    public void SaveMentality(int ment)
    {
        // The first call only sets the flag, so the initial value is not posted; after that, ment
        // 5 is sent as mentality "5".
        if (firstTimeSkipped)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            data["mentality"] = ment + string.Empty;
            APICallManager.Instance.Post(data, "tactics/set-mentality", SetValueSucces);
        }
        firstTimeSkipped = true;
    }

    void SetValueSucces(Newtonsoft.Json.Linq.JObject data)
    {

    }

    public void DisableSlider()
    {
        Slider slider = GetComponent<Slider>();
        slider.interactable = false;
    }
}
