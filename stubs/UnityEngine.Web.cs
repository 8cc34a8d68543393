// Stand-in for the engine's web access: WWW, WWWForm, UnityWebRequest, done with the .NET HTTP client (which follows http_proxy).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    internal sealed class HttpResult
    {
        public long code;
        public byte[] body = new byte[0];
        public string error;
        static readonly HttpClient client = new HttpClient();

        internal static Task<HttpResult> Send(string method, string url, byte[] data, IDictionary<string, string> headers) => Task.Run(async () =>
        {
            var r = new HttpResult();
            try
            {
                var req = new HttpRequestMessage(new HttpMethod(method), url);
                if (data != null) req.Content = new ByteArrayContent(data);
                foreach (var h in headers ?? new Dictionary<string, string>())
                    if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null) { req.Content.Headers.Remove(h.Key); req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value); }
                using var res = await client.SendAsync(req);
                r.code = (long)res.StatusCode;
                r.body = await res.Content.ReadAsByteArrayAsync();
                if (r.code >= 400) r.error = $"{r.code} {res.ReasonPhrase}";
            }
            catch (Exception e)
            {
                var se = e.InnerException as SocketException ?? e as SocketException;
                r.error = se != null && se.SocketErrorCode == SocketError.HostNotFound ? "Cannot resolve destination host" : "Cannot connect to destination host";
            }
            return r;
        });
    }

    public class WWWForm
    {
        readonly List<string> fields = new List<string>();
        public void AddField(string fieldName, string value) => fields.Add(WebUtility.UrlEncode(fieldName) + "=" + WebUtility.UrlEncode(value));
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields));
        public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Task<HttpResult> task;
        HttpResult Result => task.IsCompleted ? task.Result : null;
        public WWW(string url) { this.url = url; task = HttpResult.Send("GET", url, null, null); }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, new WWWForm().headers) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) { this.url = url; task = HttpResult.Send(postData == null ? "GET" : "POST", url, postData, headers); }
        public string url { get; }
        public bool isDone => task.IsCompleted;
        /// <summary>
        /// The stub jumps from 0 straight to 1 when the request completes. Unity's WWW reports the
        /// fraction downloaded so far.
        /// </summary>
        public float progress => isDone ? 1 : 0;
        public override bool keepWaiting => !isDone;
        public byte[] bytes => Result?.body ?? new byte[0];
        public string error => Result?.error;
        /// <summary>
        /// Does nothing in this stub, while Unity's WWW aborts a download that is still running.
        /// </summary>
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] bytes;
        public byte[] data => bytes;
        public void Dispose() { }
    }
    public sealed class DownloadHandlerBuffer : DownloadHandler { }
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
        public override bool isDone => webRequest.isDone;
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        Task<HttpResult> task;
        HttpResult Result => task != null && task.IsCompleted ? task.Result : null;
        public UnityWebRequest(string url, string method = kHttpVerbGET) { this.url = url; this.method = method; }
        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public DownloadHandler downloadHandler { get; set; }
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerBuffer() };
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // The stub always sends an empty body, whatever the method, because it has no upload
            // handler. Unity's UnityWebRequest sends the data of an attached upload handler.
            task = HttpResult.Send(method, url, null, headers).ContinueWith(t => { if (downloadHandler != null) downloadHandler.bytes = t.Result.body; return t.Result; });
            return new UnityWebRequestAsyncOperation { webRequest = this };
        }
        public bool isDone => Result != null;
        public string error => Result?.error;
        public void Dispose() { }
    }
}
