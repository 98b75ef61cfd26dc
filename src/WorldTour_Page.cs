/*
 * Gives the World Tour page its localized title. On enable it passes worldTourMainHolder to
 * Pro11Helper.SetModalInTopView, and on disable it destroys that holder.
 */
using I2.Loc;
using UnityEngine;

public class WorldTour_Page : TalbeTo {

    public GameObject worldTourMainHolder;
    

    public override string GetPageName()
    {
        return ScriptLocalization.Get("Tournaments/TourneyNames/World Tour");
    }

    void Start() {

    }

    void OnEnable() {
        Pro11Helper.SetModalInTopView(worldTourMainHolder);
    }

    void OnDisable() {
        // Unity compares a destroyed object as equal to null, so later disables skip the Destroy.
        if (worldTourMainHolder != null) {
            Destroy(worldTourMainHolder);
        }
    }
}
