/*
 * Shows the league standings table for a club. On show it positions the level badge, hides the
 * scroller until data arrives, plays the league tutorial modal once or else sends an engagement
 * call, then posts to tournament/get-league-2. The response sets the badge and level text, then
 * either shows a season-update pending state or fills the scroller controller and fades the table
 * in. It may also prompt once for account connection. LateUpdate keeps scrollMagicContent
 * following the scroller while it moves.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

using EnhancedUI.EnhancedScroller;

using I2.Loc;

using Privelia;

public class LeagueTable_Slide : Slide {

	public LeagueTableScrollerController leagueTableScrollerController;

	public GameObject leagueLevelBadge;

	public TextMeshProUGUI labelHeader;
	public TextMeshProUGUI leagueLevel;

	public CanvasGroup scrollerCanvasGroup;

	public TextMeshProUGUI teammanagerLabel;

	public GameObject suPendingObj;

	[Header("Scroll Magic")]
	public EnhancedScroller scroller;
	public Transform scrollMagicContent;
	/// <summary>
	/// Added to the scroller position when scrollMagicContent is moved in LateUpdate.
	/// </summary>
	public int scrollMagicContentOffset = 0;
	/// <summary>
	/// Upper y limit for scrollMagicContent; LateUpdate clamps its position to this value.
	/// </summary>
	public int scrollMagicContentLockPositionY = 0;

    public override string GetSlideName() {
		return "- " + ScriptLocalization.Get("Tournaments/Table");
	}
    
    protected override void OnShow() {
		// Places the badge at half the header text's preferred width on x, keeping its current y
		// and z.
		leagueLevelBadge.transform.localPosition = new Vector3(labelHeader.preferredWidth/2.0f, leagueLevelBadge.transform.localPosition.y, leagueLevelBadge.transform.localPosition.z);

		teammanagerLabel.text = ScriptLocalization.Get ("Clubs/Club") + " / " + ScriptLocalization.Get ("Users/Manager");

		// The table starts fully transparent and is faded in only after a successful fill in
		// OnDataSuccess.
		scrollerCanvasGroup.alpha = 0f;

        // The first visit shows the secretary modal and marks the event completed, so later visits
        // take the engagement branch.
        if (!TutorialProgress.IsEventCompleted(TutorialEvent.LEAGUE_EVENT))
        {
            ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.SECRETARY, ScriptLocalization.Get("Staff/Staff_modals/Finish top 7"),ScriptLocalization.Get("Misc/Buttons/Okay"), PageState.Page_Empty, 0);
            DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), 3, 9, 10, 2);
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.LEAGUE_EVENT);
        }
        else
        {
            DeltaDNA_Engage.Engage("league");
        }

		TutorialProgress.MarkEventAsCompleted (TutorialEvent.TOURNAMENTS_LEAGUE_NOTIFICATION);

        LoadData();
	}

    private void LoadData() {
		ShowLoadingOverlay(true);

		Dictionary<string, string> post = new Dictionary<string, string> ();

		PageOptions pageOptions = PageManager.Instance.GetPageOptions ();

		// A club_id of 0 falls back to the logged-in user's own club.
		long id = pageOptions.GetLong ("club_id");
		if (id != 0) {
			post ["club_id"] = id + "";
		} else {
			post ["club_id"] = DataManager.Instance.CLUBID + "";
		}

		if (pageOptions.Has("division_num")) {
			post ["division"] = pageOptions.GetString("division_type") + pageOptions.GetInt ("division_num");
			post ["group"] = pageOptions.GetInt ("group") + "";
		}

		APICallManager.Instance.Post(post, "tournament/get-league-2", OnDataSuccess);

	}

	private void OnDataSuccess(JObject data) {

		PageOptions pageOptions = PageManager.Instance.GetPageOptions ();

		// The badge and level text come from the requested division when one is given, else from
		// the user's stored league type; without either, only the bare division number is shown
		// and the badge sprite stays unchanged.
		if (pageOptions.Has ("division_num")) {
			Club.LeaguelLevelType clubLeagueType = Club.ClubLeagueTypeFromToken (pageOptions.GetString ("division_type"), pageOptions.GetInt ("division_num"));
			leagueLevelBadge.GetComponent<Image>().sprite = Club.ClubLeagueTypeIconFromToken(clubLeagueType);
			leagueLevel.text = Club.GetLeagueDivisionText (clubLeagueType, pageOptions.GetInt ("division_num"));
		} else if (DataManager.Instance.HASLEAGUETYPE) {
			leagueLevelBadge.GetComponent<Image>().sprite = Club.ClubLeagueTypeIconFromToken(DataManager.Instance.LEAGUETYPE);
			leagueLevel.text = Club.GetLeagueDivisionText (DataManager.Instance.LEAGUETYPE, DataManager.Instance.DIVISION);
		} else {
			leagueLevel.text = DataManager.Instance.DIVISION + "";
		}


        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            // Stores the server's sl_enabled flag in DataManager whenever the response includes
            // it.
            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["sl_enabled"]))
            {
                DataManager.Instance.SL_ENABLED = data["data"]["sl_enabled"].ToObject<bool>();
            }

            // During a season update the table and scroll content are hidden, sliding is unblocked
            // and the pending object is shown instead of standings.
            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["season_update"]) && data["data"]["season_update"].ToObject<bool>())
            {
                HideLoadingOverlay();

                scroller.gameObject.SetActive(false);
                scrollMagicContent.gameObject.SetActive(false);
                
                PageManager.BlockSliding(false);

                suPendingObj.SetActive(true);
            }
            else if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["clubs"]) && data["data"]["clubs"].HasValues)
            {
                leagueTableScrollerController.FillData(data);

                LeanTween.alphaCanvas(scrollerCanvasGroup, 1f, 0.2f);
			    LeanTween.alphaCanvas(scrollMagicContent.GetComponent<CanvasGroup>(), 1f, 0.2f);

			    HideLoadingOverlay();
            }
            else
            {
                HideLoadingOverlay();
            }

            // The connect check runs at most once while DataManager's flag stays set, and is
            // skipped while a staff modal is instantiated.
            if (!DataManager.Instance.HasCheckLeagueConnectedStatus && !Modal_Staff.IsInstantiated)
            {
                DataManager.Instance.HasCheckLeagueConnectedStatus = true;
                // Applies when either Google Play Games is initiated but not authenticated, or
                // Facebook is initialized but not logged in.
                if ((DraroLin.GooglePlayGames.Instance.IsInitiated && !DraroLin.GooglePlayGames.Instance.IsAuthenticated) || (Facebook.Unity.FB.IsInitialized && !Facebook.Unity.FB.IsLoggedIn))
                {
                    // The first threshold, 691200, prompts only while LEAGUE_CONNECT_EVENT_ONCE is
                    // unset; the second, 30 * 24 * 3600 = 2592000, prompts even after that event
                    // is marked.
                    if ((Mathf.Abs(Pro11Helper.TimeDifferenceDates(DataManager.Instance.CREATED_DATE)) >= 691200f && !TutorialProgress.IsEventCompleted(TutorialEvent.LEAGUE_CONNECT_EVENT_ONCE)) || (Mathf.Abs(Pro11Helper.TimeDifferenceDates(DataManager.Instance.CREATED_DATE)) >= 30 * 24 * 3600))
                    {
                        TutorialProgress.MarkEventAsCompleted(TutorialEvent.LEAGUE_CONNECT_EVENT_ONCE);
                        ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.SECRETARY, ScriptLocalization.Get("Users/Settings/Connect to never lose your club"), ScriptLocalization.Get("Users/Connect"), PageState.Page_Settings, 1);
                    }
                }
            }
        }
        else
        {
            HideLoadingOverlay();
        }
	}

	private void LateUpdate()
	{
		// Only while the scroller drags or tweens does the content follow it, at its position plus
		// scrollMagicContentOffset.
		if (scroller.IsScrolling || scroller.IsTweening)
		{
			scrollMagicContent.localPosition = new Vector3(0, scroller.ScrollPosition + scrollMagicContentOffset, 0);
			// Clamps y so the content never rises above scrollMagicContentLockPositionY.
			if (scrollMagicContent.localPosition.y > scrollMagicContentLockPositionY) {
				scrollMagicContent.localPosition = new Vector3 (0, scrollMagicContentLockPositionY, 0);
			}
		}
	}

}
