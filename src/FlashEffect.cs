/*
 * On each enable, fades the sprite's alpha from 0 to 1 in 0.3 s and back.
 */
using UnityEngine;

public class FlashEffect : MonoBehaviour
{

    void OnEnable()
    {
        LeanTween.value(gameObject, AlphaUpdateCallBack, 0f, 1f, 0.3f).setLoopPingPong(1);
    }

    void AlphaUpdateCallBack(float val)
    {
        gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, val);
    }
}
