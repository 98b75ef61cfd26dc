// Stand-in for UnityEngine.Networking (UnityWebRequest, handlers) and WWWForm: real HTTP through one HttpClient; results are published at the next frame (PlayerLoop waits for them).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, byte[]>> fields = new List<KeyValuePair<string, byte[]>>();
        readonly List<string> fileNames = new List<string>();
        readonly List<string> types = new List<string>();
        readonly string boundary = "----StandInBoundary" + Guid.NewGuid().ToString("N").Substring(0, 16);
        bool multipart;

        public void AddField(string fieldName, string value)
        {
            AddField(fieldName, value, Encoding.UTF8);
        }

        public void AddField(string fieldName, string value, Encoding e)
        {
            fields.Add(new KeyValuePair<string, byte[]>(fieldName, e.GetBytes(value ?? "")));
            fileNames.Add(null);
            types.Add("text/plain; charset=\"utf-8\"");
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public void AddBinaryData(string fieldName, byte[] contents)
        {
            AddBinaryData(fieldName, contents, null, null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            AddBinaryData(fieldName, contents, fileName, null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            multipart = true;
            fields.Add(new KeyValuePair<string, byte[]>(fieldName, contents ?? new byte[0]));
            fileNames.Add(fileName ?? fieldName + ".dat");
            types.Add(mimeType ?? "application/octet-stream");
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                if (!multipart)
                {
                    string body = string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(f.Value))));
                    return Encoding.UTF8.GetBytes(body);
                }
                List<byte> b = new List<byte>();
                for (int i = 0; i < fields.Count; i++)
                {
                    StringBuilder head = new StringBuilder();
                    head.Append("--").Append(boundary).Append("\r\n");
                    head.Append("Content-Type: ").Append(types[i]).Append("\r\n");
                    head.Append("Content-disposition: form-data; name=\"").Append(fields[i].Key).Append("\"");
                    if (fileNames[i] != null)
                    {
                        head.Append("; filename=\"").Append(fileNames[i]).Append("\"");
                    }
                    head.Append("\r\n\r\n");
                    b.AddRange(Encoding.UTF8.GetBytes(head.ToString()));
                    b.AddRange(fields[i].Value);
                    b.AddRange(Encoding.UTF8.GetBytes("\r\n"));
                }
                b.AddRange(Encoding.UTF8.GetBytes("--" + boundary + "--\r\n"));
                return b.ToArray();
            }
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] bytes;
        internal bool done;

        public bool isDone { get { return done; } }
        public virtual byte[] data { get { return bytes; } }
        public virtual string text { get { return bytes == null ? null : Encoding.UTF8.GetString(bytes); } }
        public string error { get; internal set; }

        internal virtual void Receive(byte[] body)
        {
            bytes = body;
            done = true;
        }

        public virtual void Dispose()
        {
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        public static string GetContent(UnityWebRequest www)
        {
            return www.downloadHandler == null ? null : www.downloadHandler.text;
        }
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        /// <summary>
        /// readable is stored but has no effect on the texture made on receipt, whereas in Unity
        /// passing false leaves the downloaded texture without a readable CPU-side copy.
        /// </summary>
        readonly bool readable;
        Texture2D tex;

        public DownloadHandlerTexture()
        {
            readable = true;
        }

        public DownloadHandlerTexture(bool readable)
        {
            this.readable = readable;
        }

        public Texture2D texture { get { return tex; } }

        internal override void Receive(byte[] body)
        {
            base.Receive(body);
            tex = new Texture2D(2, 2);
            if (body != null && !tex.LoadImage(body))
            {
                error = "Failed to decode texture";
            }
        }

        public static Texture2D GetContent(UnityWebRequest www)
        {
            DownloadHandlerTexture h = www.downloadHandler as DownloadHandlerTexture;
            return h == null ? null : h.texture;
        }
    }

    public class UploadHandler : IDisposable
    {
        internal byte[] payload;

        public byte[] data { get { return payload; } }
        public string contentType { get; set; }
        /// <summary>
        /// Upload progress is fixed at 1 in this stub, even before sending, whereas Unity reports
        /// the share of the body sent so far.
        /// </summary>
        public float progress { get { return 1f; } }

        public virtual void Dispose()
        {
        }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            payload = data;
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbHEAD = "HEAD";
        public const string kHttpVerbPOST = "POST";
        public const string kHttpVerbPUT = "PUT";
        public const string kHttpVerbCREATE = "CREATE";
        public const string kHttpVerbDELETE = "DELETE";

        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { AllowAutoRedirect = true, UseCookies = false }) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        Dictionary<string, string> responseHeaders;
        UnityWebRequestAsyncOperation operation;
        CancellationTokenSource cancel;
        internal Task task;

        // written by the sending task, published on the frame loop
        long pendingCode;
        byte[] pendingBody;
        string pendingError;
        Result pendingResult;
        Dictionary<string, string> pendingHeaders;

        public UnityWebRequest()
        {
            method = kHttpVerbGET;
        }

        public UnityWebRequest(string url) : this()
        {
            this.url = url;
        }

        public UnityWebRequest(string url, string method) : this(url)
        {
            this.method = method;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public Uri uri { get { return new Uri(url); } set { url = value.ToString(); } }
        public string method { get; set; }
        public int timeout { get; set; }
        /// <summary>
        /// redirectLimit, chunkedTransfer and useHttpContinue are only stored: neither the message
        /// building nor the sending reads them, and the shared client follows redirects with its
        /// own handler limit, whereas Unity honours redirectLimit, with 0 turning redirects off.
        /// </summary>
        public int redirectLimit { get; set; } = 32;
        public bool chunkedTransfer { get; set; }
        public bool useHttpContinue { get; set; } = true;
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }

        public bool isDone { get; private set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        public bool isNetworkError { get { return result == Result.ConnectionError; } }
        public bool isHttpError { get { return result == Result.ProtocolError; } }
        public bool isModifiable { get { return task == null; } }
        /// <summary>
        /// While the request is in flight both progress values stay at 0 and become 1 only once the
        /// result is published, whereas Unity moves them through the values in between as bytes are
        /// transferred.
        /// </summary>
        public float downloadProgress { get { return isDone ? 1f : (task == null ? -1f : 0f); } }
        public float uploadProgress { get { return isDone ? 1f : (task == null ? -1f : 0f); } }
        public ulong downloadedBytes { get { return (ulong)(downloadHandler != null && downloadHandler.bytes != null ? downloadHandler.bytes.Length : 0); } }
        public ulong uploadedBytes { get { return (ulong)(uploadHandler != null && uploadHandler.data != null && isDone ? uploadHandler.data.Length : 0); } }

        // ---- factories ----

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        public static UnityWebRequest Delete(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbDELETE);
        }

        public static UnityWebRequest Head(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbHEAD);
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            UnityWebRequest r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), null);
            if (formData != null)
            {
                r.uploadHandler = new UploadHandlerRaw(formData.data) { contentType = formData.headers["Content-Type"] };
            }
            return r;
        }

        // The string is sent as it is, as a form body.
        public static UnityWebRequest Post(string uri, string postData)
        {
            UnityWebRequest r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), null);
            r.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")) { contentType = "application/x-www-form-urlencoded" };
            return r;
        }

        public static UnityWebRequest Post(string uri, string postData, string contentType)
        {
            UnityWebRequest r = Post(uri, postData);
            r.uploadHandler.contentType = contentType;
            return r;
        }

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            WWWForm form = new WWWForm();
            if (formFields != null)
            {
                foreach (KeyValuePair<string, string> kv in formFields)
                {
                    form.AddField(kv.Key, kv.Value);
                }
            }
            return Post(uri, form);
        }

        public static UnityWebRequest Put(string uri, byte[] bodyData)
        {
            return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData) { contentType = "application/octet-stream" });
        }

        public static UnityWebRequest Put(string uri, string bodyData)
        {
            return Put(uri, Encoding.UTF8.GetBytes(bodyData ?? ""));
        }

        public static string EscapeURL(string s)
        {
            return s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+");
        }

        public static string UnEscapeURL(string s)
        {
            return s == null ? null : Uri.UnescapeDataString(s.Replace("+", " "));
        }

        // ---- headers ----

        public void SetRequestHeader(string name, string value)
        {
            requestHeaders[name] = value;
        }

        public string GetRequestHeader(string name)
        {
            string v;
            return requestHeaders.TryGetValue(name, out v) ? v : null;
        }

        public string GetResponseHeader(string name)
        {
            string v;
            return responseHeaders != null && responseHeaders.TryGetValue(name, out v) ? v : null;
        }

        public Dictionary<string, string> GetResponseHeaders()
        {
            return responseHeaders;
        }

        // ---- sending ----

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second call returns the same operation without sending again, whereas Unity throws
            // an InvalidOperationException when a request that was already sent is sent again.
            if (operation != null)
            {
                return operation;
            }
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            HttpRequestMessage msg;
            try
            {
                msg = BuildMessage();
            }
            catch (Exception e)
            {
                pendingResult = Result.ConnectionError;
                pendingError = e is UriFormatException || e is InvalidOperationException ? "Cannot resolve destination host" : e.Message;
                task = Task.CompletedTask;
                PlayerLoop.inflight.Add(this);
                return operation;
            }
            CancellationToken token = cancel.Token;
            task = Task.Run(() => SendAsync(msg, token));
            PlayerLoop.inflight.Add(this);
            return operation;
        }

        [Obsolete]
        public UnityWebRequestAsyncOperation Send()
        {
            return SendWebRequest();
        }

        HttpRequestMessage BuildMessage()
        {
            HttpRequestMessage msg = new HttpRequestMessage(new HttpMethod(method ?? kHttpVerbGET), url);
            string contentType = GetRequestHeader("Content-Type") ?? (uploadHandler != null ? uploadHandler.contentType : null);
            if (uploadHandler != null && uploadHandler.data != null)
            {
                msg.Content = new ByteArrayContent(uploadHandler.data);
                if (!string.IsNullOrEmpty(contentType))
                {
                    msg.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                }
            }
            foreach (KeyValuePair<string, string> h in requestHeaders)
            {
                if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value) && msg.Content != null)
                {
                    msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            }
            return msg;
        }

        async Task SendAsync(HttpRequestMessage msg, CancellationToken token)
        {
            try
            {
                using (HttpResponseMessage resp = await client.SendAsync(msg, token).ConfigureAwait(false))
                {
                    byte[] body = await resp.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
                    Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Headers.Concat(resp.Content.Headers))
                    {
                        headers[h.Key] = string.Join(", ", h.Value);
                    }
                    int code = (int)resp.StatusCode;
                    pendingCode = code;
                    pendingBody = body;
                    pendingHeaders = headers;
                    if (code >= 400)
                    {
                        pendingResult = Result.ProtocolError;
                        pendingError = "HTTP/" + resp.Version.ToString(2) + " " + code + " " + resp.ReasonPhrase;
                    }
                    else
                    {
                        pendingResult = Result.Success;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                pendingResult = Result.ConnectionError;
                pendingError = aborted ? "Request aborted" : "Request timeout";
            }
            catch (HttpRequestException e)
            {
                pendingResult = Result.ConnectionError;
                pendingError = e.InnerException is System.Net.Sockets.SocketException se && se.SocketErrorCode == System.Net.Sockets.SocketError.HostNotFound
                    ? "Cannot resolve destination host" : "Cannot connect to destination host";
            }
            catch (Exception e)
            {
                pendingResult = Result.ConnectionError;
                pendingError = e.Message;
            }
        }

        bool aborted;

        // Called by the frame loop once the sending task has finished.
        internal void Publish()
        {
            if (isDone)
            {
                return;
            }
            responseCode = pendingResult == Result.ConnectionError ? 0 : pendingCode;
            responseHeaders = pendingHeaders;
            error = pendingError;
            if (downloadHandler != null && pendingResult != Result.ConnectionError)
            {
                downloadHandler.Receive(pendingBody ?? new byte[0]);
                if (pendingResult == Result.Success && downloadHandler.error != null)
                {
                    pendingResult = Result.DataProcessingError;
                    error = downloadHandler.error;
                }
            }
            result = pendingResult;
            isDone = true;
            if (operation != null)
            {
                operation.Complete();
            }
        }

        public void Abort()
        {
            if (task != null && !isDone && cancel != null)
            {
                aborted = true;
                cancel.Cancel();
            }
        }

        public void Dispose()
        {
            if (disposeDownloadHandlerOnDispose && downloadHandler != null)
            {
                downloadHandler.Dispose();
            }
            if (disposeUploadHandlerOnDispose && uploadHandler != null)
            {
                uploadHandler.Dispose();
            }
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            return GetTexture(uri, false);
        }

        public static UnityWebRequest GetTexture(string uri, bool nonReadable)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(!nonReadable), null);
        }
    }
}
