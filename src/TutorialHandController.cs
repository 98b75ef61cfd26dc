using UnityEngine;

/// <summary>
/// The pointing hand of the tutorials. SetupHand picks the gesture it plays: a swipe to the right
/// or to the left, or a long press on the tactics field.
/// </summary>
public class TutorialHandController : MonoBehaviour
{
    public enum TutorialHandState
    {
        SWIPE_RIGHT,
        SWIPE_LEFT,
        LONG_PRESS_ON_TACTICS
    }

    public GameObject hand;
    public float swipeDistance = 150f;
    public float gestureTime = 1f;

    public TutorialHandState State { get; private set; }

    public void SetupHand(TutorialHandState tutorialHandState)
    {
        State = tutorialHandState;
        GameObject target = hand != null ? hand : gameObject;
        LeanTween.cancel(target);
        target.transform.localPosition = Vector3.zero;
        target.transform.localScale = Vector3.one;

        switch (tutorialHandState)
        {
            case TutorialHandState.SWIPE_RIGHT:
                LeanTween.moveLocalX(target, swipeDistance, gestureTime).setEase(LeanTweenType.easeInOutCubic).setLoopClamp();
                break;
            case TutorialHandState.SWIPE_LEFT:
                LeanTween.moveLocalX(target, -swipeDistance, gestureTime).setEase(LeanTweenType.easeInOutCubic).setLoopClamp();
                break;
            case TutorialHandState.LONG_PRESS_ON_TACTICS:
                LeanTween.scale(target, Vector3.one * 0.85f, gestureTime).setEase(LeanTweenType.easeInOutCubic).setLoopPingPong();
                break;
        }
        AlreRix.Log("Tutorial hand", tutorialHandState);
    }
}
