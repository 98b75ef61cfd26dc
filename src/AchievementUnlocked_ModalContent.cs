/*
 * Shows the achievement-unlocked modal as a timed reveal. SetData spawns a confetti controller
 * under confettiHolder, stores the achievement type and level, then runs SetupVariables.
 * SetupVariables hides every element at zero scale or alpha, fades the frame in, pops the icon,
 * border, name and header, and one second later calls StartAnimation. StartAnimation fires
 * confetti, sounds, particles, a spinning glow and the bright colours. The close button stays
 * non-interactable until its own fade ends, and SetData must run first so confettiController is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class AchievementUnlocked_ModalContent : MonoBehaviour
{
    #region SceneInstances

    public MainButton closeModal;
    public Image achievementIcon;
    public Image achievementBorder;
    public TextMeshProUGUI header;
    public TextMeshProUGUI achName;
    public ParticleSystem confettiParticle;
    public GameObject glowObj;
    public GameObject particle_1;
    public GameObject particle_2;
    public GameObject particle_3;
    public CanvasGroup frameCanvasGroup;
    public CanvasGroup closeModalBtnCanvasGroup;

    #endregion

    #region LocalVar

    private string achType;
    private int achReachedLevel;


    private ConfettiController confettiController;
    public GameObject confettiHolder;
    #endregion

    #region MonoB Functions

    void Awake()
    {
        // Icon and border start at zero scale so nothing shows before SetData starts the reveal.
        achievementIcon.gameObject.transform.localScale = Vector3.zero;
        achievementBorder.gameObject.transform.localScale = Vector3.zero;
        closeModal.ButtonClick = () =>
        {
            Modal.Instance.Hide();
        };
        // Re-enabled only when StartAnimation's button fade completes, 2.2 seconds (1.1 × 2) into
        // StartAnimation.
        closeModal.GetComponent<Button>().interactable = false;
    }

    public void OnDisable()
    {
    }

    #endregion
    #region Custom functions

    public void SetData(string type, int reachedLevel)
    {
        // Each call spawns a new confetti instance, and StartAnimation uses the controller stored
        // here.
        GameObject confettiSpawn = Instantiate(ConfigManager.Instance.prefabConfig.conffettiSpawn, confettiHolder.transform);
        confettiController = confettiSpawn.GetComponent<ConfettiController>();
        achType = type;
        achReachedLevel = reachedLevel;
        SetupVariables();
    }
    void SetupVariables()
    {
        header.gameObject.transform.localScale = Vector3.zero;
        achName.gameObject.transform.localScale = Vector3.zero;
        glowObj.transform.localScale = Vector3.zero;
        achievementIcon.gameObject.transform.localScale = Vector3.zero;
        achievementBorder.gameObject.transform.localScale = Vector3.zero;
        frameCanvasGroup.alpha = 0;
        closeModalBtnCanvasGroup.alpha = 0;

        // achType must exactly match an AchievementIndex name, and that member's value indexes the
        // icon array. Any other string falls back to icon 0.
        if (Enum.IsDefined(typeof(Pro11Helper.AchievementIndex), achType))
        {
            achievementIcon.sprite = ConfigManager.Instance.iconsConfig.achievements[(int)Enum.Parse(typeof(Pro11Helper.AchievementIndex), achType)];
        }
        else
        {
            achievementIcon.sprite = ConfigManager.Instance.iconsConfig.achievements[0];
        }

        // Level 1 gives border 0 and is the only case tinted dark here. Levels 2 and 3 give
        // borders 1 and 2, and any other level gives border 0.
        switch (achReachedLevel - 1)
        {
            case 0:
                achievementBorder.sprite = ConfigManager.Instance.iconsConfig.achievementsBorderSolo[0];
                IconColors(false);
                break;
            case 1:
                achievementBorder.sprite = ConfigManager.Instance.iconsConfig.achievementsBorderSolo[1];
                break;
            case 2:
                achievementBorder.sprite = ConfigManager.Instance.iconsConfig.achievementsBorderSolo[2];
                break;

            default:
                achievementBorder.sprite = ConfigManager.Instance.iconsConfig.achievementsBorderSolo[0];
                break;
        }

        // The 0.4 second frame fade gates the pop-ins. StartAnimation runs 1 second after they
        // begin, about 1.4 seconds after SetData.
        LeanTween.alphaCanvas(frameCanvasGroup, 1, 0.4f).setOnComplete(delegate ()
        {
            LeanTween.scale(achievementIcon.gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack);
            LeanTween.scale(achievementBorder.gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack);
            LeanTween.scale(achName.gameObject, Vector3.one, 0.9f).setDelay(0.2f).setEase(LeanTweenType.easeOutExpo);
            LeanTween.scale(header.gameObject, Vector3.one, 1f).setEase(LeanTweenType.easeOutElastic).setDelay(0.2f);
            LeanTween.delayedCall(1, delegate ()
            {
                StartAnimation();
            });
        });

        // Text is assigned at once, while the labels are still hidden at zero scale.
        header.text = I2.Loc.ScriptLocalization.Get("Clubs/Achievements/achievement_completed");
        achName.text = LocalizeHelper.AchievementsTitle(achType);

        closeModal.labelText.text = I2.Loc.ScriptLocalization.Get("Misc/Buttons/Awesome");

    }

    void StartAnimation()
    {
        confettiController.StartEmission();

        // Delays count from this call: explosion sound at 0.6 s, particles at 0.7 s, cheer at 0.8
        // s. SpawnParticles adds 0.6 s before the confetti burst, which lands at 1.3 s.
        LeanTween.delayedCall(0.7f, delegate ()
        {
            SpawnParticles();
        });
        LeanTween.delayedCall(0.8f, delegate ()
        {
            ConfigManager.Instance.soundConfig.youthCardsAwesome.Play();
        });
        LeanTween.delayedCall(0.6f, delegate ()
        {
            ConfigManager.Instance.soundConfig.teamSelectShritExplode.Play();

        });
        // At 1.1 s the glow grows and the icon brightens. The close button fades in at twice this
        // delay.
        float anticipationDelay = 1.1f;

        LeanTween.alphaCanvas(closeModalBtnCanvasGroup, 1, 0.2f).setDelay(anticipationDelay * 2f).setOnComplete(delegate ()
        {
            closeModal.GetComponent<Button>().interactable = true;
        });

        // setRepeat(-1) makes the glow spin without end, one turn per 30 seconds.
        LeanTween.rotate(glowObj.GetComponent<RectTransform>(), 360, 30).setRepeat(-1);
        // The glow swells to full size, then drifts down to 0.95 over 3 seconds.
        LeanTween.scale(glowObj, Vector3.one, 0.6f).setDelay(anticipationDelay).setEase(LeanTweenType.easeOutElastic).setOnComplete(delegate ()
        {
            LeanTween.scale(glowObj, new Vector3(0.95f, 0.95f, 0.95f), 3f);
        });
        LeanTween.delayedCall(anticipationDelay, delegate ()
        {
            IconColors(true);
            // Uses the same level-to-border mapping as SetupVariables, now with full white
            // colours.
            switch (achReachedLevel) {
                case 1:
                    achievementBorder.sprite = ConfigManager.Instance.iconsConfig.achievementsBorderSolo[0];
                    break;
                case 2:
                    achievementBorder.sprite = ConfigManager.Instance.iconsConfig.achievementsBorderSolo[1];
                    break;
                case 3:
                    achievementBorder.sprite = ConfigManager.Instance.iconsConfig.achievementsBorderSolo[2];
                    break;

                default:
                    achievementBorder.sprite = ConfigManager.Instance.iconsConfig.achievementsBorderSolo[0];
                    break;
            }
        });
        LeanTween.scale(achievementIcon.gameObject, Vector3.one, 0.8f).setEase(LeanTweenType.easeOutElastic).setDelay(anticipationDelay);
        LeanTween.scale(achievementBorder.gameObject, Vector3.one, 0.8f).setEase(LeanTweenType.easeOutElastic).setDelay(anticipationDelay);
    }

    void SpawnParticles()
    {
        LeanTween.delayedCall(0.6f, delegate ()
        {
            confettiParticle.Play();
            ConfigManager.Instance.soundConfig.trainingExplosion.Play();
        });
        // The spawned particles are parented to this modal.
        Instantiate(particle_1, this.gameObject.transform);
        Instantiate(particle_2, this.gameObject.transform);
    }

    /// <summary>
    /// true gives icon and border plain white. false tints the icon black and the border grey
    /// (115).
    /// </summary>
    void IconColors(bool light)
    {
        if (light)
        {
            achievementIcon.color = new Color32(255, 255, 255, 255);
            achievementBorder.color = new Color32(255, 255, 255, 255);
        }
        else
        {
            achievementIcon.color = new Color32(0, 0, 0, 255);
            achievementBorder.color = new Color32(115, 115, 115, 255);
        }
    }
    #endregion
}
