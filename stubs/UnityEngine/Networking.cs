// Stand-in for UnityEngine.Networking (UnityWebRequest, DownloadHandler) and the legacy WWW/WWWForm:
// real requests through HttpClient, made when they are sent (a request is done by the next frame), and
// file:// reads files. Nothing the program runs may reach off this machine: NetworkStandIn points the
// process's HTTP at a stand-in on this machine before any script runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// The stand-in for the network on this machine: a proxy on 127.0.0.1 that every HTTP request of the
    /// process goes through (HttpClient.DefaultProxy, WebRequest.DefaultWebProxy). It answers plain-HTTP
    /// requests with an empty 200 and its Date header and refuses the rest (HTTPS CONNECT), so no host the
    /// code names is ever looked up.
    /// </summary>
    public static class NetworkStandIn
    {
        public static int Port { get; private set; }

        // One stand-in a process: a second copy of this library (a test's fresh player) uses the first one's.
        [ModuleInitializer]
        internal static void Start()
        {
            if (AppDomain.CurrentDomain.GetData("network-stand-in-port") is int port) Port = port;
            else
            {
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                Port = ((IPEndPoint)listener.LocalEndpoint).Port;
                AppDomain.CurrentDomain.SetData("network-stand-in-port", Port);
                new Thread(() => { while (true) { var c = listener.AcceptTcpClient(); ThreadPool.QueueUserWorkItem(_ => Serve(c)); } }) { IsBackground = true, Name = "network stand-in" }.Start();
            }
            var proxy = new WebProxy("http://127.0.0.1:" + Port) { BypassProxyOnLocal = false };
            HttpClient.DefaultProxy = proxy;
#pragma warning disable SYSLIB0014
            WebRequest.DefaultWebProxy = proxy;
#pragma warning restore SYSLIB0014
            client = new HttpClient(new HttpClientHandler { Proxy = proxy, UseProxy = true });
        }

        static void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    var head = new StringBuilder();
                    while (!head.ToString().EndsWith("\r\n\r\n"))
                    {
                        int b = stream.ReadByte();
                        if (b < 0) return;
                        head.Append((char)b);
                    }
                    var lines = head.ToString().Split("\r\n");
                    var first = lines[0].Split(' ');
                    if (first[0] == "CONNECT")
                    {
                        Write(stream, "HTTP/1.1 502 Bad Gateway\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                        return;
                    }
                    var length = lines.FirstOrDefault(l => l.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase));
                    int n = length == null ? 0 : int.Parse(length.Substring(15).Trim());
                    for (int i = 0; i < n && stream.ReadByte() >= 0; i++) { }
                    Write(stream, "HTTP/1.1 200 OK\r\nDate: " + DateTime.UtcNow.ToString("R") + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                }
                catch (IOException) { }
            }
        }

        static void Write(Stream s, string text) { var b = Encoding.ASCII.GetBytes(text); s.Write(b, 0, b.Length); s.Flush(); }

        static HttpClient client;

        /// <summary>One request, made now (file:// reads the file); the answer or the error.</summary>
        internal static (long code, byte[] body, Dictionary<string, string> headers, string error) Send(string method, string url, byte[] body, string contentType, int timeoutSeconds)
        {
            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile)
                {
                    // As in Unity, "file:///" + an absolute path ("file:////work/x") is that path, not a network share.
                    string local = uri.IsUnc && url.StartsWith("file:////") ? "/" + Uri.UnescapeDataString(url.Substring(5).TrimStart('/')) : uri.LocalPath;
                    return File.Exists(local) ? (200, File.ReadAllBytes(local), headers, null) : (0, new byte[0], headers, "Cannot connect to destination host");
                }
                using var req = new HttpRequestMessage(new HttpMethod(method), uri);
                if (body != null)
                {
                    req.Content = new ByteArrayContent(body);
                    if (contentType != null) req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                }
                using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds > 0 ? timeoutSeconds : 100));
                using var resp = client.Send(req, cts.Token);
                foreach (var h in resp.Headers.Concat(resp.Content.Headers)) headers[h.Key] = string.Join(", ", h.Value);
                if (resp.Headers.Date.HasValue) headers["Date"] = resp.Headers.Date.Value.ToString("R");
                var data = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                return ((long)resp.StatusCode, data, headers, (int)resp.StatusCode >= 400 ? "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase : null);
            }
            catch (OperationCanceledException) { return (0, new byte[0], headers, "Request timeout"); }
            catch (Exception ex) when (ex is HttpRequestException || ex is UriFormatException || ex is IOException || ex is NotSupportedException)
            {
                return (0, new byte[0], headers, "Cannot connect to destination host");
            }
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? ""))));
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly byte[] body;
        public WWW(string url)
        {
            this.url = url;
            // The request is made in this constructor and blocks it until the answer or error
            // comes, unlike Unity's WWW, which downloads in the background.
            var r = NetworkStandIn.Send("GET", url, null, null, 0);
            body = r.body;
            error = r.error;
        }
        public string url { get; }
        public string error { get; }
        public bool isDone => true;
        public string text => Encoding.UTF8.GetString(body);
        public AssetBundle assetBundle => url.StartsWith("file://") ? AssetBundle.LoadFromFile(new Uri(url).LocalPath) : null;
        public override bool keepWaiting => false;
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] bytes = new byte[0];
        public byte[] data => bytes;
        public string text => Encoding.UTF8.GetString(bytes);
    }
    public class DownloadHandlerBuffer : DownloadHandler { }
    public class DownloadHandlerAssetBundle : DownloadHandler
    {
        internal string url;
        public AssetBundle assetBundle => bytes.Length > 0 && url.StartsWith("file://") ? AssetBundle.LoadFromFile(new Uri(url).LocalPath) : null;
    }
    public class UploadHandler
    {
        internal byte[] bytes;
        public string contentType;
    }
    public class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { bytes = data; } }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        public string url, method = "GET";
        /// <summary>
        /// A timeout of 0 or less becomes 100 seconds in this stub, while in Unity a timeout of 0
        /// means no timeout.
        /// </summary>
        public int timeout;
        public DownloadHandler downloadHandler;
        public UploadHandler uploadHandler;
        Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public bool isNetworkError => isDone && responseCode == 0 && error != null;
        public bool isHttpError => responseCode >= 400;

        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(string url, string method, DownloadHandler d, UploadHandler u) { this.url = url; this.method = method; downloadHandler = d; uploadHandler = u; }

        public static UnityWebRequest Get(string url) => new UnityWebRequest(url, "GET", new DownloadHandlerBuffer(), null);
        public static UnityWebRequest Post(string url, WWWForm form)
            => new UnityWebRequest(url, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(form.data) { contentType = "application/x-www-form-urlencoded" });
        public static UnityWebRequest Post(string url, Dictionary<string, string> formFields)
        {
            var form = new WWWForm();
            foreach (var f in formFields) form.AddField(f.Key, f.Value);
            return Post(url, form);
        }

        public string GetResponseHeader(string name) => responseHeaders.TryGetValue(name, out var v) ? v : null;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // The request runs to its end inside this call and blocks the caller, so responseCode,
            // error and the handler's bytes are set before it returns; in Unity they are set only
            // when the operation finishes later.
            var r = NetworkStandIn.Send(method, url, uploadHandler?.bytes, uploadHandler?.contentType, timeout);
            responseCode = r.code;
            responseHeaders = r.headers;
            error = r.error;
            if (downloadHandler != null) downloadHandler.bytes = r.body;
            isDone = true;
            var op = new UnityWebRequestAsyncOperation();
            op.MarkDone();
            return op;
        }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, where Dispose frees the request's native
        /// resources.
        /// </summary>
        public void Dispose() { }
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri) => new UnityWebRequest(uri, "GET", new DownloadHandlerAssetBundle { url = uri }, null);
    }
}
