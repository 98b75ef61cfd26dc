/*
 * Fills one row of the match event feed: the minute, up to two icon and name pairs, and a shirt
 * image for the club behind the event. SetTitle stores the controller before SetMin, which reads
 * its match state. The row is marked important when the first icon is a goal, card or penalty.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MatchEventTitleRow : MonoBehaviour 
{
	public TextMeshProUGUI text_Min;

	public Transform t_icon1;
	public TextMeshProUGUI text_Name1;

	public Transform t_icon2;
	public TextMeshProUGUI text_Name2;


	public Transform penalties;
    private MatchController _matchController;
	public bool importantEvent;

	public PhotoShootRequester photoForShirt;

	public void SetTitle(int min, string teamColor, MatchController.MatchIcon type, string name1, MatchController.MatchIcon type2, string name2, MatchController controller, long clubId)
	{
        _matchController = controller;
        // The shirt is switched off just before the check, so the block below runs on each call. A
        // clubId matching neither team leaves the shirt shown without a new texture.
        photoForShirt.gameObject.SetActive(false);
		SetMin (min);

		if (!photoForShirt.gameObject.activeSelf)
		{
			photoForShirt.gameObject.SetActive(true);
			if (clubId == _matchController.homeTeamId)
			{
				photoForShirt.SetTexture(_matchController.homeClub.kit, ConfigManager.Instance.colorConfig.photoShootBackgroundGrey, true);
			}
			else if (clubId == _matchController.awayTeamId)
            {
                photoForShirt.SetTexture(_matchController.awayClub.kit, ConfigManager.Instance.colorConfig.photoShootBackgroundGrey, true);
            }

		}

		// The first icon container is never hidden, and NONE simply adds no icon there; the second
		// container is hidden for NONE.
		if (type != MatchController.MatchIcon.NONE) {
			AddIcon (type, t_icon1);
		} 

		text_Name1.text = name1;

		if (type2 != MatchController.MatchIcon.NONE) {
			t_icon2.gameObject.SetActive (true);
			AddIcon (type2, t_icon2);
		} 
		else {
			t_icon2.gameObject.SetActive (false);
		}

		text_Name2.text = name2;
		// Only the first icon decides this flag, and here it is only ever set, never cleared.
		switch (type) {
		case MatchController.MatchIcon.GOAL:
		case MatchController.MatchIcon.RED:
		case MatchController.MatchIcon.YELLOW:
		case MatchController.MatchIcon.YELLOWRED:
		case MatchController.MatchIcon.PENALTY:
		case MatchController.MatchIcon.PENALTYMISS:
			importantEvent = true;
			break;
		default:
			break;
		}
	}


	/// <summary>
	/// Examples: 45 gives 45'; 93 in INJURYTIME gives 90' +3; 105 in either extra time gives 105'.
	/// Past 90 in PENALTIES or ENDGAME, the minute is hidden and the penalties marker shown. Any
	/// other case past 90 writes the minute only in a live match and otherwise leaves the text
	/// unchanged.
	/// </summary>
	private void SetMin(int min)
	{
		if (min <= 90)
		{
			text_Min.text = min + "'";
		}
		else if (min > 90 && _matchController.matchState == MatchController.MatchState.INJURYTIME)
			text_Min.text = "90' +" + (min - 90);

		else if (_matchController.matchState == MatchController.MatchState.FIRSTEXTRATIME || _matchController.matchState == MatchController.MatchState.SECONDEXTRATIME) 
			text_Min.text = min + "'";

		else if (_matchController.matchState == MatchController.MatchState.PENALTIES) 
		{
			text_Min.gameObject.SetActive (false);
			penalties.gameObject.SetActive (true);
		}

		else if (_matchController.matchState == MatchController.MatchState.ENDGAME) 
		{
			text_Min.gameObject.SetActive (false);
			penalties.gameObject.SetActive (true);
		}

		else if (_matchController.matchRunningType == MatchController.MatchRunningType.LIVEMATCH) 
		{
			text_Min.text = min + "'";
		}
	}

	/// <summary>
	/// Builds a new Image under the container on each call, with a preferred 30 by 30 size set
	/// through LayoutElement so a layout group on the container can size it. NONE leaves the image
	/// without a sprite.
	/// </summary>
	private void AddIcon(MatchController.MatchIcon type, Transform container)
	{
		GameObject holder = new GameObject ();
		Image img = holder.AddComponent<Image> ();
		img.preserveAspect = true;
		switch(type)
		{
		case MatchController.MatchIcon.NONE:
			break;
		case MatchController.MatchIcon.MOM:
			img.sprite = ConfigManager.Instance.iconsConfig.matchMom;
			break;
		case MatchController.MatchIcon.GOAL:
			img.sprite = ConfigManager.Instance.iconsConfig.matchGoal;
			break;
		case MatchController.MatchIcon.RED:
			img.sprite = ConfigManager.Instance.iconsConfig.matchRed;
			break;
		case MatchController.MatchIcon.YELLOW:
			img.sprite = ConfigManager.Instance.iconsConfig.matchYellow;
			break;
		case MatchController.MatchIcon.YELLOWRED:
			img.sprite = ConfigManager.Instance.iconsConfig.matchYellowRed;
			break;
		case MatchController.MatchIcon.INJURY:
			img.sprite = ConfigManager.Instance.iconsConfig.matchInjury;
			break;
		case MatchController.MatchIcon.SUBIN:
			img.sprite = ConfigManager.Instance.iconsConfig.matchSubIn;
			break;
		case MatchController.MatchIcon.SUBOUT:
			img.sprite = ConfigManager.Instance.iconsConfig.matchSubOut;
			break;
		case MatchController.MatchIcon.SHOTON:
			img.sprite = ConfigManager.Instance.iconsConfig.matchShotON;
			break;
		case MatchController.MatchIcon.SHOTOFF:
			img.sprite = ConfigManager.Instance.iconsConfig.matchShotOFF;
			break;
		case MatchController.MatchIcon.PENALTY:
			img.sprite = ConfigManager.Instance.iconsConfig.matchPenalty;
			break;
		case MatchController.MatchIcon.PENALTYMISS:
			img.sprite = ConfigManager.Instance.iconsConfig.matchPenaltyMiss;
			break;
		}
		UtilityFunctions.SetGameObjectParent (holder, container);
		LayoutElement elem = holder.AddComponent<LayoutElement> ();
		elem.preferredWidth = 30f;
		elem.preferredHeight = 30f;
	}

}
