/*
 * Shows a one-time "rate this app" dialog from a prefab and decides when to show it from
 * launch-day counters kept in PlayerPrefs. The caller uses Create to build or reuse a single
 * instance under a UI container, then Init to hide it and update the counters, then Run to show it
 * only when a threshold is met. ForceRun skips the thresholds. Each button closes the dialog,
 * reports a Response once through OnRespond, and may set a persistent never-show flag that Run and
 * ForceRunIfNotShown respect. Counters are only changed on the first launch of a new UTC day.
 */
using UnityEngine.UI;
using UnityEngine;
using System;

namespace DraroLin
{
	public class AppRating : MonoBehaviour
	{

        /// <summary>
        /// Thresholds for CheckShow; a value of -1 turns that rule off.
        /// </summary>
        [Header("Settings (-1 for disable)")]
        public int dailyResumesInARow = -1;
        public int dailyResumes = -1;

		public string androidBundle;
		public string iOSAppID;
		public string winStoreID;

		
		public enum AndroidStore { NONE, GOOGLEPLAY, AMAZON, SAMSUNG};
		/// <summary>
		/// Chooses the store URL in OpenStore on every platform except iPhone; Create sets it from
		/// its argument, which defaults to GOOGLEPLAY.
		/// </summary>
		public AndroidStore androidStore { get; set;}
		
		private const string PREFS_LAST_RESUME_DATE = "AppRating_ResumeDate";
		private const string PREFS_RESUME_COUNT = "AppRating_ResumeCount";
		private const string PREFS_RESUME_IN_A_ROW = "AppRating_ResumeInARowCount";
		private const string PREFS_WAS_SHOWN = "AppRating_WasShown";
		private const string PREFS_NEVER_SHOW = "AppRating_NeverShow_";
		
		[Header("boxes")]
		public CanvasGroup outer;
		public CanvasGroup box;
		
		[Header("Buttons")]
		public Button noBtn;
		public Button laterBtn;
		public Button rateBtn;
		
		[Header("Button Labels")]
		public Text noBtnLabel;
		public Text laterBtnLabel;
		public Text rateBtnLabel;
		
		[Header("Text")]
		public Text headerText;
		public Text mainText;

		public enum Response {
			LATER = 0,
			YES = 1,
			NO = 2
		}

		public Action<Response> OnRespond = null;

		private string _language;
		private string _appName;
		private int _inARowCount;
		private int _totalCount;

		private static AppRating _instance = null;

		public static bool IsInstantiated
		{
			get;
			private set;
		}

		/// <summary>
		/// Builds the instance only on the first call; later calls return the same instance and
		/// ignore both arguments.
		/// </summary>
		public static AppRating Create (GameObject container, AndroidStore astore = AndroidStore.GOOGLEPLAY)
		{
			if(_instance == null)
			{
				GameObject go = Instantiate(Resources.Load("AppRatingPrefab", typeof(GameObject))) as GameObject;
				_instance = go.GetComponent<AppRating>();

				go.SetActive(false);

				IsInstantiated = true;

				if(_instance != null)
				{
					_instance.androidStore = astore;

					// The "no" button starts hidden, so a fresh dialog offers only "later" and
					// "rate".
					_instance.noBtn.gameObject.SetActive(false);

					DontDestroyOnLoad(_instance.gameObject);
					_instance.transform.SetParent(container.transform);
					_instance.transform.localScale = Vector3.one;
					RectTransform rt = _instance.transform.GetComponent<RectTransform>();
					if(rt != null)
					{
						// Zero offsets with anchors 0 to 1 stretch the dialog to fill the
						// container.
						rt.offsetMin = Vector2.zero;
						rt.offsetMax = Vector2.zero;
						rt.localScale = new Vector3(1,1,1);
						rt.anchorMin = new Vector2(0,0);
						rt.anchorMax = new Vector2(1,1);
					}
				}
			}

			return _instance;
		}


		/// <summary>
		/// Must run before Run, because CheckShow reads the counts that CheckResume fills in.
		/// </summary>
		public void Init()
		{
			Hide();
			CheckResume();
		}

