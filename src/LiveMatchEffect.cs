/*
 * Starts an endless ping-pong pulse to 1.1 scale each time the object is enabled, and cancels the
 * latest pulse on destroy.
 */
using UnityEngine;

public class LiveMatchEffect : MonoBehaviour
{
    private int tweenId;

    private void OnEnable()
    {
        // Pulsing of the live effect
        tweenId = LeanTween.scale(gameObject, new Vector3(1.1f, 1.1f, 1.1f), 1).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong(-1).id;
    }

    private void OnDestroy()
    {
        LeanTween.cancel(tweenId);
    }
}
