/*
 * Draws a wage bar split into spent and available segments and picks which cash labels to show.
 * SetWagesStats is the only entry point: it sizes both segments from the two amounts, hides all
 * four labels, then re-enables the pair for the current mode. Unlimited mode overrides the
 * computed widths with a full available segment.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WageHandler : MonoBehaviour
{
    public Image wageHandlerBackground;
    public RectTransform wageAvailable;
    public RectTransform wageSpent;
    public TextMeshProUGUI wageSpentMinimumLabel;
    public TextMeshProUGUI wageSpentCurrentLabel;
    public TextMeshProUGUI wageAvailableLabel;
    public TextMeshProUGUI wageUnlimitedLabel;

    /// <summary>
    /// These flags are recomputed on every call and are read only within it.
    /// </summary>
    bool wageUnlimitedMode = false;
    bool wageSpentMinimumMode = false;
    bool spendingExceedsFunds = false;



    public void SetWagesStats(float currentWageAvailable, float currentWageSpent, bool wageUnlimited = false)
    {
        wageUnlimitedMode = wageUnlimited;
        if (currentWageAvailable < currentWageSpent)
        {
            spendingExceedsFunds = true;
        }
        else
        {
            spendingExceedsFunds = false;
        }
        // Total bar width; the two segment widths always add up to it.
        float barWidth = 451;
        // Zero amounts become 0.01 to avoid dividing by zero, so spent 0 of available 0 gives
        // ratio 1 and a full spent segment.
        if (currentWageSpent == 0f)
        {
            currentWageSpent = 0.01f;
        }
        if (currentWageAvailable == 0f)
        {
            currentWageAvailable = 0.01f;
        }
        float spentPercentage = currentWageSpent / currentWageAvailable;
        float spentX = spentPercentage * barWidth;
        float availX = barWidth - spentX;
        // Overspending is clamped to a full bar, e.g. 200 spent of 100 gives 902, cut to 451.
        if (spendingExceedsFunds)
        {
            spentX = barWidth;
            availX = 0f;
        }
        // E.g. 30 spent of 100 gives 135.3, which uses the minimum label instead of the current
        // one.
        if(spentX < 150)
        {
            wageSpentMinimumMode = true;
        }
        else
        {
            wageSpentMinimumMode = false;
        }


        // Each segment keeps its height by copying it from the other rect.
        wageSpent.sizeDelta = new Vector2(spentX, wageAvailable.sizeDelta.y);
        wageAvailable.sizeDelta = new Vector2(availX, wageSpent.sizeDelta.y);

        wageSpentMinimumLabel.gameObject.SetActive(false);
        wageSpentCurrentLabel.gameObject.SetActive(false);
        wageUnlimitedLabel.gameObject.SetActive(false);
        wageAvailableLabel.gameObject.SetActive(false);
        if (wageUnlimitedMode)
        {
            wageSpent.sizeDelta = new Vector2(0f, wageAvailable.sizeDelta.y);
            wageAvailable.sizeDelta = new Vector2(barWidth, wageSpent.sizeDelta.y);
            wageUnlimitedLabel.gameObject.SetActive(true);
        }
        else
        {
            if (wageSpentMinimumMode)
            {
                wageSpentMinimumLabel.gameObject.SetActive(true);
                wageAvailableLabel.gameObject.SetActive(true);
                // Labels show the adjusted amounts, so a zero amount prints as 0.01.
                wageSpentMinimumLabel.text = "" + UtilityFunctions.CashToString(currentWageSpent) + "<sprite=4>";
                wageAvailableLabel.text = "" + UtilityFunctions.CashToString(currentWageAvailable) + "<sprite=4>";
            }
            else
            {
                wageSpentCurrentLabel.gameObject.SetActive(true);
                wageAvailableLabel.gameObject.SetActive(true);
                wageSpentCurrentLabel.text = "" + UtilityFunctions.CashToString(currentWageSpent) + "<sprite=4>";
                wageAvailableLabel.text = "" + UtilityFunctions.CashToString(currentWageAvailable) + "<sprite=4>";
            }
        }

    }
}
