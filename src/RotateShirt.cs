/*
 * Swings the object around Y without end, back and forth over five seconds, toward 200 degrees for
 * the right shirt and 160 otherwise.
 */
using UnityEngine;

public class RotateShirt : MonoBehaviour
{
    public bool rightShirt;

    void Start()
    {
        if(rightShirt)
        {
            LeanTween.rotateY(gameObject, 200, 5).setLoopPingPong(-1).setEase(LeanTweenType.easeInOutSine);
        }
        else
        {
            LeanTween.rotateY(gameObject, 160, 5).setLoopPingPong(-1).setEase(LeanTweenType.easeInOutSine);
        }
    }
}
