/*
 * Sweeps a shine across a button when the league changes: this object slides sideways while the
 * shine image flashes in and out.
 */
using UnityEngine;

public class ButtonShine : MonoBehaviour
{
    public RectTransform shineObj;
    /// <summary>
    /// Starts at 1, so a first call with league 1 plays no sweep.
    /// </summary>
    private int currentID = 1;

    private void Awake() {

    }

    public void KickOffShine(int leagueID)
    {
        if(leagueID != currentID)
        {
            currentID = leagueID;
            LeanTween.alpha(shineObj, 0, 0);
            LeanTween.cancel(gameObject);
            gameObject.transform.localPosition = new Vector3(-194.4f, 1.3f, 0);
            LeanTween.moveLocalX(gameObject, 198.2f, 0.3f);

            LeanTween.alpha(shineObj, 0.6f, 0.1f);
            LeanTween.alpha(shineObj, 0, 0.2f).setDelay(0.1f);
        }
    }
}