		/// <summary>
		/// Next CheckResume sees yesterday's date, so the streak goes from 3 to 4 and the total
		/// from 9 to 10.
		/// </summary>
		void TestOnNextRun()
		{
			Reset();
			PlayerPrefs.SetString(PREFS_LAST_RESUME_DATE, GetDateString(-1));
			PlayerPrefs.SetInt(PREFS_RESUME_IN_A_ROW, 3);
			PlayerPrefs.SetInt(PREFS_RESUME_COUNT, 9);
		}

		public bool Run(string appName, string language = "")
		{
			_language = language;
			_appName = appName;

			if(CheckShow())
			{
				PopMessage();
				return true;
			}
			
			return false;
		}

		public bool ForceRun(string appName, string language = "")
		{
            if (string.IsNullOrEmpty(appName))
            {
                appName = Application.productName;
            }

			_language = language;
			_appName = appName;
			PopMessage();

			return true;
		}

		public bool ForceRunIfNotShown(string appName, string language = "")
		{
			if(PlayerPrefs.GetInt(PREFS_NEVER_SHOW, 0) == 1)
			{
				return false;
			}

			return ForceRun(appName, language);
		}

		private bool CheckShow()
		{
			if(!IsAvailableOnPlatform())
				return false;
			
			//alert was showed at lease once, and user ticked the "do not show"
			if(PlayerPrefs.GetInt(PREFS_NEVER_SHOW, 0) == 1)
				return false;
			
			//never showed alert, and user launched game dailyResumesInARow times in a row
			if(PlayerPrefs.GetInt(PREFS_WAS_SHOWN, 0) == 0 && _inARowCount >= dailyResumesInARow && dailyResumesInARow != -1)
			{
				return true;
			}
			
			//launched game dailyResumes times
			if(_totalCount >= dailyResumes && dailyResumes != -1)
			{
				return true;
			}
			
			return false;
		}

		private void Reset()
		{
			PlayerPrefs.DeleteKey(PREFS_LAST_RESUME_DATE);
			PlayerPrefs.DeleteKey(PREFS_RESUME_COUNT);
			PlayerPrefs.DeleteKey(PREFS_RESUME_IN_A_ROW);
			PlayerPrefs.DeleteKey(PREFS_WAS_SHOWN);
			PlayerPrefs.DeleteKey(PREFS_NEVER_SHOW);
		}

		private void Show()
		{
			if(IsAvailableOnPlatform())
				gameObject.SetActive(true);
		}
		
		private void Hide()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Sets both stored counters to zero, so the next trigger needs a full new run of days. For
		/// example, with dailyResumes 5, the total becomes 1 on the next new day and reaches 5 four
		/// days later.
		/// </summary>
		private void PopMessage()
		{
			if(IsAvailableOnPlatform())
			{
				PlayerPrefs.SetInt(PREFS_RESUME_COUNT, 0);
				PlayerPrefs.SetInt(PREFS_RESUME_IN_A_ROW, 0);
				PlayerPrefs.SetInt(PREFS_WAS_SHOWN, 1);

				gameObject.SetActive(true);
				transform.SetAsLastSibling();
				SetButtonClicks();
				SetTexts();
			}
		}

		private void SetTexts()
		{
			Debug.Log("NAME, LANG >" + _appName + " >" + _language);

			// Falls back to "en-GB" when no locale is found for the given language.
			AppRatingLanguage.Locale locale = AppRatingLanguage.Locales.GetLanguage(_language);
			if(locale == null)
			{
				locale = AppRatingLanguage.Locales.GetLanguage("en-GB");
			}

			// Every "%@" in the title and message is replaced with the app name.
			headerText.text = locale.title.Replace("%@", _appName);
			mainText.text = locale.message.Replace("%@", _appName);
			
			rateBtnLabel.text = locale.rateLabel;
			laterBtnLabel.text = locale.laterLabel;
			noBtnLabel.text = locale.cancelLabel;
		}

		private void SetButtonClicks()
		{
			// Removing old listeners first stops repeated PopMessage calls from stacking handlers.
			noBtn.onClick.RemoveAllListeners();
			laterBtn.onClick.RemoveAllListeners();
			rateBtn.onClick.RemoveAllListeners();
			
			noBtn.onClick.AddListener(NoThanks);
			laterBtn.onClick.AddListener(RemindMeLater);
			rateBtn.onClick.AddListener(OpenStore);
		}

