/*
 * On request, snaps the object to half alpha, then fades it out while sliding it to local x 80
 * over half a second.
 */
using UnityEngine;

public class SwooshPlayButton : MonoBehaviour
{

    public void ActivatePlaySwoosh()
    {
        LeanTween.alpha(gameObject.GetComponent<RectTransform>(), 0.5f, 0f);
        LeanTween.alpha(gameObject.GetComponent<RectTransform>(), 0f, 0.5f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.moveLocalX(gameObject, 80f, 0.5f).setEase(LeanTweenType.easeOutQuad);
    }
}
