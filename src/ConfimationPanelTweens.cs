using UnityEngine;
using Privelia;

/// <summary>
/// Confimation panel tweens.
/// </summary>
public class ConfimationPanelTweens : TalbeTo {

    /// <summary>
    /// The team shirt picture holder.
    /// </summary>
	public GameObject teamShirtPictureHolder;
    private GameObject teamShirtPictureHeld;
    /// <summary>
    /// The tshirt model.
    /// </summary>
    public GameObject tshirtModel;

    /// <summary>
    /// The team player model holder.
    /// </summary>
    public GameObject teamPlayerModelHolder;
    private GameObject teamPlayerModelHeld;

    [Header("Celebration elements")]
    /// <summary>
    /// The celebration panel.
    /// </summary>
    public GameObject CelebrationPanel;

    [Header("Particle Effects & Other effects")]
    /// <summary>
    /// The particle.
    /// </summary>
    public GameObject particle1;
    /// <summary>
    /// The particle2.
    /// </summary>
    public GameObject particle2;
    /// <summary>
    /// The particle3.
    /// </summary>
    public GameObject particle3;
    /// <summary>
    /// The effect.
    /// </summary>
    public GameObject effect1;
    /// <summary>
    /// The effect2.
    /// </summary>
    public GameObject effect2;

    private Franchise franchiseInfo;
    /// <summary>
    /// Sets the club info.
    /// </summary>
    /// <param name="franchise">Franchise.</param>
    public void SetClubInfo(Franchise franchise)
    {
        franchiseInfo = franchise;
    }

    private void OnEnable()
    {
        StartPlayerAnimation();
    }

    /// <summary>
    /// This function will fade out the confirm panel and hide it
    /// </summary>
    public void DoCancel()
    {
        // The 0.01s fade is effectively instant. The panel is deactivated only once it completes.
        LeanTween.alphaCanvas(gameObject.GetComponent<CanvasGroup> (), 0.0f, 0.01f).setEase (LeanTweenType.easeOutQuad).onComplete = () =>
        {
            gameObject.GetComponent<CanvasGroup> ().alpha = 1.0f;

            gameObject.SetActive(false);
        }; 
}
    /// <summary>
    /// This function will disable the panel
    /// </summary>
    public void Disable()
    {
        
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Will enable the celebrations and start the tweens of the club confirmation panel
    /// </summary>
    public void confirmTweens()
    {    
        CelebrationPanel.SetActive(true);
        SoundManager.Instance.AlterMusicLoudness(1.0f, 0.08f);
        Instantiate(particle1);
        HideTShirt();
        // Invoke looks the method up by its name, so renaming ProceedToNextMatch breaks this
        // without a compile error. The 3s starts counting at confirm.
        Invoke("ProceedToNextMatch", 3.0f);
    }

    private void StartParticles()
    {
        GameObject tempPar = Instantiate(particle2);
        tempPar.transform.position = new Vector3(0, 0, -10);
        GameObject tempPar2 = Instantiate(particle3);
        tempPar2.transform.position = new Vector3(0, 0, -10);

        GameObject effect1Holder = Instantiate(effect1);
        effect1Holder.transform.localPosition = new Vector3(0, 0, -5);
        // The effect grows to 2 and back over 0.4s, then shrinks to zero in 0.1s and is destroyed.
        LeanTween.scale(effect1Holder, new Vector3(2, 2, 2), 0.2f).setLoopPingPong(1).onComplete = () =>
        {
            LeanTween.scale(effect1Holder, Vector3.zero, 0.1f).onComplete = () =>
            {
                Destroy(effect1Holder);
            };
        };
        LeanTween.rotateLocal(effect1Holder, new Vector3(0, 0, 180), 0.8f);
    }

    private void HideTShirt()
    {
        // The shirt scales out to 530 and back over 0.3s, dips to 480 in 0.1s, then springs to 550
        // in 0.25s. Only then, about 0.65s in, do the particles and player animation start and the
        // shirt hide.
        LeanTween.scale(tshirtModel, new Vector3(530.0f, 530.0f, 530.0f), 0.15f).setLoopPingPong(1).setEase(LeanTweenType.easeOutExpo).onComplete = () =>
        {
            LeanTween.scale(tshirtModel, new Vector3(480.0f, 480.0f, 480.0f), 0.1f).setEase(LeanTweenType.easeOutExpo).onComplete = () =>
            {
                LeanTween.scale(tshirtModel, new Vector3(550.0f, 550.0f, 550.0f), 0.25f).setEase(LeanTweenType.easeOutElastic).onComplete = () =>
                {
                    StartParticles();
                    StartPlayerAnimation();
                    tshirtModel.SetActive(false);
                };
            };
        };
    }
    private void StartPlayerAnimation()
    {
        // Only one player model is ever created and then reused, because this runs both on every
        // enable and again once the shirt is hidden.
        if (teamPlayerModelHeld == null)
        {
            teamPlayerModelHeld = Instantiate(ConfigManager.Instance.prefabConfig.playerModel, teamPlayerModelHolder.transform.position, teamPlayerModelHolder.transform.rotation, teamPlayerModelHolder.transform);
            teamPlayerModelHeld.transform.position = teamPlayerModelHolder.transform.position;
        }

        // franchiseInfo is read on every enable, so SetClubInfo must be called before the panel is
        // activated, or this line throws.
        teamPlayerModelHeld.GetComponent<PlayerModel>().SetShirtOnActivePlayer(franchiseInfo.kit, true, null);

        teamPlayerModelHolder.SetActive(true);
        teamPlayerModelHeld.GetComponent<PlayerModel>().PlayerAnimPoseShifted("FP_celebration_06", 0.2f);
    }

    /// <summary>
    /// Proceeds to next match.
    /// </summary>
    void ProceedToNextMatch()
    {
        LoginManager.Instance.ClubLoaded();
    }
}
