/*
 * Moves the mentality tooltip beside the slider handle and sets its stance text for a slider value
 * from 1 to 7. Each value maps to a fixed local position and a localized stance label, with x
 * growing from -290 at 1 to -224.2 at 7. liveTactics selects a second set of heights about 50
 * units higher than the other set. It is read on every call, so it must be set before SetTooltip
 * runs.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SliderTooltip : MonoBehaviour
{
    public TextMeshProUGUI text_Title;
    public TextMeshProUGUI text_Stance;

    public bool liveTactics;

    /// <summary>
    /// Values outside 1 to 7 match no case, leaving the position and text from the previous call
    /// unchanged.
    /// </summary>
    public void SetTooltip(int sliderValue)
    {
        switch (sliderValue)
        {
            // Example: value 7 puts the tooltip at (-224.2, 280) in live tactics and (-224.2, 231)
            // otherwise. Each lower value moves it down by 50 to 56 units and left by about 8 to
            // 12 units.
            case 7:
                if (liveTactics)
                {
                    transform.localPosition = new Vector3(-224.2f, 280, 0);
                }
                else
                {
                    transform.localPosition = new Vector3(-224.2f, 231, 0);
                }
                text_Stance.text = I2.Loc.ScriptLocalization.Get("Matches/Mentality/AllOutAttack");
                break;
            case 6:
                if (liveTactics)
                {
                    transform.localPosition = new Vector3(-236.2f, 227, 0);
                }
                else
                {
                    transform.localPosition = new Vector3(-236.2f, 177, 0);
                }
                text_Stance.text = I2.Loc.ScriptLocalization.Get("Matches/Mentality/Attacking");
                break;
            case 5:
                if (liveTactics)
                {
                    transform.localPosition = new Vector3(-244.1f, 173, 0);
                }
                else
                {
                    transform.localPosition = new Vector3(-244.1f, 123, 0);
                }
                text_Stance.text = I2.Loc.ScriptLocalization.Get("Matches/Mentality/SlightlyAttacking");
            	break;
            // Value 4 is the slider's starting value after SetUpSlider, so this is the position
            // the tooltip first takes.
            case 4:
                if (liveTactics)
                {
                    transform.localPosition = new Vector3(-256, 122, 0);
                }
                else
                {
                    transform.localPosition = new Vector3(-256, 72, 0);
                }
                text_Stance.text = I2.Loc.ScriptLocalization.Get("Matches/Mentality/Normal");
            	break;
            case 3:
                if (liveTactics)
                {
                    transform.localPosition = new Vector3(-268.2f, 71, 0);
                }
                else
                {
                    transform.localPosition = new Vector3(-268.2f, 21, 0);
                }
                text_Stance.text = I2.Loc.ScriptLocalization.Get("Matches/Mentality/SlightlyDefensive");
            	break;
            case 2:
                if (liveTactics)
                {
                    transform.localPosition = new Vector3(-278.4f, 21, 0);
                }
                else
                {
                    transform.localPosition = new Vector3(-278.4f, -31, 0);
                }
                text_Stance.text = I2.Loc.ScriptLocalization.Get("Matches/Mentality/Defensive");
            	break;
            // The lowest value places the tooltip at the bottom of the range, below zero on y in
            // both modes.
            case 1:
                if (liveTactics)
                {
                    transform.localPosition = new Vector3(-290, -35, 0);
                }
                else
                {
                    transform.localPosition = new Vector3(-290, -85, 0);
                }
                text_Stance.text = I2.Loc.ScriptLocalization.Get("Matches/Mentality/Catenaccio");
            	break;
        }
    }
}
