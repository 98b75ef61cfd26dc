/*
 * Fills one recycled row of the club search list from a ClubSearch_ScrollerData. SetData either
 * switches the row to its "no clubs found" state or shows the manager, flag, world rank, team
 * name, league badge, shirt and profile picture, then stores the ids and hooks the row's button to
 * GoToClubPage. OnDisable removes that hook and cancels tweens on the club object.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using TMPro;
using I2.Loc;
using UnityEngine.UI;
using Privelia;
using Newtonsoft.Json.Linq;

public class ClubSearchRow : EnhancedScrollerCellView
{
	public GameObject profilePictureObj;
	public GameObject shirtObj;
	public GameObject managerObj;
	public GameObject clubObject;
	public GameObject leagueLevelObj;
	public GameObject worldRankObj;
	public GameObject emptyObj;
	private Club.LeaguelLevelType typeOfLeague;
	public Image leagueTypeSprite;

	public TextMeshProUGUI managerName;
	public TextMeshProUGUI teamName;
	public TextMeshProUGUI leagueDivision;
	public TextMeshProUGUI emptyText;
	public string leagueType;
	public int leagueLevel;
	private long id, userID;
	public PhotoShootRequester photoShootRequester;
	public ProfilePicture profilePic;
	public TextMeshProUGUI worldRank;
	public Image cellBG;
	public Image managerIcon;
	public Image nationality;
	public Image profilePictureBG;
	public Sprite orangeSprite, greenSprite;
	public Sprite profilePicSprite;
	private ClubKit clubKit;
	public MainButton clubBtn;

	void OnDisable()
	{
		clubBtn.ButtonClick -= GoToClubPage;
		LeanTween.cancel(clubObject);
	}

	/// <summary>
	/// Hides the content blocks and shows the localized empty message; clubObject is left as it is
	/// here.
	/// </summary>
	public void SetDataEmpty()
	{
		profilePictureObj.SetActive(false);
		shirtObj.SetActive(false);
		managerObj.SetActive(false);
		leagueLevelObj.SetActive(false);
		worldRankObj.SetActive(false);
		emptyObj.SetActive(true);
		emptyText.text = ScriptLocalization.Get("Game/No clubs found");
	}

	public void SetData(ClubSearch_ScrollerData data)
	{
		// The placeholder row the controller adds when a search finds no clubs has only this flag
		// set, so it has to stop here before any other field is read.
		if(data.empty)
		{
			SetDataEmpty();
			return;
		}
		profilePictureObj.SetActive(true);
		shirtObj.SetActive(true);
		managerObj.SetActive(true);
		leagueLevelObj.SetActive(true);
		worldRankObj.SetActive(true);
		clubObject.SetActive(true);
		emptyObj.SetActive(false);
		cellBG.sprite = greenSprite;
		profilePictureBG.sprite = profilePicSprite;
		managerName.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
		teamName.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);

		if(data != null)
		{
			// The flag is placed after the name. If the text is wider than its box, the box width
			// is used; otherwise the text width minus 65 is used; -127 is added in both cases.
			// Example: a box of 300 with text of 200 gives 135 - 127 = 8, and text of 350 gives
			// 300 - 127 = 173.
			float horizontalPosValue = 0f;
			float flagOffsetX = -127f;
			managerName.text = data.managerName;
			if(managerName.preferredWidth > managerName.rectTransform.sizeDelta.x)
			{
				horizontalPosValue = managerName.rectTransform.sizeDelta.x;
			}
			else
			{
				horizontalPosValue = managerName.preferredWidth - 65f;
			}

			nationality.sprite = ConfigManager.Instance.flagConfig.GetFlagSprite(data.nationality);
			nationality.gameObject.transform.localPosition = new Vector3(horizontalPosValue + flagOffsetX, 0f, 0f);

			worldRank.text = data.rank.ToString();
			teamName.text = data.teamName;
			// leagueLevel has to be set before SetLeagueLevelBadge, because its fallback branches
			// print this field instead of the divisionNumber argument.
			leagueLevel = data.leagueDivision;
			typeOfLeague = Club.ClubLeagueTypeFromToken(data.leagueType, data.leagueDivision);
			leagueTypeSprite.sprite = Privelia.Club.ClubLeagueTypeIconFromToken(typeOfLeague);
			SetLeagueLevelBadge(leagueLevel, true, typeOfLeague);
			managerIcon.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
			clubKit = data.clubKit;
			id = data.id;
			userID = data.userID;
			photoShootRequester.photoType = PlayerModel.ViewModes.SHIRT;
			photoShootRequester.SetTexture(clubKit, true);
			profilePic.SetPicture(userID);
			clubBtn.ButtonClick += GoToClubPage;
		}
	}

	/// <summary>
	/// Opens the club page with the stored id passed as "club_id", then hides the shared Modal
	/// instance.
	/// </summary>
	public void GoToClubPage()
	{
		PageManager.Instance.ShowPage (PageState.Page_Club, PageOptions.GetInstance("club_id", id));
		Modal.Instance.Hide();
	}

	/// <summary>
	/// Gold shows the premier abbreviation on its own. Silver and bronze add the division number
	/// after the super league abbreviation, so silver division 3 shows that abbreviation followed
	/// by "3". Any other type, or hasLeagueType false, shows leagueLevel as plain text.
	/// </summary>
	private void SetLeagueLevelBadge(int divisionNumber, bool hasLeagueType, Club.LeaguelLevelType typeLeague)
	{
		if (hasLeagueType)
		{
			if (typeLeague == Club.LeaguelLevelType.gold)
			{
				leagueDivision.text = ScriptLocalization.Get("Tournaments/TourneyNames/Premier Division.abbr");
			}
			else if (typeLeague == Club.LeaguelLevelType.silver || typeLeague == Club.LeaguelLevelType.bronze)
			{
				leagueDivision.text = ScriptLocalization.Get("Tournaments/TourneyNames/Super League.abbr") + divisionNumber;
			}
			else
			{
				leagueDivision.text = leagueLevel + string.Empty;
			}
		}
		else
		{
			leagueDivision.text = leagueLevel + string.Empty;
		}
	}
}
