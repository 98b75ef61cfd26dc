/*
 * Shows the match minute as a 60-tick dial plus text. The first SetClock call creates 60
 * MinuteHand copies parented to this transform and rotated around its center. Every call then
 * lights the ticks below the analog minute and, unless dontSetMin is true, writes the minute text
 * into the relive panel.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class MatchClock : MonoBehaviour {
	[Header("Panels")]
	public Transform panel_Relive;
	public Transform panel_Live;

	[Header("Texts")]
	public TextMeshProUGUI text_Relive;
	public TextMeshProUGUI text_ReliveInjury;

	public TextMeshProUGUI text_Live;
	public TextMeshProUGUI text_LiveInjury;

	[Header("Clock")]
	public MinuteHand minuteHand;

	private bool initialized = false;

	public List<MinuteHand> minutes = new List<MinuteHand>();

	private void InitClock()
	{
		if (initialized)
		{
			return;
		}
		
		// The initialized flag stops later calls from adding another 60 ticks.
		for (int i = 0; i < 60; i++)
		{
			MinuteHand min = Instantiate(minuteHand);
			SetPositioning(min, i);
			minutes.Add(min);
		}

		initialized = true;
	}

	/// <summary>
	/// Ticks below analogMin are lit, and lit ticks from 45 on use the overtime color. Example:
	/// analogMin 48 lights ticks 0 to 47, with 45 to 47 yellow.
	/// </summary>
	void SetIndicator(int analogMin)
	{
		
		for (int i = 0; i < minutes.Count; i++)
		{
			minutes[i].SetIndicator((i < analogMin), (i >= 45));
		}
	}

	public void SetClock(int analogMin, int realMin, int injurtyTimeMin, bool dontSetMin)
	{
		InitClock();

		SetIndicator(analogMin);

		if (!dontSetMin)
		{
			panel_Relive.gameObject.SetActive(true);
		

			if (Config.DEBUG)
			{
				Debug.Log("SET CLOCK  injurtyTimeMin: " + injurtyTimeMin);
			}

			// A positive injury value fixes the main text at 90 and shows +n beside it. Otherwise
			// the text is the total minute with an apostrophe, for example 60'.
			if (injurtyTimeMin > 0)
			{
				text_Relive.text = "90";
				text_ReliveInjury.text = "+" + injurtyTimeMin;

				if (Config.DEBUG)
				{
					Debug.Log("SET CLOCK  text_Relive.text: " + text_Relive.text + " text_ReliveInjury.text: " + text_ReliveInjury.text);
				}
			}
			else
			{
				text_Relive.text = realMin + "'";
				text_ReliveInjury.text = string.Empty;

				if (Config.DEBUG)
				{
					Debug.Log("SET CLOCK  text_Relive.text: " + text_Relive.text + " text_ReliveInjury.text: " + text_ReliveInjury.text);
				}
			}

		}
	}

	private void SetPositioning(MinuteHand min, int minVal)
	{
		Transform trans = min.GetComponent<Transform>();
		trans.SetParent(transform);
		trans.localPosition = Vector3.zero;
		trans.localScale = new Vector3(1, 1, 1);
		
		
		RectTransform rect = min.GetComponent<RectTransform>();
		rect.anchorMin = new Vector2(0.5f, 0.5f);
		rect.anchorMax = new Vector2(0.5f, 0.5f);
		rect.pivot = new Vector2(0.5f, 0.0f);
		
		// With the pivot at bottom center, tick i turns by -6i - 3 degrees, so 60 ticks cover the
		// full circle: tick 0 at -3 and tick 59 at -357.
		float angle = (minVal * -6) - 3.0f;
	
		rect.localRotation = Quaternion.Euler(0, 0, angle);
	}


}
