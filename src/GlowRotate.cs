/*
 * On each enable, turns Z to rotateTo over rotateTime seconds.
 */
using UnityEngine;

public class GlowRotate : MonoBehaviour {
    public int rotateTime = 10; //  smaller  number = faster
    public int rotateTo = -360;

    void OnEnable()
    {
        LeanTween.rotateZ(gameObject, rotateTo, rotateTime);
    }

}
