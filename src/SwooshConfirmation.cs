/*
 * One-shot swoosh: on enable it slides to local x 160 while fading out over 0.3 seconds, then
 * resets to x -160 at alpha 0.3 and deactivates, ready to be enabled again.
 */
using UnityEngine;

public class SwooshConfirmation : MonoBehaviour
{

    private void OnEnable()
    {
        LeanTween.moveLocalX(gameObject, 160f, 0.3f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.alpha(gameObject.GetComponent<RectTransform>(), 0, 0.3f).setEase(LeanTweenType.easeOutQuad);
        Invoke("ResetSelf", 0.4f);
    }

    public void ResetSelf()
    {
        LeanTween.moveLocalX(gameObject, -160f, 0.00001f);
        LeanTween.alpha(gameObject.GetComponent<RectTransform>(), 0.3f, 0.00001f);
        gameObject.SetActive(false);
    }
}
