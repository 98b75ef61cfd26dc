using UnityEngine;

/// <summary>
/// Out-of-money notice: slides the character up and the frames in from the right, and slides them
/// out before the staff modal hides.
/// </summary>
public class NoMoneyToastAnimation : MonoBehaviour
{
    public GameObject character;
    public GameObject frames;
    public GameObject background;

    public void OnEnable()
    {
        if (Config.DEBUG) Debug.Log("Starting intro animation for toast");

        // Zero-length tweens set the hidden starting state first, so each enable replays the intro
        // from the same start.
        LeanTween.alphaCanvas(background.GetComponent<CanvasGroup>(), 0f, 0f);

        LeanTween.moveLocalY(character, -500f, 0f);
        LeanTween.alphaCanvas(character.GetComponent<CanvasGroup>(), 0f, 0f);

        LeanTween.moveLocalX(frames, 500f, 0f);
        LeanTween.alphaCanvas(frames.GetComponent<CanvasGroup>(), 0f, 0f);


        LeanTween.moveLocalY(character, -13.5f, 0.3f).setEase(LeanTweenType.easeOutCubic).setDelay(0.2f);
        LeanTween.alphaCanvas(character.GetComponent<CanvasGroup>(), 1f, 0.2f).setEase(LeanTweenType.easeOutCubic).setDelay(0.2f);

        LeanTween.moveLocalX(frames, 0f, 0.3f).setEase(LeanTweenType.easeOutCubic).setDelay(0.4f);
        LeanTween.alphaCanvas(frames.GetComponent<CanvasGroup>(), 1f, 0.3f).setEase(LeanTweenType.easeOutCubic).setDelay(0.4f);

        LeanTween.alphaCanvas(background.GetComponent<CanvasGroup>(), 1f, 0.3f).setEase(LeanTweenType.easeOutCubic).setDelay(0.4f);
    }

    public void AnimationOut()
    {
        LeanTween.moveLocalX(frames, 500f, 0.2f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.alphaCanvas(frames.GetComponent<CanvasGroup>(), 0f, 0.2f).setEase(LeanTweenType.easeOutCubic);

        LeanTween.moveLocalY(character, -500f, 0.2f).setEase(LeanTweenType.easeOutCubic).setDelay(0.1f);
        LeanTween.alphaCanvas(character.GetComponent<CanvasGroup>(), 0f, 0.2f).setEase(LeanTweenType.easeOutCubic).setDelay(0.1f);

        // The background fades last and its completion hides the modal, so the exit finishes
        // before the object goes away.
        LeanTween.alphaCanvas(background.GetComponent<CanvasGroup>(), 0f, 0.2f).setEase(LeanTweenType.easeOutCubic).setDelay(0.2f).setOnComplete(DisableToast);
    }

    public void RemoveMoneyStaffModal()
    {
        AnimationOut();
    }

    void DisableToast()
    {
        Modal_Staff.Instance.Hide();
    }
}
