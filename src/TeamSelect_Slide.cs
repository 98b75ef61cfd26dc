/*
 * Drives the club selection screen and the short celebration that follows a choice. When shown, it
 * requests franchise data from the server only if DataManager has none cached. It then fills the
 * country and popular club scrollers and fades both panels in, one after the other. Picking a club
 * card stores the franchise and opens a confirmation modal. Confirming hides the lists, starts
 * particles and a chant on timers, and after three seconds hands control to LoginManager.
 * StartPlayerAnimation dresses a default player model in the chosen club's kit, so a club must
 * have been picked before it runs.
 */
using UnityEngine;
using Privelia;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using UnityEngine.UI;
using I2.Loc;
using System;

public class TeamSelect_Slide : Slide
{
    public TeamSelectScrollerController teamSelecetScrollerController;
    public MainButton alreadyHaveClubButton;
    public MainButton muteButton;

    public bool muted;
    public GameObject muteButtonGraphics;
    public Sprite unMutedGraphics;
    public Sprite mutedGraphics;

    public CanvasGroup clubSelect;
    public CanvasGroup countrySelect;

    public MagicScroll magicScrollTeams;

    public TeamSelectAlreadyHaveClub_ModalContent modalAleardyHaveClub;
    public TeamSelectConfirmSelection_ModalContent modalConfirmSelection;

    public GameObject confirmationPanel;

    [Header("Animation stuff when selecting club")]
    public GameObject particle1;
    public GameObject particle2;
    public GameObject particle3;
    public GameObject effect1;
    public GameObject effect2;

    public GameObject teamPlayerModelHolder;
    /// <summary>
    /// Player model instance created on the first StartPlayerAnimation call and reused afterwards.
    /// </summary>
    GameObject teamPlayerModelHeld;

    /// <summary>
    /// Set by ShowSelectionModal; StartPlayerAnimation reads its kit, so it stays null until a card
    /// has been picked.
    /// </summary>
    private Franchise selectedFranchise;

    public GameObject countryList;
    public GameObject clubList;
    static System.Action aim;

