/*
 * One-shot swoosh: on enable it slides to local x 160 while fading out over 0.4 seconds, then
 * after 0.5 seconds jumps back to x -158 at alpha 0.3 and deactivates itself.
 */
using UnityEngine;

public class SwooshCountry : MonoBehaviour
{

    private void OnEnable()
    {
        LeanTween.moveLocalX(gameObject, 160f, 0.4f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.alpha(gameObject.GetComponent<RectTransform>(), 0, 0.4f).setEase(LeanTweenType.easeOutQuad);
        Invoke("ResetSelf", 0.5f);
    }

    public void ResetSelf()
    {
        LeanTween.moveLocalX(gameObject, -158f, 0.00001f);
        LeanTween.alpha(gameObject.GetComponent<RectTransform>(), 0.3f, 0.00001f);
        gameObject.SetActive(false);
    }
}
