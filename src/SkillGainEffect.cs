/*
 * Follows the same show-and-reset pattern as QualityGainEffects, but this object rises to y 32 and
 * the flare spins for only 0.4 s. The two reset methods hide it either instantly or over 0.15 s.
 */
using UnityEngine;

public class SkillGainEffect : MonoBehaviour {

    public GameObject flareEffect;

    public void OnEnable() {
        LeanTween.alphaCanvas(
            gameObject.GetComponent<CanvasGroup>(), 
            1, 0.15f
        ).setEase(LeanTweenType.easeInSine);
        LeanTween.moveLocalY(
            gameObject, 32, 0.15f
        ).setEase(LeanTweenType.easeInQuad);

        LeanTween.rotate(
            flareEffect, new Vector3(0f, 0f, 540f),0.4f
        );
        LeanTween.alphaCanvas(
            flareEffect.gameObject.GetComponent<CanvasGroup>(), 1, 0.2f
        ).setEase(LeanTweenType.easeInSine);
        // The fade-out is delayed by 0.2 s rather than chained, so it starts as the 0.2 s fade-in
        // ends and finishes at 0.4 s together with the spin.
        LeanTween.alphaCanvas(
            flareEffect.gameObject.GetComponent<CanvasGroup>(), 0, 0.2f
        ).setEase(LeanTweenType.easeInSine).setDelay(0.2f);
    }

    public void ResetSkillGainEffects() {
        CancelInvoke();
        // Zero-length tweens put alpha and height back at their starting values before
        // deactivation, so the next enable replays the effect from the bottom.
        LeanTween.alphaCanvas(gameObject.GetComponent<CanvasGroup>(), 0, 0f);
        LeanTween.moveLocalY(gameObject, 0f, 0f);
        gameObject.SetActive(false);
    }

    public void ResetSkillGainEffectsTweens()
    {
        CancelInvoke();
        LeanTween.alphaCanvas(
            gameObject.GetComponent<CanvasGroup>(), 0f, 0.15f
        ).setEase(LeanTweenType.easeInSine);
        LeanTween.moveLocalY(gameObject, 0f, 0.15f).setEase(
            LeanTweenType.easeInSine
        ).onComplete = delegate () {
            gameObject.SetActive(false);
        };
    }
}
