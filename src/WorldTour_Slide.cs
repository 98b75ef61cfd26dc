/*
 * Runs the world tour screen. On show it asks the server for the tour state, builds a row of
 * country flags followed by one grand prize flag, and then shows one of these: a start button, a
 * travel or refuel countdown, the active country with its clubs and point track, or the grand
 * prize. Before leaving for a match, PlayMatch stores the match id in PlayerPrefs under
 * ShowPointsOnReturn. When the page loads again, DataSuccess compares that id with the server's
 * club data to choose how to redraw. Claiming a gift goes through the server and then leads to the
 * next country, the grand prize, or a countdown whose end reloads the page. currentCountry,
 * currentClub, pointsGained and currentPoints are the shared state these steps read and advance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

public class WorldTour_Slide : Slide
{
	[Header ("Main Parts")]
	public worldTourProgressBlast scriptWolrdTourProgressBlast;
	public GameObject startTourHolder;
	public GameObject flagArrayHolder;
	public GameObject clubHolder;
	public GameObject pointHolder;
	public GameObject travelBarHolder;
	[Space]
	public MainButton startTourButton;
	public TextMeshProUGUI tourEndLabel;

	[Header ("Main Parts: Flags")]
	public HorizontalLayoutGroup countryLayoutGroup;
	public GameObject flagPrefab;
	public GameObject flagRewardPrefab;

	[Header ("Main Parts: Data")]
	public List<WorldTourData> dataForTheTour;

	[Header ("WorldTourProgress")]
	public int currentCountry;
	[Range (0, 5)]
	public int currentClub;

	//FOR TRAVELLING COUNTDOWN
	[Header ("WorldTourWaitingForNewCountry")]
	public GameObject travelCountDownHolder;
	public Countdown travelCountdown;
	long travelCountdownSeconds;
	public TextMeshProUGUI travelText;

	//FOR NEW WORLD TOUR ANNOUNCEMENT COUNTDOWN
	[Header ("WorldTour Countdown")]
	public GameObject timeToNextWorldTourObj;
	/// <summary>
	/// SetCounterToNextWorldTour has a parameter with this same name, so that method does not write
	/// this field.
	/// </summary>
	public long secondsToNextWorldTour;
	public Countdown worldTourCountDown;

	[Header ("PointHolder")]
	[HideInInspector]
	public int pointsGained;
	public MainButton claimPrizeButton;
	public GameObject claimPrizeText;
	public Sprite pointBlack;
	public Sprite pointYellow;
	public Image[] pointImagesHolder;
	public TextMeshProUGUI pointsLabel;

	[Header ("Club Holder")]
	public ClubBehavior[] nationClubs;
	public HorizontalLayoutGroup clubsLayout;

	//GIFT
	[Header ("Gift")]
	public GameObject noRewardChest;
	public GameObject rewardChestImg;
	public Image[] shownChestTiers;
	public GameObject commonChestEffect;

	public GameObject unCommonChestEffect;

	public GameObject rareChestEffect;
	//REWARD CHEST ON CAMERA
	[Space]
	public GameObject rcCommonEffect;

	public GameObject rcUnCommonEffect;

	public GameObject rcRareEffect;

	/// <summary>
	/// Rarity of the chest the current points earn, read from the second element of a
	/// countryGiftTiers entry. ClaimGiftSuccess passes it to the reward modal.
	/// </summary>
	public int currentGiftTier;


	/// <summary>
	/// Each flag is true until its chest tier has been reached once in this country. While a flag
	/// is true, reaching that tier plays the chest sound and RewardChestAnimation. Once false, the
	/// tier is only redrawn.
	/// </summary>
	bool firstTimeCommon;
	bool firstTimeUnCommon;
	bool firstTimeRare;

	/// <summary>
	/// One two-element array per country reward tier, in server order: [0] is min_points and [1] is
	/// gift_rarity. UpdatePointsCounter reads indexes 0, 1 and 2, so it needs at least three tiers.
	/// </summary>
	public List<int[]> countryGiftTiers;
	public int grandPrizeTier;

	[HideInInspector]
	int currentPoints;
	int countDownAni;

	/// <summary>
	/// Flag components in tour order. Both flag spawning methods append to this list and never
	/// clear it, and currentCountry indexes into it.
	/// </summary>
	List<FlagBehavior> listOfFlags = new List<FlagBehavior>();

	[Header ("GrandPrize Gift")]
	public bool grandPrizeClaim;
	public GameObject grandPrizeGiftHolder;
	public Image grandPrizeHolderImage;
	public MainButton grandPrizeHolderButton;
	public FlagReward_script grandPrizeSetup;

	/// <summary>
	/// The button callbacks are assigned with "=" rather than added, so enabling the slide again
	/// replaces them instead of stacking them.
	/// </summary>
	protected override void OnEnable ()
	{
		base.OnEnable ();

		startTourButton.ButtonClick = () => {
			StartTour ();
		};

		claimPrizeButton.ButtonClick = () => {
			ClaimGift ();
		};

		grandPrizeHolderButton.ButtonClick = () => {
			grandPrizeClaim = true;
			ClaimGift ();
		};
		tourEndLabel.color = new Color32 (0, 153, 255, 255);
	}
	protected override void OnDisable ()
	{
		base.OnDisable ();
	}

	/// <summary>
	/// The float argument is ignored. The method has this signature so it can be used as a
	/// Countdown.OnCountdownEnd handler; a finished travel countdown reloads the page, which runs
	/// OnShow and DataSuccess again.
	/// </summary>
	public void ReloadPageWithFloat (float f)
	{
		PageManager.Instance.ReloadPage ();
	}

	/// <summary>
	/// The request carries no parameters, which makes it a plain state fetch. StartTour calls the
	/// same endpoint with start set to "1" to begin a tour.
	/// </summary>
	protected override void OnShow ()
	{
		base.OnShow ();
		ShowLoadingOverlay (true);

		Dictionary<string, string> parameters = new Dictionary<string, string> ();

		APICallManager.Instance.Post (parameters, "tournament/get-world-tour",
			(data) => DataSuccess (data));
	}


	/// <summary>
	/// Chooses the screen state from the response. If countries and rewards are present, no tour is
	/// in progress: there is either a countdown to the next tour or a start button. If world_tour
	/// is present, a tour is in progress, and the method separates three cases: every country done,
	/// travelling to a country, or a country being played. The loading overlay is hidden on every
	/// path, including error responses.
	/// </summary>
	void DataSuccess (Newtonsoft.Json.Linq.JObject data)
	{
		if (!JsonUtilityFunctions.CheckIfJTokenExists (data ["error"])) {
			if (JsonUtilityFunctions.CheckIfJTokenExists (data ["data"])) {

				// These are reset before CollectTourData, because that method increments
				// currentCountry from its current value rather than assigning it.
				currentGiftTier = 0;
				currentCountry = 0;
				currentClub = 0;

				if (JsonUtilityFunctions.CheckIfJTokenExists (data ["data"] ["countries"]) &&
				    JsonUtilityFunctions.CheckIfJTokenExists (data ["data"] ["rewards"])) {
					// A positive next_world_tour means the previous tour has ended and the next
					// one has not started. Flags are drawn and the refuel countdown is shown, with
					// no slide-in animation.
					if (JsonUtilityFunctions.CheckIfJTokenExists (data ["data"] ["next_world_tour"]) && data ["data"] ["next_world_tour"].ToObject<long> () > 0L) {
						travelBarHolder.SetActive (true);
						flagArrayHolder.SetActive (true);
						SetFlagsInTour (data ["data"] ["countries"], data ["data"] ["rewards"] ["grand_prize"] ["gift_rarity"].ToObject<int> ());
						scriptWolrdTourProgressBlast.EnablePlane ();
						SetCountryWait (true, false, data ["data"] ["next_world_tour"].ToObject<long> (), currentCountry);
						//time till next world tour
					} else {
						//show start worldtour
						ActivateStartTour ();
						if (JsonUtilityFunctions.CheckIfJTokenExists (data ["data"] ["rewards"])) {
							SetFlagsInTour (data ["data"] ["countries"], data ["data"] ["rewards"] ["grand_prize"] ["gift_rarity"].ToObject<int> ());
						} else {
							// Without a rewards node, the grand prize flag falls back to chest
							// index 4.
							SetFlagsInTour (data ["data"] ["countries"], 4);
						}
					}
				} else if (JsonUtilityFunctions.CheckIfJTokenExists (data ["data"] ["world_tour"])) {
					if (JsonUtilityFunctions.CheckIfJTokenExists (data ["data"] ["next_world_tour"]) && data ["data"] ["next_world_tour"].ToObject<long> () > 0L) {
						//time till next world tour
						SetCounterToNextWorldTour (data ["data"] ["next_world_tour"].ToObject<long> ());
					}
					CollectTourData (data ["data"]);
					scriptWolrdTourProgressBlast.countryCount = dataForTheTour.Count;
					scriptWolrdTourProgressBlast.CalculateFlightRange ();

					// The count of done, claimed and inactive countries has reached the country
					// count, so every country is complete. All flags are stamped with their points
					// and the grand prize view is shown with the plane at the end.
					if (currentCountry >= dataForTheTour.Count) {
						for (int j = 0; j < currentCountry; j++) {
							listOfFlags [j].CompletedCountry (dataForTheTour [j].points);
						}
						ActivateGrandPrize ();
						SetPointsAndGifts (data ["data"], pointsGained);
						scriptWolrdTourProgressBlast.EnablePlaneAtEnd ();
						grandPrizeSetup.chestGlow.SetActive (true);
					} else if(dataForTheTour[currentCountry].available_in > 0L){
						travelBarHolder.SetActive (true);
						flagArrayHolder.SetActive (true);
						SetPointsAndGifts (data ["data"], 0);
						SetCountryWait (false, false, dataForTheTour [currentCountry].available_in, currentCountry);
						PlayerPrefs.SetString ("ShowPointsOnReturn", "0");
						scriptWolrdTourProgressBlast.instantFlight (currentCountry + 1);
						CountryExpandInstantly ();
					} else {

						for (int j = 0; j < currentCountry; j++) {
							listOfFlags [j].CompletedCountry (dataForTheTour [j].points);
						}

						// ActivateCurrentTour sets all three firstTime flags to true.
						// SetPointsAndGifts must run after it so it can clear the flags for tiers
						// already reached; otherwise the chest animation would replay on every
						// load.
						ActivateCurrentTour ();

						// The match id saved by PlayMatch, or 0 if none was saved. The branches
						// below compare it with the server's club match ids to tell whether the
						// player is coming back from a match.
						long playedMatchId = long.Parse (PlayerPrefs.GetString ("ShowPointsOnReturn", "0"));

						// The current club index is at or past the club count, and the last club
						// has a match id and a result other than "x-x" that differs from the saved
						// id. The country is then shown finished, with wide club spacing and the
						// claim or continue button already visible.
						if (dataForTheTour [currentCountry].active == true && dataForTheTour [currentCountry].claimed == false &&
							currentClub >= dataForTheTour [currentCountry].tourFranchises.Count && dataForTheTour [currentCountry].tourFranchises [currentClub - 1].resultOfMatch != "x-x" &&
						    dataForTheTour [currentCountry].tourFranchises [currentClub - 1].match_id != 0L && playedMatchId != dataForTheTour [currentCountry].tourFranchises [currentClub - 1].match_id) {
							scriptWolrdTourProgressBlast.instantFlight (currentCountry + 1);
							SetPointsAndGifts (data ["data"], pointsGained);
							CountryExpandInstantly ();
							clubsLayout.padding.left = 20;
							clubsLayout.padding.right = 20;
							clubsLayout.spacing = 100f;
							SetPrizeContinueButtonInstantly ();
						} else if (currentClub < dataForTheTour [currentCountry].tourFranchises.Count && dataForTheTour [currentCountry].tourFranchises [currentClub].match_id != 0L
						&& playedMatchId == dataForTheTour [currentCountry].tourFranchises [currentClub].match_id && dataForTheTour [currentCountry].tourFranchises [currentClub].resultOfMatch == "x-x") {
							scriptWolrdTourProgressBlast.instantFlight (currentCountry + 1);
							SetPointsAndGifts (data ["data"], pointsGained);
							CountryExpandInstantly ();
							nationClubs [currentClub].ActivateTheChosenClubInstantly (true);
						} else if (currentClub - 1 >= 0 && currentClub - 1 < dataForTheTour [currentCountry].tourFranchises.Count && dataForTheTour [currentCountry].tourFranchises [currentClub - 1].match_id != 0L
						&& playedMatchId == dataForTheTour [currentCountry].tourFranchises [currentClub - 1].match_id && dataForTheTour [currentCountry].tourFranchises [currentClub - 1].resultOfMatch != "x-x") {
							scriptWolrdTourProgressBlast.instantFlight (currentCountry + 1);
							PlayerPrefs.SetString ("ShowPointsOnReturn", "0");
							currentClub--;
							if (currentClub < 0) {
								currentClub = 0;
							}
							pointsGained -= dataForTheTour [currentCountry].tourFranchises [currentClub].points;
							SetPointsAndGifts (data ["data"], pointsGained);
							CountryExpandInstantly ();
							nationClubs [currentClub].ActivateTheChosenClubInstantly (false);
							LeanTween.delayedCall(1.25f,ReturningFromMatch);
						} else if (currentClub < dataForTheTour [currentCountry].tourFranchises.Count) {

							// First club of a country, still at "x-x", and the country code
							// differs from the one stored in world_tour_country on the previous
							// load. The plane is placed at currentCountry rather than
							// currentCountry + 1 and click() is called before the animated
							// CountryExpand, the same pairing ActivateMainElements uses. Otherwise
							// the country is drawn instantly.
							if (currentClub == 0 && dataForTheTour [currentCountry].tourFranchises [currentClub].resultOfMatch == "x-x"
							&& PlayerPrefs.GetString ("world_tour_country", "0") != dataForTheTour [currentCountry].countryCode) {
								scriptWolrdTourProgressBlast.instantFlight (currentCountry);
								SetPointsAndGifts (data ["data"], pointsGained);
								scriptWolrdTourProgressBlast.click ();
								CountryExpand ();
							} else {
								scriptWolrdTourProgressBlast.instantFlight (currentCountry + 1);
								SetPointsAndGifts (data ["data"], pointsGained);
								CountryExpandInstantly ();
								nationClubs [currentClub].ActivateTheChosenClubInstantly (true);
							}
							PlayerPrefs.SetString ("ShowPointsOnReturn", "0");
						}

						// Stored so the next load can tell whether this country was already shown,
						// which is what the first-club check above relies on.
						PlayerPrefs.SetString ("world_tour_country", dataForTheTour [currentCountry].countryCode);

						// A current club with no match id means no match is pending, so any saved
						// match id is cleared.
						if (currentClub < dataForTheTour [currentCountry].tourFranchises.Count && dataForTheTour [currentCountry].tourFranchises [currentClub].match_id == 0) {
							PlayerPrefs.SetString ("ShowPointsOnReturn", "0");
						}
					}
				}
			}
		}

		HideLoadingOverlay ();
	}

	/// <summary>
	/// The "[countdown]" placeholder is removed from the localized text before it becomes the
	/// pre-text. From 86400 seconds upward, showOnlyDays is turned on. When the countdown ends it
	/// only hides its holder and does not reload.
	/// </summary>
	public void SetCounterToNextWorldTour (long secondsToNextWorldTour)
	{
		timeToNextWorldTourObj.SetActive (true);
		worldTourCountDown.OnCountdownEnd = (f) => {
			timeToNextWorldTourObj.SetActive (false);
		};
		worldTourCountDown.SetSeconds (secondsToNextWorldTour);
		worldTourCountDown.LeadingZeros = true;
		if (secondsToNextWorldTour >= 86400L) {
			worldTourCountDown.showOnlyDays = true;
		}
		string final = string.Empty;
		final = ScriptLocalization.Get ("Tournaments/Next world tour begins in");
		final = final.Replace ("[countdown]", string.Empty);
		worldTourCountDown.SetPreText (final);
		worldTourCountDown.Play ();
	}

	/// <summary>
	/// With animateIn true, the travel holder slides up from y -500. When the tour is over, the
	/// completed flags lose their points and stamp, and the holder ends at y 0. Otherwise the
	/// current flag closes, the next one expands, the plane click() runs, and the holder ends at y
	/// -20. Without animateIn, only the countdown is set up. In both cases the countdown's end
	/// reloads the page.
	/// </summary>
	public void SetCountryWait (bool isWorldTourOver, bool animateIn, long timeToLand, int currentCountryToWaitFor = 0)
	{
		//refuel Animation
		if (animateIn) {
			if (isWorldTourOver) {
				//country animation is continuous
				for (int i = 0; i < currentCountry; i++) {
					listOfFlags [i].HidePointsAndStamp ();
				}
				travelCountDownHolder.transform.localPosition = new Vector3 (0f, -500f, 0f);
				LeanTween.moveLocalY (travelCountDownHolder, 0f, 1.5f).setEase (LeanTweenType.easeInOutCirc);
			} else {
				// Both index checks let this run for the last country, where there is no next flag
				// to expand.
				if(currentCountry < listOfFlags.Count){
					listOfFlags [currentCountry].CloseCountry (currentPoints);
				}
				if(currentCountry + 1 < listOfFlags.Count){
					listOfFlags [currentCountry + 1].ExpandCountry ();
				}
				scriptWolrdTourProgressBlast.click ();
				travelCountDownHolder.transform.localPosition = new Vector3 (0f, -500f, 0f);
				LeanTween.moveLocalY (travelCountDownHolder, -20f, 1.5f).setEase (LeanTweenType.easeInOutCirc);
			}
		}
		claimPrizeText.SetActive (false);
		claimPrizeButton.gameObject.SetActive (false);
		travelCountDownHolder.SetActive (true);
		travelCountdown.OnCountdownEnd = ReloadPageWithFloat;
		travelCountdown.SetSeconds (timeToLand);
		travelCountdown.LeadingZeros = true;

		string final = string.Empty;

		if(isWorldTourOver == false){
			travelText.text = ScriptLocalization.Get ("Tournaments/Travelling") + string.Empty;
			final = ScriptLocalization.Get ("Tournaments/arrival_in_countdown");
			// currentCountryToWaitFor must be a valid index into dataForTheTour, because the
			// country name is looked up from its code.
			final = final.Replace ("[country]", CountryHelper.GetCountry (dataForTheTour [currentCountryToWaitFor].countryCode).name);
			final = final.Replace ("[countdown]", string.Empty);

		}else{
			// Puts the holder at the origin straight away, at the point where the animateIn branch
			// for a finished tour started its slide from -500.
			travelCountDownHolder.transform.localPosition = new Vector3 (0f, 0f, 0f);
			travelText.text = ScriptLocalization.Get ("Tournaments/Airplane refueling") + string.Empty;
			final = ScriptLocalization.Get ("Tournaments/Next world tour begins in");
			final = final.Replace ("[countdown]", string.Empty);
		}
		// The color tag is left open, so in TextMeshPro rich text everything after the pre-text is
		// drawn orange.
		travelCountdown.SetPreText (final + "<color=orange>");
		travelCountdown.Play ();
	}

	/// <summary>
	/// Rebuilds dataForTheTour from the world_tour array and adds one to currentCountry for each
	/// entry that is done, claimed and not active. For example, entries (done, claimed, inactive),
	/// (done, claimed, inactive) and (active) leave a zeroed currentCountry at 2. The club and
	/// points for that country are then copied in. shouldSpawnFlags is false when starting a tour,
	/// because the flags were already spawned from the countries list.
	/// </summary>
	public void CollectTourData (Newtonsoft.Json.Linq.JToken data, bool shouldSpawnFlags = true)
	{
		dataForTheTour = new List<WorldTourData> ();
		Newtonsoft.Json.Linq.JArray worldTourCountries = data ["world_tour"].ToObject<Newtonsoft.Json.Linq.JArray> ();
		List<string> countryCodes = new List<string> ();
		for (int i = 0; i < worldTourCountries.Count; i++) {
			dataForTheTour.Add (WorldTourData.WorldTourDataFromToken (worldTourCountries [i]));
			countryCodes.Add (dataForTheTour [dataForTheTour.Count - 1].countryCode);
			//count currently completed data
			if (dataForTheTour [dataForTheTour.Count - 1].done && dataForTheTour [dataForTheTour.Count - 1].claimed && !dataForTheTour [dataForTheTour.Count - 1].active) {
				currentCountry++;
			}
		}

		if (shouldSpawnFlags) {
			SetFlagsInProgressTour (countryCodes);
		}


		// If every country is finished there is no entry at currentCountry, so currentClub and
		// pointsGained keep their previous values.
		if (currentCountry < dataForTheTour.Count) {
			currentClub = dataForTheTour [currentCountry].currentClub;
			pointsGained = dataForTheTour [currentCountry].points;
		}
	}

	/// <summary>
	/// Rebuilds countryGiftTiers and sets each visible tier chest sprite from its rarity. Tiers are
	/// scanned in order, so currentGiftTier ends as the rarity of the last tier whose min_points is
	/// at most points. For example, with tiers [5,0], [13,1], [18,2] and 14 points, the result is
	/// 1. Does nothing when the rewards node is missing, leaving the existing tier data in place.
	/// </summary>
	public void SetPointsAndGifts (Newtonsoft.Json.Linq.JToken data, int points)
	{
		if (JsonUtilityFunctions.CheckIfJTokenExists (data ["rewards"])) {
			Newtonsoft.Json.Linq.JArray countryReward = data ["rewards"] ["country"].ToObject<Newtonsoft.Json.Linq.JArray> ();
			countryGiftTiers = new List<int[]> ();
			for (int i = 0; i < countryReward.Count; i++) {
				int[] tierData = new int[] { countryReward [i] ["min_points"].ToObject<int> (), countryReward [i] ["gift_rarity"].ToObject<int> () };
				countryGiftTiers.Add (tierData);

				if(i < shownChestTiers.Length){
					shownChestTiers [i].sprite = ConfigManager.Instance.iconsConfig.chests [countryGiftTiers [countryGiftTiers.Count - 1] [1]];
				}

				if (points >= countryGiftTiers [countryGiftTiers.Count - 1] [0]) {
					currentGiftTier = countryGiftTiers [i] [1];
				}
			}

			// Compares the rarity value with the tier count to decide how many firstTime flags to
			// clear. With three tiers, a rarity of 2 clears all three, 1 clears uncommon and
			// common, and 0 clears only common.
			if (currentGiftTier == countryGiftTiers.Count - 1) {
				firstTimeRare = false;
				firstTimeUnCommon = false;
				firstTimeCommon = false;
			} else if (currentGiftTier == countryGiftTiers.Count - 2) {
				firstTimeUnCommon = false;
				firstTimeCommon = false;
			} else if (currentGiftTier == countryGiftTiers.Count - 3) {
				firstTimeCommon = false;
			}

			grandPrizeTier = data ["rewards"] ["grand_prize"] ["gift_rarity"].ToObject<int> ();
			grandPrizeSetup.chestSprite.sprite = ConfigManager.Instance.iconsConfig.chests [grandPrizeTier];
			grandPrizeHolderImage.sprite = grandPrizeSetup.chestSprite.sprite;
		}

	}

	public void ActivateStartTour ()
	{
		startTourHolder.SetActive (true);
		flagArrayHolder.SetActive (true);
		travelBarHolder.SetActive (true);
	}

	/// <summary>
	/// Sends start set to "1" to begin the tour. ActivateMainElements then reads the new tour data
	/// without spawning flags again.
	/// </summary>
	void StartTour ()
	{
		ShowLoadingOverlay (true);
		Dictionary<string, string> par = new Dictionary<string, string> ();
		par ["start"] = "1";
		APICallManager.Instance.Post (par, "tournament/get-world-tour",
			(data) => ActivateMainElements (data));
	}

	public void ActivateMainElements (Newtonsoft.Json.Linq.JObject data)
	{
		if (!JsonUtilityFunctions.CheckIfJTokenExists (data ["error"])) {
			if (JsonUtilityFunctions.CheckIfJTokenExists (data ["data"])) {
				// shouldSpawnFlags is false because the start screen already spawned the flags
				// from the countries list in DataSuccess.
				CollectTourData (data ["data"], false);
				scriptWolrdTourProgressBlast.click ();

				ActivateCurrentTour ();
				CountryExpand ();
			}
		}
		HideLoadingOverlay ();
	}

	void ActivateCurrentTour ()
	{
		travelBarHolder.SetActive (true);
		flagArrayHolder.SetActive (true);
		pointHolder.SetActive (true);
		clubHolder.SetActive (true);
		firstTimeCommon = true;
		firstTimeUnCommon = true;
		firstTimeRare = true;
		startTourHolder.SetActive (false);
	}

	public void ActivateGrandPrize ()
	{
		travelBarHolder.SetActive (true);
		flagArrayHolder.SetActive (true);
		pointHolder.SetActive (false);
		clubHolder.SetActive (false);
		grandPrizeGiftHolder.SetActive (true);
	}

	/// <summary>
	/// A watchMatchId of 0 asks the server to create a match first. Either way, the match id is
	/// saved under ShowPointsOnReturn before switching to the match redirect page, so the next
	/// DataSuccess can recognise the return. The loading overlay is hidden only on failure, because
	/// on success the page changes.
	/// </summary>
	public void PlayMatch (long watchMatchId)
	{
		ShowLoadingOverlay (true);

		//No match yet
		if (watchMatchId == 0) {
			Dictionary<string, string> parameters = new Dictionary<string, string> ();

			APICallManager.Instance.Post (parameters, "tournament/create-world-tour-match",
				(data) => {

					if (!JsonUtilityFunctions.CheckIfJTokenExists (data ["error"])) {
						if (JsonUtilityFunctions.CheckIfJTokenExists (data ["data"])) {
							if (JsonUtilityFunctions.CheckIfJTokenExists (data ["data"] ["match_id"]) && data ["data"] ["match_id"].ToObject<long> () != 0L) {
								// The tutorial completion event is sent only on the first world
								// tour match, and the DataManager flag then stops it from being
								// sent again.
								if(DataManager.Instance.PROCEED_TO_FIRST_WORLDTOUR_MATCH == false){
									DeltaDNAEventHelper.SendTutorialEvent (DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString (),
										TutorialManager.Tutorials.FIRST_WORLD_TOUR_MATCH, TutorialManager.Steps.FIRST_WORLD_TOUR_MATCH_PLAYED,
										TutorialManager.Reward.FIRST_WORLD_TOUR_MATCH_PLAYED, TutorialManager.Tutorial_Status.COMPLETED);
									DataManager.Instance.SetProceedToWorldTourMatch(true);
								}
								PlayerPrefs.SetString ("ShowPointsOnReturn", data ["data"] ["match_id"].ToObject<string> ());
								PageManager.Instance.ShowPage (PageState.Page_MatchRedirect, PageOptions.GetInstance ("matchId", data ["data"] ["match_id"].ToObject<long> ()));
							} else {
								HideLoadingOverlay ();
							}
						} else {
							HideLoadingOverlay ();
						}
					} else {
						HideLoadingOverlay ();
					}
				});
			//There is a match
		} else {
			PlayerPrefs.SetString ("ShowPointsOnReturn", watchMatchId + string.Empty);
			PageManager.Instance.ShowPage (PageState.Page_MatchRedirect, PageOptions.GetInstance ("matchId", watchMatchId));
		}

	}

	/// <summary>
	/// Moves on after a club's match. If a later club exists, the current one closes and the next
	/// expands. After the last club closes, the club spacing tweens from 20 to 100 in 0.2 seconds
	/// and the claim or continue button then appears. If currentClub is already past the last club,
	/// only the button appears.
	/// </summary>
	public void ReturningFromMatch ()
	{
		if (currentClub < nationClubs.Length - 1) {
			ClubClose (currentClub);
			currentClub = currentClub + 1;
			ClubExpand (currentClub);
		} else if (currentClub == nationClubs.Length - 1) {
			ClubClose (currentClub);
			clubsLayout.padding.left = 20;
			clubsLayout.padding.right = 20;
			LeanTween.value (gameObject, 20, 100, 0.2f).setEase (LeanTweenType.easeInOutCirc).setOnUpdate (UpdateSpacing).setOnComplete (() => {
				SetPrizeContinueButton ();
			});
		} else if (currentClub == nationClubs.Length) {
			SetPrizeContinueButton ();
		}
	}

	/// <summary>
	/// Reaches the same final state as SetPrizeContinueButton without tweens. Under 5 points the
	/// button reads Continue, and from 5 up it reads Claim!.
	/// </summary>
	public void SetPrizeContinueButtonInstantly ()
	{
		claimPrizeText.SetActive (true);
		claimPrizeButton.gameObject.SetActive (true);
		claimPrizeButton.transform.localScale = Vector3.one;
		pointHolder.transform.localPosition = new Vector3 (0f, 90f, 0f);
		if (pointsGained < 5) {
			claimPrizeButton.labelText.text = ScriptLocalization.Get ("Misc/Buttons/Continue");
		} else {
			claimPrizeButton.labelText.text = ScriptLocalization.Get ("Misc/Buttons/Claim") + "!";
		}
	}

	public void SetPrizeContinueButton ()
	{
		ConfigManager.Instance.soundConfig.teamSelectShirtWobble.Play ();
		LeanTween.moveLocalY (pointHolder.gameObject, 90f, 0.5f).setEase (LeanTweenType.easeInOutCirc).setOnComplete (() => {
			claimPrizeText.SetActive (true);
			claimPrizeButton.gameObject.SetActive (true);
			if (pointsGained < 5) {
				claimPrizeButton.labelText.text = ScriptLocalization.Get ("Misc/Buttons/Continue");
			} else {
				claimPrizeButton.labelText.text = ScriptLocalization.Get ("Misc/Buttons/Claim") + "!";
			}
			LeanTween.scale (claimPrizeButton.gameObject, Vector3.one, 0.25f).setEase (LeanTweenType.easeInOutCirc);
		});
	}

	/// <summary>
	/// Callback for the LeanTween value tween in ReturningFromMatch; each frame it writes the
	/// tweened value into the club layout spacing.
	/// </summary>
	public void UpdateSpacing (float value)
	{
		clubsLayout.spacing = value;
	}

	/// <summary>
	/// The pressed button is hidden while the claim request is pending, and ClaimGiftSuccess shows
	/// it again if the server returns an error. delayCurrencyCount holds back the top bar currency
	/// count until the response has been handled.
	/// </summary>
	public void ClaimGift ()
	{
		if (grandPrizeClaim) {
			grandPrizeHolderButton.gameObject.SetActive (false);
		} else {
			claimPrizeText.SetActive (false);
			claimPrizeButton.gameObject.SetActive (false);
		}
		PageManager.Instance.GetTopBar ().delayCurrencyCount = true;


		Dictionary<string, string> parameters = new Dictionary<string, string> ();

		APICallManager.Instance.Post (parameters, "tournament/claim-world-tour-reward",
			(data) => ClaimGiftSuccess (data));
	}

	/// <summary>
	/// With rewards, a gift modal opens, and the next step runs when the modal hides; without
	/// rewards, the next step runs straight away. If this was a normal claim for the last country,
	/// the plane flies to the end and the grand prize button rises and scales in. Otherwise the
	/// screen waits for next_country_available_in, or for next_world_tour, or for a fixed 43200
	/// seconds when neither is present.
	/// </summary>
	public void ClaimGiftSuccess (Newtonsoft.Json.Linq.JObject data)
	{
		if (!JsonUtilityFunctions.CheckIfJTokenExists (data ["error"])) {
			if (JsonUtilityFunctions.CheckIfJTokenExists (data ["data"])) {
				if (JsonUtilityFunctions.CheckIfJTokenExists (data ["data"] ["rewards"])) {
					AchievementGift_ModalContent achModal = Instantiate (ConfigManager.Instance.modalConfig.achModal);

					Modal.Instance.SetContent (achModal.gameObject).Show ();
					if (grandPrizeClaim) {
						achModal.SpawnGiftAndConfetti (3, grandPrizeTier, 1, data);
					} else {
						achModal.SpawnGift (3, currentGiftTier, data);
					}

					Modal.Instance.OnHide = () => {
						pointHolder.SetActive (false);
						clubHolder.SetActive (false);
						// The last country is the one at listOfFlags.Count - 1. A grand prize
						// claim skips this branch and goes to the waiting countdown.
						if (!grandPrizeClaim && currentCountry == listOfFlags.Count - 1) {
							grandPrizeHolderButton.transform.localScale = Vector3.zero;

							grandPrizeSetup.chestGlow.SetActive (true);
							listOfFlags [currentCountry].CloseCountry (currentPoints);
							scriptWolrdTourProgressBlast.FlyToTheEnd ();
							ConfigManager.Instance.soundConfig.teamSelectShirtWobble.Play ();
							// The holder starts 500 units below its origin and moves to -150. The
							// button stays at scale zero until that move finishes, and then scales
							// in.
							grandPrizeGiftHolder.transform.localPosition = new Vector3 (0f, -500f, 0f);
							LeanTween.moveLocalY (grandPrizeGiftHolder, -150f, 0.5f).setEase (LeanTweenType.easeInOutCirc).setOnComplete (() => {
								LeanTween.scale (grandPrizeHolderButton.gameObject, Vector3.one, 0.25f).setEase (LeanTweenType.easeInOutCirc);
							});
							ActivateGrandPrize ();
						} else {
							if (JsonUtilityFunctions.CheckIfJTokenExists (data ["data"] ["next_country_available_in"])) {
								SetCountryWait (false, true, data ["data"] ["next_country_available_in"].ToObject<long> (), currentCountry + 1);
							}else if(JsonUtilityFunctions.CheckIfJTokenExists (data ["data"] ["next_world_tour"])){
								grandPrizeGiftHolder.SetActive(false);
								// The plane is reset for the next tour, and the grand prize holder
								// is hidden before the refuel countdown is shown.
								scriptWolrdTourProgressBlast.ResetPlane();
								SetCountryWait (true, true, data ["data"] ["next_world_tour"].ToObject<long> (), currentCountry + 1);
							}else {
								//if there is no next world tour
								SetCountryWait (true, true, 43200, currentCountry + 1);
							}
						}
					};
				} else {
					pointHolder.SetActive (false);
					clubHolder.SetActive (false);
					if (!grandPrizeClaim && currentCountry == listOfFlags.Count - 1) {
						grandPrizeHolderButton.transform.localScale = Vector3.zero;
						grandPrizeSetup.chestGlow.SetActive (true);
						listOfFlags [currentCountry].CloseCountry (currentPoints);
						scriptWolrdTourProgressBlast.FlyToTheEnd ();
						ConfigManager.Instance.soundConfig.teamSelectShirtWobble.Play ();
						grandPrizeGiftHolder.transform.localPosition = new Vector3 (0f, -500f, 0f);
						LeanTween.moveLocalY (grandPrizeGiftHolder, -150f, 0.5f).setEase (LeanTweenType.easeInOutCirc).setOnComplete (() => {
							LeanTween.scale (grandPrizeHolderButton.gameObject, Vector3.one, 0.25f).setEase (LeanTweenType.easeInOutCirc);
						});
						ActivateGrandPrize ();
					} else {
						if (JsonUtilityFunctions.CheckIfJTokenExists (data ["data"] ["next_country_available_in"])) {
							SetCountryWait (false, true, data ["data"] ["next_country_available_in"].ToObject<long> (), currentCountry + 1);
						} else if(JsonUtilityFunctions.CheckIfJTokenExists (data ["data"] ["next_world_tour"])){
							grandPrizeGiftHolder.SetActive(false);
							scriptWolrdTourProgressBlast.ResetPlane();
							SetCountryWait (true, true, data["data"]["next_world_tour"].ToObject<long>(), currentCountry + 1);
						}else {
							//if there is no next world tour
							SetCountryWait (true, true, 43200, currentCountry + 1);
						}
					}
				}
			}
		} else {
			if (grandPrizeClaim) {
				grandPrizeHolderButton.gameObject.SetActive (true);
			} else {
				claimPrizeText.SetActive (true);
				claimPrizeButton.gameObject.SetActive (true);
			}
		}
		PageManager.Instance.GetTopBar ().delayCurrencyCount = false;
	}

	/// <summary>
	/// Clears the club row, the point track, the chest and its effects for a new country, then
	/// advances currentCountry and expands the new flag. The point slots shrink in reverse order:
	/// slot j waits 1 - 0.05j seconds, so slot 0 waits 1.0 and slot 4 waits 0.8. The chest image is
	/// reset to the sprite of the first tier's rarity.
	/// </summary>
	public void ActivateNextCountry ()
	{
		listOfFlags [currentCountry].CloseCountry (currentPoints);
		currentGiftTier = 0;
		currentClub = 0;
		clubsLayout.spacing = 20f;
		clubsLayout.padding.left = 0;
		clubsLayout.padding.right = 0;
		claimPrizeButton.gameObject.SetActive (false);
		claimPrizeText.SetActive (false);
		for (int i = 0; i < nationClubs.Length; i++) {
			ResetClub (i);
		}
		for (int j = 0; j < pointImagesHolder.Length; j++) {
			float delayPoint = 1f;
			delayPoint -= j * 0.05f;
			LeanTween.scaleY (pointImagesHolder [j].gameObject, 0f, 0.1f).setDelay (delayPoint).setEase (LeanTweenType.easeInOutQuad);
		}
		pointsGained = 0;
		currentPoints = 0;


		noRewardChest.SetActive (true);
		rewardChestImg.SetActive (false);
		rewardChestImg.GetComponent<Image> ().sprite = ConfigManager.Instance.iconsConfig.chests [countryGiftTiers [0] [1]];
		commonChestEffect.SetActive (false);
		unCommonChestEffect.SetActive (false);
		rareChestEffect.SetActive (false);
		commonChestEffect.GetComponent<Transform> ().Rotate (Vector3.up);
		unCommonChestEffect.GetComponent<Transform> ().Rotate (Vector3.up);
		rareChestEffect.GetComponent<Transform> ().Rotate (Vector3.up);
		//REWARD CHEST EFFECTS
		rcCommonEffect.SetActive (false);
		rcUnCommonEffect.SetActive (false);
		rcRareEffect.SetActive (false);
		rcUnCommonEffect.GetComponent<Transform> ().Rotate (Vector3.up);
		rcRareEffect.GetComponent<Transform> ().Rotate (Vector3.up);

		// firstTimeRare is not set back to true here, unlike the other two flags.
		firstTimeCommon = true;
		firstTimeUnCommon = true;

		if (currentCountry < listOfFlags.Count) {
			currentCountry++;
			scriptWolrdTourProgressBlast.click ();
			CountryExpand ();
		}
	}

	public void ClubClose (int clubNumber)
	{

		nationClubs [clubNumber].CloseClub ();
	}

	public void ResetClub (int clubNumber)
	{
		nationClubs [clubNumber].ResetClub ();
	}

	public void ClubExpand (int clubNumber)
	{

		nationClubs [clubNumber].ActivateTheChosenClub ();
	}

	/// <summary>
	/// Opens the current flag and redraws the point slots at full size without tweens, then pushes
	/// the country data into the clubs. No club is expanded here; the callers choose which club to
	/// activate.
	/// </summary>
	public void CountryExpandInstantly ()
	{
		listOfFlags [currentCountry].ExpandCountryInstantly ();
		UpdatePointsCounter (true);
		SetDataInClubs ();
	}

	/// <summary>
	/// Each club receives the current country's data, its own index and currentClub, so
	/// dataForTheTour must have an entry at currentCountry.
	/// </summary>
	public void SetDataInClubs ()
	{
		//SetData
		for (int i = 0; i < nationClubs.Length; i++) {
			nationClubs [i].SetData (dataForTheTour [currentCountry], i, currentClub);
		}
	}

	/// <summary>
	/// Animated form of CountryExpandInstantly that also expands the club at currentClub, so
	/// currentClub must be below nationClubs.Length.
	/// </summary>
	public void CountryExpand ()
	{
		listOfFlags [currentCountry].ExpandCountry ();
		UpdatePointsCounter ();
		SetDataInClubs ();
		ClubExpand (currentClub);
	}

	/// <summary>
	/// Only the slots from currentPoints up to pointsGained are grown. The newest point is delayed
	/// the most, so it pops last: going from 2 to 5 points gives delays of 0.1, 0.2 and 0.3
	/// seconds. Then the chest is chosen from the three tier thresholds, and only the effect for
	/// the tier reached stays active.
	/// </summary>
	public void UpdatePointsCounter (bool instantlyUpdate = false)
	{
		pointsLabel.text = pointsGained.ToString ();
		if (pointsGained > 0) {
			//ANIMATION HERE
			if (!instantlyUpdate) {
				for (int i = currentPoints; i < pointsGained; i++) {
					ConfigManager.Instance.soundConfig.reportPointsAddedOnField.Play ();
					float delayPoint = 0.1f;
					float substracter = pointsGained - i;
					if (substracter == 1f) {
						delayPoint *= 3f;
					} else if (substracter == 2f) {
						delayPoint *= 2f;
					} else if (substracter == 3f) {
						delayPoint *= 1f;
					}
					LeanTween.scaleY (pointImagesHolder [i].gameObject, 1f, 0.2f).setDelay (delayPoint).setEase (LeanTweenType.easeInOutQuad);
				}
			} else {
				for (int i = currentPoints; i < pointsGained; i++) {
					pointImagesHolder [i].gameObject.transform.localScale = Vector3.one;
				}
			}

			// The three ranges are fixed to the first three tiers, so points below the first
			// min_points leave the no-reward chest showing.
			if (pointsGained >= countryGiftTiers [0] [0] && pointsGained < countryGiftTiers [1] [0]) {
				currentGiftTier = countryGiftTiers [0] [1];
				noRewardChest.SetActive (false);
				rewardChestImg.SetActive (true);
				rewardChestImg.GetComponent<Image> ().sprite = ConfigManager.Instance.iconsConfig.chests [countryGiftTiers [0] [1]];
				if (firstTimeCommon) {
					ConfigManager.Instance.soundConfig.preMatchPlayersGetPlacedOnField.Play ();
					firstTimeCommon = false;
					RewardChestAnimation ();
				}
				commonChestEffect.SetActive (true);
				LeanTween.rotateZ (commonChestEffect, 1000f, 60f).setLoopPingPong (-1);
			} else if (pointsGained >= countryGiftTiers [1] [0] && pointsGained < countryGiftTiers [2] [0]) {
				currentGiftTier = countryGiftTiers [1] [1];
				noRewardChest.SetActive (false);
				rewardChestImg.SetActive (true);
				rewardChestImg.GetComponent<Image> ().sprite = ConfigManager.Instance.iconsConfig.chests [countryGiftTiers [1] [1]];
				commonChestEffect.SetActive (false);
				if (firstTimeUnCommon) {
					ConfigManager.Instance.soundConfig.preMatchPlayersGetPlacedOnField.Play ();
					firstTimeUnCommon = false;
					RewardChestAnimation ();
				}
				unCommonChestEffect.SetActive (true);
				LeanTween.rotateZ (unCommonChestEffect, 1000f, 60f).setLoopPingPong (-1);
			} else if (pointsGained >= countryGiftTiers [2] [0]) {
				currentGiftTier = countryGiftTiers [2] [1];
				noRewardChest.SetActive (false);
				rewardChestImg.SetActive (true);
				rewardChestImg.GetComponent<Image> ().sprite = ConfigManager.Instance.iconsConfig.chests [countryGiftTiers [2] [1]];
				commonChestEffect.SetActive (false);
				unCommonChestEffect.SetActive (false);
				if (firstTimeRare) {
					ConfigManager.Instance.soundConfig.preMatchPlayersGetPlacedOnField.Play ();
					firstTimeRare = false;
					RewardChestAnimation ();
				}
				rareChestEffect.SetActive (true);
				LeanTween.rotateZ (rareChestEffect, 1000f, 60f).setLoopPingPong (-1);
			}
			// Updated only when pointsGained is positive, so at zero points the next call starts
			// animating from the old currentPoints.
			currentPoints = pointsGained;
		}
	}

	/// <summary>
	/// The camera-side effect is chosen by fixed point bands rather than by the tier data: below 13
	/// points common, 13 to 17 uncommon, 18 and above rare. The chest then grows to 1.3 in 0.2
	/// seconds and shrinks back to 1 from 0.19 seconds.
	/// </summary>
	public void RewardChestAnimation ()
	{
		//CHECKS POINTS TO ACTIVATE THAT EFFECT
		if (pointsGained < 13) {
			rcCommonEffect.SetActive (true);
		} else if (pointsGained > 12 && pointsGained < 18) {
			rcUnCommonEffect.SetActive (true);
			LeanTween.rotateZ (rcUnCommonEffect, 1000f, 120f).setLoopPingPong (-1);
		} else {
			rcRareEffect.SetActive (true);
			LeanTween.rotateZ (rcRareEffect, 1000f, 120f).setLoopPingPong (-1);
		}
		LeanTween.scale (rewardChestImg, new Vector3 (1.3f, 1.3f, 1.3f), 0.2f).setEase (LeanTweenType.easeOutExpo);
		LeanTween.scale (rewardChestImg, new Vector3 (1f, 1f, 1f), 0.1f).setEase (LeanTweenType.easeOutExpo).setDelay (0.19f);
	}

	//ONLY WITH COUNTRY CODES - STEP FOR FLIGHT
	public void SetFlagsInProgressTour (List<string> countryCodes)
	{
		// Spawns one flag per country code from the world_tour data and then the grand prize flag.
		// Unlike SetFlagsInTour, it does not set the grand prize chest sprite; SetPointsAndGifts
		// does that later.
		countryLayoutGroup.spacing = FlagSpacingDefault (countryCodes.Count);
		//Spawn FlagPrefab
		for (int i = 0; i < countryCodes.Count; i++) {
			GameObject flagInThisTour = Instantiate (flagPrefab, flagArrayHolder.transform);
			listOfFlags.Add (flagInThisTour.GetComponent<FlagBehavior> ());
			listOfFlags [listOfFlags.Count - 1].flag.sprite = ConfigManager.Instance.flagConfig.GetFlagSprite (countryCodes [i]);
			listOfFlags [listOfFlags.Count - 1].topHolder = countryLayoutGroup;
			listOfFlags [listOfFlags.Count - 1].countryNameString = CountryHelper.GetCountry (countryCodes [i]).name;
			listOfFlags [listOfFlags.Count - 1].spacingWhenExpanded = FlagSpacingExpanded (countryCodes.Count);
			listOfFlags [listOfFlags.Count - 1].spacingWhenClosed = FlagSpacingDefault (countryCodes.Count);
		}

		// The grand prize flag is spawned last, so it sits after every country flag under the same
		// parent.
		GameObject lastFlag = Instantiate (flagRewardPrefab, flagArrayHolder.transform);
		grandPrizeSetup = lastFlag.GetComponent<FlagReward_script> ();
	}

	/// <summary>
	/// Same as SetFlagsInProgressTour, but reads the codes from a JSON array and also sets the
	/// grand prize chest sprite from grandPrizeTier. The holder image copies that sprite.
	/// </summary>
	public void SetFlagsInTour (Newtonsoft.Json.Linq.JToken countryData, int grandPrizeTier = 0)
	{
		Newtonsoft.Json.Linq.JArray countryCodes = countryData.ToObject<Newtonsoft.Json.Linq.JArray> ();
		countryLayoutGroup.spacing = FlagSpacingDefault(countryCodes.Count);
		//Spawn FlagPrefab
		for (int i = 0; i < countryCodes.Count; i++) {
			GameObject flagInThisTour = Instantiate (flagPrefab, flagArrayHolder.transform);
			listOfFlags.Add (flagInThisTour.GetComponent<FlagBehavior> ());
			listOfFlags [listOfFlags.Count - 1].flag.sprite = ConfigManager.Instance.flagConfig.GetFlagSprite (countryCodes [i].ToObject<string> ());
			listOfFlags [listOfFlags.Count - 1].topHolder = countryLayoutGroup;
			listOfFlags [listOfFlags.Count - 1].countryNameString = CountryHelper.GetCountry (countryCodes [i].ToObject<string> ()).name;
			listOfFlags [listOfFlags.Count - 1].spacingWhenExpanded = FlagSpacingExpanded (countryCodes.Count);
			listOfFlags [listOfFlags.Count - 1].spacingWhenClosed = FlagSpacingDefault (countryCodes.Count);
		}

		GameObject lastFlag = Instantiate (flagRewardPrefab, flagArrayHolder.transform);
		grandPrizeSetup = lastFlag.GetComponent<FlagReward_script> ();
		grandPrizeSetup.chestSprite.sprite = ConfigManager.Instance.iconsConfig.chests [grandPrizeTier];

		grandPrizeHolderImage.sprite = grandPrizeSetup.chestSprite.sprite;
	}

	/// <summary>
	/// Flag spacing in a collapsed row, by flag count. Counts 1 to 25 have their own values; any
	/// other count, including 0, falls back to 27. For example, 10 flags give 76.
	/// </summary>
	public int FlagSpacingDefault (int flagCount)
	{
		int spacing = 27;
		switch (flagCount) {
		case 1:
			spacing = 1090;
			break;
		case 2:
			spacing = 530;
			break;
		case 3:
			spacing = 338;
			break;
		case 4:
			spacing = 245;
			break;
		case 5:
			spacing = 188;
			break;
		case 6:
			spacing = 150;
			break;
		case 7:
			spacing = 123;
			break;
		case 8:
			spacing = 103;
			break;
		case 9:
			spacing = 88;
			break;
		case 10:
			spacing = 76;
			break;
		case 11:
			spacing = 65;
			break;
		case 12:
			spacing = 57;
			break;
		case 13:
			spacing = 49;
			break;
		case 14:
			spacing = 43;
			break;
		case 15:
			spacing = 38;
			break;
		case 16:
			spacing = 33;
			break;
		case 17:
			spacing = 29;
			break;
		case 18:
			spacing = 25;
			break;
		case 19:
			spacing = 22;
			break;
		case 20:
			spacing = 19;
			break;
		case 21:
			spacing = 17;
			break;
		case 22:
			spacing = 14;
			break;
		case 23:
			spacing = 12;
			break;
		case 24:
			spacing = 10;
			break;
		case 25:
			spacing = 8;
			break;
		}
		return spacing;
	}

	/// <summary>
	/// Flag spacing used when one flag is expanded. For every count from 1 to 25 it is smaller than
	/// the collapsed value and turns negative from 22 flags, for example 40 against 76 for 10
	/// flags. Counts outside 1 to 25 also fall back to 27.
	/// </summary>
	public int FlagSpacingExpanded (int flagCount)
	{
		int spacing = 27;
		switch (flagCount) {
		case 1:
			spacing = 735;
			break;
		case 2:
			spacing = 350;
			break;
		case 3:
			spacing = 220;
			break;
		case 4:
			spacing = 155;
			break;
		case 5:
			spacing = 116;
			break;
		case 6:
			spacing = 91;
			break;
		case 7:
			spacing = 73;
			break;
		case 8:
			spacing = 59;
			break;
		case 9:
			spacing = 48;
			break;
		case 10:
			spacing = 40;
			break;
		case 11:
			spacing = 33;
			break;
		case 12:
			spacing = 27;
			break;
		case 13:
			spacing = 23;
			break;
		case 14:
			spacing = 18;
			break;
		case 15:
			spacing = 15;
			break;
		case 16:
			spacing = 11;
			break;
		case 17:
			spacing = 9;
			break;
		case 18:
			spacing = 6;
			break;
		case 19:
			spacing = 4;
			break;
		case 20:
			spacing = 2;
			break;
		case 21:
			spacing = 0;
			break;
		case 22:
			spacing = -2;
			break;
		case 23:
			spacing = -3;
			break;
		case 24:
			spacing = -4;
			break;
		case 25:
			spacing = -5;
			break;
		}
		return spacing;
	}
}
