/*
 * Plays a short pop-up arrow over one of ten stat labels. Each public method drives its own arrow
 * through the same timeline: activate it, rise to local y 38 while fading in, hold, fade out, then
 * snap back to y 0 once it is invisible. The methods share no state, so several arrows can animate
 * at once.
 */
using UnityEngine;

public class PlayerPersonalTraining : MonoBehaviour {

    /// <summary>
    /// Each arrow needs a CanvasGroup, since every method fades it through
    /// GetComponent&lt;CanvasGroup&gt;().
    /// </summary>
    public GameObject arrowSTR;
    public GameObject arrowSTA;
    public GameObject arrowPAC;
    public GameObject arrowTAC;
    public GameObject arrowPOS;
    public GameObject arrowPAS;
    public GameObject arrowCRO;
    public GameObject arrowTEC;
    public GameObject arrowHEA;
    public GameObject arrowFIN;

	public void STRactivate() {
        // The object is only ever activated here and never deactivated, so after the sequence the
        // arrow stays active but fully transparent at y 0.
        arrowSTR.SetActive(true);
        // Timeline: from 0.2 s to 0.4 s the arrow rises and fades in, it holds until 2.0 s, it has
        // faded out by 2.2 s, and at 2.4 s the zero-length move returns it to y 0 while it is
        // unseen.
        LeanTween.moveLocalY(arrowSTR, 38, 0.2f).setDelay(0.2f);
        // No starting alpha is set here. The arrow relies on its CanvasGroup already being at 0,
        // which is where the fade-out below leaves it after each run.
        LeanTween.alphaCanvas(arrowSTR.GetComponent<CanvasGroup>(), 1f, 0.2f).setDelay(0.2f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.alphaCanvas(arrowSTR.GetComponent<CanvasGroup>(), 0f, 0.2f).setDelay(2f).setEase(LeanTweenType.easeInCubic);
        // Calling the method again before 2.4 s have passed adds a second set of tweens on the
        // same arrow instead of restarting the first.
        LeanTween.moveLocalY(arrowSTR, 0, 0).setDelay(2.4f);
    }

    /// <summary>
    /// This method and each one below repeat STRactivate step for step on a different arrow field,
    /// so any timing change has to be copied into all ten.
    /// </summary>
    public void STAactivate()
    {
        arrowSTA.SetActive(true);
        LeanTween.moveLocalY(arrowSTA, 38, 0.2f).setDelay(0.2f);
        LeanTween.alphaCanvas(arrowSTA.GetComponent<CanvasGroup>(), 1f, 0.2f).setDelay(0.2f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.alphaCanvas(arrowSTA.GetComponent<CanvasGroup>(), 0f, 0.2f).setDelay(2f).setEase(LeanTweenType.easeInCubic);
        LeanTween.moveLocalY(arrowSTA, 0, 0).setDelay(2.4f);
    }

    public void PACactivate()
    {
        arrowPAC.SetActive(true);
        LeanTween.moveLocalY(arrowPAC, 38, 0.2f).setDelay(0.2f);
        LeanTween.alphaCanvas(arrowPAC.GetComponent<CanvasGroup>(), 1f, 0.2f).setDelay(0.2f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.alphaCanvas(arrowPAC.GetComponent<CanvasGroup>(), 0f, 0.2f).setDelay(2f).setEase(LeanTweenType.easeInCubic);
        LeanTween.moveLocalY(arrowPAC, 0, 0).setDelay(2.4f);
    }

    public void TACactivate()
    {
        arrowTAC.SetActive(true);
        LeanTween.moveLocalY(arrowTAC, 38, 0.2f).setDelay(0.2f);
        LeanTween.alphaCanvas(arrowTAC.GetComponent<CanvasGroup>(), 1f, 0.2f).setDelay(0.2f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.alphaCanvas(arrowTAC.GetComponent<CanvasGroup>(), 0f, 0.2f).setDelay(2f).setEase(LeanTweenType.easeInCubic);
        LeanTween.moveLocalY(arrowTAC, 0, 0).setDelay(2.4f);
    }

    public void POSactivate()
    {
        arrowPOS.SetActive(true);
        LeanTween.moveLocalY(arrowPOS, 38, 0.2f).setDelay(0.2f);
        LeanTween.alphaCanvas(arrowPOS.GetComponent<CanvasGroup>(), 1f, 0.2f).setDelay(0.2f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.alphaCanvas(arrowPOS.GetComponent<CanvasGroup>(), 0f, 0.2f).setDelay(2f).setEase(LeanTweenType.easeInCubic);
        LeanTween.moveLocalY(arrowPOS, 0, 0).setDelay(2.4f);
    }

    public void PASactivate()
    {
        arrowPAS.SetActive(true);
        LeanTween.moveLocalY(arrowPAS, 38, 0.2f).setDelay(0.2f);
        LeanTween.alphaCanvas(arrowPAS.GetComponent<CanvasGroup>(), 1f, 0.2f).setDelay(0.2f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.alphaCanvas(arrowPAS.GetComponent<CanvasGroup>(), 0f, 0.2f).setDelay(2f).setEase(LeanTweenType.easeInCubic);
        LeanTween.moveLocalY(arrowPAS, 0, 0).setDelay(2.4f);
    }

    public void CROactivate()
    {
        arrowCRO.SetActive(true);
        LeanTween.moveLocalY(arrowCRO, 38, 0.2f).setDelay(0.2f);
        LeanTween.alphaCanvas(arrowCRO.GetComponent<CanvasGroup>(), 1f, 0.2f).setDelay(0.2f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.alphaCanvas(arrowCRO.GetComponent<CanvasGroup>(), 0f, 0.2f).setDelay(2f).setEase(LeanTweenType.easeInCubic);
        LeanTween.moveLocalY(arrowCRO, 0, 0).setDelay(2.4f);
    }

    public void TECactivate()
    {
        arrowTEC.SetActive(true);
        LeanTween.moveLocalY(arrowTEC, 38, 0.2f).setDelay(0.2f);
        LeanTween.alphaCanvas(arrowTEC.GetComponent<CanvasGroup>(), 1f, 0.2f).setDelay(0.2f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.alphaCanvas(arrowTEC.GetComponent<CanvasGroup>(), 0f, 0.2f).setDelay(2f).setEase(LeanTweenType.easeInCubic);
        LeanTween.moveLocalY(arrowTEC, 0, 0).setDelay(2.4f);
    }

    public void HEAactivate()
    { 
        arrowHEA.SetActive(true);
        LeanTween.moveLocalY(arrowHEA, 38, 0.2f).setDelay(0.2f);
        LeanTween.alphaCanvas(arrowHEA.GetComponent<CanvasGroup>(), 1f, 0.2f).setDelay(0.2f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.alphaCanvas(arrowHEA.GetComponent<CanvasGroup>(), 0f, 0.2f).setDelay(2f).setEase(LeanTweenType.easeInCubic);
        LeanTween.moveLocalY(arrowHEA, 0, 0).setDelay(2.4f);
    }

    /// <summary>
    /// This is the last of the ten copies and animates arrowFIN with the shared timings.
    /// </summary>
    public void FINactivate()
    {
        arrowFIN.SetActive(true);
        LeanTween.moveLocalY(arrowFIN, 38, 0.2f).setDelay(0.2f);
        LeanTween.alphaCanvas(arrowFIN.GetComponent<CanvasGroup>(), 1f, 0.2f).setDelay(0.2f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.alphaCanvas(arrowFIN.GetComponent<CanvasGroup>(), 0f, 0.2f).setDelay(2f).setEase(LeanTweenType.easeInCubic);
        LeanTween.moveLocalY(arrowFIN, 0, 0).setDelay(2.4f);
    }
}
