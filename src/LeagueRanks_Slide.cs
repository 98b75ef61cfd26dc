/*
 * Fetches the league club list when the slide is shown and passes it to the ranks scroller.
 * LateUpdate makes a header content follow the scroll position up to a fixed height.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using UnityEngine.UI;
using Privelia;
using I2.Loc;
using EnhancedUI.EnhancedScroller;
using UnityEngine.Serialization;

public class LeagueRanks_Slide : Slide
{
	public LeagueRanksScrollerController leagueRanksScrollerController;
	public JObject clubData;

	[Header("Scroll Magic")]
	public EnhancedScroller scroller;
	public Transform scrollMagicContent;
	public int scrollMagicContentOffset;
	public int scrollMagicContentLockPositionY;

	public override string GetSlideName()
	{
		return "- " + I2.Loc.ScriptLocalization.Get("Page Headers/League-Ranks");
	}

	protected override void OnShow()
	{
		LoadData();
	}

	private void LoadData()
	{
		Dictionary<string, string> postData = new Dictionary<string, string>();

		APICallManager.Instance.Post(postData, "tournament/get-league", OnDataSuccess);
	}

	private void OnDataSuccess(JObject data)
	{
		clubData = data;
		// Only the presence of data is checked, and the response is kept in clubData even when
		// data is absent.
		if (data["data"] != null)
		{
			leagueRanksScrollerController.FillData(clubData);
		}
	}

	private void LateUpdate()
	{
		// Runs only while the scroller is moving, so the content keeps its last position once
		// scrolling stops.
		if (scroller.IsScrolling || scroller.IsTweening)
		{
			scrollMagicContent.localPosition = new Vector3(0, scroller.ScrollPosition + scrollMagicContentOffset, 0);
			// Caps the follow position. With offset 20 and lock 300, a scroll of 250 puts the
			// content at 270, and a scroll of 400 stops it at 300.
			if (scrollMagicContent.localPosition.y > scrollMagicContentLockPositionY)
			{
				scrollMagicContent.localPosition = new Vector3(0, scrollMagicContentLockPositionY, 0);
			}
		}
	}
}
