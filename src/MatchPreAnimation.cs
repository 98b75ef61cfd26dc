using System.Collections;
using Privelia;
using TMPro;
using UnityEngine;

/// <summary>
/// The match intro over the match page: the two clubs' shirts slide in from the sides with their
/// names, the versus badge pops up between them, and the match type shows above. The controller
/// kicks off 3 s after the intro starts, and the page then calls EndAnimation to fade it away.
/// </summary>
public class MatchPreAnimation : MonoBehaviour
{
    public CanvasGroup canvasGroup;

    [Header("Home")]
    public GameObject homeHolder;
    public PlayerModel homeShirt;
    public TextMeshProUGUI homeName;

    [Header("Away")]
    public GameObject awayHolder;
    public PlayerModel awayShirt;
    public TextMeshProUGUI awayName;

    [Header("Middle")]
    public GameObject versusObject;
    public TextMeshProUGUI matchTypeLabel;

    [Header("Timing")]
    public float slideInTime = 0.6f;
    public float slideInDistance = 800f;
    public float fadeOutTime = 0.3f;
    public float endDelay = 2f;

    private bool _positionsStored;
    private Vector3 _homeFinalPosition;
    private Vector3 _awayFinalPosition;

    /// <summary>
    /// The home shirt comes in from the left and the away shirt from the right, 0.15 s apart; the
    /// versus badge pops once both have landed.
    /// </summary>
    public void SetTShirtsForMatchIntro(Club home, Club away, MatchController matchController)
    {
        SetClubs(home, away, matchController);

        homeHolder.transform.localPosition = _homeFinalPosition - new Vector3(slideInDistance, 0f, 0f);
        awayHolder.transform.localPosition = _awayFinalPosition + new Vector3(slideInDistance, 0f, 0f);
        versusObject.transform.localScale = Vector3.zero;

        LeanTween.moveLocal(homeHolder, _homeFinalPosition, slideInTime).setEase(LeanTweenType.easeOutCubic);
        LeanTween.moveLocal(awayHolder, _awayFinalPosition, slideInTime).setEase(LeanTweenType.easeOutCubic).setDelay(0.15f);
        LeanTween.scale(versusObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack).setDelay(slideInTime + 0.15f);
    }

    /// <summary>
    /// For a match joined after its intro: everything is shown where the intro would leave it.
    /// </summary>
    public void ShowShirtsInFinalPositionWithoutAnimation(Club home, Club away, MatchController matchController)
    {
        SetClubs(home, away, matchController);

        homeHolder.transform.localPosition = _homeFinalPosition;
        awayHolder.transform.localPosition = _awayFinalPosition;
        versusObject.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Leaves the shirts up for endDelay seconds before fading, for a match that ends at once (a
    /// forfeit) and so has no kick-off to wait for.
    /// </summary>
    public void EndAnimationDelay()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        StartCoroutine(EndAfter(endDelay));
    }

    public void EndAnimation()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        StartCoroutine(EndAfter(0f));
    }

    private IEnumerator EndAfter(float delay)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        LeanTween.alphaCanvas(canvasGroup, 0f, fadeOutTime);
        yield return new WaitForSeconds(fadeOutTime);
        gameObject.SetActive(false);
    }

    private void SetClubs(Club home, Club away, MatchController matchController)
    {
        StorePositions();
        StopAllCoroutines();
        canvasGroup.alpha = 1f;

        homeShirt.SetShirt(home.kit, false);
        awayShirt.SetShirt(away.kit, false);
        homeName.text = home.nameMed;
        awayName.text = away.nameMed;
        matchTypeLabel.text = matchController != null ? matchController.matchTypeAndDescription : string.Empty;
    }

    /// <summary>
    /// The places the holders have in the view are where the intro ends; they are read once,
    /// before any tween moves the holders.
    /// </summary>
    private void StorePositions()
    {
        if (_positionsStored)
        {
            return;
        }
        _homeFinalPosition = homeHolder.transform.localPosition;
        _awayFinalPosition = awayHolder.transform.localPosition;
        _positionsStored = true;
    }
}
