using System;
using UnityEngine;

namespace CymeTia
{
    /// <summary>
    /// The live match feed: a websocket to the live-match service that, once open, takes a
    /// subscription to one match and then streams that match's minutes as JSON messages. This
    /// build has no live-match service to reach, so Connect reports the socket closed: OnOpen,
    /// OnSubscribe and OnMessage are never raised, and subscribe and skip requests are dropped.
    /// MatchController's stall check reads the state and reloads the match page.
    /// </summary>
    public class LiveMatchConnection : MonoBehaviour
    {
        public const string STATE_CLOSED = "Closed";
        public const string STATE_CONNECTING = "Connecting";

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

        private string _appId;
        private string _serverUrl;
        private string _state = STATE_CLOSED;
        private string _lastError;

        private void Awake()
        {
            if (_instance == null)
            {
                _instance = this;
            }
        }

        /// <summary>
        /// Sets the app id the service knows this game by, and the service address (null: none
        /// is configured).
        /// </summary>
        public void Init(string appId, string serverUrl)
        {
            _appId = appId;
            _serverUrl = serverUrl;
        }

        /// <summary>
        /// Opens the socket. With no service to reach the attempt fails at once and the state
        /// stays closed, so OnOpen is not raised.
        /// </summary>
        public void Connect()
        {
            _state = STATE_CONNECTING;
            _lastError = string.IsNullOrEmpty(_serverUrl) ? "no live match service configured" : "live match service not reachable: " + _serverUrl;
            _state = STATE_CLOSED;
            if (DEBUG) Debug.Log("LiveMatchConnection " + _appId + ": " + _lastError);
        }

        /// <summary>
        /// Asks for one match's feed, for the given club and language. The socket never opens
        /// here, so the request is dropped and OnSubscribe is not raised.
        /// </summary>
        public void Subscribe(string matchId, string clubId, string language)
        {
            if (DEBUG) Debug.Log("LiveMatchConnection " + _state + ": subscribe to match " + matchId + " (club " + clubId + ", " + language + ") dropped");
        }

        /// <summary>
        /// Asks the service to skip to the end of the match; dropped, as there is no open socket.
        /// </summary>
        public void Skip(string matchId)
        {
            if (DEBUG) Debug.Log("LiveMatchConnection " + _state + ": skip of match " + matchId + " dropped");
        }

        public void Close()
        {
            _state = STATE_CLOSED;
        }

        /// <summary>
        /// The socket state for error reports, with the reason of the last failed connect.
        /// </summary>
        public string LiveMatchGetConnectionState()
        {
            return string.IsNullOrEmpty(_lastError) ? _state : _state + " (" + _lastError + ")";
        }
    }
}
