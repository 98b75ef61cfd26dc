/*
 * One row in a top-fans list, with name, level and rank labels; tapping it opens that club's page.
 */
using UnityEngine;
using TMPro;

public class FanFaction_TopFans : MonoBehaviour
{
	public TextMeshProUGUI nameText;
	public TextMeshProUGUI levelText;
	public TextMeshProUGUI rankText;
	public long clubID;

	public void GoToClub()
	{
		PageManager.Instance.ShowPage(PageState.Page_Club, PageOptions.GetInstance("club_id", clubID));
	}

}
