/*
 * Raises this object and fades it in with a spinning flare when it is enabled, and offers an
 * instant and an animated way to hide it again.
 */
using UnityEngine;

public class QualityGainEffects : MonoBehaviour {

    public GameObject flareEffect;

    public void OnEnable() {
        LeanTween.alphaCanvas(
            gameObject.GetComponent<CanvasGroup>(), 
            1, 0.15f
        ).setEase(LeanTweenType.easeInSine);
        LeanTween.moveLocalY(
            gameObject, 20, 0.15f
        ).setEase(LeanTweenType.easeInQuad);

        LeanTween.rotate(
            flareEffect, new Vector3(0f, 0f, 540f), 0.6f
        );
        // The flare fades in over 0.4 s, and the completion callback then fades it out over 0.2 s,
        // so it vanishes at 0.6 s just as its 540-degree spin ends.
        LeanTween.alphaCanvas(
           flareEffect.gameObject.GetComponent<CanvasGroup>(), 1f, 0.4f
        ).setEase(LeanTweenType.easeInSine).onComplete = delegate () {
            LeanTween.alphaCanvas(
            flareEffect.gameObject.GetComponent<CanvasGroup>(), 0, 0.2f
            ).setEase(LeanTweenType.easeInSine);
        };
    }

    public void ResetSkillGainEffects() {
        CancelInvoke();
        LeanTween.alphaCanvas(gameObject.GetComponent<CanvasGroup>(), 0, 0f);
        LeanTween.moveLocalY(gameObject, 0f, 0f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlike ResetSkillGainEffects, this slides the object back to y 0 and fades it out over 0.15
    /// s, and deactivates it only when the move completes.
    /// </summary>
    public void ResetSkillGainEffectsTweens() {
        CancelInvoke();
        LeanTween.alphaCanvas(
            gameObject.GetComponent<CanvasGroup>(), 0f, 0.15f
        ).setEase(LeanTweenType.easeInSine);
        LeanTween.moveLocalY(gameObject, 0, 0.15f).setEase(
            LeanTweenType.easeInSine
        ).onComplete = delegate ()
        {
            gameObject.SetActive(false);
        };
    }
}
