/*
 * Page whose overlay is passed to Pro11Helper.SetModalInTopView on enable and destroyed on
 * disable, when the top bar is also lowered if it is up; its title is a localized sponsor string.
 */
using I2.Loc;
using UnityEngine;

public class NegotiationGame_Page : TalbeTo
{
    public GameObject uiOverlay;

    private void OnEnable()
    {
        if (uiOverlay != null)
        {
            Pro11Helper.SetModalInTopView(uiOverlay, false);
        }
    }

    private void OnDisable()
    {
        if(uiOverlay != null)
        {
            Destroy(uiOverlay);
        }

        if (PageManager.Instance != null && PageManager.Instance.GetTopBar().isTopBarUp)
        PageManager.Instance.GetTopBar().LiftTopBarDown();
    }

    public override string GetPageName()
    {
        return ScriptLocalization.Get("Clubs/Finances/Sponsor");
    }
}
