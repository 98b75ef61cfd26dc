using System;
using System.Collections.Concurrent;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace CymeTia
{
    /// <summary>
    /// The live match feed: a websocket to the live-match service that, once open, takes a
    /// subscription to one match and then streams that match's minutes as JSON messages.
    ///
    /// Protocol (JSON text frames). The client sends
    ///   {"cmd":"subscribe","app":APP,"match_id":ID,"club_id":CLUB,"lang":LANG}
    ///   {"cmd":"skip","app":APP,"match_id":ID}
    /// and the service answers
    ///   {"event":"subscribed","match_id":ID}   a confirmed subscription (raised as OnSubscribe)
    ///   {"event":"match","data":{...}}          one feed message (its data raised as OnMessage)
    ///   {"event":"error","error":TEXT}          a refused request (kept for the state report)
    ///
    /// The socket is read on a background task; what it receives is queued and the events are
    /// raised from Update, so their handlers run on the main thread in frames.
    /// </summary>
    public class LiveMatchConnection : MonoBehaviour
    {
        public const string STATE_CLOSED = "Closed";
        public const string STATE_CONNECTING = "Connecting";
        public const string STATE_OPEN = "Open";
        public const string STATE_SUBSCRIBING = "Subscribing";
        public const string STATE_SUBSCRIBED = "Subscribed";

        /// <summary>
        /// The path of the feed on the API host, when Init is given no address.
        /// </summary>
        public const string FEED_PATH = "/live";

        public static bool DEBUG = false;

        private static LiveMatchConnection _instance;

        public static LiveMatchConnection Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<LiveMatchConnection>();
                }
                if (_instance == null)
                {
                    GameObject go = new GameObject("LiveMatchConnection");
                    _instance = go.AddComponent<LiveMatchConnection>();
                    DontDestroyOnLoad(go);
                }
                return _instance;
            }
        }

        /// <summary>
        /// The socket is open; the match subscription can be sent.
        /// </summary>
        public event Action OnOpen;

        /// <summary>
        /// The service confirmed a subscription; the text is its reply.
        /// </summary>
        public event Action<string> OnSubscribe;

        /// <summary>
        /// One message of the subscribed match's feed (JSON text).
        /// </summary>
        public event Action<string> OnMessage;

        private enum Kind { Opened, Text, Closed }

        private struct Incoming
        {
            public int socketId;
            public Kind kind;
            public string text;
        }

        private readonly ConcurrentQueue<Incoming> _incoming = new ConcurrentQueue<Incoming>();
        private readonly object _sendLock = new object();

        private string _appId;
        private string _serverUrl;
        private string _state = STATE_CLOSED;
        private string _lastError;

        private ClientWebSocket _socket;
        private CancellationTokenSource _cancel;
        private Task _sending = Task.CompletedTask;
        private int _socketId;

        private void Awake()
        {
            if (_instance == null)
            {
                _instance = this;
            }
        }

        /// <summary>
        /// Sets the app id the service knows this game by, and the service address (null: the
        /// feed path on the host of Config.API_DOMAIN, ws:// for http and wss:// for https).
        /// </summary>
        public void Init(string appId, string serverUrl)
        {
            _appId = appId;
            _serverUrl = serverUrl;
        }

        /// <summary>
        /// The state: Closed, Connecting, Open, Subscribing or Subscribed.
        /// </summary>
        public string State
        {
            get { return _state; }
        }

        /// <summary>
        /// True while the service owes an answer (to the connect or to a subscription) and nothing
        /// has arrived yet.
        /// </summary>
        public bool WaitingForService
        {
            get { return (_state == STATE_CONNECTING || _state == STATE_SUBSCRIBING) && _incoming.IsEmpty; }
        }

        /// <summary>
        /// Opens the socket (a socket already open is closed first). OnOpen is raised once it is
        /// open; a failed attempt leaves the state closed with the reason.
        /// </summary>
        public void Connect()
        {
            Close();

            Uri uri;
            try
            {
                uri = FeedUri();
            }
            catch (Exception e)
            {
                _lastError = "bad live match address: " + e.Message;
                if (DEBUG) Debug.Log("LiveMatchConnection: " + _lastError);
                return;
            }

            int id = ++_socketId;
            ClientWebSocket socket = new ClientWebSocket();
            CancellationTokenSource cancel = new CancellationTokenSource();
            _socket = socket;
            _cancel = cancel;
            _sending = Task.CompletedTask;
            _state = STATE_CONNECTING;
            _lastError = null;
            if (DEBUG) Debug.Log("LiveMatchConnection " + _appId + ": connecting to " + uri);

            Task.Run(() => Run(socket, uri, id, cancel.Token));
        }

        private Uri FeedUri()
        {
            string url = _serverUrl;
            if (string.IsNullOrEmpty(url))
            {
                UriBuilder api = new UriBuilder(Config.API_DOMAIN);
                api.Scheme = api.Scheme == "https" ? "wss" : "ws";
                api.Path = FEED_PATH;
                url = api.Uri.GetLeftPart(UriPartial.Path);
            }
            if (!string.IsNullOrEmpty(_appId))
            {
                url += (url.Contains("?") ? "&" : "?") + "app=" + Uri.EscapeDataString(_appId);
            }
            return new Uri(url);
        }

        private async Task Run(ClientWebSocket socket, Uri uri, int id, CancellationToken cancel)
        {
            string reason = "closed by the service";
            try
            {
                await socket.ConnectAsync(uri, cancel);
                _incoming.Enqueue(new Incoming { socketId = id, kind = Kind.Opened });

                byte[] buffer = new byte[8192];
                StringBuilder text = new StringBuilder();
                while (socket.State == WebSocketState.Open)
                {
                    WebSocketReceiveResult result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), cancel);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        reason = "closed by the service" + (string.IsNullOrEmpty(result.CloseStatusDescription) ? "" : ": " + result.CloseStatusDescription);
                        break;
                    }
                    text.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                    if (result.EndOfMessage)
                    {
                        _incoming.Enqueue(new Incoming { socketId = id, kind = Kind.Text, text = text.ToString() });
                        text.Clear();
                    }
                }
            }
            catch (Exception e)
            {
                reason = cancel.IsCancellationRequested ? "closed" : "live match service not reachable: " + uri.GetLeftPart(UriPartial.Path) + " (" + e.Message + ")";
            }
            _incoming.Enqueue(new Incoming { socketId = id, kind = Kind.Closed, text = reason });
        }

        /// <summary>
        /// Raises what the socket received since the last frame, in arrival order. What a socket
        /// closed since then received is dropped.
        /// </summary>
        private void Update()
        {
            Incoming item;
            while (_incoming.TryDequeue(out item))
            {
                if (item.socketId != _socketId)
                {
                    continue;
                }
                switch (item.kind)
                {
                    case Kind.Opened:
                        _state = STATE_OPEN;
                        if (OnOpen != null) OnOpen();
                        break;
                    case Kind.Closed:
                        _state = STATE_CLOSED;
                        _lastError = item.text;
                        if (DEBUG) Debug.Log("LiveMatchConnection: " + item.text);
                        break;
                    case Kind.Text:
                        Receive(item.text);
                        break;
                }
            }
        }

        private void Receive(string text)
        {
            if (DEBUG) Debug.Log("LiveMatchConnection received: " + text);
            JObject message;
            try
            {
                message = JObject.Parse(text);
            }
            catch (Exception e)
            {
                Debug.LogWarning("LiveMatchConnection: unreadable message (" + e.Message + ")");
                return;
            }

            string kind = (string)message["event"];
            if (kind == "subscribed")
            {
                _state = STATE_SUBSCRIBED;
                if (OnSubscribe != null) OnSubscribe(text);
            }
            else if (kind == "match")
            {
                JToken data = message["data"];
                if (data != null && OnMessage != null) OnMessage(data.ToString(Newtonsoft.Json.Formatting.None));
            }
            else if (kind == "error")
            {
                _lastError = (string)message["error"];
                if (DEBUG) Debug.Log("LiveMatchConnection error: " + _lastError);
            }
        }

        /// <summary>
        /// Asks for one match's feed, for the given club and language. The service confirms with
        /// OnSubscribe, then sends the match's messages. Dropped when the socket is not open.
        /// </summary>
        public void Subscribe(string matchId, string clubId, string language)
        {
            JObject cmd = new JObject { { "cmd", "subscribe" }, { "app", _appId }, { "match_id", matchId }, { "club_id", clubId }, { "lang", language } };
            if (Send(cmd))
            {
                _state = STATE_SUBSCRIBING;
            }
        }

        /// <summary>
        /// Asks the service to play the rest of the match at once; it answers with the whole match
        /// as a catch-up message. Dropped when the socket is not open.
        /// </summary>
        public void Skip(string matchId)
        {
            Send(new JObject { { "cmd", "skip" }, { "app", _appId }, { "match_id", matchId } });
        }

        private bool Send(JObject cmd)
        {
            ClientWebSocket socket = _socket;
            if (socket == null || _state == STATE_CLOSED || _state == STATE_CONNECTING)
            {
                if (DEBUG) Debug.Log("LiveMatchConnection " + _state + ": " + cmd["cmd"] + " of match " + cmd["match_id"] + " dropped");
                return false;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(cmd.ToString(Newtonsoft.Json.Formatting.None));
            CancellationToken cancel = _cancel.Token;
            lock (_sendLock)
            {
                // One send at a time on a websocket: each waits for the one before.
                _sending = _sending.ContinueWith(_ => socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, cancel)).Unwrap()
                    .ContinueWith(t => { if (t.IsFaulted && DEBUG) Debug.Log("LiveMatchConnection send failed: " + t.Exception.GetBaseException().Message); });
            }
            return true;
        }

        /// <summary>
        /// Closes the socket; nothing more it receives is raised.
        /// </summary>
        public void Close()
        {
            ClientWebSocket socket = _socket;
            CancellationTokenSource cancel = _cancel;
            _socket = null;
            _cancel = null;
            _socketId++;
            _state = STATE_CLOSED;
            if (socket == null)
            {
                return;
            }
            Task.Run(async () =>
            {
                try
                {
                    if (socket.State == WebSocketState.Open)
                    {
                        using (CancellationTokenSource timeout = new CancellationTokenSource(1000))
                        {
                            await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "bye", timeout.Token);
                        }
                    }
                }
                catch (Exception)
                {
                }
                cancel.Cancel();
                socket.Dispose();
                cancel.Dispose();
            });
        }

        private void OnDestroy()
        {
            Close();
            if (_instance == this)
            {
                _instance = null;
            }
        }

        /// <summary>
        /// The socket state for error reports, with the reason of the last failure.
        /// </summary>
        public string LiveMatchGetConnectionState()
        {
            return string.IsNullOrEmpty(_lastError) ? _state : _state + " (" + _lastError + ")";
        }
    }
}
