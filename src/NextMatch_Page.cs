using UnityEngine;
using I2.Loc;

public class NextMatch_Page : TalbeTo
{
    [Header("Slide To Move to TopCam")]
    public GameObject nextMatchMainObject;

    public override string GetPageName()
    {
        return ScriptLocalization.Get("Matches/NextMatch/NextMatch");
    }

    void OnEnable()
    {
        Pro11Helper.SetModalInTopView(nextMatchMainObject.gameObject, false);

        //Move gameobject by tweaking position makes it bug out on iPad and scales the gameobject.
        //But tweaking the sizeDelta to zero works fine (Tested iPhone X and iPad Air).
        //Leaves the sizeDelta to 0 when the object shouldn't be at this position just in case the page is closed before object is destroyed.
        nextMatchMainObject.GetComponent<RectTransform>().sizeDelta = Vector3.zero;
    }

    void OnDisable()
    {
        // Destroyed on disable, so the page cannot show this object a second time after it has
        // been hidden.
        Destroy(nextMatchMainObject.gameObject);
    }
}
