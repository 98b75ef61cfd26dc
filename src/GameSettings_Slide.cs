using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using DraroLin;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class GameSettings_Slide : Slide
{
    public CanvasGroup fadeParent;
    [Header("Containers")]
    public GameObject googleContainer;
    [Header("Containers")]
    public GameObject facebookContainer;
    public GameObject[] rowsOfSettings;
    public GameObject backgroundFrame;
    public GameObject contentHolder;
    public GameObject frameHolder;
    public GameObject rowOfObejcts;
    public bool testExpansion = false;
    public float frameHolderPostionCalc = 0;
    public float frameHolderPostionCalcStart = 0;
    public float fadeParentPositionCalc = 0;
    public float fadeParentPositionCalcStart = 0;

    public int fontSizeHeader;
    public int fontSizeText;

    public TMPro.TextMeshProUGUI labelLanguage;
    public TMPro.TextMeshProUGUI labelSound;
    public TMPro.TextMeshProUGUI labelFacebook;
    public TMPro.TextMeshProUGUI labelGoogle;
    public TMPro.TextMeshProUGUI labelEmail;
    public TMPro.TextMeshProUGUI labelPrivelia;
    public TMPro.TextMeshProUGUI labelRate;
    public TMPro.TextMeshProUGUI labelLike;
    public TMPro.TextMeshProUGUI labelCloseOrRestart;
    public MainButton languageButton;
    public MainButton soundButton;
    public MainButton facebookButton;
    public MainButton googleButton;
    public MainButton emailButton;
    public MainButton rateButton;
    public MainButton likeButton;
    public MainButton termsButton;
    public MainButton privacyPolicyButton;
    public MainButton closeAccountButton;
    public MainButton restartAccountButton;
    public GameObject rateCheckMark;
    public GameObject likeCheckMark;

    [Header("RewardsForOtherTitles")]

    public bool hasRewardsCodes = false;

    bool activePromoForFMU = false;
    bool activePromoForTM = false;
    bool activePromoForWSM = false;
    bool hasGottenCodeFMU = false;
    bool hasGottenCodeTM = false;
    bool hasGottenCodeWSM = false;
    bool hasBeenClaimedFMU = false;
    bool hasBeenClaimedTM = false;
    bool hasBeenClaimedWSM = false;
    string codeForFMU = "";
    string codeForTM = "";

    string codeForWSM = "";

    public TMPro.TextMeshProUGUI labelRewardFMU;
    public TMPro.TextMeshProUGUI labelRewardCodeFMU;
    public TMPro.TextMeshProUGUI labelRewardTM;
    public TMPro.TextMeshProUGUI labelRewardCodeTM;
    public TMPro.TextMeshProUGUI labelRewardWSM;
    public TMPro.TextMeshProUGUI labelRewardCodeWSM;
    public MainButton rewardCodeButtonFMU;
    public MainButton rewardCodeButtonTM;
    public MainButton rewardCodeButtonWSM;
    public GameObject levelRequirementFMU;
    public GameObject levelRequirementTM;
    public GameObject levelRequirementWSM;
    public GameObject rewardRowFMU;
    public GameObject rewardRowTM;
    public GameObject rewardRowWSM;
    string gameToFecthCodeFor;

    public static bool isConnectedGoogle = false;
    public static bool isConnectedEmail = false;
    public static bool hasRatedApp = false;
    public static bool hasLikedApp = false;
    string emailSavedString;
    string fbTokenSavedString;
    public static string loadedToken;

    [Header("Modals")]
    public LanguageSelect_ModalContent modalLanguage;
    public SettingsEmail_ModalContent modalEmail;
    public SettingsPrivacyPolicy_ModalContent modalPrivacy;
    public SettingsTerms_ModalContent modalTerms;
    public ConfirmModal_ModalContent modalConfirm;
    List<LocalizeHelper.Language> languages;
    LocalizeHelper.Language currentLanguage;

    public ClubSettings_Slide clubSettingsSlide;

    [Header("Debug")]
    public MainButton debugTutorialButton;
    public TMPro.TextMeshProUGUI versionNumber;

    public override string GetSlideName()
    {
        return I2.Loc.ScriptLocalization.Get("Users/Account");
    }

    /// <summary>Called when the player selects a different language.</summary>
    private void OnSelectLanguage(LocalizeHelper.Language language)
    {
        if (false == language.suffix.Equals(DataManager.Instance.LANGUAGE))
        {
            DataManager.Instance.SetLanguage(language.suffix);

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters["language"] = language.suffix;
            APICallManager.Instance.PostSilent(parameters, "user/set-language", null);

            I2.Loc.LocalizationManager.CurrentLanguage = language.nameUnity;
            languageButton.SetLabel(I2.Loc.LocalizationManager.FixRTL_IfNeeded(language.name));

            PageManager.Instance.GetTopBar().gameObject.GetComponent<BurgerMenu>().SetMainMenuButtonNames();

            PageManager.Instance.GetTopBar().UpdateCurrencyLabelsNow();
            PageManager.Instance.ReloadPage();
        }

        Modal.Instance.Hide();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        fadeParent.alpha = 0;

        FacebookConnectionSystem.onFacebookDone = SetFacebookButton;

        // Debug tutorial button
        if (Config.DEBUG)
        {
            debugTutorialButton.gameObject.SetActive(true);
            debugTutorialButton.ButtonClick = () =>
            {
                TutorialProgress.MarkALLEventsAsCompleted();
            };
        }

        languageButton.ButtonClick = () =>
        {
            LanguageSelect_ModalContent modal = Instantiate(modalLanguage);
            modal.OnLanguage = OnSelectLanguage;
            modal.Set(currentLanguage, languages);
            Modal.Instance.SetContent(modal.gameObject).Show();
        };

        soundButton.ButtonClick = () =>
        {
            DataManager.Instance.ToggleSoundMute();
            UpdateSoundButton();
        };

        googleButton.ButtonClick = () =>
        {
            googleButton.gameObject.SetActive(false);

            if (Config.DEBUG)
            {
                AlreRix.Log("Load google ButtonClick");
            }
            ShowLoadingOverlay(true);
            if (Config.DEBUG)
            {
                AlreRix.Log("Load google token");
            }

            GooglePlayGames.Instance.Init(Config.DEBUG);
            GooglePlayGames.Instance.Authenticate((success) =>
            {
                PageManager.Instance.ReloadPage();
                HideLoadingOverlay();
                if (Config.DEBUG)
                {
                    AlreRix.Log("On google auth", success);
                }
                if (success)
                {

                    GooglePlayGames.Instance.OnTokenLoaded = OnGooglePlayGamesToken;
                    GooglePlayGames.Instance.LoadToken();
                }
                else
                {
                    AppManager.Instance.PopErrorMessage(I2.Loc.ScriptLocalization.Get("Game/Error/auth_failed"), false);
                }
            });
        };

        closeAccountButton.ButtonClick = () =>
        {
            ConfirmModal_ModalContent modal = Instantiate(modalConfirm);
            Modal.Instance.OnBeforeShow = () =>
            {
                modal.SetData(ConfirmModal_ModalContent.confirmType.close);
            };
            Modal.Instance.SetContent(modal.gameObject).Show(false);
        };

        restartAccountButton.ButtonClick = () =>
        {
            ConfirmModal_ModalContent modal = Instantiate(modalConfirm);
            Modal.Instance.OnBeforeShow = () =>
            {
                modal.SetData(ConfirmModal_ModalContent.confirmType.restart);
            };
            Modal.Instance.SetContent(modal.gameObject).Show(false);
        };

        emailButton.ButtonClick = () =>
        {
            SettingsEmail_ModalContent modal = Instantiate(modalEmail);
            Modal.Instance.OnBeforeShow = () =>
            {
                modal.SetData(emailSavedString);
                modal.OnEmailChanged = () =>
                {
                    isConnectedEmail = true;
                    OnShow();
                };
            };

            Modal.Instance.SetContent(modal.gameObject).Show(false);
        };

        rateButton.ButtonClick = () =>
        {
            AppRating appRating = AppRating.Create(PageManager.Instance.topCameraManager, Config.ANDROID_STORE == ANDROID_STORES.AMAZON ? AppRating.AndroidStore.AMAZON : AppRating.AndroidStore.GOOGLEPLAY);
            appRating.OnRespond = (response) => { hasRatedApp = response == AppRating.Response.YES; SetRatingButton(); };
            appRating.ForceRun("Pro 11", DataManager.Instance.LANGUAGE);
        };

        likeButton.ButtonClick = () =>
        {
            Application.OpenURL("https://fans.example/pro-11");
            hasLikedApp = true;
            SetLikeButton();
        };
        termsButton.ButtonClick = () =>
        {
            SettingsTerms_ModalContent modal = Instantiate(modalTerms);
            Modal.Instance.OnBeforeShow = () =>
            {
                modal.Set();
            };
            Modal.Instance.SetContent(modal.gameObject).Show(false);
        };

        privacyPolicyButton.ButtonClick = () =>
        {
            SettingsPrivacyPolicy_ModalContent modal = Instantiate(modalPrivacy);
            Modal.Instance.OnBeforeShow = () =>
            {
                modal.Set();
            };
            Modal.Instance.SetContent(modal.gameObject).Show(false);
        };

        rewardCodeButtonFMU.ButtonClick = () =>
        {
            GetRewardCode("fmu");
        };

        rewardCodeButtonTM.ButtonClick = () =>
        {
            GetRewardCode("tm");
        };

        rewardCodeButtonWSM.ButtonClick = () =>
        {
            GetRewardCode("wsm");
        };
    }

    protected override void OnShow()
    {
        PageManager.ShowLoadingOverlay();
        fadeParent.alpha = 0;

        LoadData();
        
        // Settings to clubtab swipe tutorial
        if (!TutorialProgress.IsEventCompleted(TutorialEvent.SETTINGS_SWIPE_TUTORIAL))
        {
            clubSettingsSlide.CompleteTutorial();
        }
    }

    void LoadData()
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();

        APICallManager.Instance.Post(parameters, "user/get-settings", OnSuccess);
    }

    void OnSuccess(JObject data)
    {
        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            if (AppManager.Instance.faceBookModule.Trophy_FBIsLoggedIn())
            {
                fbTokenSavedString = "MANGLER NAVN";
            } else
            {
            }

            isConnectedGoogle = (GooglePlayGames.IsAvailable && GooglePlayGames.Instance.IsAuthenticated);

            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["email"]))
            {
                if (!string.IsNullOrEmpty(data["data"]["email"].ToObject<string>()))
                {
                    isConnectedEmail = true;
                    emailSavedString = data["data"]["email"].ToObject<string>();
                } else
                {
                    isConnectedEmail = false;
                    emailSavedString = string.Empty;
                }
            } else
            {
                isConnectedEmail = false;
                emailSavedString = string.Empty;
            }

            hasRatedApp = false;
            hasLikedApp = false;

            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["languages"]))
            {
                languages = LocalizeHelper.Language.CreateList(data["data"]["languages"]);
                currentLanguage = languages.Find(x => x.suffix.Equals(DataManager.Instance.LANGUAGE));
                AlreRix.Log("FIND LAngauge", DataManager.Instance.LANGUAGE, currentLanguage);

                if (currentLanguage == null)
                {
                    currentLanguage = languages.Find(x => x.nameUnity.Equals(I2.Loc.LocalizationManager.CurrentLanguage));
                }

                if (currentLanguage == null)
                {
                    currentLanguage = languages.Find(x => x.suffix.Equals("en-GB"));
                }

                if (currentLanguage != null)
                {
                    languageButton.SetLabel(I2.Loc.LocalizationManager.FixRTL_IfNeeded(currentLanguage.name));
                }
            }

            // Check for which reward promos are active and set variables accordingly. 
            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["promos_enabled"]) && data["data"]["promos_enabled"].HasValues) 
            {
                JArray gameActivePromosArray = data["data"]["promos_enabled"].ToObject<JArray>();

                activePromoForFMU = false;
                activePromoForTM = false;
                activePromoForWSM = false;

                for (int i = 0; i < gameActivePromosArray.Count; i++)
                {
                    if ((gameActivePromosArray[i] + "").Equals("fmu"))
                    {
                        activePromoForFMU = true;
                        hasGottenCodeFMU = false; //reset
                        rewardRowFMU.SetActive(true);
                    }
                    else if ((gameActivePromosArray[i] + "").Equals("tm"))
                    {
                        hasGottenCodeTM = false; //reset 
                        rewardRowTM.SetActive(true);
                        activePromoForTM = true;
                    }
                    else if ((gameActivePromosArray[i] + "").Equals("wsm"))
                    {
                        activePromoForWSM = true;
                        hasGottenCodeWSM = false;
                        rewardRowWSM.SetActive(true);
                        rewardRowWSM.SetActive(false);
                    }
                }
            }

            // Check for user claimable promo codes, and set variables accordingly.
            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["promo_codes"]))
            {
                hasRewardsCodes = true;

                if (activePromoForFMU && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["promo_codes"]["fmu"]))
                {
                    rewardRowFMU.SetActive(true);
                    hasGottenCodeFMU = true;
                    codeForFMU = data["data"]["promo_codes"]["fmu"]["code"] + "";
                    if ((data["data"]["promo_codes"]["fmu"]["claimed"].ToObject<bool>()) && (!data["data"]["promo_codes"]["fmu"]["show"].ToObject<bool>()))
                    {
                        rewardRowFMU.SetActive(false);
                    }
                    else if (data["data"]["promo_codes"]["fmu"]["claimed"].ToObject<bool>())
                    {
                        hasBeenClaimedFMU = true;
                    }
                    
                }
                else if (activePromoForFMU)
                {
                    hasGottenCodeFMU = false;
                    rewardRowFMU.SetActive(true);
                }
                else
                {
                    hasGottenCodeFMU = false;
                    rewardRowFMU.SetActive(false);
                }

                if (activePromoForTM && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["promo_codes"]["tm"]))
                {
                    rewardRowTM.SetActive(true);
                    hasGottenCodeTM = true;
                    codeForTM = data["data"]["promo_codes"]["tm"]["code"] + "";
                    if ((data["data"]["promo_codes"]["tm"]["claimed"].ToObject<bool>()) && (!data["data"]["promo_codes"]["tm"]["show"].ToObject<bool>()))
                    {
                        rewardRowTM.SetActive(false);
                    }
                    else if (data["data"]["promo_codes"]["tm"]["claimed"].ToObject<bool>())
                    {
                        hasBeenClaimedTM = true;
                    }
                    
                }
                else if (activePromoForTM)
                {
                    hasGottenCodeTM = false;
                    rewardRowTM.SetActive(true);
                }
                else
                {
                    hasGottenCodeTM = false;
                    rewardRowTM.SetActive(false);
                }

                if (activePromoForWSM && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["promo_codes"]["wsm"]))
                {
                    rewardRowWSM.SetActive(true);
                    hasGottenCodeWSM = true;
                    codeForWSM = data["data"]["promo_codes"]["wsm"]["code"] + "";
                    if ((data["data"]["promo_codes"]["wsm"]["claimed"].ToObject<bool>()) && (!data["data"]["promo_codes"]["wsm"]["show"].ToObject<bool>()))
                    {
                        rewardRowWSM.SetActive(false);
                    }
                    else if (data["data"]["promo_codes"]["wsm"]["claimed"].ToObject<bool>())
                    {
                        hasBeenClaimedWSM = true;
                    }

                }
                else if (activePromoForWSM)
                {
                    hasGottenCodeWSM = false;
                    rewardRowWSM.SetActive(true);
                }
                else
                {
                    hasGottenCodeWSM = false;
                    rewardRowWSM.SetActive(false);
                }
            }
            else
            {
                hasRewardsCodes = false;
            }
            UpdateLayout();
        }
        PageManager.HideLoadingOverlay();

        string appVersion = GetAppVersion();
        versionNumber.text = "v" + appVersion + "";
    }

    string GetAppVersion()
    {
        int versionCode = 10049;
        int subVersion = versionCode % 100;
        int middleVersion = (versionCode / 100) % 100;
        int mainVersion = (versionCode / 10000) % 100;

        return mainVersion + "." + middleVersion + "." + subVersion;
    }

    //debug purpose
    private void FixedUpdate()
    {
        if (testExpansion)
        {
            testExpansion = false;
            UpdateLayout();
        }
    }

    void UpdateLayout()
    {
        int calcRows = 0;

        for (int i = 0; i < rowsOfSettings.Length; i++)
        {
            if (rowsOfSettings[i].activeSelf)
            {
                calcRows++;

                switch (rowsOfSettings[i].GetComponent<GameSettingsType>().rowSettingsType)
                {
                    case GameSettingsType.TypeOfSettings.Language:
                        labelLanguage.text = LabelFormatter(I2.Loc.ScriptLocalization.Get("Users/Settings/Language"), I2.Loc.ScriptLocalization.Get("Users/Settings/Select Preferred Language"));
                        break;
                    case GameSettingsType.TypeOfSettings.Sound:
                        labelSound.text = LabelFormatter(I2.Loc.ScriptLocalization.Get("Users/Sound"), I2.Loc.ScriptLocalization.Get("Users/Settings/Adjust sound"));
                        UpdateSoundButton();
                        break;
                    case GameSettingsType.TypeOfSettings.Privelia:
                        if (Config.GAME == Config.GAMES.WSM)
                        {
                            labelPrivelia.text = LabelFormatter("</AaBb>WSM<AaBb>", I2.Loc.ScriptLocalization.Get("Users/Settings/Manager ID") + ": " + DataManager.Instance.USERID);
                        }
                        else
                        {
                            labelPrivelia.text = LabelFormatter("Pro 11", I2.Loc.ScriptLocalization.Get("Users/Settings/Manager ID") + ": " + DataManager.Instance.USERID);
                        }
                        break;
                    case GameSettingsType.TypeOfSettings.Google:
                        SetGoogleButton();
                        break;
                    case GameSettingsType.TypeOfSettings.Email:
                        SetEmailButton();
                        break;
                    case GameSettingsType.TypeOfSettings.Rate:
                        SetRatingButton();
                        break;
                    case GameSettingsType.TypeOfSettings.Follow:
                        SetLikeButton();
                        break;
                    case GameSettingsType.TypeOfSettings.CloseRestart:

                        break;
                    case GameSettingsType.TypeOfSettings.RewardFMU:
                        SetRewardButtonFMU();
                        break;
                    case GameSettingsType.TypeOfSettings.RewardTM:
                        SetRewardButtonTM();
                        break;
                    case GameSettingsType.TypeOfSettings.RewardWSM:
                        SetRewardButtonWSM();
                        break;
                    case GameSettingsType.TypeOfSettings.PrivacyTos:
                        termsButton.SetLabel(I2.Loc.ScriptLocalization.Get("Users/Settings/Terms of use"));
                        privacyPolicyButton.SetLabel(I2.Loc.ScriptLocalization.Get("Users/Settings/Privacy policy"));
                        break;
                }
            }
        }

        fadeParent.GetComponent<VerticalLayoutGroup>().enabled = false;
        fadeParent.GetComponent<VerticalLayoutGroup>().enabled = true;

        float calRectH = (calcRows * 110) + 68;
        backgroundFrame.GetComponent<RectTransform>().sizeDelta = new Vector2(1220, calRectH);
        float calRectOffset = (calcRows * 120) + 106;
        contentHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(100, calRectOffset);

        frameHolder.transform.localPosition = new Vector3(0, frameHolderPostionCalcStart + (calcRows * frameHolderPostionCalc), 0);
        fadeParent.transform.localPosition = new Vector3(0, fadeParentPositionCalcStart + (calcRows * fadeParentPositionCalc), 0);
        contentHolder.transform.localPosition = new Vector3(0, -60 * (calcRows - 5), 0);

        SetFacebookButton();

        LeanTween.alphaCanvas(fadeParent, 1, 0.2f);
    }

    void SetGoogleButton()
    {
        if (GooglePlayGames.IsAvailable)
        {
            googleContainer.SetActive(true);
            labelGoogle.gameObject.SetActive(true);
            googleButton.gameObject.SetActive(true);
            if (isConnectedGoogle)
            {
                labelGoogle.text = LabelFormatter(I2.Loc.ScriptLocalization.Get("Users/Google"), I2.Loc.ScriptLocalization.Get("Users/Google ID") + ": " + GooglePlayGames.Instance.GetUserName());
                googleButton.gameObject.SetActive(false);
            }
            else
            {
                labelGoogle.text = LabelFormatter(I2.Loc.ScriptLocalization.Get("Users/Google"), I2.Loc.ScriptLocalization.Get("Users/Settings/Connect to never lose your club"));
            }
        } else
        {
            googleContainer.SetActive(false);
            labelGoogle.gameObject.SetActive(false);
            googleButton.gameObject.SetActive(false);
        }
    }

    void SetFacebookButton()
    {
        if (DataManager.Instance.FacebookIsConnected && DataManager.Instance.FacebookIsLoggedIn)
        {
            labelFacebook.text = LabelFormatter(I2.Loc.ScriptLocalization.Get("Users/Facebook"), I2.Loc.ScriptLocalization.Get("Users/Facebook ID") + ": " + DataManager.Instance.FACEBOOK_ID);
            facebookButton.SetLabel("<sprite=16>" + I2.Loc.ScriptLocalization.Get("Misc/Buttons/Change"));
            facebookButton.SetLabel("Log Out");
            facebookButton.ButtonColor = MainButton.ButtonColors.Blue;

            facebookButton.ButtonClick = () =>
            {
                FacebookConnectionSystem.FacebookDisconnect();
            };
        }
        else
        {
            labelFacebook.text = LabelFormatter(I2.Loc.ScriptLocalization.Get("Users/Facebook"), I2.Loc.ScriptLocalization.Get("Users/Settings/Connect to never lose and play with friends"));
            facebookButton.SetLabel("<sprite=16>" + I2.Loc.ScriptLocalization.Get("Users/Connect"));
            facebookButton.ButtonColor = MainButton.ButtonColors.Green;
            facebookButton.ButtonClick = () =>
            {
                FacebookConnectionSystem.FacebookConnect();
            };
        }
    }

    void SetEmailButton()
    {
        if (isConnectedEmail)
        {
            labelEmail.text = LabelFormatter(I2.Loc.ScriptLocalization.Get("Users/Settings/Email login"), I2.Loc.ScriptLocalization.Get("Users/Email") + ": " + emailSavedString);
            labelEmail.text =
                "<uppercase><size=" + fontSizeHeader + ">" + I2.Loc.ScriptLocalization.Get("Users/Settings/Email login") + "</uppercase>\n"
                + "<size=" + fontSizeText + "><Aabb>" + I2.Loc.ScriptLocalization.Get("Users/Email") + "</Aabb>: " + emailSavedString;

            emailButton.SetLabel("<sprite=17>" + I2.Loc.ScriptLocalization.Get("Misc/Buttons/Edit"));
            emailButton.ButtonColor = MainButton.ButtonColors.Grey;

        }
        else
        {
            labelEmail.text = LabelFormatter(I2.Loc.ScriptLocalization.Get("Users/Settings/Email login"), I2.Loc.ScriptLocalization.Get("Users/Settings/Register your email to create a login with password"));
            emailButton.SetLabel("<sprite=17>" + I2.Loc.ScriptLocalization.Get("Users/Settings/Create login"));
            emailButton.ButtonColor = MainButton.ButtonColors.Green;

        }
    }

    void SetRatingButton()
    {

        if (hasRatedApp)
        {
            labelRate.text = LabelFormatter(I2.Loc.ScriptLocalization.Get("Users/Settings/Support us"), I2.Loc.ScriptLocalization.Get("Users/Settings/Thank you for rating our game"));
            rateButton.gameObject.SetActive(false);
            rateCheckMark.SetActive(true);
        }
        else
        {
            labelRate.text = LabelFormatter(I2.Loc.ScriptLocalization.Get("Users/Settings/Support us"), I2.Loc.ScriptLocalization.Get("Users/Settings/If you like playing Pro 11 take a few seconds to rate our game"));
            rateButton.gameObject.SetActive(true);
            rateButton.SetLabel("<sprite=15>" + I2.Loc.ScriptLocalization.Get("Users/Settings/Rate Pro 11"));
            rateCheckMark.SetActive(false);

            rateButton.labelText.text = rateButton.labelText.text.Replace("[gametitle]", "Pro 11");
            labelRate.text = labelRate.text.Replace("[gametitle]", "Pro 11");
            
        }

    }

    void SetLikeButton()
    {
        if (hasLikedApp)
        {
            labelLike.text = LabelFormatter(I2.Loc.ScriptLocalization.Get("Users/Settings/Follow us"), I2.Loc.ScriptLocalization.Get("Users/Settings/Thank you for following our fan updates"));
            likeButton.gameObject.SetActive(false);
            likeCheckMark.SetActive(true);
        }
        else
        {

            labelLike.text = LabelFormatter(I2.Loc.ScriptLocalization.Get("Users/Settings/Follow us"), I2.Loc.ScriptLocalization.Get("Users/Settings/Get the latest updates from our fan page"));
            likeButton.gameObject.SetActive(true);
            likeButton.SetLabel("<sprite=14>" + I2.Loc.ScriptLocalization.Get("Users/Settings/Like"));
            likeCheckMark.SetActive(false);
        }
    }

    void GetRewardCode(string codeType)
    {
        ShowLoadingOverlay(true);
        gameToFecthCodeFor = codeType; //for callback
        if (codeType.Equals("fmu"))
        {
            rewardCodeButtonFMU.gameObject.SetActive(false);
        } else if (codeType.Equals("tm"))
        {
            rewardCodeButtonTM.gameObject.SetActive(false);
        }
        else if (codeType.Equals("wsm"))
        {
            rewardCodeButtonWSM.gameObject.SetActive(false);
        }

        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("game", codeType);
        APICallManager.Instance.Post(parameters, "user/get-promo-code", OnCodeSuccess);
    }

    void OnCodeSuccess(JObject data)
    {
        HideLoadingOverlay();
        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["promo"]))
        {

            if (gameToFecthCodeFor.Equals("fmu"))
            {
                codeForFMU = data["data"]["promo"]["code"].ToObject<string>();
                hasGottenCodeFMU = true;
                SetRewardButtonFMU();
            } else if (gameToFecthCodeFor.Equals("tm"))
            {
                codeForTM = data["data"]["promo"]["code"].ToObject<string>();
                hasGottenCodeTM = true;
                SetRewardButtonTM();
            }
            else if (gameToFecthCodeFor.Equals("wsm"))
            {
                codeForWSM = data["data"]["promo"]["code"].ToObject<string>();
                hasGottenCodeWSM = true;
                SetRewardButtonWSM();
            }

        } else
        {
            if (gameToFecthCodeFor.Equals("fmu"))
            {
                rewardCodeButtonFMU.gameObject.SetActive(true);
            }
            else if (gameToFecthCodeFor.Equals("tm"))
            {
                rewardCodeButtonTM.gameObject.SetActive(true);
            } else if (gameToFecthCodeFor.Equals("wsm"))
            {
                rewardCodeButtonWSM.gameObject.SetActive(true);
            }
        }
    }
    void SetRewardButtonFMU() //set labeltexts for rewards codes fmu
    {
        labelRewardFMU.text = LabelFormatter("Football Management Ultra", I2.Loc.ScriptLocalization.Get("Users/Settings/promotext"));
        labelRewardFMU.text = labelRewardFMU.text.Replace("[game]", "<AaBb>Football Management Ultra</AaBb>");

        if (!hasRewardsCodes) //not applicable for any rewards on fmu, which means current user doesn't have reward codes
        {
            rewardCodeButtonFMU.gameObject.SetActive(false);
            labelRewardCodeFMU.gameObject.SetActive(false);
            levelRequirementFMU.SetActive(true);
        } else if (hasGottenCodeFMU) //if current user has a promocode
        {
            levelRequirementFMU.SetActive(false);
            rewardCodeButtonFMU.gameObject.SetActive(false);
            labelRewardCodeFMU.gameObject.SetActive(true);
            if (hasBeenClaimedFMU)
            {
                labelRewardCodeFMU.text = "<s>" + codeForFMU + "</s>";
            }
            else
            {
                labelRewardCodeFMU.text = codeForFMU;
            }
        }
        else //current user has rewardcodes, but not for this game!
        {
            levelRequirementFMU.SetActive(false);
            rewardCodeButtonFMU.gameObject.SetActive(true);
            labelRewardCodeFMU.gameObject.SetActive(false);
        }
    }

    void SetRewardButtonTM() //set labeltexts for rewards codes tm
    {
        labelRewardTM.text = LabelFormatter("Trophy Manager", I2.Loc.ScriptLocalization.Get("Users/Settings/promotext"));
        labelRewardTM.text = labelRewardTM.text.Replace("[game]", "<AaBb>Trophy Manager</AaBb>");

        if (!hasRewardsCodes) //not applicable for any rewards on tm
        {
            labelRewardCodeTM.gameObject.SetActive(false);
            rewardCodeButtonTM.gameObject.SetActive(false);
            levelRequirementTM.SetActive(true);
        }
        else if (hasGottenCodeTM) //if current user has a promocode
        {
            levelRequirementTM.SetActive(false);
            rewardCodeButtonTM.gameObject.SetActive(false);
            labelRewardCodeTM.gameObject.SetActive(true);
            if (hasBeenClaimedTM)
            {
                labelRewardCodeTM.text = "<s>" + codeForTM + "</s>";
            }
            else
            {
                labelRewardCodeTM.text = codeForTM;
            }
        }
        else //current user has rewardcodes, but not for this game!
        {
            levelRequirementTM.SetActive(false);
            rewardCodeButtonTM.gameObject.SetActive(true);
            labelRewardCodeTM.gameObject.SetActive(false);
        }
    }

    void SetRewardButtonWSM() //set labeltexts for rewards codes wsm
    {
        labelRewardWSM.text = LabelFormatter("Women's Soccer League", I2.Loc.ScriptLocalization.Get("Users/Settings/promotext"));
        labelRewardWSM.text = labelRewardWSM.text.Replace("[game]", "<AaBb>Women's Soccer League</AaBb>");

        if (!hasRewardsCodes) //not applicable for any rewards on wsm
        {
            rewardCodeButtonWSM.gameObject.SetActive(false);
            labelRewardCodeWSM.gameObject.SetActive(false);
            levelRequirementWSM.SetActive(true);
        }
        else if (hasGottenCodeWSM) //if current user has a promocode
        {
            levelRequirementWSM.SetActive(false);
            rewardCodeButtonWSM.gameObject.SetActive(false);
            labelRewardCodeWSM.gameObject.SetActive(true);
            if (hasBeenClaimedWSM)
            {
                labelRewardCodeWSM.text = "<s>" + codeForWSM + "</s>";
            }
            else
            {
                labelRewardCodeWSM.text = codeForWSM;
            }
        }
        else //current user has rewardcodes, but not for this game!
        {
            levelRequirementWSM.SetActive(false);
            rewardCodeButtonWSM.gameObject.SetActive(true);
            labelRewardCodeWSM.gameObject.SetActive(false);
        }
    }

    string LabelFormatter(string header, string text)
    {
        return "<AaBb><size=" + fontSizeHeader + ">" + header + "</AaBb>\n"
                 + "<size=" + fontSizeText + "><Aabb>" + text + "</Aabb>";
    }

    void UpdateSoundButton()
    {
        if (DataManager.Instance.SOUNDMUTED)
        {
            soundButton.SetLabel("<sprite=23> " + I2.Loc.ScriptLocalization.Get("Users/Off"));
        }
        else
        {
            soundButton.SetLabel("<sprite=22> " + I2.Loc.ScriptLocalization.Get("Users/On"));
        }
    }

    void SuccesGoggle(JObject data)
    {
        HideLoadingOverlay();
        SetGoogleButton();
    }

    void OnGooglePlayGamesToken(GooglePlayGames.TokenStatus loadStatus, string loadToken)
    {
        ShowLoadingOverlay(true);
        loadedToken = loadToken;
        switch (loadStatus)
        {
            case GooglePlayGames.TokenStatus.SUCCESS:
                if ((loadToken != null) && (loadToken.Equals(DataManager.Instance.ApiToken)))
                {
                    APICallManager.Instance.Get("user/connect-google", SuccesGoggle);
                    isConnectedGoogle = true;
                }
                else
                {
                    Dictionary<string, string> parameters = new Dictionary<string, string>();
                    parameters["google_token"] = loadToken;
                    APICallManager.Instance.Post(parameters, "user/get-double-users-google", OnGetDoubleUsers);
                }
                break;
            case GooglePlayGames.TokenStatus.NO_TOKEN:
                SaveTokenGoogle(DataManager.Instance.ApiToken);
                APICallManager.Instance.Get("user/connect-google", SuccesGoggle);
                break;
            default:
                SetGoogleButton();
                HideLoadingOverlay();
                break;
        }
    }

    void OnGetDoubleUsers(JObject data)
    {
        if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["double_clubs"]))
        {
            JToken doubleC = data["data"]["double_clubs"];
            JToken userNew = doubleC["new"];
            JToken userOld = doubleC["old"];
            if (JsonUtilityFunctions.CheckIfJTokenExists(userNew) && JsonUtilityFunctions.CheckIfJTokenExists(userOld))
            {
                if (AppManager.Instance.faceBookModule.Trophy_FBIsInitialized())
                {
                    ConfigManager.Instance.modalConfig.PopSelectClub(doubleC, "Facebook", AppManager.Instance.faceBookModule.Trophy_FBIsInitialized());
                }
                else
                {
                    ConfigManager.Instance.modalConfig.PopSelectClub(doubleC, GooglePlayGames.Instance.GetUserName(), AppManager.Instance.faceBookModule.Trophy_FBIsInitialized());
                }
                HideLoadingOverlay();
            }
            else
            {
                HideLoadingOverlay();
            }
        }
        else
        {
            HideLoadingOverlay();
        }
    }

    public static void SaveTokenGoogle(string token)
    {
        GooglePlayGames.Instance.OnTokenSaved += OnGoogleTokenSaved;
        GooglePlayGames.Instance.SaveToken(token);
    }

    public static void OnGoogleTokenSaved(GooglePlayGames.TokenStatus status, string token)
    {
        Debug.Log("STATUS:" + status);
        switch (status)
        {
            case GooglePlayGames.TokenStatus.SUCCESS:
                GooglePlayGames.Instance.OnTokenSaved -= OnGoogleTokenSaved;
                isConnectedGoogle = true;
                PageManager.Instance.ReloadPage();
                break;
        }
    }
}
