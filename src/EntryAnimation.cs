/*
 * Slides the team panels in from the sides on each enable, fading the info panels in shortly after
 * and playing a slide-in sound.
 */
using UnityEngine;

public class EntryAnimation : MonoBehaviour
{
    public GameObject awayInfo;
    public GameObject awayPlayers;
    public GameObject homeInfo;
    public GameObject homePlayers;
    public GameObject awayLightEffect;
    public GameObject homeLightEffect;

    private const float ENTRY_DELAY = 0.1f;
    private const float FIRST_RUN_DELAY = 1.4f;

    /// <summary>
    /// Cleared after the first enable, so only that one waits the longer delay.
    /// </summary>
    public bool firstRun = true;

    public void OnEnable()
    {
        // Stops tweens left from an earlier enable so they don't fight the new ones.
        Pro11Helper.CancelTweens(new GameObject[]
        {
            awayInfo.gameObject,
            awayPlayers.gameObject,
            homeInfo.gameObject,
            homePlayers
        });

        if (firstRun)
        {
            Animate(FIRST_RUN_DELAY);
            firstRun = false;
        }
        else
        {
            Animate(ENTRY_DELAY);
        }
    }

    /// <summary>
    /// Zero-duration tweens snap panels to their start offsets and hide the info panels; timed
    /// tweens then move them to rest. With delay 1.4, slides run 1.4 to 1.9 s and fades 1.5 to 1.7
    /// s.
    /// </summary>
    private void Animate(float delay)
    {
        LeanTween.moveLocalX(awayPlayers, 600f, 0);
        LeanTween.moveLocalX(homePlayers, -600f, 0);
        LeanTween.moveLocalX(awayInfo, 30f, 0);
        LeanTween.moveLocalX(homeInfo, -30f, 0);

        // Both info panels need a CanvasGroup component.
        LeanTween.alphaCanvas(awayInfo.GetComponent<CanvasGroup>(), 0, 0);
        LeanTween.alphaCanvas(homeInfo.GetComponent<CanvasGroup>(), 0, 0);

        LeanTween.alphaCanvas(awayInfo.GetComponent<CanvasGroup>(), 1, 0.2f).setDelay(delay + ENTRY_DELAY).onStart = () =>
        {
            SoundManager.Instance.soundConfig.nextMatchChangingTabsTeamsSlideIn.Play();
        };
        LeanTween.alphaCanvas(homeInfo.GetComponent<CanvasGroup>(), 1, 0.2f).setDelay(delay + ENTRY_DELAY);

        LeanTween.moveLocalX(awayPlayers, 73, .5f).setEase(LeanTweenType.easeOutCubic).setDelay(delay);
        LeanTween.moveLocalX(homePlayers, -72f, .5f).setEase(LeanTweenType.easeOutCubic).setDelay(delay);
        LeanTween.moveLocalX(awayInfo, 400, .5f).setEase(LeanTweenType.easeOutCubic).setDelay(delay);
        LeanTween.moveLocalX(homeInfo, -403f, .5f).setEase(LeanTweenType.easeOutCubic).setDelay(delay);
    }
}
