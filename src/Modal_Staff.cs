using System;
using UnityEngine;

/// <summary>
/// The layer of the "staff says" dialogs (a staff member, a text and buttons), kept apart from
/// Modal so a staff dialog can show over a modal. It holds one content at a time: SetContent
/// parents it under the "Content" child, Show shows it. OnBeforeShow runs in Show and OnHide in
/// Hide, each cleared before it runs. When the instance is first used, it is created on a
/// persistent GameObject "Modal_Staff" that survives scene loads.
/// </summary>
public class Modal_Staff : MonoBehaviour
{
    public Action OnBeforeShow = null;
    public Action OnHide = null;

    /// <summary>
    /// True while a staff dialog is shown.
    /// </summary>
    public bool IsVisible { get; private set; }

    Transform _contentHolder;
    GameObject _content;

    static Modal_Staff _instance = null;

    public static bool IsInstantiated
    {
        get { return _instance != null; }
    }

    public static Modal_Staff Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<Modal_Staff>();
            }
            if (_instance == null)
            {
                GameObject go = new GameObject("Modal_Staff", typeof(RectTransform));

                _instance = go.AddComponent<Modal_Staff>();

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

    void Build()
    {
        if (_contentHolder != null)
        {
            return;
        }
        _contentHolder = transform.Find("Content");
        if (_contentHolder == null)
        {
            GameObject holder = new GameObject("Content", typeof(RectTransform));
            holder.transform.SetParent(transform, false);
            _contentHolder = holder.transform;
        }
    }

    /// <summary>
    /// Puts the dialog under the content holder, replacing (and destroying) the previous one.
    /// </summary>
    public Modal_Staff SetContent(GameObject content)
    {
        Build();
        if (_content != null && _content != content)
        {
            Destroy(_content);
        }
        _content = content;
        if (content != null)
        {
            content.transform.SetParent(_contentHolder, false);
        }
        return this;
    }

    public void Show()
    {
        Build();
        AlreRix.Log("STAFF MODAL SHOW", _content != null ? _content.name : "no content");
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
        if (_content != null)
        {
            _content.SetActive(true);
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
    /// Closes the dialog and destroys it, then runs OnHide.
    /// </summary>
    public void Hide()
    {
        if (!IsVisible && _content == null)
        {
            return;
        }
        AlreRix.Log("STAFF MODAL HIDE", _content != null ? _content.name : "no content");
        Close();

        Action onHide = OnHide;
        OnHide = null;
        if (onHide != null)
        {
            onHide();
        }
    }

    /// <summary>
    /// Closes the dialog without running OnHide and drops the pending callbacks, so the step the
    /// dialog stood for can be retried from a clean state.
    /// </summary>
    public void Reset()
    {
        AlreRix.Log("STAFF MODAL RESET");
        Close();
        OnBeforeShow = null;
        OnHide = null;
    }

    void Close()
    {
        GameObject oldContent = _content;
        _content = null;
        IsVisible = false;
        if (oldContent != null)
        {
            Destroy(oldContent);
        }
        gameObject.SetActive(false);
    }
}