		private void CallResponse(Response resp)
		{
			if(OnRespond != null)
				OnRespond(resp);

			// Cleared after each call, so a callback fires at most once and the caller must set it
			// again before the next showing.
			OnRespond = null;
		}

		private void RemindMeLater()
		{
			Hide();
			CallResponse(Response.LATER);
		}
		
		private void NoThanks()
		{
			PlayerPrefs.SetInt(PREFS_NEVER_SHOW, 1);
			Hide();
			CallResponse(Response.NO);
		}
		
		private void OpenStore()
		{
            // The response is reported before the store opens, and it still fires when no ID is
            // set and no URL is opened.
            CallResponse(Response.YES);
            PlayerPrefs.SetInt(PREFS_NEVER_SHOW, 1);

			// The Android stores fall back to the app's own identifier when no bundle is given.
			string bundle = !string.IsNullOrEmpty(androidBundle) ? androidBundle : Application.identifier;

			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if(!string.IsNullOrEmpty(iOSAppID))
				{
					Application.OpenURL("itms-apps://itunes.apple.com/app/id" + iOSAppID);
				}
			}
			else if(androidStore == AndroidStore.AMAZON)
			{
				if(!string.IsNullOrEmpty(bundle))
				{
					Application.OpenURL("amzn://apps/android?p=" + bundle);
				}
			}
			else if(androidStore == AndroidStore.SAMSUNG)
			{
				if(!string.IsNullOrEmpty(bundle))
				{
					Application.OpenURL("samsungapps://ProductDetail/" + bundle);
				}
			}
			else
			{
				if(!string.IsNullOrEmpty(bundle))
				{
					Application.OpenURL("market://details?id=" + bundle);
				}
			}

			Hide();
		}

		public void CheckResume()
		{
			string lastDate = PlayerPrefs.GetString(PREFS_LAST_RESUME_DATE, string.Empty);
			
			// The first run stores only the date. The later GetInt defaults of 1 stand in for the
			// counts that were not saved.
			if(string.IsNullOrEmpty(lastDate))
			{
				//first app run
				SaveResumeDate();
				_inARowCount = 1;
				_totalCount = 1;
			}
			else
			{
				//not first resume
				string todayStr = GetDateString();
				
				// The zero-padded year-month-day strings sort the same way as the dates, so -1
				// means a later day. A second launch on the same day changes nothing, and a fresh
				// instance keeps both counts at zero.
				if(lastDate.CompareTo(todayStr) == -1)
				{
					//new day
					
					string yesterdayStr = GetDateString(-1);
					
					// The streak grows only when the last launch was exactly yesterday. For
					// example, a stored 3 becomes 4. Any longer gap resets it to 1.
					if(lastDate.CompareTo(yesterdayStr) == 0)
					{
						//increase in a row
						_inARowCount = PlayerPrefs.GetInt(PREFS_RESUME_IN_A_ROW, 1);
						_inARowCount++;
					}
					else
					{
						//reset in a row
						_inARowCount = 1;
					}
					
					// save count
					_totalCount = PlayerPrefs.GetInt(PREFS_RESUME_COUNT, 1);
					_totalCount++;
					
					PlayerPrefs.SetInt(PREFS_RESUME_IN_A_ROW, _inARowCount);
					PlayerPrefs.SetInt(PREFS_RESUME_COUNT, _totalCount);
					
					SaveResumeDate();
				}
			}
		}

		public bool IsAvailableOnPlatform()
		{
			//always show
			return true;
		}

		private string GetDateString(int addDays = 0)
		{
			// Uses UTC, so days roll over at UTC midnight and not at local midnight.
			DateTime date = DateTime.UtcNow.AddDays(addDays);

			//2016-11-17
			string dateStr = date.Year.ToString() + "-" + date.Month.ToString("00") + "-" + date.Day.ToString("00");

			return dateStr;
		}

		private void SaveResumeDate()
		{
			PlayerPrefs.SetString(PREFS_LAST_RESUME_DATE, GetDateString());
		}
	}
}
