using UnityEngine;

/// <summary>
/// Runs the app after AppInitializer: the server choice or the connecting page first, then the
/// page the login leads to.
/// </summary>
public class AppManager : MonoBehaviour
{
    private static AppManager _instance;

    public bool IsIntestingMode { get; set; }

    /// <summary>
    /// The Facebook sign-in, invites and gift requests.
    /// </summary>
    public Trophy_Facebook faceBookModule;

    /// <summary>
    /// The page LoginManager opens once the club is loaded.
    /// </summary>
    public PageState FirstPageAfterLogin { get; set; }

    public static AppManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AppManager>();
            }
            if (_instance == null)
            {
                _instance = new GameObject("AppManager").AddComponent<AppManager>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
        FirstPageAfterLogin = PageState.Page_Next_Match;
        faceBookModule = gameObject.AddComponent<Trophy_Facebook>();
        DontDestroyOnLoad(gameObject);
    }

    public void StartApp(bool serverSelectMode)
    {
        if (serverSelectMode)
        {
            PageManager.Instance.ShowPage(PageState.Page_ServerSelect, null, false);
        }
        else
        {
            GoToLoginPage();
        }
    }

    public void GoToLoginPage()
    {
        PageManager.Instance.ShowPage(PageState.Page_Connecting, null, false);
    }

    public void PopErrorMessage(string error, bool addRedirect = false)
    {
        ConfigManager.Instance.modalConfig.PopErrorMessage(error, addRedirect);
    }

    public static void SendErrorLogSimple(string title, string details)
    {
        Debug.LogError(title + ": " + details);
    }
}
