/*
 * Makes the object pulse on repeat, starting 0.5 s after enable. Each 2 s it grows to 1.1 and
 * shrinks back, and disabling stops the repeat.
 */
using UnityEngine;

public class NotificationPulseScript : MonoBehaviour
{
    public void OnEnable()
    {
        InvokeRepeating("Pulse", 0.5f, 2f);
    }

    void Pulse()
    {
        LeanTween.scale(gameObject, new Vector3(1.1f, 1.1f, 1.1f), 0.8f).setEase(LeanTweenType.easeInSine);
        // The 0.8 s delay starts the shrink as the growth ends, so one pulse takes 1.6 s and fits
        // inside the 2 s repeat period.
        LeanTween.scale(gameObject, new Vector3(1f, 1f, 1f), 0.8f).setDelay(0.8f).setEase(LeanTweenType.easeOutSine);
    }

    public void OnDisable()
    {
        CancelInvoke();
    }
}
