/*
 * Drives the manager settings slide. OnEnable wires the name and nationality modals and the logo
 * upload, which is gated by an Android storage-permission prompt. OnShow fills the manager labels,
 * fades and slides the panel in, and posts "user/get-settings". That request's success handler
 * stores the club, the country list and the prices, then calls SetClubInfo to fill the club
 * fields, wire the edit buttons and spawn player models in the home and away kits. Club edits made
 * in modals come back through ResetInfo. A swipe tutorial hand stays up until any removal marks
 * its tutorial event completed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Newtonsoft.Json.Linq;
using Facebook.Unity;
using TMPro;
using UnityEngine.Purchasing;
using UnityEngine.Events;
using I2.Loc;
using UnityEngine.Networking;

public class ClubSettings_Slide : Slide
{
    /// <summary>
    /// OnEnable resets this group to alpha 0 and x = -150, and OnShow tweens it back to alpha 1 and
    /// x = 0.
    /// </summary>
    [SerializeField]
    public CanvasGroup fadeParent = null;

    public TextMeshProUGUI labelManagerNameHeader;
    public TextMeshProUGUI labelManagerNameActual;
    public TextMeshProUGUI labelClubID;
    public MainButton buttonEditName;
    public MainButton buttonEditNationality;
    public MainButton buttonUpload;

    public Image imageFlag;
    public Image profilePicture;
    /// <summary>
    /// Filled through the out parameter of SpawnTutorialHand. Being non-null is what lets
    /// RemoveTutorialHand act and what stops SetupTutorialHand from spawning a second hand.
    /// </summary>
    GameObject tutorialHandGameObject;

    /// <summary>
    /// Caches completion so SetupTutorialHand can return before querying TutorialProgress again.
    /// </summary>
    bool swipeTutorialHasBeenCompleted = false;

    [Header("ClubSettingInfo")]
    public TextMeshProUGUI clubNameEntry;
    public TextMeshProUGUI clubCityEntry;
    public MainButton clubNameEdit;
    /// <summary>
    /// Holds the strings from the "countries" array of the get-settings response. They are handed
    /// unchanged to the club country modal.
    /// </summary>
    List<string> _countrisPrefix = new List<string>();
    public MainButton clubCountryEdit;

    [Header("Models")]
    public GameObject gameObjPrimaryKit;
    public MainButton editHomeKit;
    public GameObject gameObjSecondaryKit;
    public MainButton editAwayKit;
    public GameObject gameObjKeeperdaryKit;
    GameObject player1Model;
    GameObject player2Model;
    GameObject player3Model;

    [Header("Modals")]
    public SettingsChangeClub_ModalContent modalChangeClub;
    public SettingsChangeName_ModalContent modalChangeName;
    public SettingsChangeNationality_ModalContent modalChangeNationality;
    /// <summary>
    /// Filled from "set_franchise_price" in the get-settings response, and keeps its last value
    /// when a later response omits the key.
    /// </summary>
    int _setFranchisePrice;
    /// <summary>
    /// Filled from "set_country_price" and passed as the price to the club country modal.
    /// </summary>
    int _setCountryPrice;

    /// <summary>
    /// Holds no club until a get-settings or modal response supplies one. SetClubInfo and ResetInfo
    /// read its fields directly.
    /// </summary>
    Privelia.Club _playerClub;
    bool _countrySetNotAllowed = false;
    /// <summary>
    /// Read by OnClubChangeBtnPressSuccess, which does nothing to it while it is null.
    /// </summary>
    SettingsChangeClub_ModalContent modal;

    public override string GetSlideName()
    {
        return ScriptLocalization.Get("Users/Manager");
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // If a hand is on screen, leaving the slide removes it and, through RemoveTutorialHand,
        // marks the swipe tutorial as completed.
        RemoveTutorialHand();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Starting pose for the fade and slide-in tween in OnShow.
        fadeParent.alpha = 0;
        fadeParent.gameObject.transform.localPosition = new Vector3(-150  , 0, 0);

        // Handlers are assigned with "=", so enabling the slide again replaces the earlier
        // delegates instead of stacking them.
        buttonEditName.ButtonClick = () =>
        {
            SettingsChangeName_ModalContent modal = Instantiate(modalChangeName);
            // The callbacks are set on the shared Modal instance before SetContent and Show, so
            // they belong to this modal. If a hand was showing, hiding it here marks the tutorial
            // completed, and the SetupTutorialHand call in OnHide then returns at the flag without
            // spawning a new one.
            Modal.Instance.OnBeforeShow = () =>
            {
                RemoveTutorialHand();
                modal.Set();
                modal.OnNameChange = () =>
                {
                    if(labelManagerNameActual != null)
                        labelManagerNameActual.text = DataManager.Instance.User.managerName;
                };
            };
            Modal.Instance.OnHide = () =>
            {
                SetupTutorialHand();
            };
            Modal.Instance.SetContent(modal.gameObject).Show(false);
        };

        buttonEditNationality.ButtonClick = () =>
        {
            SettingsChangeNationality_ModalContent modal = Instantiate(modalChangeNationality);
            Modal.Instance.OnBeforeShow = () =>
            {
                RemoveTutorialHand();
                modal.Set();
                modal.OnNationalityChange = () =>
                {
                    if (imageFlag != null)
                    {
                        // The sprite is replaced only when the flag config has one for the new
                        // nationality, so an unknown nationality keeps the previous flag.
                        if (ConfigManager.Instance.flagConfig.GetFlagSprite(DataManager.Instance.NATIONALITY) != null)
                            imageFlag.sprite = ConfigManager.Instance.flagConfig.GetFlagSprite(DataManager.Instance.NATIONALITY);                      
                    }
                };
            };
            Modal.Instance.OnHide = () =>
            {
                SetupTutorialHand();
            };
            Modal.Instance.SetContent(modal.gameObject).Show(true);
        };

        buttonUpload.ButtonClick = () =>
        {
            RemoveTutorialHand();
            // RunPermissions returns false in both branches, so the upload is started from inside
            // RunPermissions or its permission callback, never from here.
            if (RunPermissions())
            {
                UploadLogoClick();
            }
        };


        // Assigning to the LogoHelper singleton replaces any handler set before it. After a new
        // logo sprite is produced, the picture is fetched again from the server.
        LogoHelper.Instance.OnSpriteGet = () =>
        {
            RemoveTutorialHand();
            GetAndSetProfilePicture();
        };
    }


    /// <summary>
    /// If storage permission is missing, a staff modal explains why it is needed, and its Continue
    /// button requests it. When the request is granted, the modal is hidden and this method runs
    /// again, now taking the granted branch that starts the upload. When it is denied, a second
    /// modal reports that.
    /// </summary>
    bool RunPermissions()
    {
        if (Config.DEBUG)
        {
            AlreRix.Log("Run Permissions", PartaGames.Android.PermissionGranterUnity.IsPermissionGranted(PartaGames.Android.PermissionType.WRITE_EXTERNAL_STORAGE.ToString()));
        }

        if (!PartaGames.Android.PermissionGranterUnity.IsPermissionGranted(PartaGames.Android.PermissionType.WRITE_EXTERNAL_STORAGE.ToString()))
        {
            ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.NONE, ScriptLocalization.Get("Users/storage_permission_get"), ScriptLocalization.Get("Misc/Buttons/Continue"),
                () =>
                {
                    PartaGames.Android.PermissionGranterUnity.GrantPermission(PartaGames.Android.PermissionType.WRITE_EXTERNAL_STORAGE.ToString(), (granted) =>
                    {
                        if (Config.DEBUG)
                        {
                            AlreRix.Log("On Permit", PartaGames.Android.PermissionType.WRITE_EXTERNAL_STORAGE.ToString(), granted);
                        }

                        if (granted)
                        {
                            Modal_Staff.Instance.Hide();
                            RunPermissions();
                        }
                        else
                        {
                            ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.NONE, ScriptLocalization.Get("Users/storage_permission_denied"), ScriptLocalization.Get("Misc/Buttons/Okay"), null);
                        }
                    });
                });
            // Tells the caller not to upload now. The upload can only follow later, through the
            // grant callback.
            return false;
        }
        else
        {
            if (Config.DEBUG)
            {
                AlreRix.Log("Run Permissions AFTER PERMISSION REQUESTS", PartaGames.Android.PermissionGranterUnity.IsPermissionGranted(PartaGames.Android.PermissionType.WRITE_EXTERNAL_STORAGE.ToString()));
            }
            // When permission is already granted, the upload starts here. Returning false then
            // keeps the button handler from starting a second one.
            UploadLogoClick();
            return false;
        }
    }

    private void UploadLogoClick()
    {
        // Rechecks permission so a call that did not come through RunPermissions cannot start the
        // upload without it.
        if (!PartaGames.Android.PermissionGranterUnity.IsPermissionGranted(PartaGames.Android.PermissionType.WRITE_EXTERNAL_STORAGE.ToString()))
        {
            return;
        }

        LogoHelper.Instance.UploadNewClubLogo();
    }

    /// <summary>
    /// Reads "franchise_change_price" only when the response has no "error" token. Any exception,
    /// such as a missing "data" object, is swallowed and leaves the price at 0. For example,
    /// {"data":{"franchise_change_price":500}} leads to modal.Set(500, 7).
    /// </summary>
    void OnClubChangeBtnPressSuccess(JObject data)
    {
        int priceToSet = 0;
        try
        {
            if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
            {
                if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["franchise_change_price"]))
                {
                    priceToSet = data["data"]["franchise_change_price"].ToObject<int>();
                }
            }
        }
        catch
        {
        }

        RemoveTutorialHand();

        if (modal != null)
        {
            modal.Set(priceToSet, 7);
            modal.OnChangeClub = () =>
            {
                PageManager.Instance.ShowPage(PageState.Page_ClubCreate, false);
            };
        }
    }

    void GetAndSetProfilePicture()
    {
        // The sprite is assigned inside the callback. SetupTutorialHand runs right after the
        // request call is made, not inside the callback.
        LogoHelper.Instance.GetLogoFromServer(DataManager.Instance.USERID.ToString(), (sprite, str) => {

            profilePicture.sprite = sprite;
        });
        SetupTutorialHand();
    }

    protected override void OnShow()
    {
        GetAndSetProfilePicture();

        labelManagerNameHeader.text = ScriptLocalization.Get("Users/Manager Name");
        labelManagerNameActual.text = DataManager.Instance.User.managerName;
        // The "Club ID" label is wrapped in a rich-text tag, followed by a colon and the current
        // club id.
        labelClubID.text = "<Aabb>" + ScriptLocalization.Get("Users/Club ID") + "</Aabb>: " + DataManager.Instance.CLUBID;
        imageFlag.sprite = ConfigManager.Instance.flagConfig.GetFlagSprite(DataManager.Instance.NATIONALITY);

        // The fade lasts 0.2 s. The slide starts after a 0.1 s delay and takes 0.1 s, so both end
        // together at 0.2 s.
        LeanTween.alphaCanvas(fadeParent, 1, 0.2f).setEase(LeanTweenType.easeInCirc);
        LeanTween.moveLocalX(fadeParent.gameObject, 0f, 0.1f).setDelay(0.1f);

        // Club data is requested again on every show, and the club fields are filled only once the
        // response arrives.
        LoadClubData();

        SetupTutorialHand();
    }

    void LoadClubData()
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        // Sends no parameters and passes only a success handler.
        APICallManager.Instance.Post(parameters, "user/get-settings", OnDataSuccess, null);
    }

    void OnDataSuccess(JObject data)
    {
        // Each key under "data" is optional. A missing "club" keeps the club from an earlier load,
        // and a missing price keeps its earlier value.
        if (data["data"] != null)
        {
            Debug.Log(data);
            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["club"]))
            {
                _playerClub = Privelia.Club.ClubFromToken(data["data"]["club"]);
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["countries"]))
            {
                JArray countries = data["data"]["countries"].ToObject<JArray>();
                // The list is cleared before it is refilled, so repeated shows do not duplicate
                // countries.
                _countrisPrefix.Clear();
                foreach (JToken country in countries)
                {
                    _countrisPrefix.Add(country.ToObject<string>());
                }
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["set_franchise_price"]))
            {
                _setFranchisePrice = data["data"]["set_franchise_price"].ToObject<int>();
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["set_country_price"]))
            {
                _setCountryPrice = data["data"]["set_country_price"].ToObject<int>();
            }
            else
            {
                // A missing country price disables country editing. Nothing in this slide resets
                // this flag, so it stays set for the life of this instance.
                _countrySetNotAllowed = true;
            }

            SetClubInfo();
        }
        else if (data["error"].ToObject<string>() == "club_does_not_exist")
        {
            Debug.Log("club does not exist");
        }
    }

    void SetClubInfo()
    {
        // The club name is followed by the inline flag for the club's country.
        clubNameEntry.text = _playerClub.name + InlineFlags.getFlag(_playerClub.country);

        clubCityEntry.text = _playerClub.nameMed;

        clubNameEdit.ButtonClick = () =>
        {
            ConfigManager.Instance.modalConfig.PopClubInfoModal((token) =>
            {
                ResetInfo(token);
            }, ClubInfoEdit_ModalContent.CLUB_INFO_TYPE.NAME, _playerClub.name, _playerClub.nameMed);
        };

        // The country button is wired only while country setting is allowed. Otherwise it is
        // hidden.
        if (!_countrySetNotAllowed)
        {
            clubCountryEdit.ButtonClick = () =>
            {
                ConfigManager.Instance.modalConfig.PopClubCountryModal(_countrisPrefix, _playerClub, (token) =>
                {
                    ResetInfo(token);
                }, _setCountryPrice);
            };
        }
        else
        {
            clubCountryEdit.gameObject.SetActive(false);
        }

        // Each kit slot gets its own model, dressed in that slot's kit from the loaded club.
        SetUpModel(gameObjPrimaryKit, player1Model, _playerClub.kits.primary, KitSelection_Slide.KIT_TYPE.PRIMARY);

        editHomeKit.ButtonClick = () =>
        {
            PageManager.Instance.ShowPage(PageState.Page_KitSelecion, PageOptions.GetInstance("primary", (int) KitSelection_Slide.KIT_TYPE.PRIMARY), true);
        };

        SetUpModel(gameObjSecondaryKit, player2Model, _playerClub.kits.secondary, KitSelection_Slide.KIT_TYPE.SECONDARY);

        editAwayKit.ButtonClick = () =>
        {
                PageManager.Instance.ShowPage(PageState.Page_KitSelecion, PageOptions.GetInstance("primary", (int) KitSelection_Slide.KIT_TYPE.SECONDARY), true);
        };
    }

    /// <summary>
    /// Handles responses from the club name and country modals, which have the same shape as
    /// get-settings. It refreshes the labels and pushes the new club id, franchise id, names and
    /// country into DataManager for the rest of the app.
    /// </summary>
    void ResetInfo(JToken data)
    {
        if (data["data"] != null)
        {
            Debug.Log(data);
            _playerClub = Privelia.Club.ClubFromToken(data["data"]["club"]);
            clubNameEntry.text = _playerClub.name + InlineFlags.getFlag(_playerClub.country);
            clubCityEntry.text = _playerClub.nameMed;

            DataManager.Instance.Club = _playerClub;
            DataManager.Instance.SetClubId(_playerClub.id);
            DataManager.Instance.SetClubFranchiseID(_playerClub.franchiseId);
            DataManager.Instance.SetClubName(_playerClub.name);
            DataManager.Instance.SetClubNameMed(_playerClub.nameMed);
            DataManager.Instance.SetCountry(_playerClub.country);
        }
        else if (data["error"].ToObject<string>() == "club_does_not_exist")
        {
            Debug.Log("club does not exist");
        }
    }

    /// <summary>
    /// Every model starts from the same fixed JSON player template. Only the kit differs between
    /// slots, and SetOutfit sets it. Clicking the kit object opens kit selection for this slot's
    /// kit type.
    /// </summary>
    void SetUpModel(GameObject kitButton, GameObject playerModel, Privelia.ClubKit kit, KitSelection_Slide.KIT_TYPE kitType)
    {
        JObject result = JObject.Parse(ScriptForDefaultPro11SelectionModel.jsonPrivelia);


        Privelia.Player player = Privelia.Player.PlayerFromToken(result["data"]["player"]);


        kitButton.GetComponent<Button>().onClick.AddListener(() =>
        {
                PageManager.Instance.ShowPage(PageState.Page_KitSelecion, PageOptions.GetInstance("primary", (int) kitType), true);
        });

        // A Quaternion(0, 1, 0, 0) turns the model 180 degrees around Y. It is parented to the kit
        // object.
        playerModel = Instantiate(ConfigManager.Instance.prefabConfig.playerModel, new Vector3(0, 0, 0), new Quaternion(0, 1, 0, 0), kitButton.transform);
        playerModel.transform.position = kitButton.transform.position;
        playerModel.transform.localScale = new Vector3(140, 140, 140);
        // This local position overrides the world position set two lines up. The model ends up
        // centred horizontally, 145 units below the kit object's origin, at scale 140.
        playerModel.transform.localPosition = new Vector3(0, -145, 0);
        SetOutfit(kit, player, playerModel);
    }

    void SetOutfit(Privelia.ClubKit kit, Privelia.Player player, GameObject playerModel)
    {
        // With no kit, the model is never given the player and only an error is logged.
        if (kit != null)
        {
            player.appearance.kit = kit;
            playerModel.GetComponent<PlayerModel>().SetPlayer(player, PlayerModel.ViewModes.FULL, "FP_Pose_00", 0);
        }
        else
        {
            Debug.Log("ERROR No kit for this club: ");
        }
    }

    /// <summary>
    /// Spawns a swipe-right hand at (300, 0) only while the tutorial event is incomplete and no
    /// hand exists yet. When the event is found completed, the flag is cached so later calls return
    /// immediately.
    /// </summary>
    void SetupTutorialHand()
    {
        if (swipeTutorialHasBeenCompleted)
        {
            return;
        }

        if (!TutorialProgress.IsEventCompleted(TutorialEvent.SETTINGS_SWIPE_TUTORIAL))
        {
            if (tutorialHandGameObject == null)
            {
                ConfigManager.Instance.prefabConfig.SpawnTutorialHand(new Vector2(300, 0), TutorialHandController.TutorialHandState.SWIPE_RIGHT, out tutorialHandGameObject);
            }
        } else
        {
            swipeTutorialHasBeenCompleted = true;
        }

        return;
    }

    void RemoveTutorialHand()
    {
        // Removing a spawned hand counts as finishing the tutorial. So any interaction that
        // removes it, such as opening a modal, uploading or leaving the slide, ends the tutorial
        // for good.
        if (tutorialHandGameObject != null)
        {
            PageManager.Instance.RemoveObjectFromEffectLayer(tutorialHandGameObject);
            swipeTutorialHasBeenCompleted = true;
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.SETTINGS_SWIPE_TUTORIAL);
        }
    }

    /// <summary>
    /// Unlike RemoveTutorialHand, this marks the event completed even when no hand was ever
    /// spawned.
    /// </summary>
    public void CompleteTutorial()
    {
        RemoveTutorialHand();
        swipeTutorialHasBeenCompleted = true;
        TutorialProgress.MarkEventAsCompleted(TutorialEvent.SETTINGS_SWIPE_TUTORIAL);
    }
}
