// Stand-in for the game's live-match service: a websocket on ws://<host>/live that replays a match's
// messages from data/live/<match_id>.json (an array; overrides by server.Set("live/<id>", json)).
// Client frames: {"cmd":"subscribe","match_id":..,"club_id":..,"lang":..} and {"cmd":"skip","match_id":..}.
// Answers: {"event":"subscribed","match_id":..}, then {"event":"match","data":MESSAGE} per message;
// a skip answers one message holding the whole match as a catch-up. A message {"hold":true} in the
// array is not sent: the replay waits there (the match still running) until a skip.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public partial class StubServer
    {
        /// <summary>
        /// The feed refuses every connection (the live-match service is down).
        /// </summary>
        public bool LiveFeedDown { get; set; }

        /// <summary>
        /// Milliseconds between two replayed messages (0: all at once).
        /// </summary>
        public int LiveGapMs { get; set; }
    }

    static class LiveFeed
    {
        public const string PATH = "/live";

        public static async Task Serve(StubServer server, HttpListenerContext ctx)
        {
            if (server.LiveFeedDown)
            {
                Console.WriteLine("[server] LIVE connection refused (feed down)");
                try { ctx.Response.StatusCode = 503; ctx.Response.Close(); } catch { }
                return;
            }
            WebSocket ws;
            try { ws = (await ctx.AcceptWebSocketAsync(null)).WebSocket; }
            catch (Exception e) { Console.WriteLine("[server] LIVE upgrade failed: " + e.Message); return; }

            string app = ctx.Request.QueryString["app"];
            var sendLock = new SemaphoreSlim(1, 1);
            CancellationTokenSource replay = null;
            var buffer = new byte[8192];
            var text = new StringBuilder();
            try
            {
                while (ws.State == WebSocketState.Open)
                {
                    var result = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close) break;
                    text.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                    if (!result.EndOfMessage) continue;
                    JObject cmd;
                    try { cmd = JObject.Parse(text.ToString()); } catch { cmd = new JObject(); }
                    text.Clear();

                    string name = (string)cmd["cmd"] ?? "?";
                    string matchId = (string)cmd["match_id"] ?? "";
                    var fields = cmd.Properties().Where(p => p.Name != "cmd").ToDictionary(p => p.Name, p => (string)p.Value);
                    if (app != null && !fields.ContainsKey("app")) fields["app"] = app;
                    server.Record("LIVE " + name, "live/" + name, fields);
                    Console.WriteLine("[server] LIVE " + name + string.Concat(fields.Select(f => " " + f.Key + "=" + f.Value)));

                    JArray messages = matchId.Length == 0 || matchId.Contains("..") || matchId.Contains("/") ? null : Load(server, matchId);
                    if (name != "subscribe" && name != "skip")
                    {
                        await Send(ws, sendLock, new JObject { { "event", "error" }, { "error", "unknown command " + name } });
                    }
                    else if (messages == null)
                    {
                        await Send(ws, sendLock, new JObject { { "event", "error" }, { "error", "no live match " + matchId } });
                    }
                    else if (name == "subscribe")
                    {
                        replay?.Cancel();
                        replay = new CancellationTokenSource();
                        await Send(ws, sendLock, new JObject { { "event", "subscribed" }, { "match_id", matchId } });
                        var token = replay.Token;
                        _ = Task.Run(() => Replay(server, ws, sendLock, messages, token));
                    }
                    else
                    {
                        replay?.Cancel();
                        await Send(ws, sendLock, new JObject { { "event", "match" }, { "data", Catchup(messages) } });
                    }
                }
            }
            catch (Exception e) when (e is WebSocketException || e is OperationCanceledException || e is ObjectDisposedException) { }
            replay?.Cancel();
            try { if (ws.State == WebSocketState.CloseReceived) await ws.CloseAsync(WebSocketCloseStatus.NormalClosure, "bye", CancellationToken.None); } catch { }
            ws.Dispose();
        }

        static JArray Load(StubServer server, string matchId)
        {
            string json = server.Lookup("live/" + matchId, new Dictionary<string, string>());
            return json == null ? null : JArray.Parse(json);
        }

        static async Task Replay(StubServer server, WebSocket ws, SemaphoreSlim sendLock, JArray messages, CancellationToken token)
        {
            try
            {
                foreach (JToken message in messages)
                {
                    if ((bool?)message["hold"] == true)
                    {
                        await Task.Delay(Timeout.Infinite, token);
                    }
                    if (server.LiveGapMs > 0) await Task.Delay(server.LiveGapMs, token);
                    token.ThrowIfCancellationRequested();
                    await Send(ws, sendLock, new JObject { { "event", "match" }, { "data", message } });
                }
            }
            catch (Exception e) when (e is WebSocketException || e is OperationCanceledException || e is ObjectDisposedException) { }
        }

        // The whole match at once: every minute by half, then the end and its post-match data.
        static JObject Catchup(JArray messages)
        {
            var report = new JObject();
            var data = new JObject { { "catchup", report } };
            foreach (JToken message in messages)
            {
                if (message["half"] != null)
                {
                    string half = (string)message["half"];
                    if (report[half] == null) report[half] = new JObject();
                    report[half][(string)message["min"]] = message["data"];
                }
                else if (message["match_end"] != null)
                {
                    data["match_end"] = message["match_end"];
                    if (message["postmatch"] != null) data["postmatch"] = message["postmatch"];
                }
            }
            return data;
        }

        static async Task Send(WebSocket ws, SemaphoreSlim sendLock, JObject message)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(message.ToString(Formatting.None));
            await sendLock.WaitAsync();
            try { await ws.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None); }
            finally { sendLock.Release(); }
        }
    }
}
