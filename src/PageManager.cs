/*
 * Keeps a single page live: ShowPage looks up the page definition, may push the page being left
 * onto a stack of state-and-options pairs, and hands off to OpenPage, which destroys the old page
 * object and instantiates the new prefab. GoBackHistory pops that stack and ReloadPage reopens the
 * current state, both through OpenPage and without pushing. The options object is shared by
 * reference between CurrentPageOptions and the history, so changes made through
 * UpdateOptionsSlideIndex are what a later back navigation restores. Static helpers reach the
 * overlay and sliding block through Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one page at a time: instantiates the page prefab named by PageConfig under the page
/// container, keeps the page history for the back button, and holds what the current page, its
/// slides and the top bar share. Lives on the Managers/_PageManager prefab.
/// </summary>
public class PageManager : MonoBehaviour
{
    public delegate void OnSwipeDelegate(float threshold, int index);

    private static PageManager _instance;

    [Header("Layers")]
    public RectTransform pageContainer;
    public RectTransform panelTopBar;
    public TopAppBar topAppBar;
    public BurgerMenu burgerMenu;
    public GameObject loadingOverlay;
    public RectTransform effectLayer;
    public Canvas effectLayerCanvas;
    public GameObject connectingText;
    public GameObject topCameraManager;
    public Canvas[] canvases;

    public OnSwipeDelegate OnSwipe;
    public Action<bool> OnSwipeStarted;
    public Action PageDataUpdated;

    public PageState CurrentPageState { get; private set; }
    public PageOptions CurrentPageOptions { get; private set; }
    public TalbeTo CurrentPage { get; set; }
    public Slide CurrentSlide { get; set; }
    public UI_Page CurrentUI_Page { get; set; }
    public int CurrentSlideIndex { get; set; }
    public int CurrentNumberOfSlides { get; set; }
    public string CurrentPageName { get; set; }
    public string CurrentSlideName { get; set; }
    public bool PageSlidesUpdated { get; set; }
    public bool BlockBackButton { get; set; }

    private GameObject _currentPageObject;
    private readonly List<KeyValuePair<PageState, PageOptions>> _history = new List<KeyValuePair<PageState, PageOptions>>();

    public static bool IsInstantiated
    {
        get { return _instance != null; }
    }

    public static PageManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PageManager>();
            }
            if (_instance == null)
            {
                // Instantiate runs the prefab's Awake, which assigns _instance, so the return
                // below sees the new manager.
                Instantiate(Resources.Load("Managers/_PageManager", typeof(GameObject)));
            }
            return _instance;
        }
    }

    private void Awake()
    {
        // Assigned unconditionally, so the most recently awoken manager becomes Instance.
        _instance = this;
        CurrentPageState = PageState.None;
        CurrentPageOptions = new PageOptions();
        DontDestroyOnLoad(gameObject);
    }

    public void ShowPage(PageState pageState, bool addToHistory, int slideIndex = -1)
    {
        ShowPage(pageState, null, addToHistory, slideIndex);
    }

    /// <summary>
    /// Replaces the current page with the prefab PageConfig names for pageState. The page left
    /// is put on the history when addToHistory is set; slideIndex, when given, is the slide the
    /// new page opens on.
    /// </summary>
    public void ShowPage(PageState pageState, PageOptions options = null, bool addToHistory = true, int slideIndex = -1)
    {
        PageUIDefinition pageDef = ConfigManager.Instance.pageConfig.GetPageUIDefinition(pageState);
        if (pageDef == null)
        {
            Debug.LogError("No page defined for " + pageState);
            return;
        }
        // The page left is not recorded when nothing was shown yet, when the same page is shown
        // again, or when it is the connecting or server-select page, so going back never returns
        // to those.
        if (addToHistory && CurrentPageState != PageState.None && CurrentPageState != pageState
            && CurrentPageState != PageState.Page_Connecting && CurrentPageState != PageState.Page_ServerSelect)
        {
            // Stores the live options object, not a copy, so later changes to it show when going
            // back.
            _history.Add(new KeyValuePair<PageState, PageOptions>(CurrentPageState, CurrentPageOptions));
        }
        if (options == null)
        {
            options = new PageOptions();
        }
        if (slideIndex >= 0)
        {
            // Written into the options object the caller passed, replacing any earlier
            // start_At_Slide there.
            options.Add("start_At_Slide", slideIndex);
        }
        OpenPage(pageDef, options);
    }

    private void OpenPage(PageUIDefinition pageDef, PageOptions options)
    {
        if (_currentPageObject != null)
        {
            // Destroy takes effect at the end of the frame, so the old page still exists while the
            // new one is instantiated below.
            Destroy(_currentPageObject);
        }
        HideLoadingOverlay();
        CurrentPageState = pageDef.pageState;
        CurrentPageOptions = options;
        // Cleared before instantiating, so code of the new page that runs during Instantiate sees
        // no current page or slide and slide index 0; CurrentUI_Page keeps its old value.
        CurrentPage = null;
        CurrentSlide = null;
        CurrentSlideIndex = 0;
        ShowTopBar(pageDef.showTopAppBar);
        GameObject prefab = ConfigManager.Instance.pageConfig.LoadPagePrefab(pageDef);
        _currentPageObject = Instantiate(prefab, pageContainer);
        // Drops the "(Clone)" suffix Instantiate adds, so the object keeps the prefab's name.
        _currentPageObject.name = prefab.name;
        _currentPageObject.SetActive(true);
        CurrentPage = _currentPageObject.GetComponent<TalbeTo>();
    }

    public PageOptions GetPageOptions()
    {
        return CurrentPageOptions;
    }

    public void UpdateOptionsSlideIndex(int slideIndex)
    {
        // Example: a page on slide 2 calls this with 2, then another page is shown; going back
        // reopens it with start_At_Slide 2. The name-based slide targets are cleared so only the
        // index remains.
        CurrentPageOptions.Add("start_At_Slide", slideIndex);
        CurrentPageOptions.Slide = null;
        CurrentPageOptions.SlideWithHierarchyName = null;
    }

    /// <summary>
    /// Shows the current page again with its options, at the slide it is on.
    /// </summary>
    public void ReloadPage()
    {
        PageUIDefinition pageDef = ConfigManager.Instance.pageConfig.GetPageUIDefinition(CurrentPageState);
        if (pageDef != null)
        {
            // Adds no history entry and reuses the options as they are.
            OpenPage(pageDef, CurrentPageOptions);
        }
    }

    public bool HistoryExists()
    {
        return _history.Count > 0;
    }

    /// <summary>
    /// Shows the last page of the history again; while BlockBackButton is set only a forced call
    /// goes back.
    /// </summary>
    public void GoBackHistory(bool force = false)
    {
        // A forced call ignores BlockBackButton but still does nothing when the history is empty.
        if ((BlockBackButton && !force) || _history.Count == 0)
        {
            return;
        }
        KeyValuePair<PageState, PageOptions> last = _history[_history.Count - 1];
        // The entry is removed before opening, so it is lost even if its page has no definition.
        _history.RemoveAt(_history.Count - 1);
        PageUIDefinition pageDef = ConfigManager.Instance.pageConfig.GetPageUIDefinition(last.Key);
        if (pageDef != null)
        {
            OpenPage(pageDef, last.Value);
        }
    }

    public void ClearHistory()
    {
        _history.Clear();
    }

    public void GoToSlide(int index, bool animate = true)
    {
        if (CurrentUI_Page != null)
        {
            CurrentUI_Page.GoToSlide(index, animate);
        }
    }

    public TopAppBar GetTopBar()
    {
        return topAppBar;
    }

    public void ShowTopBar(bool show)
    {
        if (panelTopBar != null)
        {
            panelTopBar.gameObject.SetActive(show);
        }
    }

    public static void ShowLoadingOverlay(bool hasDimmedBackground = true)
    {
        SetLoadingOverlay(true);
    }

    public static void HideLoadingOverlay()
    {
        SetLoadingOverlay(false);
    }

    private static void SetLoadingOverlay(bool show)
    {
        if (Instance.loadingOverlay != null)
        {
            Instance.loadingOverlay.SetActive(show);
        }
    }

    public static void BlockSliding(bool block = true)
    {
        Instance.SetBlockSliding(block);
    }

    public static void UnblockSliding(bool unblock = true)
    {
        // Inverted: UnblockSliding(false) blocks sliding.
        Instance.SetBlockSliding(!unblock);
    }

    public void SetBlockSliding(bool block)
    {
        if (CurrentUI_Page != null)
        {
            CurrentUI_Page.SetBlockSliding(block);
        }
    }

    public void SetHardBlockSliding(bool block)
    {
        if (CurrentUI_Page != null)
        {
            CurrentUI_Page.SetHardBlockMovement(block);
        }
    }

    public void MoveObjectToEffectLayer(GameObject obj)
    {
        // worldPositionStays keeps the object where it is on screen; no longer a child of the
        // page, it also survives the page being destroyed in OpenPage.
        obj.transform.SetParent(effectLayer, true);
    }

    public void RemoveObjectFromEffectLayer(GameObject obj)
    {
        // Only an object still parented directly to the effect layer is destroyed; one moved
        // elsewhere is left alone.
        if (obj != null && obj.transform.parent == effectLayer)
        {
            Destroy(obj);
        }
    }

    public void ToggleEffectLayerCanvas(bool enable)
    {
        if (effectLayerCanvas != null)
        {
            effectLayerCanvas.enabled = enable;
        }
    }

    /// <summary>
    /// Turns the canvases off and on again so they rebuild after a layout change.
    /// </summary>
    public void RestartCanvases()
    {
        foreach (Canvas canvas in canvases)
        {
            if (canvas != null)
            {
                // Disabling and enabling in the same call forces the rebuild; null entries in the
                // array are skipped.
                canvas.enabled = false;
                canvas.enabled = true;
            }
        }
    }

    public void RestartMainCamCanvas()
    {
        RestartCanvases();
    }

    public void RemoveConnectingText()
    {
        if (connectingText != null)
        {
            Destroy(connectingText);
        }
    }
}
