/*
 * Plays a brief spark and flash effect each time its object is enabled. The spark group fades in
 * over 0.05 s and slides to local x = 200 in 0.13 s. The white line flashes to half opacity and
 * back. From 0.1 s on, each of the ten sparks fades out over 0.1 to 0.2 s.
 */
using UnityEngine;

public class WindowSlamEffect : MonoBehaviour
{
    public GameObject spark1;
    public GameObject spark2;
    public GameObject spark3;
    public GameObject spark4;
    public GameObject spark5;
    public GameObject spark6;
    public GameObject spark7;
    public GameObject spark8;
    public GameObject spark9;
    public GameObject spark10;
    public GameObject whiteLine;

    public GameObject sparkHolder;

    public void OnEnable()
    {
        LeanTween.alphaCanvas(sparkHolder.GetComponent <CanvasGroup>(), 1f, .05f).setEase(LeanTweenType.easeOutExpo);
        // This is a name-based Invoke, so renaming InitiateCountrySparks would silently drop the
        // delayed call.
        Invoke("InitiateCountrySparks", .1f);
        MoveSparks();
        WhiteLineFlash();
    }

    public void MoveSparks()
    {
        LeanTween.moveLocalX(sparkHolder, 200f, .13f).setEase(LeanTweenType.easeOutCubic);
    }

    public void InitiateCountrySparks()
    {  
        LeanTween.alpha(spark1.GetComponent<RectTransform>(), 0f, 0.15f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.alpha(spark2.GetComponent<RectTransform>(), 0f, 0.1f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.alpha(spark3.GetComponent<RectTransform>(), 0f, 0.2f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.alpha(spark4.GetComponent<RectTransform>(), 0f, 0.1f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.alpha(spark5.GetComponent<RectTransform>(), 0f, 0.2f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.alpha(spark6.GetComponent<RectTransform>(), 0f, 0.15f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.alpha(spark7.GetComponent<RectTransform>(), 0f, 0.2f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.alpha(spark8.GetComponent<RectTransform>(), 0f, 0.1f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.alpha(spark9.GetComponent<RectTransform>(), 0f, 0.15f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.alpha(spark10.GetComponent<RectTransform>(), 0f, 0.2f).setEase(LeanTweenType.easeOutQuad);
    }

    /// <summary>
    /// OnEnable never calls this, so the spark group stays at full alpha until something else does.
    /// </summary>
    public void TurnOffSparks()
    {
        LeanTween.alphaCanvas(sparkHolder.GetComponent<CanvasGroup>(), 0f, .1f).setEase(LeanTweenType.easeOutCubic);
    }

    public void WhiteLineFlash()
    {
        LeanTween.alphaCanvas(whiteLine.GetComponent<CanvasGroup>(), .5f, .1f).setEase(LeanTweenType.easeOutExpo);
        // The second tween waits 0.1 s, the length of the first, so the line peaks at 0.5 and is
        // back at 0 by 0.2 s.
        LeanTween.alphaCanvas(whiteLine.GetComponent<CanvasGroup>(), 0f, .1f).setEase(LeanTweenType.easeOutExpo).setDelay(0.1f);
    }
}
