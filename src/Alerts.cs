/*
 * Keeps the game's active menu alerts in two static lists: currentAlerts holds alert types and
 * currentAlertsInt holds a separate list of numeric codes, where several types share one code.
 * UpdateAlerts rebuilds both lists from a server JSON object and from local tutorial state, then
 * has the top bar's BurgerMenu redraw its notifications. The Show and Hide helpers add or remove
 * single alerts between updates and redraw in the same way. Every caller shares both lists, so any
 * change is seen by whatever reads them next.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class Alerts
{
	/// <summary>
	/// Values start at 1 and count up, so Next_Match is 1, TrainingCamp 8, Squad 16 and Fan_League
	/// 21. These are not the codes stored in currentAlertsInt: TrainingCamp is stored as 4 and
	/// Squad as 9.
	/// </summary>
	public enum AlertType
	{
		Next_Match = 1,
		Tactics,
		Youth_Academy,
		Training,
		Sponsor,
		Inbox,
		Friends_Center,
		TrainingCamp,
		Personnel_LevelUp,
		CashInject,
		Shop,
		Help,
		Transfer,
		Tournaments,
		FanMenu,
		Squad,
		Stadium,
		Personal_Training,
		Club_Achievement,
		Fan_Section,
		Fan_League
	}

	public static AlertType alertType;

	public static List<AlertType> currentAlerts = new List<AlertType>();

	/// <summary>
	/// Code 4 is shared by Training, Personal_Training and TrainingCamp; code 5 by Sponsor,
	/// Personnel_LevelUp, Stadium and Club_Achievement; code 8 by the three fan alerts. The list
	/// can therefore hold the same number more than once.
	/// </summary>
	public static List<int> currentAlertsInt = new List<int>();

	public static void UpdateAlerts(JToken alertData)
	{
		// Both lists are cleared first, so an alert missing from alertData disappears unless the
		// squad handler or a tutorial clause below adds it back.
		currentAlerts.Clear();
		currentAlertsInt.Clear();
		HelpShiftAlertHandler();
		// The squad handler runs before the loop, so if it adds Squad, a "squad" key set to 1 is
		// then skipped by the Contains check.
		SquadTutorialAlertHandler();
		// An object with no values skips the loop and the shop2 call, but the redraw at the end
		// still runs.
		if (alertData.HasValues)
		{
			// Each key is tested against every branch, and keys that match none are ignored. The
			// key is compared before its value is read, so the value is converted to int only for
			// a matching key and must equal 1.
			foreach (KeyValuePair<string, JToken> item in alertData.ToObject<JObject>())
			{
				if (item.Key == "next_match" && item.Value.ToObject<int>() == 1 && !currentAlerts.Contains(AlertType.Next_Match))
				{
					currentAlerts.Add(AlertType.Next_Match);
					currentAlertsInt.Add(1);
				}
				if (item.Key == "tactics" && item.Value.ToObject<int>() == 1 && !currentAlerts.Contains(AlertType.Tactics))
				{
					currentAlerts.Add(AlertType.Tactics);
					currentAlertsInt.Add(2);
				}
				if (item.Key == "youth_academy" && item.Value.ToObject<int>() == 1 && !currentAlerts.Contains(AlertType.Youth_Academy))
				{
					currentAlerts.Add(AlertType.Youth_Academy);
					currentAlertsInt.Add(3);
				}
				if (item.Key == "training" && item.Value.ToObject<int>() == 1 && !currentAlerts.Contains(AlertType.Training))
				{
					currentAlerts.Add(AlertType.Training);
					currentAlertsInt.Add(4);
				}
				if (item.Key == "personal_training" && item.Value.ToObject<int>() == 1 && !currentAlerts.Contains(AlertType.Personal_Training))
				{
					currentAlerts.Add(AlertType.Personal_Training);
					currentAlertsInt.Add(4);
				}
				// The training camp alert also needs the EASYSCORE3 tutorial event to be done, or
				// the TimeDifferenceTwoDates result for the creation date to be above 5.
				if (item.Key == "training_camp" && item.Value.ToObject<int>() == 1 && !currentAlerts.Contains(AlertType.TrainingCamp) && (TutorialProgress.IsEventCompleted(TutorialEvent.MINIGAME_EASYSCORE3) || Pro11Helper.TimeDifferenceTwoDates(DataManager.Instance.CREATED_DATE) > 5))
				{
					currentAlerts.Add(AlertType.TrainingCamp);
					currentAlertsInt.Add(4);
				}
				if (item.Key == "sponsor" && item.Value.ToObject<int>() == 1 && !currentAlerts.Contains(AlertType.Sponsor))
				{
					currentAlerts.Add(AlertType.Sponsor);
					currentAlertsInt.Add(5);
				}
				if (item.Key == "personnel_levelup" && item.Value.ToObject<int>() == 1 && !currentAlerts.Contains(AlertType.Personnel_LevelUp))
				{
					currentAlerts.Add(AlertType.Personnel_LevelUp);
					currentAlertsInt.Add(5);
				}
				// The tutorial clause does not depend on the key. While it holds, Stadium is added
				// on the first item, whatever that item's key is, and the Contains check stops
				// later items from adding it again.
				if (!currentAlerts.Contains(AlertType.Stadium) && ((item.Key == "stadium" && item.Value.ToObject<int>() == 1) || 
				    (TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_SHOW_ALERT) && 
				     TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_COMPLETED) && 
				     !TutorialProgress.IsEventCompleted(TutorialEvent.STADIUM_AFTER_TRANSFER_TWO_DONE))))
				{
					currentAlerts.Add(AlertType.Stadium);
					currentAlertsInt.Add(5);
				}
				if (item.Key == "club_achievement" && item.Value.ToObject<int>() == 1 && !currentAlerts.Contains(AlertType.Club_Achievement))
				{
					currentAlerts.Add(AlertType.Club_Achievement);
					currentAlertsInt.Add(5);
				}
				if (item.Key == "inbox" && item.Value.ToObject<int>() == 1 && !currentAlerts.Contains(AlertType.Inbox))
				{
					currentAlerts.Add(AlertType.Inbox);
					currentAlertsInt.Add(6);
				}
				if (item.Key == "friends" && item.Value.ToObject<int>() == 1 && !currentAlerts.Contains(AlertType.Friends_Center))
				{
					currentAlerts.Add(AlertType.Friends_Center);
					currentAlertsInt.Add(7);
				}
				if (item.Key == "fanmenu" && item.Value.ToObject<int>() == 1 && !currentAlerts.Contains(AlertType.FanMenu))
				{
					currentAlerts.Add(AlertType.FanMenu);
					currentAlertsInt.Add(8);
				}
				if (item.Key == "fansection" && item.Value.ToObject<int>() == 1 && !currentAlerts.Contains(AlertType.Fan_Section))
				{
					currentAlerts.Add(AlertType.Fan_Section);
					currentAlertsInt.Add(8);
				}
				if (item.Key == "fanleague" && item.Value.ToObject<int>() == 1 && !currentAlerts.Contains(AlertType.Fan_League))
				{
					currentAlerts.Add(AlertType.Fan_League);
					currentAlertsInt.Add(8);
				}
				if (item.Key == "squad" && item.Value.ToObject<int>() == 1 && !currentAlerts.Contains(AlertType.Squad))
				{
					currentAlerts.Add(AlertType.Squad);
					currentAlertsInt.Add(9);
				}
				if (item.Key == "cashinject" && item.Value.ToObject<int>() == 1 && !currentAlerts.Contains(AlertType.CashInject))
				{
					currentAlerts.Add(AlertType.CashInject);
					currentAlertsInt.Add(10);
				}
				if (item.Key == "shop" && item.Value.ToObject<int>() == 1 && !currentAlerts.Contains(AlertType.Shop))
				{
					currentAlerts.Add(AlertType.Shop);
					currentAlertsInt.Add(11);
				}
				if (item.Key == "help" && item.Value.ToObject<int>() == 1 && !currentAlerts.Contains(AlertType.Help))
				{
					currentAlerts.Add(AlertType.Help);
					currentAlertsInt.Add(12);
				}
				// Transfer works the same way: it is forced on while the transfer alert event is
				// marked but its completion event is not, whatever the key.
				if (!currentAlerts.Contains(AlertType.Transfer) && ((item.Key == "transfer" && item.Value.ToObject<int>() == 1) || 
				    (TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_SHOW_ALERT) && 
				     !TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_COMPLETED))))
				{
					currentAlerts.Add(AlertType.Transfer);
					currentAlertsInt.Add(13);
				}
				if (item.Key == "tournaments" && item.Value.ToObject<int>() == 1 && !currentAlerts.Contains(AlertType.Tournaments))
				{
					currentAlerts.Add(AlertType.Tournaments);
					currentAlertsInt.Add(14);
				}
			}
			// shop2 is read from alertData after the loop and is passed on only when alertData has
			// values.
			PageManager.Instance.GetTopBar().gameObject.GetComponent<BurgerMenu>().ShowProOfferNotification(alertData["shop2"]);
		}
		PageManager.Instance.GetTopBar().gameObject.GetComponent<BurgerMenu>().ShowNotifications();
	}

	/// <summary>
	/// Only currentAlerts is changed; the matching code stays in currentAlertsInt.
	/// </summary>
	public static void RemoveAlert(AlertType alertToRemove)
	{
		currentAlerts.Remove(alertToRemove);
	}

	/// <summary>
	/// List.Remove drops only the first matching code. With Training and Personal_Training both
	/// present, RemoveAlert(4) leaves one 4 in the list.
	/// </summary>
	public static void RemoveAlert(int i)
	{
		currentAlertsInt.Remove(i);
	}

	/// <summary>
	/// Only asks the BurgerMenu to redraw. Inside UpdateAlerts it runs right after the lists are
	/// cleared.
	/// </summary>
	public static void HelpShiftAlertHandler()
	{
		PageManager.Instance.GetTopBar().gameObject.GetComponent<BurgerMenu>().ShowNotifications();
	}

	public static void SquadTutorialAlertHandler()
	{
		int minHoursSinceCreation = 1;
		int maxHoursSinceCreation = 72;
		// The time difference from the creation date is taken as an absolute value and divided by
		// 3600, and the result must lie strictly between 1 and 72. For example, 7200 gives 2 and
		// passes, while 3600 gives exactly 1 and fails. A creation date of 0 fails, and outside
		// this window the lists are left untouched.
		if (Mathf.Abs(Pro11Helper.TimeDifferenceDates(DataManager.Instance.CREATED_DATE)) / 3600f > (float)minHoursSinceCreation && Mathf.Abs(Pro11Helper.TimeDifferenceDates(DataManager.Instance.CREATED_DATE)) / 3600f < (float)maxHoursSinceCreation && DataManager.Instance.CREATED_DATE != 0)
		{
			// First stage: none of the three sell-player events is done. Second stage: the
			// sell-player notice is done but neither the personal-training notice nor personal
			// training itself is done. Any other state removes the squad alert.
			if (!TutorialProgress.IsEventCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_EVENT) && !TutorialProgress.IsEventCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_EVENT_OPENCARD) && !TutorialProgress.IsEventCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_NOTIF))
			{
				ShowSquadNotif();
			}
			else if (TutorialProgress.IsEventCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_NOTIF) && !TutorialProgress.IsEventCompleted(TutorialEvent.SQUAD_CHECK_PT_NOTIF) && !TutorialProgress.IsEventCompleted(TutorialEvent.PERSONAL_TRAINING_DONE))
			{
				ShowSquadNotif();
			}
			else
			{
				RemoveSquadNotif();
			}
		}
	}

	public static void RemoveSquadNotif()
	{
		currentAlerts.Remove(AlertType.Squad);
		currentAlertsInt.Remove(9);
		PageManager.Instance.GetTopBar().gameObject.GetComponent<BurgerMenu>().ShowNotifications();
	}

	/// <summary>
	/// Adds with no check for an existing entry, so each call appends one Squad and one 9.
	/// </summary>
	public static void ShowSquadNotif()
	{
		currentAlerts.Add(AlertType.Squad);
		currentAlertsInt.Add(9);
		PageManager.Instance.GetTopBar().gameObject.GetComponent<BurgerMenu>().ShowNotifications();
	}

	/// <summary>
	/// Marking SHOW_ALERT makes every later UpdateAlerts keep Transfer through its tutorial clause
	/// until HideTransferNotif marks the COMPLETED event.
	/// </summary>
	public static void ShowTransferNotif()
	{
		TutorialProgress.MarkEventAsCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_SHOW_ALERT);
		currentAlerts.Add(AlertType.Transfer);
		currentAlertsInt.Add(13);
		PageManager.Instance.GetTopBar().gameObject.GetComponent<BurgerMenu>().ShowNotifications();
	}

	public static void HideTransferNotif()
	{
		TutorialProgress.MarkEventAsCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_COMPLETED);
		currentAlerts.Remove(AlertType.Transfer);
		currentAlertsInt.Remove(13);
		PageManager.Instance.GetTopBar().gameObject.GetComponent<BurgerMenu>().ShowNotifications();
	}

	public static void ShowStadiumNotif()
	{
		currentAlerts.Add(AlertType.Stadium);
		currentAlertsInt.Add(5);
		PageManager.Instance.GetTopBar().gameObject.GetComponent<BurgerMenu>().ShowNotifications();
	}

	/// <summary>
	/// Remove(5) takes the first 5 in the list, which may have been added for another type that
	/// shares that code.
	/// </summary>
	public static void HideStadiumNotif()
	{
		currentAlerts.Remove(AlertType.Stadium);
		currentAlertsInt.Remove(5);
		PageManager.Instance.GetTopBar().gameObject.GetComponent<BurgerMenu>().ShowNotifications();
	}
}
