/*
 * Animates the login screen. On enable it hides the logo, ring and three buttons and resets their
 * positions, then schedules delayed tweens. These bring the logo in between 1.0 and 2.01 s, start
 * the ring's pulse and slide the buttons in one after another. The swoosh methods play a quick
 * slide-and-fade on a button's highlight. DoTransition sends the logo and buttons left while
 * fading them out, and hides the background.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginTweenSystem : MonoBehaviour
{
    public GameObject logo;
    public GameObject theRing;
    public GameObject facebookButton;
    public GameObject googleButton;
    public GameObject letmeplayButton;
    public GameObject letMePlaySwoosh;
    public GameObject facebookSwoosh;
    public GameObject googleSwoosh;
    public GameObject blitzHolder;
    public GameObject backgroundImage;
    public CanvasGroup canvasGroup;

    private void OnEnable()
    {
        // The zero alpha hides the logo until LogoMovement fades it in.
        logo.GetComponent<Image>().color = new Color(255, 255, 255, 0f);
        // Start pose is down to the right at a tenth of full size, so the tweens delayed by 1.2 s
        // move and grow it into the centre.
        logo.transform.localPosition = new Vector3(420.0f, -311.0f, 0.0f);
        logo.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

        theRing.GetComponent<Image>().color = new Color(255, 255, 255, 0f);

        facebookButton.GetComponent<CanvasGroup>().alpha = 0f;
        googleButton.GetComponent<CanvasGroup>().alpha = 0f;
        letmeplayButton.GetComponent<CanvasGroup>().alpha = 0f;


        // A zero-duration tween parks each button at x = 600, where its slide-in starts.
        LeanTween.moveLocalX(facebookButton, 600.0f, 0.0f);
        LeanTween.moveLocalX(googleButton, 600.0f, 0.0f);
        LeanTween.moveLocalX(letmeplayButton, 600.0f, 0.0f);
        Buttons();
        LogoMovement();
        GlowingEffect();
    }

    private void LogoMovement()
    {

        // Move, grow and fade all start at 1.2 s and last 0.4 s, landing at 1.6 s. The punch at
        // 1.61 s and the ring fade at 1.6 s follow that landing.
        LeanTween.moveLocal(logo, new Vector3(0.0f, 0.0f, 0.0f), 0.4f).setEase(LeanTweenType.easeInQuad).setDelay(1.2f);
        LeanTween.scale(logo, new Vector3(1.0f, 1.0f, 1.0f), 0.4f).setEase(LeanTweenType.easeInCirc).setDelay(1.2f);
        LeanTween.scale(logo, new Vector3(1.0f, 1.0f, 1.0f), 0.4f).setEase(LeanTweenType.punch).setDelay(1.61f);
        // Three full turns over 0.6 s, starting 0.2 s before the move.
        LeanTween.rotate(logo, new Vector3(0f, 0f, 1080f), 0.6f).setDelay(1.0f);
        LeanTween.alpha(logo.GetComponent<RectTransform>(), 1.0f, 0.4f).setEase(LeanTweenType.easeInCirc).setDelay(1.2f);
        LeanTween.alpha(theRing.GetComponent<RectTransform>(), 1.0f, 0.1f).setEase(LeanTweenType.easeInCirc).setDelay(1.6f);

    }

    private void GlowingEffect()
    {
        // Pulses to 1.02 and back with endless ping-pong (-1), taking two seconds each way and
        // starting at 1.4 s.
        LeanTween.scale(theRing, new Vector3(1.02f, 1.02f, 1.02f), 2.0f).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong(-1).setDelay(1.4f);
    }

    private void Buttons()
    {
        // Buttons enter 0.4 s apart at 2.1, 2.5 and 2.9 s, each fading in while it slides from 600
        // to 289 over 0.3 s.
        LeanTween.alphaCanvas(facebookButton.GetComponent<CanvasGroup>(), 1.0f, 0.3f).setEase(LeanTweenType.easeOutCubic).setDelay(2.1f);
        LeanTween.moveLocalX(facebookButton, 289.0f, 0.3f).setEase(LeanTweenType.easeOutCubic).setDelay(2.1f);

        LeanTween.alphaCanvas(googleButton.GetComponent<CanvasGroup>(), 1.0f, 0.3f).setEase(LeanTweenType.easeOutCubic).setDelay(2.5f);
        LeanTween.moveLocalX(googleButton, 289.0f, 0.3f).setEase(LeanTweenType.easeOutCubic).setDelay(2.5f);

        LeanTween.alphaCanvas(letmeplayButton.GetComponent<CanvasGroup>(), 1.0f, 0.3f).setEase(LeanTweenType.easeOutCubic).setDelay(2.9f);
        LeanTween.moveLocalX(letmeplayButton, 289.0f, 0.3f).setEase(LeanTweenType.easeOutCubic).setDelay(2.9f);
    }

    public void LetsMePlaySwoosh()
    {
        // A zero-duration tween sets the starting alpha, then the swoosh slides from its current x
        // to 184 while fading out over 0.3 s.
        LeanTween.alpha(letMePlaySwoosh.GetComponent<RectTransform>(), 0.3f, 0.0f);
        LeanTween.moveLocalX(letMePlaySwoosh, 184.0f, 0.3f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.alpha(letMePlaySwoosh.GetComponent<RectTransform>(), 0.0f, 0.3f).setEase(LeanTweenType.easeOutQuad);

    }
    public void FacebookSwoosh()
    {
        LeanTween.alpha(facebookSwoosh.GetComponent<RectTransform>(), 0.4f, 0.0f);
        LeanTween.moveLocalX(facebookSwoosh, 184.0f, 0.3f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.alpha(facebookSwoosh.GetComponent<RectTransform>(), 0.0f, 0.3f).setEase(LeanTweenType.easeOutQuad);

    }
    public void GoogleSwoosh()
    {
        LeanTween.alpha(googleSwoosh.GetComponent<RectTransform>(), 0.4f, 0.0f);
        LeanTween.moveLocalX(googleSwoosh, 184.0f, 0.3f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.alpha(googleSwoosh.GetComponent<RectTransform>(), 0.0f, 0.3f).setEase(LeanTweenType.easeOutQuad);
    }

    public void DoTransition()
    {
        // Logo slides to -140 while it fades and spins two turns, and the ring vanishes faster, in
        // 0.1 s.
        LeanTween.moveLocal(logo, new Vector3(-140.0f, 0.0f, 0.0f), 0.3f).setEase(LeanTweenType.easeInQuad);
        LeanTween.alpha(logo.GetComponent<RectTransform>(), 0.0f, 0.3f).setEase(LeanTweenType.easeInCirc);
        LeanTween.rotate(logo, new Vector3(0f, 0f, 720.0f), 0.3f).setEase(LeanTweenType.easeInCirc);
        LeanTween.alpha(theRing.GetComponent<RectTransform>(), 0.0f, 0.1f).setEase(LeanTweenType.easeOutCirc);



        // Buttons leave at 0.1 s steps in their entry order, and the play button travels further,
        // to -133.
        LeanTween.alphaCanvas(facebookButton.GetComponent<CanvasGroup>(), 0.0f, 0.3f).setEase(LeanTweenType.easeOutCirc).setDelay(0.1f);
        LeanTween.moveLocalX(facebookButton, -90.0f, 0.3f).setEase(LeanTweenType.easeInQuad).setDelay(0.1f);

        LeanTween.alphaCanvas(googleButton.GetComponent<CanvasGroup>(), 0.0f, 0.3f).setEase(LeanTweenType.easeOutCirc).setDelay(0.2f);
        LeanTween.moveLocalX(googleButton, -90.0f, 0.3f).setEase(LeanTweenType.easeInQuad).setDelay(0.2f);

        LeanTween.alphaCanvas(letmeplayButton.GetComponent<CanvasGroup>(), 0.0f, 0.3f).setEase(LeanTweenType.easeOutCirc).setDelay(0.3f);
        LeanTween.moveLocalX(letmeplayButton, -133.0f, 0.3f).setEase(LeanTweenType.easeInQuad).setDelay(0.3f);

        // The background hides at once, not after the tweens finish.
        backgroundImage.SetActive(false);
    }
}
