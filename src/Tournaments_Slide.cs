/*
 * Tournament hub screen. Its buttons open the league, cup, champions, fixtures and super league
 * pages, or show a staff modal when a mode is unavailable. OnEnable hides and offsets the frame,
 * binds every button and updates the league notification. OnShow fades and slides the frame in,
 * starts the star animation after 0.6 s and, for non-normal league levels, relabels and rebinds
 * the league button. OnDisable cancels the pending star call and its tweens.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Privelia;

public class Tournaments_Slide : Slide
{

	[Header("Main Windows")]
	public GameObject frameHolder;
	public GameObject starElement;
	public MainButton buttonLeague;
	public MainButton buttonCup;
	public MainButton buttonCup4BoxMode;
	public MainButton buttonFixtures;
	public MainButton buttonChampions;
	public MainButton buttonChampions4BoxMode;
	public MainButton buttonSuperLeague;
	public MainButton buttonMasterLeague;
	public CanvasGroup fadeParent;
	public GameObject leagueNotification;
	public GameObject leagueNotificationIcon;
	public GameObject comingSoonObj;
	public GameObject superLeagueHolder;
	public GameObject masterLeagueHolder;
	public GameObject clFourBoxMode;
	public GameObject cupFourBoxMode;
	public GameObject clFiveBoxMode;
	public GameObject cupFiveBoxMode;

	public override string GetSlideName()
	{
		return string.Empty;
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		// This only switches the coming-soon object on; nothing here switches it off again.
		if (!DataManager.Instance.SL_ENABLED)
		{
			comingSoonObj.SetActive(true);
		}

		// The frame starts hidden and 150 units to the left so that OnShow can fade it in and
		// slide it into place.
		fadeParent.alpha = 0;
		frameHolder.transform.localPosition = new Vector3(-150, 0, 0);
		
		buttonLeague.ButtonClick = () =>
		{
			PageManager.Instance.ShowPage(PageState.Page_Tournaments_League);
			TutorialProgress.MarkEventAsCompleted(TutorialEvent.TOURNAMENTS_LEAGUE_NOTIFICATION);
		};
		buttonCup4BoxMode.ButtonClick = () =>
		{
			PageManager.Instance.ShowPage(PageState.Page_Tournaments_Cup);
		};
		buttonCup.ButtonClick = () =>
		{
			PageManager.Instance.ShowPage(PageState.Page_Tournaments_Cup);
		};
		buttonFixtures.ButtonClick = () =>
		{
			// Tells the club page which slide to open before that page is shown.
			DataManager.Instance.SetClubSlideToOpen("Fixtures");
			PageManager.Instance.ShowPage(PageState.Page_Club);
		};
		buttonMasterLeague.ButtonClick = () =>
		{
			var message = ScriptLocalization.Get ("Staff/Staff_modals/Masters League");
			// Fills the [game] placeholder in the localized text.
			message = message.Replace ("[game]", "Pro 11");

			ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.PRESIDENT, message, ScriptLocalization.Get("Misc/Buttons/Okay"), PageState.Page_Empty);
		};

		buttonChampions4BoxMode.ButtonClick = () =>
		{
			PageManager.Instance.ShowPage(PageState.Page_Tournaments_ChampionsLeagueHub);
		};
		buttonChampions.ButtonClick = () =>
		{
			PageManager.Instance.ShowPage(PageState.Page_Tournaments_ChampionsLeagueHub);
		};
		
		buttonSuperLeague.ButtonClick = () =>
		{
			// SL_ENABLED is checked again at click time, not only when the handler is bound.
			if (DataManager.Instance.SL_ENABLED)
			{
                // The page opens on division 1, type "pd", group 1, with forced_pd set.
                var options = new PageOptions();
                options.Add("division_num", 1);
                options.Add("division_type", "pd");
                options.Add("group", 1);
                options.Add("forced_pd", true);

                // Any open modal is closed before the page switch.
                Modal.Instance.Hide();
				PageManager.Instance.ShowPage(PageState.Page_Tournaments_SuperLeague,options);
			}
			else
			{
				ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.PRESIDENT, ScriptLocalization.Get("Staff/Staff_modals/Super League"), ScriptLocalization.Get("Misc/Buttons/Okay"), PageState.Page_Empty);

			}
				
		};

		// League Notification
		LeagueNotification();
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		// StarShine is scheduled by name, so this string must match the method name.
		CancelInvoke("StarShine");
		LeanTween.cancel(starElement);
	}

	protected override void OnShow()
	{
		Invoke("StarShine", 0.6f);

		// move elements
		LeanTween.moveLocalX(frameHolder, -150, 0f);

		// The frame snaps to x = -150, then fades in over 0.2 s while sliding to 0 between 0.1 s
		// and 0.2 s.
		LeanTween.alphaCanvas(fadeParent, 1, 0.2f);
		LeanTween.moveLocalX(frameHolder, 0, 0.1f).setDelay(0.1f);
		
		// Non-normal league levels show the master league holder and move both five-box mode
		// objects to y = 159. The league button is pointed at the super league page, replacing the
		// handler OnEnable assigned.
		if (DataManager.Instance.LEAGUETYPE != Privelia.Club.LeaguelLevelType.normal)
		{
			buttonLeague.labelText.text = ScriptLocalization.Get("Tournaments/TourneyNames/Super League");
			superLeagueHolder.SetActive(false);
			masterLeagueHolder.SetActive(true);

			clFiveBoxMode.transform.localPosition = new Vector3(0f,159f,0f);
			cupFiveBoxMode.transform.localPosition = new Vector3(0f,159f,0f);

			buttonLeague.ButtonClick = () =>
			{
				PageManager.Instance.ShowPage(PageState.Page_Tournaments_SuperLeague);
				TutorialProgress.MarkEventAsCompleted(TutorialEvent.TOURNAMENTS_LEAGUE_NOTIFICATION);
			};
		}
	}
	
	private void StarShine()
	{
		// Timeline: the star fades in and grows over 0.5 s while spinning two full turns over 0.7
		// s, then shrinks and fades out from 0.5 s to 0.9 s.
		LeanTween.alpha(starElement.GetComponent<RectTransform>(), 1.0f, 0.5f).setEase(LeanTweenType.easeInCubic);
		LeanTween.rotate(starElement, new Vector3(0, 0, 720), 0.7f);
		LeanTween.scale(starElement, new Vector3(1, 1, 1), 0.5f);
		LeanTween.scale(starElement, new Vector3(0, 0, 0), 0.4f).setDelay(0.5f);
		LeanTween.alpha(starElement.GetComponent<RectTransform>(), 0.0f, 0.4f).setEase(LeanTweenType.easeOutCubic).setDelay(0.5f);
	}


	void LeagueNotification()
	{
		// Acts only while LEAGUE_EVENT is not done and once the absolute time difference from
		// CREATED_DATE reaches 28800. Otherwise both notification objects keep their current
		// state.
		if (!TutorialProgress.IsEventCompleted(TutorialEvent.LEAGUE_EVENT))
		{
			if (Mathf.Abs(Pro11Helper.TimeDifferenceDates(DataManager.Instance.CREATED_DATE)) >= 28800)
			{
				if (!TutorialProgress.IsEventCompleted(TutorialEvent.TOURNAMENTS_LEAGUE_NOTIFICATION))
				{
					leagueNotification.SetActive(true);
					leagueNotificationIcon.SetActive(true);
				}
				else
				{
					leagueNotification.SetActive(false);
					leagueNotificationIcon.SetActive(false);
				}
			}
		}
	}
}
