/*
 * One dial tick. Its image is yellow for lit overtime minutes, blue for other lit minutes and
 * white when off.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinuteHand : MonoBehaviour
{
    public Image minuteIndicator;

    public void SetIndicator(bool on, bool overtime)
    {
        if (on)
        {
            if (overtime)
            {
				minuteIndicator.color = ColorSwatches.BGYellowFullAlpha;
            }
            else
            {
				minuteIndicator.color = ColorSwatches.TextBlue;
            }
        }
        else
        {
			minuteIndicator.color = ColorSwatches.BGWhite;
        }

    }
}