    public override string GetSlideName()
    {
        return "";
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // The icon follows the stored mute flag on every enable, so it matches a setting changed
        // elsewhere.
        if (DataManager.Instance.SOUNDMUTED == true)
        {
            muteButtonGraphics.GetComponent<Image>().sprite = mutedGraphics;
        }

        else if (DataManager.Instance.SOUNDMUTED == false)
        {
            muteButtonGraphics.GetComponent<Image>().sprite = unMutedGraphics;
        }

        //show the button
        alreadyHaveClubButton.gameObject.SetActive(true);

        // Assigning with = on every enable replaces the previous handler instead of stacking
        // another one.
        alreadyHaveClubButton.ButtonClick = () =>
        {
            Modal.Instance.SetContent(Instantiate(modalAleardyHaveClub).gameObject).Show(false);
        };

        // Sends a tutorial event on every enable, keyed by the current API token and user id.
        DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), 1, 1, 10, 2);

        //muting the game

        muteButton.ButtonClick = () =>
        {
            MuteTheGame();
        };

        //hide panel and tween in to the ui
        clubSelect.alpha = 0;
        countrySelect.alpha = 0;

        // Marks the landing page as AppManager's first page after login.
        AppManager.Instance.FirstPageAfterLogin = PageState.Page_Landing_Page;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Cancels the pending PlayChantSound and ProceedToNextMatch invokes, so disabling the
        // slide mid-celebration stops the later ClubLoaded call.
        CancelInvoke();
        
    }

    protected override void OnShow()
    {
        // With cached franchises the request is skipped; otherwise Render runs from the OnData
        // callback once the response arrives.
        if(DataManager.Instance.franchisesByCountry == null){
            LoadData();
        }
        else
        Render();

        // Shown on top of the selection when the player's previous club was removed.
        if (DataManager.Instance.OldClubWasDeleted){
            OldClubWasDelected();
        }
        
    }

    void OldClubWasDelected(){
        ConfigManager.Instance.modalConfig.PopStaffModalNoButton(PersonnelTypes.SECRETARY, ScriptLocalization.Get("Users/clubinactive_startnew"), true);
    }

    private void LoadData()
    {
        ShowLoadingOverlay();

        // The request is posted with no form fields.
        Dictionary<string, string> formData = new Dictionary<string, string>();
        
            APICallManager.Instance.Post(formData, "public/get-franchises", OnData);
    }

    private void OnData(JObject data)
    {
        HideLoadingOverlay();

        // Render runs even when the response has no data field, using whatever DataManager already
        // holds.
        if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]))
        {
            DataManager.Instance.SetFranchises(data["data"]);
        }

        Render();
    }

    /// <summary>
    /// Flips the stored mute flag and swaps the icon to match; the two checks exclude each other,
    /// so exactly one branch runs per click.
    /// </summary>
    void MuteTheGame()
    {
        if (DataManager.Instance.SOUNDMUTED == true)
        {
            DataManager.Instance.SetSoundMuted(false);
            
            if (Config.DEBUG == true)
            {
                Debug.Log("<color=green>Unmuting the game </color>");
            }

            muteButtonGraphics.GetComponent<Image>().sprite = unMutedGraphics;
        }
              
        else if (DataManager.Instance.SOUNDMUTED == false)
        {
            DataManager.Instance.SetSoundMuted(true);
          
            if(Config.DEBUG == true)
            {
                Debug.Log("<color=green>Muting the game </color>");
            }
            muteButtonGraphics.GetComponent<Image>().sprite = mutedGraphics;
        }
    }

    private void Render()
    {
        // Only the dictionary keys become the country list; the full dictionary is passed
        // alongside it to the scroller.
        List<string> countries = new List<string>();

        foreach (KeyValuePair<string, List<Franchise>> pair in DataManager.Instance.franchisesByCountry){
            countries.Add(pair.Key);
        }

        ConfigManager.Instance.soundConfig.teamSelectMusic.Play();

        teamSelecetScrollerController.FillScrollerCountries(countries, DataManager.Instance.franchisesByCountry);
        teamSelecetScrollerController.ClubScrollerFiller.FillPopularClubs(DataManager.Instance.PopularFranchises);

        magicScrollTeams.Set();

        StartTweens();

        
        // This also covers the cached path, where LoadData never showed the overlay and OnData
        // never ran.
        HideLoadingOverlay();

        

    }

     private void StartTweens()
    {
       

        // After a 1 s delay the country panel fades in over 0.35 s while sliding from x = 600 to 0
        // over 0.4 s. The club panel's fade and slide start only when that slide completes, so the
        // club panel appears at about 1.4 s.
        LeanTween.alphaCanvas(countrySelect, 1, .35f).setEase(LeanTweenType.easeInQuart).setDelay(1).setOnStart(() =>
        {
            LeanTween.moveLocalX(countrySelect.gameObject, 0, .4f).setFrom(600f).setEase(LeanTweenType.easeInQuart).setOnComplete(() => 
            {
                LeanTween.alphaCanvas(clubSelect, 1, .35f).setEase(LeanTweenType.easeInQuart);
                LeanTween.moveLocalX(clubSelect.gameObject, 0, .4f).setFrom(600f).setEase(LeanTweenType.easeInQuart);
            });
        });


        
    }

    //OnClinking Card In Team Select screen
    public void ShowSelectionModal(Franchise info)
    {
        // Stored before the modal opens so later steps such as StartPlayerAnimation use this
        // franchise.
        this.selectedFranchise = info;

        TeamSelectConfirmSelection_ModalContent M = Instantiate(modalConfirmSelection);

        Modal.Instance.SetContent(M.gameObject).Show(false);

        // Info is called on the new instance after it has been set as the modal content and shown,
        // not on the prefab.
        M.Info(info);
    }

    public void EnableConfirmationPanel()
    {

        // The lists are hidden before the celebration so only the confirmation panel stays
        // visible.
        countryList.SetActive(false);
        clubList.SetActive(false);

        ConfirmTweens();
    }

    public void ConfirmTweens()
    {
        confirmationPanel.SetActive(true);
        SoundManager.Instance.AlterMusicLoudness(1, 0.08f);
       
        // Both timers count from this call: the chant plays at 1 s and the hand-off runs at 3 s.
        // OnDisable cancels both if the slide goes away first.
        Invoke("PlayChantSound", 1);

        // particle1 keeps the prefab's own position, unlike the copies placed by StartParticles.
        Instantiate(particle1);

        Invoke("ProceedToNextMatch", 3);
    }


    void PlayChantSound(){
        ConfigManager.Instance.soundConfig.nextMatchLandingOnHomeAfterLogin.PlayWithFadeOut(6,4);
    }


    public void StartParticles()
    {
        GameObject particle2Instance = Instantiate(particle2);
        // Both particle copies sit at the world origin, pushed to z = -10.
        particle2Instance.transform.position = new Vector3(0f, 0f, -10f);

        GameObject particle3Instance = Instantiate(particle3);
        particle3Instance.transform.position = new Vector3(0f, 0f, -10f);

        //Circle goes here
        GameObject effect1Holder = Instantiate(effect1);
        effect1Holder.transform.localPosition = new Vector3(0f, 0f, -5f);

        // The effect grows to twice its size over 0.2 s and ping-pongs back. It then shrinks to
        // zero in 0.1 s and is destroyed, while a separate 0.8 s tween turns it 180 degrees about
        // z.
        LeanTween.scale(effect1Holder, new Vector3(2f, 2f, 2f), .2f).setLoopPingPong(1).setOnComplete (() =>
        {
            LeanTween.scale(effect1Holder,Vector3.zero, .1f).setOnComplete(()=>
            {
                Destroy(effect1Holder);
            });
        });

        LeanTween.rotateLocal(effect1Holder, new Vector3(0f, 0f, 180f), .8f);

    }

    public void StartPlayerAnimation()
    {
        //This is cloned from Data from the team Selected 
        if (teamPlayerModelHeld == null)
        {
            // Created once, parented to the holder at its position and rotation; later calls reuse
            // the same model.
            teamPlayerModelHeld = Instantiate(ConfigManager.Instance.prefabConfig.playerModel, teamPlayerModelHolder.transform.position, teamPlayerModelHolder.transform.rotation, teamPlayerModelHolder.transform);
            teamPlayerModelHeld.transform.position = teamPlayerModelHolder.transform.position;
        }

        // The player's appearance comes from a fixed JSON string held in code; only the kit is
        // replaced with the selected franchise's.
        JObject jsonData = JObject.Parse(ScriptForDefaultPro11SelectionModel.jsonPrivelia);

        Player player = Player.PlayerFromToken(jsonData["data"]["player"]);

        player.appearance.kit = selectedFranchise.kit;

        Debug.Log(jsonData["data"]["player"]["appearance"]);

        teamPlayerModelHeld.GetComponent<PlayerModel>().SetPlayer(player, PlayerModel.ViewModes.FULL);

        teamPlayerModelHolder.SetActive(true);

        teamPlayerModelHeld.GetComponent<PlayerModel>().PlayerAnimPoseShifted("FP_celebration_06", 0.2f);

        // The fist pump sound trails the pose change by 0.3 s.
        LeanTween.delayedCall(0.3f, () =>
        { 
            SoundManager.Instance.soundConfig.teamSelectFistPumpYeah.Play();
        });

    }

    void ProceedToNextMatch()
    {
        // Reached through the 3 s Invoke started in ConfirmTweens.
        LoginManager.Instance.ClubLoaded();
    }

}
