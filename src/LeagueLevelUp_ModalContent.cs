/*
 * Plays a league promotion popup. Awake wires close to hide the modal, makes the images, stars and
 * header transparent and shrinks the level object to zero, then calls Set. Set fills the value and
 * congratulation texts and scales the level object in after 0.4 s. When that tween completes, the
 * header fades in, the value pops in with elastic easing after 0.8 s, and the images and stars
 * fade in over 1.2 s, with the stars starting 0.2 s later.
 */
using UnityEngine;
using TMPro;
using I2.Loc;

public class LeagueLevelUp_ModalContent : MonoBehaviour {

    public MainButton closeBtn;
    public TextMeshProUGUI leagueLevelValueLabel;
    public TextMeshProUGUI leagueLevelHeaderLabel;
    public TextMeshProUGUI congratsLabel;
    public CanvasGroup imagesCanvasGroup, starsCanvasGroup;
    public GameObject leagueLevelObj;

    void Awake() {
        closeBtn.ButtonClick = () => {
            Modal.Instance.Hide();
        };


        imagesCanvasGroup.alpha = 0;
        starsCanvasGroup.alpha = 0;

        // The header label's object needs a CanvasGroup; Set fades in this same component.
        leagueLevelHeaderLabel.gameObject.GetComponent<CanvasGroup>().alpha = 0;
        leagueLevelObj.transform.localScale = Vector3.zero;

        Set();
    }

    public void Set() {
        // The value label starts at zero scale so the elastic scale-up in the completion callback
        // is visible.
        leagueLevelValueLabel.gameObject.transform.localScale = Vector3.zero;

        leagueLevelValueLabel.text = "4";

        congratsLabel.text = ScriptLocalization.Get("Staff/Staff_modals/promotion_congrats");

        LeanTween.scale(leagueLevelObj, Vector3.one, 0.2f).setEase(LeanTweenType.easeOutBack).setDelay(0.4f).onComplete = () => {
            LeanTween.alphaCanvas(leagueLevelHeaderLabel.gameObject.GetComponent<CanvasGroup>(), 1, 0.3f);
            LeanTween.scale(leagueLevelValueLabel.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutElastic).setDelay(0.8f);

            LeanTween.alphaCanvas(imagesCanvasGroup, 1, 1.2f);

            LeanTween.alphaCanvas(starsCanvasGroup, 1, 1.2f).setDelay(0.2f);
        };

    }
}
