// Stand-in for the game's server: answers <domain>/api/v1/<path> from data/<path>.json (see README.md),
// and serves the live-match feed on ws://<host>/live, replaying data/live/<match_id>.json (LiveFeed.cs).
// A club change (user/change-club) puts the token on the club it answers until the token logs in again:
// its later requests look for data/<path>@club=<id>.json first.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace Server
{
    public partial class StubServer : IDisposable
    {
        readonly string dataDir;
        readonly object sync = new object();
        readonly Dictionary<string, string> overrides = new Dictionary<string, string>();
        readonly List<string> requests = new List<string>();
        readonly Dictionary<string, Dictionary<string, string>> lastFields = new Dictionary<string, Dictionary<string, string>>();
        readonly Dictionary<string, string> changedClubs = new Dictionary<string, string>();
        HttpListener listener;

        public StubServer(string dataDir = null) { this.dataDir = dataDir ?? FindDataDir(); }

        public int Port { get; private set; }
        public string Domain => "http://127.0.0.1:" + Port;
        public List<string> Requests { get { lock (sync) return new List<string>(requests); } }

        public void Set(string path, string json)
        {
            lock (sync) { if (json == null) overrides.Remove(path.Trim('/')); else overrides[path.Trim('/')] = json; }
        }

        public Dictionary<string, string> LastFields(string path)
        {
            lock (sync) return lastFields.TryGetValue(path.Trim('/'), out var f) ? new Dictionary<string, string>(f) : null;
        }

        public static string FindDataDir()
        {
            foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                    if (File.Exists(Path.Combine(dir.FullName, "Game.sln")))
                        return Path.Combine(dir.FullName, "stubs", "Server", "data");
            return Path.Combine(AppContext.BaseDirectory, "data");
        }

        public void Start(int port = 0)
        {
            for (int attempt = 0; ; attempt++)
            {
                int p = port;
                if (p == 0) { var t = new TcpListener(IPAddress.Loopback, 0); t.Start(); p = ((IPEndPoint)t.LocalEndpoint).Port; t.Stop(); }
                var l = new HttpListener();
                l.Prefixes.Add("http://127.0.0.1:" + p + "/");
                try { l.Start(); }
                catch (HttpListenerException) when (port == 0 && attempt < 5) { l.Close(); continue; }
                listener = l; Port = p;
                break;
            }
            var current = listener;
            Task.Run(async () =>
            {
                while (current.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = await current.GetContextAsync(); } catch { if (!current.IsListening) break; continue; }
                    if (ctx.Request.IsWebSocketRequest && ctx.Request.Url.AbsolutePath == LiveFeed.PATH) _ = Task.Run(() => LiveFeed.Serve(this, ctx));
                    else _ = Task.Run(() => Handle(ctx));
                }
            });
        }

        public void Stop()
        {
            var l = listener; listener = null;
            if (l == null) return;
            try { l.Stop(); l.Close(); } catch { }
        }

        public void Dispose() => Stop();

        void Handle(HttpListenerContext ctx)
        {
            var req = ctx.Request;
            string path = "?";
            var fields = new Dictionary<string, string>();
            int status = 500;
            try
            {
                var full = Uri.UnescapeDataString(req.Url.AbsolutePath);
                path = full.StartsWith("/api/v1/") ? full.Substring(8).Trim('/') : null;
                foreach (string k in req.QueryString) if (k != null) fields[k] = req.QueryString[k];
                ReadForm(req, fields);
                if (req.Headers["token"] != null) fields["token"] = req.Headers["token"];
                if (path != null) Record(req.HttpMethod + " " + path, path, fields);

                byte[] body; string type = "application/json";
                string json = path == null || path.Contains("..") ? null : Lookup(path, fields);
                string png = path == null || path.Contains("..") ? null : Path.Combine(dataDir, path + ".png");
                if (json != null && fields.TryGetValue("token", out var token)) NoteClubChange(path, token, json);
                if (json != null) { status = 200; body = Encoding.UTF8.GetBytes(json); }
                else if (png != null && File.Exists(png)) { status = 200; type = "image/png"; body = File.ReadAllBytes(png); }
                else
                {
                    status = 404;
                    body = Encoding.UTF8.GetBytes("{\"error\":" + Newtonsoft.Json.JsonConvert.ToString("unknown path " + (path ?? full)) + "}");
                }
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = type;
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception e)
            {
                Console.WriteLine("[server] error " + path + ": " + e.Message);
                try { ctx.Response.StatusCode = 500; } catch { }
            }
            finally
            {
                try { ctx.Response.Close(); } catch { }
                var shown = fields.Select(kv => kv.Key == "token" ? "token=*" : kv.Key + "=" + Short(kv.Value));
                Console.WriteLine("[server] " + req.HttpMethod + " " + (path ?? req.Url.AbsolutePath) + string.Concat(shown.Select(f => " " + f)) + " -> " + status);
            }
        }

        static string Short(string v) => v == null ? "" : v.Length > 40 ? v.Substring(0, 40) + "..." : v;

        // Records a request (an HTTP call or a live feed command) and its fields.
        internal void Record(string request, string path, Dictionary<string, string> fields)
        {
            lock (sync) { requests.Add(request); lastFields[path] = fields; }
        }

        void NoteClubChange(string path, string token, string json)
        {
            lock (sync)
            {
                if (path == "user/login") changedClubs.Remove(token);
                else if (path == "user/change-club" && Newtonsoft.Json.Linq.JObject.Parse(json).SelectToken("data.club.id") is Newtonsoft.Json.Linq.JToken id) changedClubs[token] = (string)id;
            }
        }

        // Variants <path>@<field>=<value> (fields sorted by name, first match wins), then <path>; overrides before files.
        internal string Lookup(string path, Dictionary<string, string> fields)
        {
            string club = null;
            lock (sync) if (fields.TryGetValue("token", out var token) && token != null) changedClubs.TryGetValue(token, out club);
            if (club != null) fields = new Dictionary<string, string>(fields) { ["club"] = club };
            var names = fields.OrderBy(kv => kv.Key, StringComparer.Ordinal)
                .Where(kv => kv.Value != null && kv.Value.Length < 100 && kv.Value.IndexOfAny(new[] { '/', '\\' }) < 0
                             && !kv.Value.Contains("..") && kv.Value.IndexOfAny(Path.GetInvalidFileNameChars()) < 0)
                .Select(kv => path + "@" + kv.Key + "=" + kv.Value).Append(path).ToList();
            lock (sync) foreach (var n in names) if (overrides.TryGetValue(n, out var j)) return j;
            foreach (var n in names)
            {
                var file = Path.Combine(dataDir ?? "", n + ".json");
                if (File.Exists(file)) return File.ReadAllText(file);
            }
            return null;
        }

        static void ReadForm(HttpListenerRequest req, Dictionary<string, string> fields)
        {
            if (!req.HasEntityBody) return;
            byte[] raw;
            using (var ms = new MemoryStream()) { req.InputStream.CopyTo(ms); raw = ms.ToArray(); }
            var ct = req.ContentType ?? "";
            if (ct.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
            {
                var b = ct.Split(';').Select(s => s.Trim()).FirstOrDefault(s => s.StartsWith("boundary=", StringComparison.OrdinalIgnoreCase));
                if (b == null) return;
                var text = Encoding.Latin1.GetString(raw); // byte-preserving, so values can be re-decoded as UTF-8
                foreach (var part in text.Split("--" + b.Substring(9).Trim('"')))
                {
                    int split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                    if (split < 0) continue;
                    var head = part.Substring(0, split);
                    if (head.IndexOf("filename=", StringComparison.OrdinalIgnoreCase) >= 0) continue; // skip file contents
                    int n = head.IndexOf("name=\"", StringComparison.OrdinalIgnoreCase);
                    if (n < 0) continue;
                    var name = head.Substring(n + 6, head.IndexOf('"', n + 6) - n - 6);
                    var value = part.Substring(split + 4);
                    if (value.EndsWith("\r\n")) value = value.Substring(0, value.Length - 2);
                    fields[name] = Encoding.UTF8.GetString(Encoding.Latin1.GetBytes(value));
                }
            }
            else if (ct.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase) || ct == "")
            {
                var q = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(raw));
                foreach (string k in q) if (k != null) fields[k] = q[k];
            }
        }
    }
}
