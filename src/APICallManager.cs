using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Sends the game's calls to Config.API_URL + "/" + path as form posts carrying the user's token,
/// and hands the answer's JSON to the caller. Post tries a lost call again before it gives up;
/// PostNoRepost gives up at once; both then show the lost-connection modal. PostSilent never
/// touches the UI. What an answer carries for the whole game is handed on where it lands (Share).
/// </summary>
public class APICallManager : MonoBehaviour
{
    private const int REPOST_ATTEMPTS = 3;
    private const float REPOST_WAIT = 1f;

    // The answers whose data.cash and data.credits are the club's cash and the user's credits
    // (club/get-cash-buy's data.cash is the injection's amount, club/get-club's the shown club's).
    private static readonly string[] BALANCE_PATHS = { "user/session-info", "club/buy-cash", "player/sell-player", "club/sign-sponsor", "user/claim-message", "user/claim-friend-gifts", "get/engagement", ShopManager.PURCHASE_PATH };

    private static APICallManager _instance;
    private string _apiUrl;

    /// <summary>
    /// What GetTexture hands back: the finished request and the texture it loaded.
    /// </summary>
    public class Request
    {
        public UnityWebRequest UWRequest { get; private set; }
        public string error { get; private set; }
        public Texture2D texture { get; private set; }

        public Request(UnityWebRequest request, Texture2D texture)
        {
            UWRequest = request;
            error = request.error;
            this.texture = texture;
        }
    }

