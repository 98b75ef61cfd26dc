/*
 * Drives a looping bounce on this object's local Y. On enable it eases up to moveUpTo, then Down
 * and Up call each other through tween completion callbacks: drop to moveDownTo, squash scaleY to
 * 0.8, restore scaleY to 1, rise again. The loop continues until OnDisable cancels the tweens on
 * this object.
 */
using UnityEngine;

public class LiveBallAnimation : MonoBehaviour
{
    public float moveUpTo  = -1f;
    public float moveDownTo = -20f;
    private void OnDisable()
    {
        LeanTween.cancel(gameObject);
    }
    private void OnEnable()
    {
        LeanTween
            .moveLocalY(gameObject, moveUpTo, 0.5f)
            .setEase(LeanTweenType.easeOutCirc)
            .onComplete = () =>
        {
            // The 0.1 s pause at the top comes before the first fall; after this, Up and Down keep
            // rescheduling each other.
            LeanTween.delayedCall(0.1f, Down);
        };
    }
    private void Up()
    {
        LeanTween
            .scaleY(gameObject, 1.0f, 0.1f)
            .onComplete = () =>
        {
            LeanTween
                .moveLocalY(gameObject, moveUpTo, 0.5f)
                .setEase(LeanTweenType.easeOutQuad)
                .onComplete = () =>
                {
                    LeanTween.delayedCall(0.05f, Down);
                };
        };
    }
    private void Down()
    {
        LeanTween
            .moveLocalY(gameObject, moveDownTo, 0.5f)
            .setEase(LeanTweenType.easeInQuad)
            .onComplete = () =>
        {
            LeanTween
                .scaleY(gameObject, 0.8f, 0.15f)
                .onComplete = () =>
            {
                Up();
            };
        };
    }
}
