/*
 * Shows a league table slide. On show it reads the division, group and league type from page
 * options, or falls back to the stored club data. It posts them to the league endpoint and builds
 * the header, level badge and scroller from the reply. The reply also supplies the division list
 * that the change-league button passes to a modal. LateUpdate keeps two overlay contents following
 * the scroller up to a lock height, where they are pinned.
 */
using EnhancedUI.EnhancedScroller;
using I2.Loc;
using Newtonsoft.Json.Linq;
using Privelia;
using static Privelia.Club;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class SuperLeagueTable_Slide : Slide
{
	public SuperLeagueTableScrollerController superLeagueTableScrollerController;
	public GameObject leagueLevelBadge;
	public TMPro.TextMeshProUGUI labelHeader;
	public TMPro.TextMeshProUGUI leagueLevel;
	public TMPro.TextMeshProUGUI labelSubHeader;
	public GameObject headerObj;
	public CanvasGroup scrollerCanvasGroup;
	public TMPro.TextMeshProUGUI teammanagerLabel;
	public GameObject suPendingObj;
	public SuperLeagueTable_ModalContent changeLeagueModal;

	/// <summary>
	/// LoadData fills these and OnDataSuccess and SetLeagueLevelBadge read them, so they describe
	/// the table that was last requested.
	/// </summary>
	private int groupNumber;
	private int divisionNumber;
	private string leagueType;
	private bool isInSuperLeague;
	private LeaguelLevelType typeOfLeagueCurrent;
	private bool hasLeagueType;
	private bool forcedPremierDivision;
	public MainButton changeLeagueBtn;

	/// <summary>
	/// Stays null until a reply carries super_league_divisions; the change-league button does
	/// nothing before that.
	/// </summary>
	private JToken divisionInfo;
	public GameObject infoAlertObj;
	public GameObject rectHeadForScroller;
	public TMPro.TextMeshProUGUI infoAlertText;
	public RectTransform rectForScroller;


	[Header("Scroll Magic")]
	public EnhancedScroller scroller;
	public Transform scrollMagicContent;
	public int scrollMagicContentOffset;
	public int scrollMagicContentLockPositionY;
	[Header("Scroll Magic - Button")]
	public EnhancedScroller scrollerBtn;
	public Transform scrollMagicBtnContent;
	public int scrollMagicBtnContentOffset;
	public int scrollMagicBtnContentLockPositionY;




	/// <summary>
	/// Copies of the request parameters kept by UpdateActiveValues, with the league type held as a
	/// string.
	/// </summary>
	public int activeValueDivision;
	public int activeValueGroup;
	public string activeValueLeagueType;




	public override string GetSlideName()
	{
		return "- " + ScriptLocalization.Get("Tournaments/Table");
	}

	/// <summary>
	/// Picks the badge text from the league type. Gold gives the Premier Division abbreviation.
	/// Silver or bronze give the Super League abbreviation followed by the division number, so
	/// division 3 gives the abbreviation then 3. Any other type, or no type, shows DataManager's
	/// stored division instead of the parameter.
	/// </summary>
	void SetLeagueLevelBadge(int divisionNumber, bool hasLeagueType, LeaguelLevelType typeOfLeague)
	{
		leagueLevelBadge.SetActive(true);
		if (hasLeagueType)
		{
			leagueLevelBadge.GetComponent<Image>().sprite = ClubLeagueTypeIconFromToken(typeOfLeague);
			if(typeOfLeague == LeaguelLevelType.gold)
            {
				leagueLevel.text = ScriptLocalization.Get("Tournaments/TourneyNames/Premier Division.abbr");
			}
            else if (typeOfLeague == LeaguelLevelType.silver || typeOfLeague == LeaguelLevelType.bronze)
            {
				leagueLevel.text = ScriptLocalization.Get("Tournaments/TourneyNames/Super League.abbr") + divisionNumber;
			}
            else
            {
				leagueLevel.text = DataManager.Instance.DIVISION + string.Empty;
			}
		}
		else
		{
			leagueLevel.text = DataManager.Instance.DIVISION + string.Empty;
		}
	}


	protected override void OnShow()
	{
		teammanagerLabel.text = ScriptLocalization.Get("Clubs/Club") + " / " + ScriptLocalization.Get("Users/Manager");
		// Kept hidden until OnDataSuccess fades it in over 0.2 seconds.
		scrollerCanvasGroup.alpha = 0f;

		changeLeagueBtn.ButtonClick = delegate
		{
			if (divisionInfo != null)
			{
				ConfigManager.Instance.modalConfig.PopSuperLeagueTableModal(divisionInfo, this);
			}
		};

		// Skipped while either modal is open, so showing the slide behind a modal sends no league
		// event.
		if (!Modal.Instance.IsVisible && !Modal_Staff.Instance.IsVisible)
		{
			DeltaDNA_Engage.Engage("league");
		}
		LoadData();

	}





	private void LoadData()
	{
		//Show the loader
		ShowLoadingOverlay(true);

		//Get the values and upload them
		Dictionary<string, string> values = new Dictionary<string, string>();

		//Load the page options from shortcut
		isInSuperLeague = (DataManager.Instance.LEAGUETYPE != LeaguelLevelType.normal);

		PageOptions po = PageManager.Instance.GetPageOptions();
		// Options from a shortcut override the stored club data; a division_type of sl with
		// division_num 2 sends division sl2.
		if (po.Has("division_num"))
		{
			//Load divisionNum
			divisionNumber = po.GetInt("division_num");

			//Load divisionType
			leagueType = po.GetString("division_type");

			//Load group
			groupNumber = po.GetInt("group");

			//Load forced PD Premier Division vs SUperleague
			forcedPremierDivision = po.GetBool("forced_pd");

			//Set league type tpye
			typeOfLeagueCurrent = ClubLeagueTypeFromToken(leagueType, divisionNumber);
			hasLeagueType = true;
			values["division"] = leagueType + divisionNumber;
			values["group"] = groupNumber + string.Empty;
		}
		else
		{
			// keep the old stuff if there is nothing new passed over
			typeOfLeagueCurrent = DataManager.Instance.LEAGUETYPE;
			hasLeagueType = DataManager.Instance.HASLEAGUETYPE;
			groupNumber = DataManager.Instance.GROUP;
			divisionNumber = DataManager.Instance.DIVISION;
			forcedPremierDivision = false;
		}
		UpdateActiveValues(GetLeagueTypeString(typeOfLeagueCurrent), divisionNumber, groupNumber);


		//Request the data
		APICallManager.Instance.Post(values, "tournament/get-league-2", OnDataSuccess);

	}



	/// <summary>
	/// This runs when we get the results from the API
	/// </summary>
	/// <param name="data">A jobject full of response data</param>
	void OnDataSuccess(JObject data)
	{

		if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
		{
			if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["sl_enabled"]))
			{
				DataManager.Instance.SL_ENABLED = data["data"]["sl_enabled"].ToObject<bool>();
			}

			// A season update in progress replaces the table with the pending object and unblocks
			// page sliding instead of building the header.
			if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["season_update"]) && data["data"]["season_update"].ToObject<bool>() == true)
			{
				HideLoadingOverlay();
				this.scroller.gameObject.SetActive(false);
				this.scrollMagicContent.gameObject.SetActive(false);
				PageManager.BlockSliding(false);
				suPendingObj.SetActive(true);
			}
			//Copy the club structure
			else if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["clubs"]) && data["data"]["clubs"].HasValues)
			{

				//Set up the header
				if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["clubs"][0]["league_type"]))
				{
					// The first club's league_type sets the header. forced_pd wins over the reply,
					// and any value other than pd gives the Super League title.
					if (data["data"]["clubs"][0]["league_type"].ToObject<string>().ToLower() == "pd" || forcedPremierDivision)
					{
						labelHeader.text = ScriptLocalization.Get("Tournaments/TourneyNames/Premier Division");
					}
					else if (data["data"]["clubs"][0]["league_type"].ToObject<string>().ToLower() == "sl")
					{
						labelHeader.text = ScriptLocalization.Get("Tournaments/TourneyNames/Super League");
					}
					else
					{
						labelHeader.text = ScriptLocalization.Get("Tournaments/TourneyNames/Super League");
					}
				}
				else
				{
					labelHeader.text = "ERROR"; //Mark this for errors!
				}

				SetLeagueLevelBadge(divisionNumber, hasLeagueType, typeOfLeagueCurrent);



				labelSubHeader.text = ScriptLocalization.Get("Tournaments/Group") + " " + groupNumber;
				// The badge is moved to half the header text's preferred width, so it follows the
				// length of the title.
				leagueLevelBadge.transform.localPosition = new Vector3(labelHeader.preferredWidth / 2, leagueLevelBadge.transform.localPosition.y, leagueLevelBadge.transform.localPosition.z);
				// Clubs outside the Super League get a shifted layout, with the top of the
				// scroller area at -230. Their info alert is centered by offsetting it left by
				// half its text width plus 40.
				if (!isInSuperLeague)
				{
					headerObj.transform.localPosition = Vector3.zero;
					rectHeadForScroller.transform.localPosition = new Vector3(0, 130, 0);
					rectForScroller.offsetMax = new Vector2(rectForScroller.offsetMax.x, -230);

					infoAlertObj.SetActive(true);
					infoAlertText.text = ScriptLocalization.Get("Staff/Staff_modals/Super League");
					infoAlertObj.transform.localPosition = new Vector3((-infoAlertText.preferredWidth / 2) - 40, infoAlertObj.transform.localPosition.y, infoAlertObj.transform.localPosition.z);
				}

				//Load Divisions into the modal
				if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["super_league_divisions"]))
				{
					//Copy the data into the memory
					divisionInfo = data["data"]["super_league_divisions"].ToObject<JToken>();
					changeLeagueBtn.gameObject.SetActive(true);
				}

				//Load and initalize the scroller
				superLeagueTableScrollerController.FillData(data, forcedPremierDivision);
				// Both canvas groups fade in over 0.2 seconds once the scroller is filled.
				LeanTween.alphaCanvas(scrollerCanvasGroup, 1, .2f);
				LeanTween.alphaCanvas(scrollMagicContent.GetComponent<CanvasGroup>(), 1, .2f);

				//Hide the loader
				HideLoadingOverlay();

			}
			else
			{
				// The loading overlay is hidden here too, even when the reply has no clubs.
				HideLoadingOverlay();
			}
		}
		else
		{
			HideLoadingOverlay();
		}
	}






	void UpdateActiveValues(string type, int division, int group)
	{
		activeValueGroup = group;
		activeValueDivision = division;
		activeValueLeagueType = type;
	}


	/// <summary>
	/// Only while the scroller scrolls or tweens, both overlay contents are placed at
	/// ScrollPosition plus scrollMagicContentOffset. For example, with offset 100, lock 300 and
	/// scroll position 250, y is 350, which is above the lock. The contents are then pinned at
	/// their lock heights and the info alert hides. Below the lock, the alert returns for clubs
	/// outside the Super League.
	/// </summary>
	void LateUpdate()
	{
		//move the scroller positions
		if(scroller.IsScrolling || scroller.IsTweening)
		{
			scrollMagicContent.localPosition = new Vector3(0, scroller.ScrollPosition + scrollMagicContentOffset, 0);
			scrollMagicBtnContent.localPosition = new Vector3(0, scroller.ScrollPosition + scrollMagicContentOffset, 0);
			if (scrollMagicContent.localPosition.y > scrollMagicContentLockPositionY)
			{
				if(infoAlertObj.activeSelf)
                {
					infoAlertObj.SetActive(false);
				}
				
				scrollMagicContent.localPosition = new Vector3(0, scrollMagicContentLockPositionY, 0);
				scrollMagicBtnContent.localPosition = new Vector3(0, scrollMagicBtnContentLockPositionY, 0);
			}
			else if(!isInSuperLeague)
            {
				infoAlertObj.SetActive(true);
			}
		}
		
	}
}
