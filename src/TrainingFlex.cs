using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The flexing trainee shown over a trained player's card: the figure pops up showing the gained
/// training (trainingLabel), flexes, sends a spark to particleDestination (the circle that gains)
/// and then fades out and removes itself, about 3.4 s after StartFlex. The caller places and
/// scales the figure (personCanvas) before starting it.
/// </summary>
public class TrainingFlex : MonoBehaviour
{
    public TextMeshProUGUI trainingLabel;
    public GameObject personCanvas;
    public GameObject particleDestination;
    public GameObject flyingParticle;
    public CanvasGroup fadeGroup;

    protected const float POP_TIME = 0.3f;
    protected const float FLEX_TIME = 1.5f;
    protected const float FLY_TIME = 0.8f;
    protected const float FADE_TIME = 0.3f;

    public void StartFlex()
    {
        List<Vector3> targets = new List<Vector3>();
        targets.Add(particleDestination.transform.position);
        PlayFlex(targets);
    }

    /// <summary>
    /// Pops the figure up from nothing to the scale it was given, flexes it twice, then flies one
    /// spark to each target, fades the figure out at 3.1 s and destroys it.
    /// </summary>
    protected void PlayFlex(List<Vector3> sparkTargets)
    {
        gameObject.SetActive(true);
        StartCoroutine(Flex(sparkTargets));
    }

    private IEnumerator Flex(List<Vector3> sparkTargets)
    {
        Vector3 fullScale = personCanvas.transform.localScale;
        personCanvas.transform.localScale = Vector3.zero;
        fadeGroup.alpha = 1f;

        LeanTween.scale(personCanvas, fullScale, POP_TIME).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(POP_TIME);
        personCanvas.transform.localScale = fullScale;
        LeanTween.scale(personCanvas, fullScale * 1.1f, FLEX_TIME / 2f).setEase(LeanTweenType.punch).setLoopCount(2);
        yield return new WaitForSeconds(FLEX_TIME);
        if (IsAbandoned())
        {
            Remove();
            yield break;
        }

        personCanvas.transform.localScale = fullScale;
        foreach (Vector3 target in sparkTargets)
        {
            FlySpark(target);
        }
        yield return new WaitForSeconds(FLY_TIME + 0.5f);

        LeanTween.alphaCanvas(fadeGroup, 0f, FADE_TIME);
        yield return new WaitForSeconds(FADE_TIME);
        Remove();
    }

    /// <summary>
    /// True when whatever showed the figure has gone, so the rest of the animation is skipped.
    /// </summary>
    protected virtual bool IsAbandoned()
    {
        return false;
    }

    private void Remove()
    {
        LeanTween.cancel(personCanvas);
        Destroy(gameObject);
    }

    /// <summary>
    /// A copy of the spark leaves the figure and lands on the target, where it is removed.
    /// </summary>
    private void FlySpark(Vector3 target)
    {
        GameObject spark = Instantiate(flyingParticle, transform, true);
        spark.transform.position = personCanvas.transform.position;
        spark.SetActive(true);
        LeanTween.move(spark, target, FLY_TIME).setEase(LeanTweenType.easeInQuad).setOnComplete(() =>
        {
            Destroy(spark);
        });
    }
}
