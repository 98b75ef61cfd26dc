/*
 * Own-club hub menu with buttons for overview, staff, stadium, history and achievements. On enable
 * it hides a frame, offsets it and sets localized labels. On show it renders the club kit, tweens
 * the frame in and sets notification badges from the current alerts. While the back button is
 * inactive and the overview badge is on, it plays a looping tutorial arrow and assigns no click
 * handlers to the other four buttons. Otherwise it wires those buttons to their pages.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

public class ClubOwnHub_Slide : Slide
{
	public MainButton btnOverview;
	public MainButton btnStaff;
	public MainButton btnStadium;
	public MainButton btnHistory;
	public MainButton btnAchievements;

	public GameObject notifHistory;
	public GameObject notifOverview;
	public GameObject notifStadium;
	public GameObject notifStaff;
	public GameObject notifAchievements;

	public PhotoShootRequester photoForShirt;
	public CanvasGroup frameObjAlpha;
	public GameObject frameObj;

	public GameObject tutorialArrow;

	protected override void OnEnable()
	{
		base.OnEnable();

		// The frame starts transparent and 150 units to the left, so OnShow can fade it in and
		// slide it to x = 0.
		frameObjAlpha.alpha = 0;
		frameObj.transform.localPosition = new Vector2(-150, 0);

		string fran = ScriptLocalization.Get("Clubs/My [franchise]");
		fran = fran.Replace("[franchise_name_medium]", DataManager.Instance.CLUBNAMEMED);
		btnOverview.labelText.text = fran;
		btnHistory.labelText.text = ScriptLocalization.Get("Clubs/History");
		btnStaff.labelText.text = ScriptLocalization.Get("Staff/Staff");
		btnStadium.labelText.text = ScriptLocalization.Get("Clubs/Stadiums/stadium");
		btnAchievements.labelText.text = ScriptLocalization.Get("Clubs/Achievements");

        btnOverview.ButtonClick = () => {
			// Overview is wired on every enable, outside the tutorial branch, so it stays
			// clickable while the arrow points at it.
			DataManager.Instance.SetClubSlideToOpen("Overview");
			PageManager.Instance.ShowPage(PageState.Page_Club);
		};
    }

	protected override void OnShow()
	{
		photoForShirt.CustomRenderSize = 512;
		photoForShirt.SetTexture(DataManager.Instance.CLUBKIT, true);

		// Fades in over 0.2 s after a 0.05 s delay, then slides to x = 0 over 0.1 s after a 0.1 s
		// delay.
		LeanTween.alphaCanvas(frameObjAlpha, 1, 0.2f).setDelay(.05f);
		LeanTween.moveLocalX(frameObj, 0, 0.1f).setDelay(0.1f);

		NotificationHandler();
	}

	private void NotificationHandler()
    {
		// Badges are cleared first and then switched on for each alert that is still current.
		notifOverview.SetActive(false);
		notifStaff.SetActive(false);
		notifStadium.SetActive(false);
		notifAchievements.SetActive(false);
		if (Alerts.currentAlerts.Contains(Alerts.AlertType.Sponsor))
		{
			notifOverview.SetActive(true);
		}
		if (Alerts.currentAlerts.Contains(Alerts.AlertType.Personnel_LevelUp)) 
		{
			notifStaff.SetActive(true);
		}
		if (Alerts.currentAlerts.Contains(Alerts.AlertType.Stadium))
		{
			notifStadium.SetActive(true);
		}
		if (Alerts.currentAlerts.Contains(Alerts.AlertType.Club_Achievement))
		{
			notifAchievements.SetActive(true);
		}

		// The tutorial case is when no back button is available and a sponsor alert has lit the
		// overview badge.
		if (PageManager.Instance.topAppBar.buttonBack.isActiveAndEnabled == false && notifOverview.activeSelf)
		{
			tutorialArrow.SetActive(true);
			// A loop count of -1 makes the ping-pong repeat until it is cancelled.
			LeanTween.moveLocal(tutorialArrow, new Vector3(304,-46,0), 0.5f).setLoopPingPong(-1);

			// The press tween is turned off on the other buttons, which get no click handler in
			// this branch.
			btnStadium.useTweenOnPress = false;
			btnStaff.useTweenOnPress = false;
			btnHistory.useTweenOnPress = false;
			btnAchievements.useTweenOnPress = false;
        }
		else
		{ 
			btnStaff.ButtonClick = () => {
				DataManager.Instance.SetClubSlideToOpen("Staff");
				PageManager.Instance.ShowPage(PageState.Page_Club, true, 1);
			};
			btnStadium.ButtonClick = () => {
				PageManager.Instance.ShowPage(PageState.Page_Club_Own_Stadium);
			};
			btnHistory.ButtonClick = () => {
				DataManager.Instance.SetClubSlideToOpen("History");
				PageManager.Instance.ShowPage(PageState.Page_Club);
			};
			btnAchievements.ButtonClick = () => {
				PageManager.Instance.ShowPage(PageState.Page_Achievements);
			};
		}
	}
}
