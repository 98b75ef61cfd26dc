/*
 * Staggered entry for the team-selection panels. On enable both panels become transparent. A
 * second later the country panel fades in and slides from local x 600 to 0, and the end of that
 * move starts the same entry for the club panel, which then calls an empty hook.
 */
using UnityEngine;

public class SelectTeamTween : MonoBehaviour
{
    public GameObject PickCounty;
    public GameObject PickClub;
    public GameObject sparkEffectsCountry;
    public GameObject sparkEffectsClub;

    private void OnEnable()
    {
        // Alpha is zeroed at once so neither panel shows during the one-second wait before its
        // entry.
        PickCounty.GetComponent<CanvasGroup>().alpha = 0;
        PickClub.GetComponent<CanvasGroup>().alpha = 0;

        Invoke("PickCountryEntry", 1f);
    }

    public void PickCountryEntry()
    {
        PickCounty.SetActive(true);

        LeanTween.alphaCanvas(PickCounty.GetComponent<CanvasGroup>(), 1, 0.35f).setFrom(0).setEase(LeanTweenType.easeInQuart);
        LeanTween.moveLocalX(PickCounty, 0f, 0.4f).setFrom(600).setEase(LeanTweenType.easeInQuart).setOnComplete(PickClubEntry);

    }

    public void PickClubEntry()
    {
        PickClub.SetActive(true);

        LeanTween.alphaCanvas(PickClub.GetComponent<CanvasGroup>(), 1, 0.35f).setFrom(0).setEase(LeanTweenType.easeInQuart);
        LeanTween.moveLocalX(PickClub, 0f, 0.4f).setFrom(600).setEase(LeanTweenType.easeInQuart).setOnComplete(EffectSparkClubActivate);
    }

    public void EffectSparkClubActivate()
    {
    }

  
}
