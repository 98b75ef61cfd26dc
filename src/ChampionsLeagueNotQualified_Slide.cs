/*
 * Slide whose back button returns through page history, and which hides the loading overlay once
 * it is shown.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ChampionsLeagueNotQualified_Slide : Slide
{
    public MainButton backButton;

    public override string GetSlideName()
    {
        return string.Empty;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        backButton.ButtonClick = delegate {
            // Page history is used only when the top bar's back button is visible; otherwise the
            // tournaments page opens.
            if (PageManager.Instance.topAppBar.buttonBack.gameObject.activeSelf)
                PageManager.Instance.GoBackHistory(false);
            else
                PageManager.Instance.ShowPage(PageState.Page_Tournaments, true, 0);
        };
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    protected override void OnShow()
    {
        HideLoadingOverlay();
    }
}
