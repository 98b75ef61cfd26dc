/*
 * Runs a four-stage club creation flow: intro, country choice, club name, then kit and 3D player
 * preview, ending in a confirmation modal. Showing the slide requests setup data from the server.
 * The response fills the country list, popular franchise ids, a suggested name, the country and
 * the city, and Render then wires buttons and opens stage 0. ShowStep is the single switch between
 * stages and keeps _stepIndex in sync. Changing the country or asking for a random name fetches a
 * new name and city. Confirming builds a Club from the collected fields and opens a modal, whose
 * closing returns to the kit stage.
 */
using Newtonsoft.Json.Linq;
using Privelia;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CreateClub_Slide : Slide
{

    [Header("MAIN ELEMENTS")]
    public GameObject mainFrameObject;

    public GameObject sliderObject;

    public MainButton muteButton;

    public GameObject muteButtonGraphics;
    public Sprite unMutedGraphics, mutedGraphics;

    public GameObject confirmationPanel;
    public ClubCreateConfirmSelection_ModalContent modalConfirmSelection;
    public TeamSelectAlreadyHaveClub_ModalContent modalAleardyHaveClub;

    [Header("Confirm/Back")]
    public MainButton nextObject;
    public MainButton backObject;

    [Header("Agent")]
    public GameObject agentObject;

    public TextMeshProUGUI agentTitle, agentName;

    [Header("SpeetchBubble")]
    public GameObject speechObject;

    public IntroStep introStep;
    public TextMeshProUGUI bubbleText;

    [Header("STAGE 0")]
    public GameObject stage0Object;

    public MainButton startButton;
    public MainButton alreadyHaveTeamButton;

    [Header("STAGE 1")]
    public GameObject stageBackground;

    public GameObject stage1Object;
    public CountrySelector countrySelector;

    [Header("STAGE 2")]
    public GameObject stage2Object;

    public TMP_InputField clubNameInput;
    public MainButton randomNameButton;

    [Header("STAGE 3")]
    public GameObject stage3Object;

    public GameObject modelHolder;
    public MainButton editKit;

    [Header("STAGE 3 Kit")]
    public GameObject mainKitObject;

    public KitSelector kitSelector;
    public MainButton backKit;
    public MainButton confirmKit;

    [Header("Effects")]
    public TextRevealer textRevealer;

    /// <summary>
    /// One flag per stage, set once that stage has been shown. The first visit reveals the speech
    /// text with an animation, and later visits set it directly.
    /// </summary>
    private List<bool> stepS = new List<bool> { false, false, false, false };

    /// <summary>
    /// Current stage, 0 to 4. Stage 4 means confirm rather than a visible stage.
    /// </summary>
    private int _stepIndex;

    private List<string> _countrisPrefix = new List<string>();
    private List<long> _popularFrancises = new List<long>();
    private ClubKit chosenKit;

    [Header("Animation stuff when selecting club")]
    public GameObject particle1;
    public GameObject particle2;
    public GameObject particle3;
    public GameObject effect1;
    public GameObject effect2;
    public GameObject teamPlayerModelHolder;

    //additional
    private GameObject playerModel;

    private bool _playing;

    private int _shuffleIndex;
    private List<ClubCreateScrollerData> _countriesData = new List<ClubCreateScrollerData>();

    private string _clubName;
    private string _cityName;
    private string _chosenCountry;
    /// <summary>
    /// Country the current suggested name was fetched for. A request is skipped while it equals the
    /// chosen country.
    /// </summary>
    private string _refreshCountry;
    private string _previousInput;

    private GameObject teamPlayerModelHeld;
    private Club selectedClub;

    public GameObject countryList;
    public GameObject clubList;

    protected override void OnEnable()
    {
        base.OnEnable();
        // Shows the icon that matches the stored mute setting, so the button is correct before any
        // click.
        if (DataManager.Instance.SOUNDMUTED)
        {
            muteButtonGraphics.GetComponent<Image>().sprite = mutedGraphics;
        }
        else
        {
            muteButtonGraphics.GetComponent<Image>().sprite = unMutedGraphics;
        }
        muteButton.ButtonClick = () =>
        {
            if (Config.DEBUG) Debug.Log("MUTE Button CLICKED");
            MuteTheGame();
        };
        AppManager.Instance.FirstPageAfterLogin = PageState.Page_Landing_Page;
    }

    protected override void OnShow()
    {
        // Setup data is requested each time the slide is shown. The deleted-club notice is popped
        // right away, without waiting for the reply.
        LoadData();

        if (DataManager.Instance.OldClubWasDeleted)
        {
            OldClubWasDelected();
        }
    }

    void OldClubWasDelected()
    {
        ConfigManager.Instance.modalConfig.PopStaffModalNoButton(PersonnelTypes.SECRETARY, I2.Loc.ScriptLocalization.Get("Users/clubinactive_startnew"), true);
    }

    void LoadData()
    {
        // The overlay is hidden in OnData once the reply arrives.
        ShowLoadingOverlay();

        Dictionary<string, string> data = new Dictionary<string, string>();
        APICallManager.Instance.Post(data, "public/get-team-create", OnData);
    }

    void OnData(Newtonsoft.Json.Linq.JObject data)
    {
        // The overlay is hidden before the payload is checked. If "data" is absent, Render never
        // runs and the main frame stays as it was.
        HideLoadingOverlay();

        if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]))
        {
            if (Config.DEBUG) Debug.Log("data data['data'] :" + data["data"]);
            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["countries"]))
            {
                Newtonsoft.Json.Linq.JArray countireArray = data["data"]["countries"].ToObject<Newtonsoft.Json.Linq.JArray>();

                foreach (Newtonsoft.Json.Linq.JToken country in countireArray)
                {
                    if (Config.DEBUG) Debug.Log("countireArray item: " + country);
                    // Countries are appended to the existing list as plain strings.
                    _countrisPrefix.Add(country.ToObject<string>());

                }
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["popular_kits"]))
            {
                Newtonsoft.Json.Linq.JArray popularsArray = data["data"]["popular_kits"].ToObject<Newtonsoft.Json.Linq.JArray>();

                foreach (Newtonsoft.Json.Linq.JToken popular in popularsArray)
                {
                    if (Config.DEBUG) Debug.Log("popularArray item: " + popular);
                    // Popular franchise ids are read as longs.
                    _popularFrancises.Add(popular.ToObject<long>());
                }
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["club_name"]))
            {
                _clubName = data["data"]["club_name"].ToObject<string>();
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["country"]))
            {
                // Starting both fields equal means picking the preloaded country again does not
                // refetch a name.
                _chosenCountry = data["data"]["country"].ToObject<string>();
                _refreshCountry = _chosenCountry;
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["city"]))
            {
                _cityName = data["data"]["city"].ToObject<string>();
            }

            Render();
        }
    }

    void Render()
    {
        mainFrameObject.gameObject.SetActive(true);
        agentTitle.text = I2.Loc.ScriptLocalization.Get("Staff/intro_stafftitle_privelia");
        agentName.text = I2.Loc.ScriptLocalization.Get("Staff/intro_staffname_privelia");

        backObject.SetLabel(I2.Loc.ScriptLocalization.Get("Misc/Buttons/Back"));
        // Back steps down one stage and stops at 0. Reaching 0 shows the start screen, which hides
        // both navigation buttons.
        backObject.ButtonClick = () =>
        {
            if (_stepIndex == 4) _stepIndex = 3;

            _stepIndex--;

            if (_stepIndex < 0) _stepIndex = 0;

            ShowStep(_stepIndex);
        };

        nextObject.SetLabel(I2.Loc.ScriptLocalization.Get("Misc/Next"));
        // Next steps up one stage and stops at 4. Reaching 4 makes ShowStep build the club and
        // open the confirmation modal.
        nextObject.ButtonClick = () =>
        {
            _stepIndex++;

            if (_stepIndex > 4) _stepIndex = 4;

            ShowStep(_stepIndex);
        };
        // setup part 0

        SetupStart();

        // setup part 1
        SetupPart1();

        // setup part 2
        SetupPart2();

        // setup part 3
        SetupPart3();

        ShowStep(0);

        mainFrameObject.gameObject.SetActive(true);
        mainFrameObject.GetComponent<CanvasGroup>().alpha = 1;

        ConfigManager.Instance.soundConfig.teamSelectMusic.Play();
    }

    int _goToStep;
    /// <summary>
    /// All four stage objects are hidden first, so only the chosen one is active afterwards.
    /// </summary>
    void ShowStep(int goToStep)
    {
        // Kept so OnTextLableFinish knows which stage the finished text belongs to.
        _goToStep = goToStep;

        stage0Object.SetActive(false);
        stage1Object.SetActive(false);
        stage2Object.SetActive(false);
        stage3Object.SetActive(false);
        switch (goToStep)
        {
            case 0:
                stage0Object.SetActive(true);
                muteButton.gameObject.SetActive(true);
                introStep.gameObject.SetActive(false);
                stageBackground.SetActive(false);
                if (!stepS[0])
                {
                    // The game name replaces the [gametitle] placeholder in the localized intro
                    // text.
                    SetupTextLabel(I2.Loc.ScriptLocalization.Get("Staff/intro_text1").Replace("[gametitle]", Config.GAME_NAME), OnTextLableFinish);

                }
                else
                {
                    bubbleText.text = I2.Loc.ScriptLocalization.Get("Staff/intro_text1").Replace("[gametitle]", Config.GAME_NAME);
                }
                nextObject.gameObject.SetActive(false);
                backObject.gameObject.SetActive(false);
                stepS[0] = true;
                break;
            case 1:
                stage1Object.SetActive(true);
                stageBackground.SetActive(true);
                introStep.gameObject.SetActive(true);
                introStep.SetStep(goToStep);

                if (!stepS[1])
                {
                    SetupTextLabel(I2.Loc.ScriptLocalization.Get("Staff/intro_text2"), OnTextLableFinish);

                }
                else
                {
                    bubbleText.text = I2.Loc.ScriptLocalization.Get("Staff/intro_text2");
                }
                nextObject.gameObject.SetActive(true);
                backObject.gameObject.SetActive(true);
                stepS[1] = true;
                break;
            case 2:
                // Sends a tutorial progress event for reaching the name stage.
                DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), 1, 3, 10, 2);
                stage2Object.SetActive(true);
                introStep.SetStep(goToStep);
                if (!stepS[2])
                {
                    SetupTextLabel(I2.Loc.ScriptLocalization.Get("Staff/intro_text3"), OnTextLableFinish);

                }
                else
                {
                    bubbleText.text = I2.Loc.ScriptLocalization.Get("Staff/intro_text3");
                }
                nextObject.gameObject.SetActive(true);
                backObject.gameObject.SetActive(true);
                nextObject.SetLabel(I2.Loc.ScriptLocalization.Get("Misc/Next"));
                stepS[2] = true;
                break;
            case 3:
                DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), 1, 4, 10, 2);
                stage3Object.SetActive(true);
                introStep.SetStep(goToStep);
                if (!stepS[3])
                {
                    SetupTextLabel(I2.Loc.ScriptLocalization.Get("Staff/intro_text4"), OnTextLableFinish);

                }
                else
                {
                    bubbleText.text = I2.Loc.ScriptLocalization.Get("Staff/intro_text4");
                }
                nextObject.gameObject.SetActive(true);
                backObject.gameObject.SetActive(true);
                nextObject.SetLabel(I2.Loc.ScriptLocalization.Get("Misc/Next"));

                // Uses the instance created in SetupPart3. The pose call also resets the tap
                // toggle to the presentation pose.
                playerModel.GetComponent<PlayerModel>().PlayerAnimPose("FP_presentation_01");
                _playing = true;
                stepS[3] = true;

                break;
            case 4:
                DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), 1, 5, 20, 2);
                // Only the kit stage is hidden here. ConfirmSelection collects the entered values
                // into a Club.
                stage3Object.SetActive(false);
                ConfirmSelection();
                break;
            default:
                break;
        }
        // Keeps the index in step when stages are entered directly, for example from the start
        // button.
        _stepIndex = goToStep;
    }

    void OnTextLableFinish()
    {
        // Runs after the text reveal finishes and advances the step indicator to the stage being
        // shown.
        introStep.SetStep(_goToStep);
    }

    /// <summary>
    /// Setup the start screen
    /// </summary>
    void SetupStart()
    {
        startButton.ButtonClick = () =>
        {
            ShowStep(1);
            DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), 1, 2, 10, 2);
        };

        alreadyHaveTeamButton.SetLabel(I2.Loc.ScriptLocalization.Get("Users/I have a club already"));
        alreadyHaveTeamButton.ButtonClick = () =>
        {
            var content = Instantiate(modalAleardyHaveClub);
            Modal.Instance.SetContent(content.gameObject).Show();
        };
        DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), 1, 1, 10, 2);
    }

    /// <summary>
    /// Sets the speech bubble text and reveals it
    /// </summary>
    void SetupTextLabel(string text, Action onFinish)
    {
        bubbleText.text = text;
        // textRevealer receives the label with its full text already set and calls onFinish when
        // done.
        textRevealer.Setup(bubbleText, onFinish);
    }

    /// <summary>
    /// Setup first part
    /// </summary>
    void SetupPart1()
    {
        _refreshCountry = _chosenCountry;

        // Each country the selector reports goes to GetNewClubName, which decides whether a new
        // name is needed.
        countrySelector.SetCountry(_countrisPrefix, _chosenCountry, (string country) =>
        {
            GetNewClubName(country);
        });
    }

    void GetNewClubName(string country, bool force = false)
    {
        _chosenCountry = country;

        // A request goes out only for a new country or when forced. For example, with "ES"
        // preloaded, choosing "ES" sends nothing, while choosing "FR" sends "fr". The marker is
        // updated when the request is sent, not when the reply arrives.
        if (!_refreshCountry.Equals(_chosenCountry) || force)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            data["country"] = _chosenCountry.ToLower();
            APICallManager.Instance.Post(data, "public/get-random-club-name", OnNewClubNameUpdate);
            _refreshCountry = _chosenCountry;
        }
    }

    void OnNewClubNameUpdate(Newtonsoft.Json.Linq.JObject data)
    {
        Debug.Log(data);

        if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]))
        {
            if (Config.DEBUG) Debug.Log("data data['data'] :" + data["data"]);
            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["club_name"]))
            {
                // Setting the input text also raises onValueChanged, whose listener writes the
                // same value into _clubName.
                clubNameInput.text = _clubName = data["data"]["club_name"].ToObject<string>();
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["city"]))
            {
                // The city travels with the name, so the club uses the city of the last name
                // fetched.
                _cityName = data["data"]["city"].ToObject<string>();
                Debug.Log(_cityName);
            }
        }

    }


    /// <summary>
    /// Setup second part
    /// </summary>
    void SetupPart2()
    {
        clubNameInput.text = _clubName;

        randomNameButton.ButtonClick = () =>
        {
            // Forced, so a new name is fetched even when the country is unchanged.
            GetNewClubName(_chosenCountry, true);
        };

        clubNameInput.onValueChanged.AddListener(
             (string s) =>
             {
                 if (_previousInput != s)
                 {
                     _previousInput = s;

                 }
                 // Typed text becomes the club name on every change. ConfirmSelection later
                 // capitalises its first character.
                 _clubName = s;
        });
    }

    /// <summary>
    /// Setup third part
    /// </summary>
    void SetupPart3()
    {
        // The selector is prepared and hidden. Its model player supplies the default kit below.
        kitSelector.SetSelector(null, true);
        kitSelector.gameObject.SetActive(false);

        // set models
        chosenKit = ClubKit.FromKit(kitSelector.playerForModel.appearance.kit);
        // The model is created under modelHolder, rotated 180 degrees about Y by the unit
        // quaternion (0,1,0,0). It is then scaled by 250 and lowered by 160 local units.
        playerModel = Instantiate(ConfigManager.Instance.prefabConfig.playerModel, new Vector3(0f, 0f, 0f),new Quaternion(0f,1f,0f,0f), modelHolder.transform);

        playerModel.transform.position = modelHolder.transform.position;
        playerModel.transform.localScale = new Vector3(250f, 250f, 250f);
        playerModel.transform.localPosition = new Vector3(0f, -160f, 0f);
        playerModel.GetComponent<PlayerModel>().SetPlayer3DCard(kitSelector.playerForModel, PlayerModel.ViewModes.FULL);

        // Each tap on the model toggles between a random pose and the presentation pose.
        modelHolder.GetComponent<Button>().onClick.AddListener(() =>
         {
             if (_playing)
             {
                 playerModel.GetComponent<PlayerModel>().RandomPose();
                 _playing = false;
             }
             else
             {
                 playerModel.GetComponent<PlayerModel>().PlayerAnimPose("FP_presentation_01");
                 _playing = true;
             }
         });

        editKit.ButtonClick = () =>
        {
            mainFrameObject.GetComponent<CanvasGroup>().alpha = 0f;
            mainFrameObject.gameObject.SetActive(false);
            kitSelector.gameObject.SetActive(true);
            // The selector edits a copy of chosenKit, so changes do not affect the stored kit
            // until confirmed.
            kitSelector.SetOutfit(ClubKit.FromKit(chosenKit));
            mainKitObject.GetComponent<CanvasGroup>().alpha = 1f;
            kitSelector.PlayStretchingAnimation();
            DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), 1, 5, 10, 2);
        };
        backKit.ButtonClick = () =>
        {
            // Resets the selector's outfit to chosenKit and discards the edits before returning to
            // the main frame.
            kitSelector.SetOutfit(ClubKit.FromKit(chosenKit));
            kitSelector.gameObject.SetActive(false);
            mainKitObject.GetComponent<CanvasGroup>().alpha = 0f;
            mainFrameObject.gameObject.SetActive(true);
            mainFrameObject.GetComponent<CanvasGroup>().alpha = 1f;

        };
        confirmKit.ButtonClick = () =>
        {
            mainFrameObject.gameObject.SetActive(true);
            // Commits the edited kit and refreshes the preview model with it.
            chosenKit = ClubKit.FromKit(kitSelector.playerForModel.appearance.kit);
            playerModel.GetComponent<PlayerModel>().SetPlayer3DCard(kitSelector.playerForModel, PlayerModel.ViewModes.FULL);
            kitSelector.gameObject.SetActive(false);
            mainKitObject.GetComponent<CanvasGroup>().alpha = 0f;
            mainFrameObject.GetComponent<CanvasGroup>().alpha = 1f;
            playerModel.GetComponent<PlayerModel>().PlayerAnimPose("FP_presentation_01");
            _playing = true;
        };
    }
    void ConfirmSelection()
    {
        Club clubInfo = new Club();
        clubInfo.country = _chosenCountry;
        // Only the first character is uppercased. For example, "real town" becomes "Real town".
        clubInfo.name = UtilityFunctions.FirstCharToUpper(_clubName);
        clubInfo.city = _cityName;
        // The manager's country is always the club's country.
        clubInfo.managerCountry = _chosenCountry;

        // kit
        clubInfo.kit = chosenKit;

        ShowSelectionModal(clubInfo);
    }

    void ReLoadData()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        // Refetches setup data. The reply only refreshes the name field.
        APICallManager.Instance.Post(data, "public/get-team-create", OnReloadData);
    }
    void OnReloadData(Newtonsoft.Json.Linq.JObject data)
    {
        if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]))
        {
            // Setting the text raises onValueChanged, so _clubName follows too.
            clubNameInput.text = data["data"]["club_name"].ToObject<string>();
        }
    }

    /// <summary>
    /// Shows modal or something for choose confirmation.
    /// </summary>
    public void ShowSelectionModal(Club info)
    {
        // Stored for StartPlayerAnimation, which dresses the celebration model in this club's kit.
        selectedClub = info;

        var content = Instantiate(modalConfirmSelection);
        Modal.Instance.SetContent(content.gameObject).Show();

        content.Info(info);
        // Closing the modal returns to the kit stage, which also sets _stepIndex back to 3.
        Modal.Instance.OnHide = () =>
        {
            ReShowStep();
        };
    }
        public void ReShowStep()
        {
            ShowStep(3);
        }
    private void MuteTheGame()
    {
        if (Config.DEBUG) Debug.Log("MUTE CLICKED");

        // Toggles the stored mute setting and swaps the icon to match.
        if (DataManager.Instance.SOUNDMUTED == false)
        {
            DataManager.Instance.SetSoundMuted(true);
            if (Config.DEBUG) Debug.Log("<color=green>Muting the game </color>");
            muteButtonGraphics.GetComponent<Image>().sprite = mutedGraphics;
        }
        else
        {
            DataManager.Instance.SetSoundMuted(false);
            if (Config.DEBUG) Debug.Log("<color=green>Unmuting the game </color>");
            muteButtonGraphics.GetComponent<Image>().sprite = unMutedGraphics;
        }
    }

    /// <summary>
    /// Shows the confirmation panel
    /// </summary>
    public void EnableConfirmationPanel()
    {
        mainFrameObject.gameObject.SetActive(false);
        ConfirmTweens();
    }

    public void ConfirmTweens()
    {
        confirmationPanel.SetActive(true);
        SoundManager.Instance.AlterMusicLoudness(1, 0.08f);
        // Invoke finds the methods by name, so renaming PlayChantSound or ProceedToNextMatch stops
        // these delayed calls without a compile error. The chant starts after 1 s and the flow
        // moves on after 3 s.
        Invoke("PlayChantSound", 1.0f);



        GameObject particles1 = Instantiate(particle1);

        Invoke("ProceedToNextMatch", 3.0f);
    }

    void PlayChantSound()
    {
        ConfigManager.Instance.soundConfig.nextMatchLandingOnHomeAfterLogin.PlayWithFadeOut(6, 4);
    }
    public void StartParticles()
    {
        GameObject particles2 = Instantiate(particle2);
        // Both particle systems are placed at z -10.
        particles2.transform.position = new Vector3(0, 0, -10);

        GameObject particles3 = Instantiate(particle3);
        particles3.transform.position = new Vector3(0, 0, -10);

        GameObject effect1Holder = Instantiate(effect1);
        effect1Holder.transform.localPosition = new Vector3(0, 0, -5);
        // The effect grows to twice its size and returns once (ping-pong, one loop). It then
        // shrinks to zero over 0.1 s and is destroyed. It also rotates 180 degrees in the
        // meantime.
        LeanTween.scale(effect1Holder, new Vector3(2f, 2f, 2f), 0.2f).setLoopPingPong(1).onComplete = () =>
        {
            LeanTween.scale(effect1Holder, Vector3.zero, 0.1f).onComplete = () =>
            {
                Destroy(effect1Holder);
            };
        };
        LeanTween.rotateLocal(effect1Holder, new Vector3(0, 0, 180), 0.8f);
    }

    public void StartPlayerAnimation()
    {
        // The celebration model is created once and reused on later calls.
        if (teamPlayerModelHeld == null)
        {
            teamPlayerModelHeld = Instantiate(ConfigManager.Instance.prefabConfig.playerModel, teamPlayerModelHolder.transform.position, teamPlayerModelHolder.transform.rotation, teamPlayerModelHolder.transform);
            teamPlayerModelHeld.transform.position = teamPlayerModelHolder.transform.position;
        }

        // load player model from Pro11SelectionModel as a base
        JObject json = JObject.Parse(ScriptForDefaultPro11SelectionModel.jsonPrivelia);
        // The base player comes from embedded JSON. Only its kit is replaced, and selectedClub
        // must already be set by ShowSelectionModal.
        Player player = Player.PlayerFromToken(json["data"]["player"]);
        player.appearance.kit = selectedClub.kit;

        // set its pose and enable it
        PlayerModel pm = teamPlayerModelHeld.GetComponent<PlayerModel>();
        pm.SetPlayer(player, PlayerModel.ViewModes.FULL, null, 0f);
        teamPlayerModelHolder.SetActive(true);
        pm.PlayerAnimPoseShifted("FP_celebration_06", 0.2f);
        // The cheer sound plays 0.3 s after the celebration pose starts.
        LeanTween.delayedCall(.3f, () => SoundManager.Instance.soundConfig.teamSelectFistPumpYeah.Play());
    }

    private void ProceedToNextMatch()
    {
        // Hands control to the login flow once the celebration delay has passed.
        LoginManager.Instance.ClubLoaded();
    }

    public override string GetSlideName()
    {
        return string.Empty;
    }
}
