/*
 * Flashes a white overlay each time this object is enabled: it fades in from 0.1 s while growing
 * to scale 20, fades out from 0.3 s, and then FailSafe hides it.
 */
using UnityEngine;

public class ParticleExplosionsScript : MonoBehaviour {

    public GameObject whiteFlash;

    public void OnEnable() {
        // A zero-length fade resets alpha so every enable starts transparent.
        LeanTween.alphaCanvas(whiteFlash.GetComponent<CanvasGroup>(), 0, 0f);
        LeanTween.alphaCanvas(whiteFlash.GetComponent<CanvasGroup>(), 1, 0.1f).setDelay(0.1f);
        LeanTween.scale(whiteFlash, new Vector3(20f, 20f, 20f), 0.3f);
        LeanTween.alphaCanvas(whiteFlash.GetComponent<CanvasGroup>(), 0, 0.05f).setDelay(0.3f).setOnComplete(FailSafe);
    }

    public void FailSafe() {
        LeanTween.alphaCanvas(whiteFlash.GetComponent<CanvasGroup>(), 0f, 0f);
        whiteFlash.SetActive(false);
    }
}
