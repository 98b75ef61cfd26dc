/*
 * Staff-member message modal. Set fills the text, picks the portrait and title badge, stores a
 * page to open afterwards, may claim a tutorial money gift from the server, then slides the
 * portrait and frames in. The main and close buttons both run AnimationOut, which plays the cash
 * effect if the claim succeeded and slides everything out. When the slide ends, DisableStaffModal
 * hides the modal, opens the stored page if one was set and marks a match-lost respawn tutorial
 * event. showMoneyExplosion carries the asynchronous gift result over to the close animation.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

public class StaffModal_ModalContent : MonoBehaviour
{

    public TextMeshProUGUI mainLabel;
    public TextMeshProUGUI buttonLabel;
    public TextMeshProUGUI staffTitleLabel;

    public MainButton mainButton;
    public MainButton closeButton;
    public Button closeCollider;

    public RectTransform staffTitleBackground;

    public GameObject frames;
    public GameObject character;

    public Sprite[] staffImages;
    public GameObject staffMember;

    // Global link to stat page
    PageState gottenPageStateLink;
    /// <summary>
    /// Slide index handed to ShowPage along with the stored page after closing.
    /// </summary>
    int slideNumberForStat;

    [Header("Tutorial elements")]
    public GameObject postMatchModal;
    /// <summary>
    /// Set by a successful gift response and used up by the next AnimationOut.
    /// </summary>
    private bool showMoneyExplosion;
    public bool showCallGiftApi;

    void AnimationIn()
    {
        // Zero-length tweens snap the portrait below and the frames to the right, both
        // transparent. The portrait then animates in from 0.2 s and the frames from 0.4 s.
        LeanTween.moveLocalY(staffMember, -800, 0);

        LeanTween.alphaCanvas(staffMember.GetComponent<CanvasGroup>(), 0, 0);

        LeanTween.moveLocalX(frames, 1500, 0);

        LeanTween.alphaCanvas(frames.GetComponent<CanvasGroup>(), 0, 0);

        LeanTween.moveLocalY(staffMember, -28, 0.3f).setEase(LeanTweenType.easeOutCubic).setDelay(0.2f);

        LeanTween.alphaCanvas(staffMember.GetComponent<CanvasGroup>(), 1, 0.2f).setEase(LeanTweenType.easeOutCubic).setDelay(0.2f);

        LeanTween.moveLocalX(frames, 37.6f, 0.3f).setEase(LeanTweenType.easeOutCubic).setDelay(0.4f);

        LeanTween.alphaCanvas(frames.GetComponent<CanvasGroup>(), 1, 0.3f).setEase(LeanTweenType.easeOutCubic).setDelay(0.4f);
    }

    void AnimationOut()
    {
        if(showMoneyExplosion)
        {
            // Cleared first so the cash effect plays only once per successful claim.
            showMoneyExplosion = false;
            // Re-enable updating the currency count on our top bar
            PageManager.Instance.GetTopBar().delayCurrencyCount = false;

            ConfigManager.Instance.soundConfig.cashInjectionBought.Play();
            // Sends 20 cash particles from the message label to the top bar's cash button. The
            // currency totals are refreshed 0.3 s later.
            ParticleSpawner.StaticSpawner(mainLabel.transform, PageManager.Instance.GetTopBar().buttonCash.transform,
               ParticleSpawner.ParticleType.Cash, 20, 0.3f, ParticleSpawner.EffectType.Nothing, false);

            LeanTween.delayedCall(0.3f, () => {
                // need to refresh our currencies as a result of the value being added to the top bar 
                PageManager.Instance.GetTopBar().UpdateCurrencies();
            });
        }

        SoundManager.Instance.soundConfig.generalClose.Play();

        LeanTween.moveLocalX(frames, 1500, 0.2f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.alphaCanvas(frames.GetComponent<CanvasGroup>(), 0, 0.2f).setEase(LeanTweenType.easeOutCubic);

        LeanTween.moveLocalY(staffMember, -800, 0.2f).setEase(LeanTweenType.easeOutCubic)
            .setDelay(0.1f);

        // The completion callback is on the last tween, which ends at 0.1 + 0.2 = 0.3 s, after the
        // frames finish at 0.2 s.
        LeanTween.alphaCanvas(staffMember.GetComponent<CanvasGroup>(), 0, 0.2f).setEase(LeanTweenType.easeOutCubic)
            .setDelay(0.1f).setOnComplete(DisableStaffModal);
    }

    void DisableStaffModal()
    {
        Modal_Staff staff = Modal_Staff.Instance;
        staff.Hide();

        // Page that you might have come from
        if (gottenPageStateLink != PageState.Page_Empty)
        {
            PageManager.Instance.ShowPage(gottenPageStateLink, true, slideNumberForStat);
        }

        // Only one respawn event is marked per close: the first loss's respawn if it is still
        // open, otherwise the second's.
        if(TutorialProgress.IsEventCompleted(TutorialEvent.MATCH_LOST_1) && !TutorialProgress.IsEventCompleted(TutorialEvent.MATCH_LOST_RESPAWN1))
        {
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.MATCH_LOST_RESPAWN1);
        }
        else if (TutorialProgress.IsEventCompleted(TutorialEvent.MATCH_LOST_2) && !TutorialProgress.IsEventCompleted(TutorialEvent.MATCH_LOST_RESPAWN2))
        {
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.MATCH_LOST_RESPAWN2);
        }

        // Cleared so the page link applies only to this showing.
        gottenPageStateLink = PageState.Page_Empty;
    }

    void StaffGiftSuccess(JObject data)
    {
        // Success needs no "error" key and a present, true data.success. Any other response, null
        // included, resumes the top bar's currency counting without the effect.
        if (data != null && !JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) &&
                JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) &&
                JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["success"]) &&
                data["data"]["success"].ToObject<bool>())
        {
            showMoneyExplosion = true;
            // mark done
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_STEP_1_STAFFMODALDONE);
        }
        else
        {
            // Re-enable updating the currency count on our top bar
            PageManager.Instance.GetTopBar().delayCurrencyCount = false;
        }
    }

    public void Set(PersonnelTypes personnelType, string mainText, string buttonText, PageState pageStateLink = PageState.Page_Empty, int slideNumber = 0, string tutStep = "")
    {
        if (showCallGiftApi)
        {
            // The gift is claimed only while the alert step is done and neither the staff-modal
            // step nor the whole transfer flow is complete.
            if (TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_SHOW_ALERT) &&
                !TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_STEP_1_STAFFMODALDONE) &&
                !TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_COMPLETED))
            {
                // Since we know money explosion is coming, lets disable updating the currency count on our top bar
                PageManager.Instance.GetTopBar().delayCurrencyCount = true;

                Dictionary<string, string> param = new Dictionary<string, string>();
                // add MONEY gift
                param["gift_type"] = "TRANSFER_2";
                // StaffGiftSuccess handles the reply, so showMoneyExplosion is set only if the
                // reply arrives before AnimationOut runs.
                APICallManager.Instance.Post(param, "tutorial/claim-gift2", StaffGiftSuccess, null);
            }
        }

        gottenPageStateLink = pageStateLink;
        slideNumberForStat = slideNumber;

        mainButton.ButtonClick = delegate {
            // The tutorial analytics event is sent only when tutStep is exactly "2.1.10".
            if (tutStep.Equals("2.1.10"))
            {
                // tut
                DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), 2, 1, 10, 2);
            }
            AnimationOut();
        };

        closeButton.ButtonClick = delegate {
            AnimationOut();
        };
        closeCollider.onClick.AddListener(() => { });

        mainLabel.text = mainText;
        buttonLabel.text = buttonText;



        if(personnelType != PersonnelTypes.NONE)
        {
            // The portrait and title follow the type returned by CheckAvailablePersonnel, not the
            // one passed in.
            personnelType = UtilityFunctions.CheckAvailablePersonnel(personnelType);

            staffTitleLabel.text = LocalizeHelper.StaffTitle(personnelType);

            switch (personnelType)
            {
                case PersonnelTypes.PRESIDENT:
                    // staffImages must be ordered president, sporting director, financial
                    // director, assistant manager, physio, stadium manager, youth coach,
                    // secretary. An unlisted type keeps the previous sprite.
                    character.GetComponent<Image>().sprite = staffImages[0];
                    break;
                case PersonnelTypes.SPORTING_DIRECTOR:
                    character.GetComponent<Image>().sprite = staffImages[1];
                    break;
                case PersonnelTypes.FINANCIAL_DIRECTOR:
                    character.GetComponent<Image>().sprite = staffImages[2];
                    break;
                case PersonnelTypes.ASSISTANT_MANAGER:
                    character.GetComponent<Image>().sprite = staffImages[3];
                    // Only the assistant manager moves the portrait, instantly to x = 90; the
                    // other cases leave its position as it is.
                    LeanTween.moveLocalX(character, 90f, 0f);
                    break;
                case PersonnelTypes.PHYSIO:
                    character.GetComponent<Image>().sprite = staffImages[4];
                    break;
                case PersonnelTypes.STADIUM_MANAGER:
                    character.GetComponent<Image>().sprite = staffImages[5];
                    break;
                case PersonnelTypes.YOUTH_ACADEMY_COACH:
                    character.GetComponent<Image>().sprite = staffImages[6];
                    break;
                case PersonnelTypes.SECRETARY:
                    character.GetComponent<Image>().sprite = staffImages[7];
                    break;
                default:
                    break;
            }

            // The title badge is shown only for titles longer than one character. Its width is the
            // text's preferred width + 20, e.g. 120 gives 140.
            if (staffTitleLabel.text.Length > 1)
            {
                staffTitleBackground.gameObject.SetActive(true);
                // Resize
                staffTitleBackground.sizeDelta = new Vector2(staffTitleLabel.preferredWidth + 20, staffTitleBackground.sizeDelta.y);
            }
            else
            {
                staffTitleBackground.gameObject.SetActive(false);
            }
        }
        else
        {
            // Reposition the main label and move the button down
            mainLabel.transform.localPosition = new Vector3(0, 46.90f, 0);
            // With no staff member, the label and button move to fixed positions, and the portrait
            // and title are hidden.
            mainButton.transform.localPosition = new Vector3(0, -104.80f, 0);
            character.GetComponent<Image>().enabled = false;
            staffTitleBackground.gameObject.SetActive(false);
            staffTitleLabel.text = string.Empty;
        }
        
        AnimationIn();
    }
}
