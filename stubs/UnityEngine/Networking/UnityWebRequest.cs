// Stand-in for Unity's UnityWebRequest, UnityWebRequestAsyncOperation and DownloadHandler(Buffer) (UnityEngine.Networking).
//
// Real HTTP through HttpClient on a background task, to this machine only (localhost, 127.0.0.1, ::1; redirects
// too). Any other host answers at once as a network error, as on a device without a connection ("Cannot resolve
// destination host"), and nothing is sent. The result is taken over on the main thread when isDone is read (a
// coroutine yielding the operation reads it each frame), so nothing blocks.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Models a GET request whose result comes back from LocalHttp on a background task and is
    /// copied in by the isDone getter. A failure to connect sets error and isNetworkError and
    /// leaves the body unset. A status of 400 or more keeps the body and sets isHttpError with a
    /// status-line error. LocalHttp follows up to 32 redirects itself and gives up with a network
    /// error on any redirect that leaves the loopback host. Its connect callback opens sockets only
    /// to loopback addresses.
    /// </summary>
    public class DownloadHandler
    {
        internal byte[] m_Data;

        public string text => m_Data == null ? null : Encoding.UTF8.GetString(m_Data);
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        readonly UnityWebRequest m_Request;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { m_Request = request; }

        public override bool isDone => m_Request.isDone;
        /// <summary>
        /// Progress here jumps from 0 to 1, unlike Unity's, which reports intermediate values while
        /// the transfer runs.
        /// </summary>
        public override float progress => m_Request.isDone ? 1f : 0f;
    }

    public class UnityWebRequest : IDisposable
    {
        readonly string m_Url, m_Method;
        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        CancellationTokenSource m_Cancel;
        Task<LocalHttp.Result> m_Task;
        bool m_Done;

        /// <summary>
        /// The constructor is internal here, so requests come only from Get, unlike Unity, whose
        /// constructors are public.
        /// </summary>
        internal UnityWebRequest(string url, string method)
        {
            m_Url = url;
            m_Method = method;
        }

        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; private set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }

        public bool isDone
        {
            get
            {
                if (!m_Done && m_Task != null && m_Task.IsCompleted) Complete(m_Task.Result);
                return m_Done;
            }
        }

        public static UnityWebRequest Get(string uri) =>
            new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Task != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be altered");
            m_Cancel = new CancellationTokenSource();
            if (timeout > 0) m_Cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
            m_Task = LocalHttp.Send(m_Method, m_Url, new Dictionary<string, string>(m_Headers), m_Cancel.Token);
            return new UnityWebRequestAsyncOperation(this);
        }

        /// <summary>
        /// Dispose here only cancels a send still in flight, unlike Unity's, which also releases
        /// the request's resources and its handlers.
        /// </summary>
        public void Dispose()
        {
            if (m_Task != null && !m_Task.IsCompleted) m_Cancel.Cancel();
        }

        void Complete(LocalHttp.Result r)
        {
            m_Done = true;
            responseCode = r.Code;
            if (r.Error != null)
            {
                error = r.Error;
                isNetworkError = true;
                return;
            }
            if (downloadHandler != null) downloadHandler.m_Data = r.Body;
            if (r.Code >= 400)
            {
                isHttpError = true;
                error = $"HTTP/1.1 {r.Code} {r.Reason}";
            }
        }
    }

    // HTTP to the loopback interface only: the connection itself refuses any other address.
    internal static class LocalHttp
    {
        internal sealed class Result
        {
            public long Code;
            public string Reason;
            public byte[] Body;
            public string Error;
        }

        const string NoHost = "Cannot resolve destination host";
        static readonly HttpClient s_Client = new HttpClient(new SocketsHttpHandler
        {
            UseProxy = false,
            AllowAutoRedirect = false,
            ConnectCallback = Connect,
        }) { Timeout = Timeout.InfiniteTimeSpan };

        internal static bool IsLocal(Uri uri)
        {
            string host = uri.IdnHost.Trim('[', ']');
            return string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)
                || (IPAddress.TryParse(host, out var ip) && IPAddress.IsLoopback(ip));
        }

        static async ValueTask<System.IO.Stream> Connect(SocketsHttpConnectionContext context, CancellationToken token)
        {
            string host = context.DnsEndPoint.Host.Trim('[', ']');
            IPAddress[] addresses = string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)
                ? new[] { IPAddress.Loopback, IPAddress.IPv6Loopback }
                : IPAddress.TryParse(host, out var ip) && IPAddress.IsLoopback(ip) ? new[] { ip } : new IPAddress[0];
            Exception last = new HttpRequestException(NoHost);
            foreach (var address in addresses)
            {
                var socket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
                try
                {
                    await socket.ConnectAsync(new IPEndPoint(address, context.DnsEndPoint.Port), token).ConfigureAwait(false);
                    return new NetworkStream(socket, true);
                }
                catch (SocketException e) { socket.Dispose(); last = e; }
            }
            throw last;
        }

        internal static Task<Result> Send(string method, string url, Dictionary<string, string> headers, CancellationToken token)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
                return Task.FromResult(new Result { Error = "Cannot connect to destination host" });
            if (!IsLocal(uri)) return Task.FromResult(new Result { Error = NoHost });
            return Task.Run(() => Run(method, uri, headers, token));
        }

        static async Task<Result> Run(string method, Uri uri, Dictionary<string, string> headers, CancellationToken token)
        {
            try
            {
                for (int redirects = 0; ; redirects++)
                {
                    using var request = new HttpRequestMessage(new HttpMethod(method ?? "GET"), uri);
                    foreach (var h in headers) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    using var response = await s_Client.SendAsync(request, token).ConfigureAwait(false);
                    int code = (int)response.StatusCode;
                    if (code >= 300 && code < 400 && response.Headers.Location != null && redirects < 32)
                    {
                        uri = new Uri(uri, response.Headers.Location);
                        if (!IsLocal(uri)) return new Result { Error = NoHost };
                        continue;
                    }
                    var body = await response.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
                    return new Result { Code = code, Reason = response.ReasonPhrase, Body = body };
                }
            }
            catch (OperationCanceledException) { return new Result { Error = "Request timeout" }; }
            catch (Exception) { return new Result { Error = "Cannot connect to destination host" }; }
        }
    }
}
