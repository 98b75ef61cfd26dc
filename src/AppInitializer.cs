/*
 * Drives app start-up from a loading screen: the Start coroutine reads each manager's Instance one
 * frame at a time, advancing a loading bar after each step, then takes either a testing path or a
 * normal path before calling StartApp and destroying its own object. OnEnable runs first, showing
 * the loading image and hiding the live page manager. The testing path sets tokens and the testing
 * flag on the managers, enables page cameras and can open a test page directly. A one-time
 * app-start log is posted on first launch, guarded by a PlayerPrefs flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Linq;

[Serializable]
public class AppInitializer :
MonoBehaviour {
  /// <summary>
  /// PlayerPrefs key; once set to 1, later launches skip the app-start log post.
  /// </summary>
  private const string PLAYERPREF_LOG_APPSTART = "app_start_logged";
  public PageState[] pagesToPreload;
  [SerializeField] public string accessToken;
  [SerializeField] public string mobileToken;
  public PageState firstPage;
  public string firstSlide;
  public GameObject LiveTestPage;
  public GameObject LivePageManager;
  public PageState liveTestPageState;
  public bool serverSelectgMode;
  [SerializeField]
  public bool isInTestingMode;
  [SerializeField]
  public bool isTestOption_1;
  [SerializeField]
  public bool isTestOption_2;
  [SerializeField]
  public bool isTestOption_3;
  [SerializeField]
  public bool isPreviousTestOption_1;
  [SerializeField]
  public bool isPreviousTestOption_2;
  [SerializeField]
  public bool isPreviousTestOption_3;
  private DataManager dataManager;
  private ConfigManager configManager;
  private AppManager appManager;
  private APICallManager apiCallManager;
  private PageManager pageManager;
  private ShopManager shopManager;
  private PhotoShoot photoShoot;
  private SoundManager soundManager;
  //Use variables for Loading bar
  private float _loadCounter;
  /// <summary>
  /// Expected number of UpdateLoader calls: the testing path makes seven, filling the bar exactly,
  /// and the normal path makes eight.
  /// </summary>
  private float _loadItems = 7f;
  private RectTransform _loaderBar;
  void OnEnable() {
    CDNManager.DEBUG = Config.DEBUG;
    // The first child is taken to be the loading image and shown as soon as this object is
    // enabled.
    Transform loadingImage = gameObject.transform.GetChild(0);
    if (loadingImage != null) {
      loadingImage.gameObject.SetActive(true);
    }
    if (LivePageManager != null) {
      LivePageManager.SetActive(false);
    }
  }
  IEnumerator Start() {
    // Each yield return null waits one frame, so the loading bar can redraw between start-up
    // steps.
    yield return null;
    apiCallManager = APICallManager.Instance;
    if (PlayerPrefs.GetInt(PLAYERPREF_LOG_APPSTART, 0) == 0) {
      apiCallManager.PostSilent("public/log-app-start", null, null);
      PlayerPrefs.SetInt(PLAYERPREF_LOG_APPSTART, 1);
    }
    dataManager = DataManager.Instance;
    UpdateLoader();
    yield return null;
    // The config manager comes from a Resources prefab, so it is instantiated before
    // ConfigManager.Instance is read.
    Instantiate(Resources.Load("Managers/_ConfigManager", typeof(GameObject)));
    configManager = ConfigManager.Instance;
    UpdateLoader();
    yield return null;
    appManager = AppManager.Instance;
    UpdateLoader();
    yield return null;
    shopManager = ShopManager.Instance;
    UpdateLoader();
    yield return null;
    if (isInTestingMode)
    {
      if (LiveTestPage != null)
      {
        // LiveTestPage must carry a TalbeTo component, or this line throws.
        liveTestPageState = LiveTestPage.transform.GetComponent<TalbeTo>().pageState;
      }
      appManager.IsIntestingMode = true;
      dataManager.IsIntestingMode = true;
      dataManager.FacebookToken = accessToken;
      dataManager.ApiToken = mobileToken;
      apiCallManager = APICallManager.Instance;
      if (LivePageManager != null) {
        LivePageManager.SetActive(false);
      }
      pageManager = PageManager.Instance;
      // In testing mode every camera under the PageManager object is switched on.
      Camera[] cameras = pageManager.gameObject.GetComponentsInChildren<Camera>();
      foreach (Camera cameramanager in cameras)
      {
        cameramanager.enabled = true;
      }
      UpdateLoader();
      yield return null;
      photoShoot = PhotoShoot.Instance;
      UpdateLoader();
      yield return null;
      soundManager = SoundManager.Instance;
      UpdateLoader();
      yield return null;
      configManager.pageConfig.PreLoadPagePrefabs(pagesToPreload);
      // liveTestPageState is only overwritten when LiveTestPage is assigned; otherwise the
      // inspector value is used.
      if(liveTestPageState != PageState.None)
      {
        configManager.pageConfig.AddPagePrefabToPreloadList(liveTestPageState, LiveTestPage);
        // With isTestOption_1 the test page is shown at once and StartApp is not called.
        if (isTestOption_1) {
          PageManager.Instance.ShowPage(liveTestPageState, true, 0);
        } else {
          appManager.StartApp(serverSelectgMode);
        }
      }
      else
      {
        Debug.LogWarning("No PageState has been defined yet for this TestPage, check UI_Page/PageState... Or there is no TestPage");
        appManager.StartApp(serverSelectgMode);
      }
    }
    else
    {
      appManager.IsIntestingMode = false;
      dataManager.IsIntestingMode = false;
      dataManager.FacebookToken = string.Empty;
      UpdateLoader();
      yield return null;
      pageManager = PageManager.Instance;
      UpdateLoader();
      yield return null;
      photoShoot = PhotoShoot.Instance;
      soundManager = SoundManager.Instance;
      UpdateLoader();
      yield return null;
      configManager.pageConfig.PreLoadPagePrefabs(pagesToPreload);
      UpdateLoader();
      yield return null;
      appManager.StartApp(serverSelectgMode);
    }
    // Runs after either path, so this initializer and its loading screen are removed once the app
    // has started.
    Destroy(this.gameObject);
  }
  private string UpdateLoader() {
    _loadCounter += 1f;
    if (_loaderBar == null) {
      // The bar is looked up by name once and cached; if it is never found, only the counter
      // advances.
      Transform retVal = gameObject.transform.FindChildDeep("LoaderBar");
      if (retVal != null) {
        _loaderBar = retVal.GetComponent<RectTransform>();
      }
    }
    if (_loaderBar == null)
      return null;
    // Width is the parent's width times the progress fraction; with a 700-wide parent after three
    // calls, 700 × 3/7 = 300.
    _loaderBar.sizeDelta = new Vector2(
        _loaderBar.parent.GetComponent<RectTransform>().sizeDelta.x * (_loadCounter/_loadItems),
        _loaderBar.sizeDelta.y
    );
    return null;
  }
}
