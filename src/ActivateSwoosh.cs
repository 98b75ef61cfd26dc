/*
 * Plays a press effect for a button: it shows the swoosh, slides and fades it out, and briefly
 * squeezes the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActivateSwoosh : MonoBehaviour
{
    public GameObject theSwoosh;
    public GameObject theButton;



    public void goSwoosh()
    {
        theSwoosh.SetActive(true);

        // The button named LetMePlay gets a shorter, faster slide. Any other name uses the wider
        // 0.4 second path.
        if (theButton.name == "LetMePlay")
        {
            LeanTween.moveLocalX(theSwoosh, 180.0f, 0.3f).setEase(LeanTweenType.easeOutQuad).setFrom(-180.0f);
        }
        else
        {
            LeanTween.moveLocalX(theSwoosh, 226.0f, 0.4f).setEase(LeanTweenType.easeOutQuad).setFrom(-223.0f);
        }

        LeanTween.alpha(theSwoosh.GetComponent<RectTransform>(), 0.0f, 0.4f).setEase(LeanTweenType.easeInOutQuad);
        LeanTween.scale(theButton, new Vector3(0.9f, 0.9f, 0.9f), 0.1f).setEase(LeanTweenType.easeOutQuad);
        // The 0.1 second delay starts the restore as the shrink ends.
        LeanTween.scale(theButton, new Vector3(1f, 1f, 1f), 0.1f).setEase(LeanTweenType.easeOutQuad).setDelay(0.1f);
    }
}