    public static APICallManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<APICallManager>();
            }
            if (_instance == null)
            {
                _instance = new GameObject("APICallManager").AddComponent<APICallManager>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
        ResetDOMAIN();
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Reads Config.API_URL again after Config.SetDomain.
    /// </summary>
    public void ResetDOMAIN()
    {
        _apiUrl = Config.API_URL;
    }

    public void Post(Dictionary<string, string> data, string path, Action<JObject> onSuccess, Action<string> onFail = null)
    {
        StartCoroutine(Send(data, path, onSuccess, onFail, REPOST_ATTEMPTS, true));
    }

    public void Post(WWWForm form, string path, Action<JObject> onSuccess, Action<string> onFail = null)
    {
        string token = DataManager.Instance.ApiToken;
        if (!string.IsNullOrEmpty(token))
        {
            form.AddField("token", token);
        }
        StartCoroutine(Receive(UnityWebRequest.Post(_apiUrl + "/" + path, form), path, onSuccess, onFail));
    }

    public void PostNoRepost(Dictionary<string, string> data, string path, Action<JObject> onSuccess = null, Action<string> onFail = null)
    {
        StartCoroutine(Send(data, path, onSuccess, onFail, 1, true));
    }

    public void PostSilent(Dictionary<string, string> data, string path, Action<JObject> onSuccess, Action<string> onFail = null)
    {
        StartCoroutine(Send(data, path, onSuccess, onFail, 1, false));
    }

    public void PostSilent(string path, Action<JObject> onSuccess, Action<string> onFail)
    {
        PostSilent(new Dictionary<string, string>(), path, onSuccess, onFail);
    }

    public void PostSilent(JObject data, string path, Action<JObject> onSuccess, Action<string> onFail)
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();
        if (data != null)
        {
            foreach (KeyValuePair<string, JToken> pair in data)
            {
                fields[pair.Key] = pair.Value.Type == JTokenType.String ? pair.Value.ToObject<string>() : pair.Value.ToString(Newtonsoft.Json.Formatting.None);
            }
        }
        PostSilent(fields, path, onSuccess, onFail);
    }

    public void Get(string path, Action<JObject> onSuccess, Action<string> onFail = null)
    {
        StartCoroutine(Receive(UnityWebRequest.Get(GetUrl(path, null)), path, onSuccess, onFail));
    }

    public void GetTexture(Dictionary<string, string> data, string path, Action<Request> onSuccess, Action<string> onFail = null)
    {
        StartCoroutine(ReceiveTexture(GetUrl(path, data), onSuccess, onFail));
    }

    private string GetUrl(string path, Dictionary<string, string> data)
    {
        Dictionary<string, string> fields = WithToken(data);
        List<string> query = new List<string>();
        foreach (KeyValuePair<string, string> pair in fields)
        {
            query.Add(Uri.EscapeDataString(pair.Key) + "=" + Uri.EscapeDataString(pair.Value ?? string.Empty));
        }
        return _apiUrl + "/" + path + (query.Count > 0 ? "?" + string.Join("&", query.ToArray()) : string.Empty);
    }

    private Dictionary<string, string> WithToken(Dictionary<string, string> data)
    {
        Dictionary<string, string> fields = data != null ? new Dictionary<string, string>(data) : new Dictionary<string, string>();
        string token = DataManager.Instance.ApiToken;
        if (!string.IsNullOrEmpty(token) && !fields.ContainsKey("token"))
        {
            fields["token"] = token;
        }
        return fields;
    }

    private IEnumerator Send(Dictionary<string, string> data, string path, Action<JObject> onSuccess, Action<string> onFail, int attempts, bool showErrors)
    {
        for (int attempt = 1; attempt <= attempts; attempt++)
        {
            WWWForm form = new WWWForm();
            foreach (KeyValuePair<string, string> pair in WithToken(data))
            {
                form.AddField(pair.Key, pair.Value ?? string.Empty);
            }
            UnityWebRequest request = UnityWebRequest.Post(_apiUrl + "/" + path, form);
            yield return request.SendWebRequest();
            if (!request.isNetworkError)
            {
                Answer(request, path, onSuccess, onFail, showErrors);
                yield break;
            }
            AlreRix.Log("API call lost", path, request.error);
            if (attempt < attempts)
            {
                yield return new WaitForSeconds(REPOST_WAIT);
            }
            else
            {
                if (showErrors)
                {
                    ConfigManager.Instance.modalConfig.PopLostConnection();
                }
                if (onFail != null)
                {
                    onFail(request.error);
                }
            }
        }
    }

    private IEnumerator Receive(UnityWebRequest request, string path, Action<JObject> onSuccess, Action<string> onFail)
    {
        yield return request.SendWebRequest();
        if (request.isNetworkError)
        {
            ConfigManager.Instance.modalConfig.PopLostConnection();
            if (onFail != null)
            {
                onFail(request.error);
            }
            yield break;
        }
        Answer(request, path, onSuccess, onFail, true);
    }

    private IEnumerator ReceiveTexture(string url, Action<Request> onSuccess, Action<string> onFail)
    {
        UnityWebRequest request = UnityWebRequestTexture.GetTexture(url);
        yield return request.SendWebRequest();
        if (request.isNetworkError || request.isHttpError)
        {
            if (onFail != null)
            {
                onFail(request.error);
            }
            yield break;
        }
        if (onSuccess != null)
        {
            onSuccess(new Request(request, DownloadHandlerTexture.GetContent(request)));
        }
    }

    /// <summary>
    /// An answer that is not JSON, or an HTTP error, goes to onFail (or to the error modal when
    /// the caller has no onFail and errors are shown); a JSON answer goes to onSuccess, which reads
    /// its "error" key itself.
    /// </summary>
    private void Answer(UnityWebRequest request, string path, Action<JObject> onSuccess, Action<string> onFail, bool showErrors)
    {
        JObject result = null;
        try
        {
            result = JObject.Parse(request.downloadHandler.text);
        }
        catch (Exception)
        {
            result = null;
        }
        if (request.isHttpError || result == null)
        {
            string error = result != null && result["error"] != null ? result["error"].ToString() : request.error;
            AlreRix.Log("API call failed", path, error);
            if (onFail != null)
            {
                onFail(error);
            }
            else if (showErrors)
            {
                ConfigManager.Instance.modalConfig.PopErrorMessage(error);
            }
            return;
        }
        if (onSuccess != null)
        {
            onSuccess(result);
        }
        Share(path, result["data"] as JObject);
    }

    /// <summary>
    /// The balances of the BALANCE_PATHS answers go to DataManager, and the top bar counts to
    /// them; the menu badges' flags ("alerts") go to Alerts and the live matches
    /// ("live_matches") to the burger menu, as the login and session answers carry them.
    /// </summary>
    private void Share(string path, JObject data)
    {
        if (data == null)
        {
            return;
        }
        if (Array.IndexOf(BALANCE_PATHS, path) >= 0)
        {
            if (data["cash"] != null)
            {
                DataManager.Instance.SetCash(data["cash"].ToObject<long>());
            }
            if (data["credits"] != null)
            {
                DataManager.Instance.SetPro(data["credits"].ToObject<long>());
            }
            PageManager.Instance.GetTopBar().UpdateCurrencies();
        }
        if (data["alerts"] != null)
        {
            Alerts.UpdateAlerts(data["alerts"]);
        }
        if (data["live_matches"] != null)
        {
            PageManager.Instance.burgerMenu.LiveMatchNotif(data["live_matches"].HasValues, data["live_matches"] as JArray);
        }
    }
}
