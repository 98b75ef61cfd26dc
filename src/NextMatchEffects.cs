/*
 * Drives a decorative next-match animation: four flares fade in, spin and fade out in a ten-second
 * cycle that restarts itself, while six player figures slide back and forth on endless ping-pong
 * tweens. Start launches both once, and the flare cycle then re-arms itself from a completion
 * callback.
 */
using UnityEngine;

public class NextMatchEffects : MonoBehaviour
{
    public GameObject flare1, flare2, flare3, flare4, players;
    public GameObject playerAway1, playerAway2, playerAway3, playerHome1, playerHome2, playerHome3;

	void Start ()
    {
        LoopingAnmimation();
        PlayerAnimations();
    }
	
	/// <summary>
	/// Snaps each rotation to 0 first so every cycle starts from the same angle. Fade-ins are
	/// staggered by 0.1 to 0.5 s delays under a 10 s spin, and fade-outs run from 9.5 s to 10 s,
	/// ending as the spin does. Each flare needs a CanvasGroup.
	/// </summary>
	public void LoopingAnmimation()
    {
        LeanTween.rotateZ(flare1, 0, 0);
        LeanTween.rotateZ(flare2, 0, 0);
        LeanTween.rotateZ(flare3, 0, 0);
        LeanTween.rotateZ(flare4, 0, 0);

        LeanTween.alphaCanvas(flare1.GetComponent<CanvasGroup>(), 1f, 1.5f).setDelay(0.3f).setEase(LeanTweenType.easeOutCirc);
        LeanTween.alphaCanvas(flare2.GetComponent<CanvasGroup>(), 1f, 1.3f).setDelay(0.1f).setEase(LeanTweenType.easeOutCirc);
        LeanTween.alphaCanvas(flare3.GetComponent<CanvasGroup>(), 1f, 1.4f).setDelay(0.2f).setEase(LeanTweenType.easeOutCirc);
        LeanTween.alphaCanvas(flare4.GetComponent<CanvasGroup>(), 1f, 1.8f).setDelay(0.5f).setEase(LeanTweenType.easeOutCirc);

        LeanTween.rotateZ(flare1, 500, 10);
        LeanTween.rotateZ(flare2, 400, 10);
        LeanTween.rotateZ(flare3, 450, 10);
        LeanTween.rotateZ(flare4, 540, 10);

        LeanTween.alphaCanvas(flare1.GetComponent<CanvasGroup>(), 0f, 0.5f).setDelay(9.5f);
        LeanTween.alphaCanvas(flare2.GetComponent<CanvasGroup>(), 0f, 0.5f).setDelay(9.5f);
        LeanTween.alphaCanvas(flare3.GetComponent<CanvasGroup>(), 0f, 0.5f).setDelay(9.5f);
        // Only flare4's fade-out restarts the cycle; all four fade-outs share the same delay and
        // length, so they finish together.
        LeanTween.alphaCanvas(flare4.GetComponent<CanvasGroup>(), 0f, 0.5f).setDelay(9.5f).onComplete = () => 
        {
            LoopingAnmimation();
        };
    }

    public void PlayerAnimations()
    {
        // Home figures move to negative local x and away figures to positive x, each with its own
        // duration, so they drift out of step.
        LeanTween.moveLocalX(playerHome1, -195, 9.5f).setLoopPingPong(-1).setEase(LeanTweenType.easeInSine);
        LeanTween.moveLocalX(playerHome2, -125, 9f).setLoopPingPong(-1).setEase(LeanTweenType.easeInSine);
        LeanTween.moveLocalX(playerHome3, -55, 7f).setLoopPingPong(-1).setEase(LeanTweenType.easeInSine);

        LeanTween.moveLocalX(playerAway1, 95, 7f).setLoopPingPong(-1).setEase(LeanTweenType.easeInSine);
        LeanTween.moveLocalX(playerAway2, 155, 8f).setLoopPingPong(-1).setEase(LeanTweenType.easeInSine);
        LeanTween.moveLocalX(playerAway3, 205, 9f).setLoopPingPong(-1).setEase(LeanTweenType.easeInSine);
    }
}
