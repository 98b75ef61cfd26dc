/*
 * Hides every club object and drops its canvas alpha to zero on enable, fades the glow image in
 * from zero after a short delay, then reactivates the clubs and fades them in one after another.
 */
using UnityEngine;

public class ClubAnimation : MonoBehaviour
{
    public GameObject theFlag;
    public GameObject theGlow;
    public GameObject[] clubs;

    private void OnEnable()
    {
        for(int g = 0; g < clubs.Length; g++)
        {
            clubs[g].SetActive(false);
            LeanTween.alphaCanvas(clubs[g].GetComponent<CanvasGroup>(), 0, 0.001f);
        }

        LeanTween.alpha(theGlow.GetComponent<RectTransform>(), 0, 0.001f);
        LeanTween.alpha(theGlow.GetComponent<RectTransform>(), 1, 0.3f).setEase(LeanTweenType.easeInCirc).setFrom(0).setDelay(0.05f);

        Invoke("SpawnClubs", 0f);

    }

    public void SpawnClubs()
    {
        for (int g = 0; g < clubs.Length; g++)
        {
            clubs[g].SetActive(true);
            // Each club's delay grows by 0.05 seconds per index, so club 0 starts at once and club
            // 3 starts after 0.15 seconds.
            LeanTween.alphaCanvas(clubs[g].GetComponent<CanvasGroup>(), 1, 0.3f).setEase(LeanTweenType.easeInCirc).setDelay(g * 0.05f);
        }
    }
}
