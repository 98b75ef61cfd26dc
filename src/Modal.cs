using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The modal layer above the pages. It holds one content object at a time: SetContent parents the
/// content under the "Content" child and Show makes the layer visible. The callbacks are one-shot:
/// OnBeforeShow runs in Show, OnBeforeHide/OnHide/OnAfterHide run in Hide, and each is cleared
/// before it runs, so a callback can open the next modal. When the instance is first used, it is
/// created on a persistent GameObject "Modal" (with "ModalBackground", "Content" and "Loading"
/// children) that survives scene loads.
/// </summary>
public class Modal : MonoBehaviour
{
    public Action OnBeforeShow = null;
    public Action OnBeforeHide = null;
    public Action OnHide = null;
    public Action OnAfterHide = null;

    /// <summary>
    /// True while a content is shown.
    /// </summary>
    public bool IsVisible { get; private set; }

    /// <summary>
    /// The content set last; null once hidden.
    /// </summary>
    public GameObject CurrentContent { get; private set; }

    Canvas _canvas;
    Transform _background;
    Transform _contentHolder;
    GameObject _loading;
    bool _closeOnBackgroundTap;

    static Modal _instance = null;

    public static bool IsInstantiated
    {
        get { return _instance != null; }
    }

    public static Modal Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<Modal>();
            }
            if (_instance == null)
            {
                GameObject go = new GameObject("Modal", typeof(RectTransform));

                _instance = go.AddComponent<Modal>();

                if (_instance != null)
                    DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        Build();
        if (!IsVisible)
        {
            gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    /// <summary>
    /// Finds the layer's canvas and children, making whichever is missing.
    /// </summary>
    void Build()
    {
        if (_canvas != null)
        {
            return;
        }
        _canvas = GetComponent<Canvas>();
        if (_canvas == null)
        {
            _canvas = gameObject.AddComponent<Canvas>();
        }

        _background = transform.Find("ModalBackground");
        if (_background == null)
        {
            GameObject background = new GameObject("ModalBackground", typeof(RectTransform));
            background.transform.SetParent(transform, false);
            background.AddComponent<Image>();
            background.AddComponent<Button>();
            _background = background.transform;
        }
        Button backgroundButton = _background.GetComponent<Button>();
        if (backgroundButton != null)
        {
            backgroundButton.onClick.AddListener(OnBackgroundTap);
        }

        _contentHolder = transform.Find("Content");
        if (_contentHolder == null)
        {
            GameObject holder = new GameObject("Content", typeof(RectTransform));
            holder.transform.SetParent(transform, false);
            _contentHolder = holder.transform;
        }

        Transform loading = transform.Find("Loading");
        if (loading == null)
        {
            GameObject loadingObject = new GameObject("Loading", typeof(RectTransform));
            loadingObject.transform.SetParent(transform, false);
            loading = loadingObject.transform;
        }
        _loading = loading.gameObject;
        _loading.SetActive(false);
    }

    /// <summary>
    /// Puts the content under the modal's content holder, replacing (and destroying) the previous
    /// one. The content shows on the next Show.
    /// </summary>
    public Modal SetContent(GameObject content)
    {
        Build();
        if (CurrentContent != null && CurrentContent != content)
        {
            Destroy(CurrentContent);
        }
        CurrentContent = content;
        if (content != null)
        {
            content.transform.SetParent(_contentHolder, false);
        }
        return this;
    }

    /// <summary>
    /// Shows the layer with its content. With closeOnBackgroundTap, a tap on the background
    /// outside the content hides the modal.
    /// </summary>
    public void Show(bool closeOnBackgroundTap = true)
    {
        Build();
        AlreRix.Log("MODAL SHOW", CurrentContent != null ? CurrentContent.name : "no content");
        _closeOnBackgroundTap = closeOnBackgroundTap;

        gameObject.SetActive(true);
        _canvas.enabled = true;
        _background.gameObject.SetActive(true);
        if (CurrentContent != null)
        {
            CurrentContent.SetActive(true);
        }

        Action beforeShow = OnBeforeShow;
        OnBeforeShow = null;
        if (beforeShow != null)
        {
            beforeShow();
        }

        IsVisible = true;
    }

    /// <summary>
    /// Hides the layer and destroys its content. OnBeforeHide runs while the content is still
    /// there, then OnHide and OnAfterHide once the modal is closed.
    /// </summary>
    public void Hide()
    {
        if (!IsVisible && CurrentContent == null)
        {
            HideLoading();
            return;
        }
        AlreRix.Log("MODAL HIDE", CurrentContent != null ? CurrentContent.name : "no content");

        Action beforeHide = OnBeforeHide;
        OnBeforeHide = null;
        if (beforeHide != null)
        {
            beforeHide();
        }

        GameObject oldContent = CurrentContent;
        CurrentContent = null;
        IsVisible = false;
        if (oldContent != null)
        {
            Destroy(oldContent);
        }
        _loading.SetActive(false);
        gameObject.SetActive(false);

        Action onHide = OnHide;
        Action afterHide = OnAfterHide;
        OnHide = null;
        OnAfterHide = null;
        if (onHide != null)
        {
            onHide();
        }
        if (afterHide != null)
        {
            afterHide();
        }
    }

    /// <summary>
    /// Shows the loading child above the content, opening the layer if it is closed.
    /// </summary>
    public void ShowLoading()
    {
        Build();
        gameObject.SetActive(true);
        _loading.SetActive(true);
        _loading.transform.SetAsLastSibling();
    }

    /// <summary>
    /// Hides the loading child; the layer closes too when no content is shown.
    /// </summary>
    public void HideLoading()
    {
        Build();
        _loading.SetActive(false);
        if (!IsVisible)
        {
            gameObject.SetActive(false);
        }
    }

    public void DisableOwnCanvas()
    {
        Build();
        _canvas.enabled = false;
    }

    public void EnabledOwnCanvas()
    {
        Build();
        _canvas.enabled = true;
    }

    /// <summary>
    /// Turns the canvas off and on so it is rebuilt with the content's new layout.
    /// </summary>
    public void RestartOwnCanvas()
    {
        DisableOwnCanvas();
        EnabledOwnCanvas();
    }

    void OnBackgroundTap()
    {
        if (IsVisible && _closeOnBackgroundTap)
        {
            Hide();
        }
    }
}
