/*
 * Shows the club stadium screen. On enable it posts an empty request to the server; OnDataSuccess
 * keeps the response, tints both stadium materials with the club kit colours, and fills the
 * current-level sprite, boost percentages and next-level preview. It then passes the response to
 * the upgrade scroller. UpdateInfoBox takes either a scroller cell's data or an upgrade response
 * and shows one of four status panels for that facility. The upgrade button posts the facility
 * held in currentFacilitySelection. A successful upgrade records a local start time for that
 * facility and starts the countdown, and the page reloads when the countdown ends.
 */
using I2.Loc;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ClubOwnStadium_Slide : Slide
{
    public MainButton btnUpgrade;

    public Sprite[] stadiumSprite;
    public Sprite[] facilitiesImage;

    public Image currStadiumImg;
    public Image nextStadiumImg;

    public Material currStadiumMat;
    public Material nextStadiumMat;

    [Header("Current Stadium - Labels and Values")]
    public GameObject currLabelObj;
    public TextMeshProUGUI currMatchRevHeader;
    public TextMeshProUGUI currHomeAdvHeader;
    public TextMeshProUGUI currSponsorBoostHeader;
    public TextMeshProUGUI currInjuryReductionHeader;
    public TextMeshProUGUI currStadiumHeader;

    public TextMeshProUGUI currMatchRevValue;
    public TextMeshProUGUI currHomeAdvValue;
    public TextMeshProUGUI currSponsorBoostValue;
    public TextMeshProUGUI currInjuryReductionValue;

    private float currMatchValue;
    private float currHomeValue;
    private float currSponsorValue;
    private float currInjuryValue;

    public MainButton editStad;

    [Header("Next Stadium - Labels and Values")]
    public TextMeshProUGUI nextLevelHeader;
    public GameObject nextStatusDefault;
    public GameObject nextStatusBuilding;
    public GameObject nextStatusLocked;
    public GameObject nextStatusEmpty;
    public TextMeshProUGUI buildingCountdown;
    public Countdown countdownObj;

    public Image facilitiesImageObj;
    public TextMeshProUGUI infoTextDefault;
    public TextMeshProUGUI infoTextEmpty;
    public TextMeshProUGUI infoTextLocked;
    public TextMeshProUGUI infoTextBuilding;
    public TextMeshProUGUI infoTextDefaultBoost;

    /// <summary>
    /// Set by UpdateInfoBox from the chosen cell and read by the upgrade button when it is clicked,
    /// not when the click handler is assigned.
    /// </summary>
    private string currentFacilitySelection;
    private int conditionValue;

    public Color32 conditionGreen = new Color32(56, 145, 73, 255);
    /// <summary>
    /// The channels work out to 192, 24, 28 with full alpha.
    /// </summary>
    public Color32 conditionRed = new Color32(255 - 63, 255 - 231, 255 - 227, 255);
    /// <summary>
    /// Holds the same value as currentFacilitySelection. It starts empty, so an upgrade response
    /// that arrives before any cell is chosen records no timestamp.
    /// </summary>
    private string lastFacilitySelection = string.Empty;

    //States
    public GameObject upgradeStadiumObj;
    public GameObject currentStadiumObj;
    public GameObject currentStadiumFrame;

    /// <summary>
    /// The server's level, counted from 1. It indexes stadiumSprite as level - 1 for the current
    /// image and as level for the next image.
    /// </summary>
    private int stadiumLevel;
    private JObject stadiumData;

    //Particles
    public GameObject particle01;
    public GameObject particle02;

    private Color shirtColor1;
    private Color shirtColor2;

    private float timeLeft;
    private int hours;
    private int minutes;
    private int seconds;

    private string stringHours;
    private string stringMinutes;
    private string stringSeconds;
    /// <summary>
    /// Unix seconds taken when the last stadium response arrived. GetFranchiseTimeStamp falls back
    /// to it for any facility with no locally recorded upgrade time.
    /// </summary>
    public long pageLoadTime;

    [Header("Enhanced Scroller")]
    public StadiumUpgradeScrollerController scroller;
    [Header("Magic Scroll")]
    public MagicScroll magicScroller;

    /// <summary>
    /// Each field holds the Unix seconds at which an upgrade response for that facility arrived on
    /// this page. Zero means none has been recorded since the component was created.
    /// </summary>
    private long timestampData_seats;
    private long timestampData_roof;
    private long timestampData_vipbooth;
    private long timestampData_food;
    private long timestampData_pitch;
    private long timestampData_floodlight;
    private long timestampData_toilets;
    private long timestampData_medicalcenter;
    private long timestampData_parking;
    private long timestampData_merchandise;

    /// <summary>
    /// Everything starts hidden and at zero scale. SetupCurrentValues fades the canvas in, and the
    /// sprite and sizer methods tween the images up once data arrives.
    /// </summary>
    private void Awake()
    {
        GetComponent<CanvasGroup>().alpha = 0;
        currStadiumImg.gameObject.transform.localScale = Vector3.zero;
        nextStadiumImg.gameObject.transform.localScale = Vector3.zero;
        currentStadiumObj.SetActive(false);
        upgradeStadiumObj.SetActive(false);
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Runs only when both transfer tutorial events are complete and the stadium event is not.
        // Marking the event first keeps the staff modal from appearing again on later enables.
        if (TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_SHOW_ALERT) == true &&
             TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_COMPLETED) == true &&
            TutorialProgress.IsEventCompleted(TutorialEvent.STADIUM_AFTER_TRANSFER_TWO_DONE) == false)
        {
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.STADIUM_AFTER_TRANSFER_TWO_DONE);
            Alerts.HideStadiumNotif();
            ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.STADIUM_MANAGER, ScriptLocalization.Get("Staff/Staff_modals/stadium"), ScriptLocalization.Get("Misc/Buttons/Okay"));
        }

        ShowLoadingOverlay(true);

        // Reassigned on every enable, which replaces the previous handler instead of adding
        // another.
        btnUpgrade.ButtonClick = delegate
        {
            RunUpgrade(currentFacilitySelection);
        };

        LoadData();
    }

    private void LoadData()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        // The request body is empty; the reply is handled by OnDataSuccess.
        APICallManager.Instance.Post(data, "club/getStadium2", OnDataSuccess);
    }

    private void OnDataSuccess(JObject data)
    {
        System.DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        // Whole seconds since the Unix epoch in UTC; GetCurrentTime and SetFranchiseTimeStamp use
        // the same calculation.
        pageLoadTime = (long)(System.DateTime.UtcNow - epoch).TotalSeconds;

        // A non-null stadiumData means an earlier load has already run, so any pending
        // BuildingTimer invoke is cancelled before the page is filled again.
        if (stadiumData != null)
            CancelInvoke("BuildingTimer");

        // With no data key, the panels stay inactive and only the loading overlay is removed.
        if (data["data"] != null)
        {
            stadiumData = data;

            currStadiumMat.SetColor("_teamColor1", UtilityFunctions.HexToColor(DataManager.Instance.CLUBKIT.two_colors_1));
            currStadiumMat.SetColor("_teamColor2", UtilityFunctions.HexToColor(DataManager.Instance.CLUBKIT.two_colors_2));
            nextStadiumMat.SetColor("_teamColor1", UtilityFunctions.HexToColor(DataManager.Instance.CLUBKIT.two_colors_1));
            nextStadiumMat.SetColor("_teamColor2", UtilityFunctions.HexToColor(DataManager.Instance.CLUBKIT.two_colors_2));

            // The remaining setup steps read this level, so it must be set before they run.
            stadiumLevel = stadiumData["data"]["stadium"]["level"].ToObject<int>();

            UpdateStadiumSprites();
            SetupNextLevelValues();
            SetupCurrentValues();

            currentStadiumObj.SetActive(true);
            upgradeStadiumObj.SetActive(true);

            magicScroller.Set();
            // The scroller gets the full response with no selected facility and a finish time of
            // zero.
            scroller.FillData(data, string.Empty, 0);
        }

        HideLoadingOverlay();
    }

    private void UpdateStadiumSprites()
    {
        // For example, level 3 shows stadiumSprite[2] now and stadiumSprite[3] as the next image.
        currStadiumMat.SetTexture("_MainTex", stadiumSprite[stadiumLevel - 1].texture);
        currStadiumImg.sprite = stadiumSprite[stadiumLevel - 1];

        // Level 5 gets no next sprite, so the next image keeps whatever sprite it already had.
        if (stadiumLevel != 5)
        {
            nextStadiumMat.SetTexture("_MainTex", stadiumSprite[stadiumLevel].texture);
            nextStadiumImg.sprite = stadiumSprite[stadiumLevel];
        }

        LeanTween.scale(currStadiumImg.gameObject, Vector3.one, .5f).setDelay(.4f).setEase(LeanTweenType.easeOutCirc);
    }

    private void SetupNextLevelValues()
    {
        // At level 5 this asks for level 6, which CurrentStadiumName maps to an empty string, and
        // the sizer leaves the rect unchanged.
        nextLevelHeader.text = CurrentStadiumName(stadiumLevel + 1);

        NextStadiumTextureSizer(stadiumLevel + 1);
    }

    private void SetupCurrentValues()
    {
        // The header comes from the cached club in DataManager, not from the stadium response.
        currStadiumHeader.text = DataManager.Instance.Club.stadium + ", " + DataManager.Instance.Club.city;
        // The edit modal is given the current stadium name and city, and its result goes to
        // ResetInfo.
        editStad.ButtonClick = delegate
        {
            ConfigManager.Instance.modalConfig.PopClubInfoModal((data) =>
                                                                {
                                                                    ResetInfo(data);
                                                                },
                                                                ClubInfoEdit_ModalContent.CLUB_INFO_TYPE.STADIUM,
                                                                DataManager.Instance.Club.stadium,
                                                                DataManager.Instance.Club.city);
        };

        currHomeAdvHeader.text = ScriptLocalization.Get("Clubs/Stadiums/home_advantage");
        currMatchRevHeader.text = ScriptLocalization.Get("Clubs/Finances/Match revenue");
        currSponsorBoostHeader.text = ScriptLocalization.Get("Clubs/Stadium/Sponsor boost");
        currInjuryReductionHeader.text = ScriptLocalization.Get("Clubs/Stadium/Injury reduction");

        // All four boost keys must be present in the response; each is read as a float.
        var boosts = stadiumData["data"]["stadium"]["boosts"].ToObject<JObject>();
        currMatchValue = boosts["match_revenue"].ToObject<float>();
        currHomeValue = boosts["home_advantage"].ToObject<float>();
        currSponsorValue = boosts["sponsor_revenue"].ToObject<float>();
        currInjuryValue = boosts["injury_reduction"].ToObject<float>();

        // Values are printed exactly as the float converts to text, for example 12.5 becomes
        // +12.5%. Only this first line has no space before the plus sign.
        currMatchRevValue.text = "<color=green>" + "+" + currMatchValue + "%";
        currHomeAdvValue.text = "<color=green>" + " +" + currHomeValue + "%";
        currSponsorBoostValue.text = "<color=green>" + " +" + currSponsorValue + "%";
        currInjuryReductionValue.text = "<color=green>" + " +" + currInjuryValue + "%";

        // Fades the whole slide in over half a second, after the values are filled.
        LeanTween.alphaCanvas(gameObject.GetComponent<CanvasGroup>(), 1f, .5f);
    }

    /// <summary>
    /// On success, replaces the cached club, refreshes the header and copies the id, franchise id,
    /// names and country into DataManager. On error, only club_does_not_exist is logged and
    /// anything else is ignored.
    /// </summary>
    private void ResetInfo(JToken data)
    {
        if (data["data"] != null)
        {
            DataManager.Instance.Club = Privelia.Club.ClubFromToken(data["data"]["club"]);
            currStadiumHeader.text = DataManager.Instance.Club.stadium + ", " + DataManager.Instance.Club.city;

            DataManager.Instance.SetClubId(DataManager.Instance.Club.id);
            DataManager.Instance.SetClubFranchiseID(DataManager.Instance.Club.franchiseId);
            DataManager.Instance.SetClubName(DataManager.Instance.Club.name);
            DataManager.Instance.SetClubNameMed(DataManager.Instance.Club.nameMed);
            DataManager.Instance.SetCountry(DataManager.Instance.Club.country);
        }
        else
        {
            if (data["error"].ToObject<string>() == "club_does_not_exist")
                Debug.Log("club does not exist");
        }
    }

    /// <summary>
    /// The n0 format rounds to a whole number with group separators, so 1234.5 shows as 1,235 in an
    /// English culture.
    /// </summary>
    private void AnimateCurrMatchRev(float value)
    {
        currMatchRevValue.text = "<color=green>" + "+" + value.ToString("n0") + "%";
    }

    /// <summary>
    /// The n2 format keeps two decimals, so 3.456 shows as 3.46.
    /// </summary>
    private void AnimateCurrHomeAdv(float value)
    {
        currHomeAdvValue.text = "<color=green>" + "+" + value.ToString("n2") + "%";
    }

    /// <summary>
    /// val is the next level. Each of levels 2 to 5 has its own rect size and offset, and any other
    /// value leaves the previous layout in place.
    /// </summary>
    private void NextStadiumTextureSizer(int val)
    {
        switch (val)
        {
            case 2:
                nextStadiumImg.rectTransform.sizeDelta = new Vector2(500, 271);
                nextStadiumImg.transform.localPosition = new Vector3(0, 120, 0);
                break;

            case 3:
                nextStadiumImg.rectTransform.sizeDelta = new Vector2(500, 300);
                nextStadiumImg.transform.localPosition = new Vector3(8, 120, 0);
                break;

            case 4:
                nextStadiumImg.rectTransform.sizeDelta = new Vector2(500, 238);
                nextStadiumImg.transform.localPosition = new Vector3(6, 120, 0);
                break;

            case 5:
                nextStadiumImg.rectTransform.sizeDelta = new Vector2(795, 443);
                nextStadiumImg.transform.localPosition = new Vector3(-28, 120, 0);
                break;

            default:
                break;
        }

        // At current level 4 the preview is the 795-wide level-5 rect. At 0.5 it is about 398
        // wide, close to the 400 that a 500-wide rect gives at 0.8.
        if (stadiumLevel == 4)
        {
            LeanTween.scale(nextStadiumImg.gameObject, new Vector3(0.5f, 0.5f, 0.5f), .5f).setDelay(.4f).setEase(LeanTweenType.easeOutCirc);
        }
        else
        {
            LeanTween.scale(nextStadiumImg.gameObject, new Vector3(0.8f, 0.8f, 0.8f), .5f).setDelay(.4f).setEase(LeanTweenType.easeOutCirc);
        }
    }

    /// <summary>
    /// The building flag is set and the button hidden before the request, so no second upgrade can
    /// be sent while this one is pending. The error path in OnUpgradeSuccess restores both.
    /// </summary>
    private void RunUpgrade(string facilityType)
    {
        scroller.buildingInProgress = true;
        btnUpgrade.gameObject.SetActive(false);

        Dictionary<string, string> data = new Dictionary<string, string>();
        data["facility_name"] = facilityType;
        APICallManager.Instance.Post(data, "club/upgrade-facility", OnUpgradeSuccess);
    }

    private void OnUpgradeSuccess(JObject data)
    {
        // Any error restores the button. Only not_enough_cash also opens the cash injection offer
        // and the president's staff modal.
        if (JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) == true)
        {
            scroller.buildingInProgress = false;
            btnUpgrade.gameObject.SetActive(true);

            if (data["error"].ToObject<string>().Equals("not_enough_cash") == true)
            {
                ConfigManager.Instance.modalConfig.PopCashInjection();
                ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.PRESIDENT, ScriptLocalization.Get("Staff/Staff_modals/Not enough cash"), ScriptLocalization.Get("Misc/Buttons/Okay"));
            }
        }
        else
        {
            // The two sounds are staggered at 0.1 and 0.2 seconds.
            LeanTween.delayedCall(0.1f, () => SoundManager.Instance.soundConfig.clubStaffBoosterAdded.Play());
            LeanTween.delayedCall(0.2f, () => SoundManager.Instance.soundConfig.youthPackExplodes.Play());

            // The overlay shown here is hidden again straight away by UpdateInfoBox.
            ShowLoadingOverlay(true);
            // The tutorial analytics event is sent only for the first upgrade, because the event
            // is then marked complete.
            if (TutorialProgress.IsEventCompleted(TutorialEvent.STADIUM_FIRST_UPGRADE) == false)
            {
                Trophy_DeltaDNA.SendTutEvent("tut_upgradeFacility");
                TutorialProgress.MarkEventAsCompleted(TutorialEvent.STADIUM_FIRST_UPGRADE);
            }

            scroller.ConditionUpdateOnUpgradeSuccess();

            // A null cell sends UpdateInfoBox down its timer branch, which uses this response's
            // finish time.
            UpdateInfoBox(null, data);
        }
    }

    /// <summary>
    /// Levels 1 to 5 map to localized stadium names; any other value returns an empty string.
    /// </summary>
    private string CurrentStadiumName(int val)
    {
        string stad = string.Empty;
        switch (val)
        {
            case 1:
                stad = ScriptLocalization.Get("Clubs/Stadiums/Small stadium");
                break;

            case 2:
                stad = ScriptLocalization.Get("Clubs/Stadiums/Large stadium");
                break;

            case 3:
                stad = ScriptLocalization.Get("Clubs/Stadiums/Huge stadium");
                break;

            case 4:
                stad = ScriptLocalization.Get("Clubs/Stadiums/Legendary stadium");
                break;

            case 5:
                stad = ScriptLocalization.Get("Clubs/Stadiums/Mythical stadium");
                break;

            default:
                break;
        }

        return stad;
    }

    /// <summary>
    /// Every call first hides the overlay and all four status panels, so at most one panel is
    /// visible afterwards. Cell data selects a panel by cellStatus; with only timerData, the
    /// building panel shows the server countdown.
    /// </summary>
    public void UpdateInfoBox(StadiumUpgradeCellData data = null, JObject timerData = null)
    {
        HideLoadingOverlay();
        CancelInvoke("UpdateCountDownTimer");
        nextStatusLocked.SetActive(false);
        nextStatusBuilding.SetActive(false);
        nextStatusDefault.SetActive(false);
        nextStatusEmpty.SetActive(false);

        if (data != null)
        {
            nextLevelHeader.text = data.translatedType;
            currentFacilitySelection = data.type;
            lastFacilitySelection = data.type;

            switch (data.cellStatus)
            {
                case "locked":
                    nextStatusLocked.SetActive(true);
                    btnUpgrade.gameObject.SetActive(false);
                    facilitiesImageObj.gameObject.SetActive(true);

                    // A minimum level of 5 selects one unlock message; every other minimum level
                    // gets the other.
                    if (data.minLevel == 5)
                        infoTextLocked.text = ScriptLocalization.Get("Clubs/Stadium/Unlucks when you reach a regional stadium level.");
                    else
                        infoTextLocked.text = ScriptLocalization.Get("Clubs/Stadium/Unlucks when you reach a national stadium level.");
                    break;

                case "building":
                    nextStatusBuilding.SetActive(true);
                    btnUpgrade.gameObject.SetActive(false);
                    facilitiesImageObj.gameObject.SetActive(true);
                    // Remaining seconds are buildingTimer + (recorded start - now). With an
                    // upgrade recorded at 1050, a timer of 600 and now at 1090, the result is 600
                    // + (1050 - 1090) = 560. With nothing recorded, pageLoadTime is used as the
                    // start.
                    SetTimerSeconds(data.buildingTimer + (GetFranchiseTimeStamp(data.type) - GetCurrentTime()));
                    break;

                case "empty":
                    nextStatusEmpty.SetActive(true);
                    btnUpgrade.gameObject.SetActive(false);
                    facilitiesImageObj.gameObject.SetActive(false);
                    break;

                default:
                    nextStatusDefault.SetActive(true);
                    facilitiesImageObj.gameObject.SetActive(true);
                    infoTextDefault.text = TextTranslater(data.type);

                    // A max cell hides the button. Otherwise the button shows unless an upgrade is
                    // pending, and its currency label shows the upgrade cost.
                    if (data.cellStatus == "max")
                    {
                        btnUpgrade.gameObject.SetActive(false);
                        infoTextDefaultBoost.text = string.Empty;
                    }
                    else
                    {
                        if (scroller.buildingInProgress == true)
                            btnUpgrade.gameObject.SetActive(false);
                        else
                            btnUpgrade.gameObject.SetActive(true);

                        infoTextDefaultBoost.text = string.Empty;
                        btnUpgrade.labelTextCurrency.text = UtilityFunctions.CashToString(data.upgradeCost);
                    }
                    break;
            }

            // The facility type picks an index into facilitiesImage, which therefore needs ten
            // entries. An unknown type keeps the previous sprite.
            switch (data.type)
            {
                case "seats":
                    facilitiesImageObj.sprite = facilitiesImage[0];
                    break;
                case "roof":
                    facilitiesImageObj.sprite = facilitiesImage[1];
                    break;
                case "vipbooth":
                    facilitiesImageObj.sprite = facilitiesImage[2];
                    break;
                case "food":
                    facilitiesImageObj.sprite = facilitiesImage[3];
                    break;
                case "pitch":
                    facilitiesImageObj.sprite = facilitiesImage[4];
                    break;
                case "floodlight":
                    facilitiesImageObj.sprite = facilitiesImage[5];
                    break;
                case "toilets":
                    facilitiesImageObj.sprite = facilitiesImage[6];
                    break;
                case "medicalcenter":
                    facilitiesImageObj.sprite = facilitiesImage[7];
                    break;
                case "parking":
                    facilitiesImageObj.sprite = facilitiesImage[8];
                    break;
                case "merchandise":
                    facilitiesImageObj.sprite = facilitiesImage[9];
                    break;
                default:
                    break;
            }
        }
        else
        {
            if (timerData != null)
            {
                // Records now as the start time for this facility, so choosing its cell later
                // subtracts the time elapsed since then from its timer.
                SetFranchiseTimeStamp(lastFacilitySelection);

                nextStatusBuilding.SetActive(true);
                btnUpgrade.gameObject.SetActive(false);
                facilitiesImageObj.gameObject.SetActive(true);
                // upgrade_finished is read as remaining seconds: as a float for the countdown and
                // as a long for the scroller.
                SetTimerSeconds(timerData["data"]["upgrade_finished"].ToObject<float>());
                scroller.FillData(timerData, lastFacilitySelection, timerData["data"]["upgrade_finished"].ToObject<long>());
            }
        }
    }

    /// <summary>
    /// Maps a facility type to its localized description; an unknown type is returned unchanged.
    /// </summary>
    private string TextTranslater(string str)
    {
        string returnStr = str;
        switch (str)
        {
            case "seats":
                returnStr = ScriptLocalization.Get("Clubs/Stadium/Seats_text");
                break;
            case "roof":
                returnStr = ScriptLocalization.Get("Clubs/Stadium/Roof_text");
                break;
            case "vipbooth":
                returnStr = ScriptLocalization.Get("Clubs/Stadium/VIP Booth_text");
                break;
            case "food":
                returnStr = ScriptLocalization.Get("Clubs/Stadium/Food & Drinks_text");
                break;
            case "pitch":
                returnStr = ScriptLocalization.Get("Clubs/Stadium/Pitch_text");
                break;
            case "floodlight":
                returnStr = ScriptLocalization.Get("Clubs/Stadium/Floodlights_text");
                break;
            case "toilets":
                returnStr = ScriptLocalization.Get("Clubs/Stadium/Toilets_text");
                break;
            case "medicalcenter":
                returnStr = ScriptLocalization.Get("Clubs/Stadium/Medical Center_text");
                break;
            case "parking":
                returnStr = ScriptLocalization.Get("Clubs/Stadium/Parking_text");
                break;
            case "merchandise":
                returnStr = ScriptLocalization.Get("Clubs/Stadium/Merchandise Store_text");
                break;
            default:
                returnStr = str;
                break;
        }
        return returnStr;
    }

    /// <summary>
    /// The countdown is reset before new seconds are set, so a previous run does not carry on. At
    /// zero it shows the localized complete text, then the end handler shows the overlay and
    /// reloads the page after one second.
    /// </summary>
    private void SetTimerSeconds(float secondsLeft)
    {
        countdownObj.Reset();
        timeLeft = secondsLeft;
        countdownObj.SetSeconds(secondsLeft);
        countdownObj.LeadingZeros = true;
        countdownObj.splitterDays = "d ";
        countdownObj.onZero = ScriptLocalization.Get("Clubs/Achievements/complete") + string.Empty;

        countdownObj.Play();
        countdownObj.OnCountdownEnd = delegate (float f)
        {
            ShowLoadingOverlay(true);
            LeanTween.delayedCall(1f, () => PageManager.Instance.ReloadPage());
        };
    }

    /// <summary>
    /// An unknown or empty type, such as the initial lastFacilitySelection, records nothing.
    /// </summary>
    private void SetFranchiseTimeStamp(string type)
    {
        System.DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        long time = (long)(System.DateTime.UtcNow - epoch).TotalSeconds;

        switch (type)
        {
            case "seats":
                timestampData_seats = time;
                break;
            case "roof":
                timestampData_roof = time;
                break;
            case "vipbooth":
                timestampData_vipbooth = time;
                break;
            case "food":
                timestampData_food = time;
                break;
            case "pitch":
                timestampData_pitch = time;
                break;
            case "floodlight":
                timestampData_floodlight = time;
                break;
            case "toilets":
                timestampData_toilets = time;
                break;
            case "medicalcenter":
                timestampData_medicalcenter = time;
                break;
            case "parking":
                timestampData_parking = time;
                break;
            case "merchandise":
                timestampData_merchandise = time;
                break;
            default:
                break;
        }
    }

    private long GetFranchiseTimeStamp(string type)
    {
        long facilityTime = 0;
        switch (type)
        {
            case "seats":
                facilityTime = timestampData_seats;
                break;
            case "roof":
                facilityTime = timestampData_roof;
                break;
            case "vipbooth":
                facilityTime = timestampData_vipbooth;
                break;
            case "food":
                facilityTime = timestampData_food;
                break;
            case "pitch":
                facilityTime = timestampData_pitch;
                break;
            case "floodlight":
                facilityTime = timestampData_floodlight;
                break;
            case "toilets":
                facilityTime = timestampData_toilets;
                break;
            case "medicalcenter":
                facilityTime = timestampData_medicalcenter;
                break;
            case "parking":
                facilityTime = timestampData_parking;
                break;
            case "merchandise":
                facilityTime = timestampData_merchandise;
                break;
            default:
                break;
        }
        // Zero means no upgrade of this facility was recorded on this page instance, so the last
        // data load time stands in as the start.
        if (facilityTime == 0)
            facilityTime = pageLoadTime;

        return facilityTime;
    }

    private long GetCurrentTime()
    {
        System.DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        long time = (long)(System.DateTime.UtcNow - epoch).TotalSeconds;
        return time;
    }
}
