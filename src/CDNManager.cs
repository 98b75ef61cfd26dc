using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Loads images from the CDN (Config.CDN_URL + path) into UI Images. Loaded sprites are kept by
/// URL, so a second request for the same image does not download it again. When an image cannot
/// be had, the Image gets a blank placeholder sprite and the request reports the failure. When the
/// instance is first used, it is created on a persistent GameObject that survives scene loads.
/// </summary>
public class CDNManager : MonoBehaviour
{
    /// <summary>
    /// Logs each download when set.
    /// </summary>
    public static bool DEBUG = false;

    /// <summary>
    /// One image load: OnSuccess and OnFail add the handlers of its outcome and return the same
    /// request, so they chain. A handler added after the outcome is known runs at once.
    /// </summary>
    public class ImageRequest
    {
        private bool _done;
        private bool _succeeded;
        private string _error;
        private long _code;
        private Action _onSuccess;
        private Action<string, long> _onFail;

        public ImageRequest OnSuccess(Action onSuccess)
        {
            if (_done)
            {
                if (_succeeded && onSuccess != null)
                {
                    onSuccess();
                }
            }
            else
            {
                _onSuccess += onSuccess;
            }
            return this;
        }

        /// <summary>
        /// The handler gets the error text and the HTTP response code (0 when no answer came).
        /// </summary>
        public ImageRequest OnFail(Action<string, long> onFail)
        {
            if (_done)
            {
                if (!_succeeded && onFail != null)
                {
                    onFail(_error, _code);
                }
            }
            else
            {
                _onFail += onFail;
            }
            return this;
        }

        internal void Succeed()
        {
            _done = true;
            _succeeded = true;
            Action handler = _onSuccess;
            _onSuccess = null;
            _onFail = null;
            if (handler != null)
            {
                handler();
            }
        }

        internal void Fail(string error, long code)
        {
            _done = true;
            _succeeded = false;
            _error = error;
            _code = code;
            Action<string, long> handler = _onFail;
            _onSuccess = null;
            _onFail = null;
            if (handler != null)
            {
                handler(error, code);
            }
        }
    }

    private readonly Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();
    private Sprite _placeholder;

    static CDNManager _instance = null;

    public static CDNManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CDNManager>();
            }
            if (_instance == null)
            {
                GameObject go = new GameObject();
                go.name = "CDNManager";

                _instance = go.AddComponent<CDNManager>();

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
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    /// <summary>
    /// Loads the image at the CDN path (or at a full URL) and puts it in image as a sprite.
    /// </summary>
    public ImageRequest SetImageSprite(string path, Image image)
    {
        ImageRequest request = new ImageRequest();
        string url = GetUrl(path);

        Sprite cached;
        if (_sprites.TryGetValue(url, out cached) && cached != null)
        {
            if (DEBUG) AlreRix.Log("CDN CACHED", url);
            if (image != null)
            {
                image.sprite = cached;
            }
            request.Succeed();
            return request;
        }

        StartCoroutine(LoadSprite(url, image, request));
        return request;
    }

    private static string GetUrl(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return Config.CDN_URL;
        }
        if (path.StartsWith("http://") || path.StartsWith("https://"))
        {
            return path;
        }
        return Config.CDN_URL.TrimEnd('/') + "/" + path.TrimStart('/');
    }

    private IEnumerator LoadSprite(string url, Image image, ImageRequest request)
    {
        if (DEBUG) AlreRix.Log("CDN LOAD", url);

        UnityWebRequest webRequest = UnityWebRequestTexture.GetTexture(url);
        yield return webRequest.SendWebRequest();

        Texture2D texture = null;
        string error = null;
        if (webRequest.isNetworkError || webRequest.isHttpError)
        {
            error = webRequest.error;
        }
        else
        {
            try
            {
                texture = DownloadHandlerTexture.GetContent(webRequest);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            if (texture == null && error == null)
            {
                error = "no image at " + url;
            }
        }

        if (texture == null)
        {
            if (DEBUG) AlreRix.LogError("CDN FAIL", url, error, webRequest.responseCode);
            if (image != null)
            {
                image.sprite = GetPlaceholder();
            }
            request.Fail(error, webRequest.responseCode);
            yield break;
        }

        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100.0f);
        _sprites[url] = sprite;
        if (DEBUG) AlreRix.Log("CDN DONE", url, texture.width, texture.height);
        if (image != null)
        {
            image.sprite = sprite;
        }
        request.Succeed();
    }

    private Sprite GetPlaceholder()
    {
        if (_placeholder == null)
        {
            Texture2D blank = new Texture2D(2, 2);
            _placeholder = Sprite.Create(blank, new Rect(0, 0, blank.width, blank.height), new Vector2(0.5f, 0.5f), 100.0f);
        }
        return _placeholder;
    }
}
