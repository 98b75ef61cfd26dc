/*
 * Shows a club's fixture list with a filter modal. OnShow raises the loading overlay and posts the
 * club ID to club/get-fixtures-2. The response either flags a pending season update, or is cached
 * in fixtureData and drawn through the scroller using savedFilterToggles. The filter button
 * alternates between opening and closing the modal, which gets its own sorting canvas on
 * bottomHolder while it is open. Toggles are copied into the modal before it shows and copied back
 * when it updates or closes, and an update redraws the cached fixtures.
 */
using Newtonsoft.Json.Linq;
using Privelia;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClubFixtures_Slide : Slide
{
    public FixtureScrollerController fixtureScrollerController;
    public ViewControllerClubFixture_ModalContent modalFilter;

    [Header("ButtonElements")]
    public MainButton buttonFilter;
    public GameObject filterIcon;
    public GameObject filterButton;
    public GameObject bottomHolder;
    public GameObject holderOfObjects;
    public GameObject suPendingObj;

    /// <summary>
    /// Filter state kept across modal instances and matched by index to the modal's toggles; all
    /// five start on.
    /// </summary>
    private bool[] savedFilterToggles = new bool[] { true, true, true, true, true };

    private bool filterOpen = false;

    /// <summary>
    /// Stays null until the first successful response, and while it is null UpdateFilters does not
    /// redraw.
    /// </summary>
    private JToken fixtureData = null;

    private bool hasLiveMatchCurrently = false;

    private long id;

    public override string GetSlideName()
    {
        return I2.Loc.ScriptLocalization.Get("Clubs/Club") + " - " + I2.Loc.ScriptLocalization.Get("Tournaments/Fixtures");
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        buttonFilter.ButtonClick = () => OpenFilterSelection();
    }       

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    protected override void OnShow()
    {
        base.OnShow();
        PageManager.ShowLoadingOverlay();

        LoadData();
    }

    private void LoadData()
    {
        Dictionary<string, string> postParams = new Dictionary<string, string>();

        // An ID of 0 means the page options name no club, so the request falls back to the
        // DataManager club.
        id = PageManager.Instance.GetPageOptions().GetLong(Club_Page.OPTS_CLUB_ID);

        if (id != 0)
        {
            postParams[Club_Page.OPTS_CLUB_ID] = id + string.Empty;
        }
        else
        {
            postParams[Club_Page.OPTS_CLUB_ID] = DataManager.Instance.CLUBID + string.Empty;
        }
        
        APICallManager.Instance.Post(postParams, "club/get-fixtures-2", OnDataSuccess);
    }

    private void OnDataSuccess(JObject data)
    {
        // A pending season update takes precedence: the notice is shown and no fixtures are drawn,
        // even if an error key is present.
        if(JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["season_update"]) && data["data"]["season_update"].ToObject<bool>())
        {
            suPendingObj.SetActive(true);
        }
        else if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]))
        {
            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["has_live_match"]))
            {
                // Keeps its previous value when the response omits the key.
                hasLiveMatchCurrently = data["data"]["has_live_match"].ToObject<bool>();
            }
            fixtureData = data["data"]["fixtures"];
            fixtureScrollerController.FillFixturesData(fixtureData, savedFilterToggles, hasLiveMatchCurrently);
            LeanTween.alphaCanvas(holderOfObjects.GetComponent<CanvasGroup>(), 1, 0.5f);
        }
        
        // Runs in every branch, including an error response, so the overlay is hidden whenever
        // this callback runs.
        PageManager.HideLoadingOverlay();
    }

    private void OpenFilterSelection()
    {
        if (!filterOpen)
        {
            //Create a new canvas for the Modal
            Canvas bottomCanvas = bottomHolder.AddComponent<Canvas>();
            bottomCanvas.overrideSorting = true;
            bottomCanvas.sortingOrder = 200;

            bottomHolder.AddComponent<UnityEngine.UI.GraphicRaycaster>();
            Pro11Helper.SetModalInTopView(bottomHolder.gameObject, false);
            bottomHolder.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
            ViewControllerClubFixture_ModalContent modal = Instantiate<ViewControllerClubFixture_ModalContent>(modalFilter);

            // Binding here syncs each new modal with the saved toggles every time it opens, and
            // wires both of its callbacks back to this slide.
            Modal.Instance.OnBeforeShow = () =>
            {
                for (int i = 0; i < modal.filterToggles.Length; i++)
                {
                    modal.filterToggles[i].isOn = savedFilterToggles[i];
                }

                modal.OnFilterUpdated = () => UpdateFilters(modal.filterToggles);
                modal.OnFilterClose = () =>
                {
                    for (int i = 0; i < modal.filterToggles.Length; i++)
                    {
                        savedFilterToggles[i] = modal.filterToggles[i].isOn;
                    }

                    CloseFilterSelection();
                };
            };
            Modal.Instance.SetContent(modal.gameObject).Show(false);

            filterButton.GetComponent<UnityEngine.UI.Image>().sprite = ConfigManager.Instance.colorConfig.buttonCornerRed;
            LeanTween.rotateLocal(filterIcon, new Vector3(0, 0, 45), 0.5f).setEase(LeanTweenType.easeOutExpo);
            filterOpen = true;
            PageManager.Instance.RestartCanvases();
        }
        else
        {
            CloseFilterSelection();
        }
    }

    private void CloseFilterSelection()
    {
        if (Modal.Instance.IsVisible)
        {
            Modal.Instance.Hide();
        }

        // Destroy takes effect at the end of the frame. After that, bottomHolder is drawn by the
        // page's canvas again, placed last among this slide's children.
        Destroy(bottomHolder.GetComponent<UnityEngine.UI.GraphicRaycaster>());
        Destroy(bottomHolder.GetComponent<Canvas>());
        bottomHolder.transform.SetParent(gameObject.transform, true);
        bottomHolder.transform.SetAsLastSibling();

        filterButton.GetComponent<UnityEngine.UI.Image>().sprite = ConfigManager.Instance.colorConfig.buttonCornerBlue;
        LeanTween.rotateLocal(filterIcon, new Vector3(0, 0, 0), 0.5f).setEase(LeanTweenType.easeOutExpo);
        filterOpen = false;
    }

    private void UpdateFilters(Toggle[] savedToggles)
    {
        for (int i = 0; i < savedToggles.Length; i++)
        {
            savedFilterToggles[i] = savedToggles[i].isOn;
        }

        // The redraw and close happen only when the modal has toggles and fixtures are loaded.
        // Otherwise the modal stays open, with the new state already saved.
        if(savedToggles.Length > 0 && fixtureData != null)
        {
            fixtureScrollerController.FillFixturesData(fixtureData, savedFilterToggles, hasLiveMatchCurrently);
            CloseFilterSelection();
        }
        
    }
}
