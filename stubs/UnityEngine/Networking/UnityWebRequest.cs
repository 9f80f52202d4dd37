// Stand-in for UnityEngine.Networking.UnityWebRequest: real HTTP and local file reads (file:// and
// plain paths). Host names resolve only through the hosts setting (Player.Hosts) to addresses on
// this machine; a name the setting lacks fails as an unreachable network. WWW reads through it.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? null : System.Text.Encoding.UTF8.GetString(data);
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
        public override bool isDone => webRequest.isDone;
        /// <summary>
        /// Stays at one half until the request ends, while Unity reports the real share of the
        /// download.
        /// </summary>
        public override float progress => webRequest.isDone ? 1f : 0.5f;
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        long received;
        volatile bool done;

        public UnityWebRequest(string url)
        {
            this.url = url;
        }

        public static UnityWebRequest Get(string url) => new UnityWebRequest(url);

        public string url { get; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isDone => done;
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public ulong downloadedBytes => (ulong)Interlocked.Read(ref received);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            Task.Run(Fetch);
            return new UnityWebRequestAsyncOperation { webRequest = this };
        }

        async Task Fetch()
        {
            try
            {
                var uri = url.Contains("://") ? new Uri(url) : new Uri(Path.GetFullPath(url));
                if (uri.IsFile)
                    ReadFile(uri.LocalPath);
                else
                    await ReadHttp(uri);
            }
            catch (Exception e)
            {
                Fail(e is OperationCanceledException ? "Request timeout" : "Cannot connect to destination host");
            }
            done = true;
        }

        void ReadFile(string path)
        {
            if (!File.Exists(path))
            {
                Fail("Cannot connect to destination host");
                return;
            }
            downloadHandler.data = File.ReadAllBytes(path);
            received = downloadHandler.data.Length;
            responseCode = 200;
        }

        async Task ReadHttp(Uri uri)
        {
            if (!Player.Hosts.TryGetValue(uri.Host, out var address) && !IsLoopback(uri.Host))
            {
                Fail("Cannot resolve destination host");
                return;
            }
            // A mapped host is reached over plain http at its address, whatever the URL's scheme.
            var target = address == null ? uri : new Uri("http://" + address + uri.PathAndQuery);
            using (var cts = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource())
            using (var response = await client.GetAsync(target, HttpCompletionOption.ResponseHeadersRead, cts.Token))
            using (var stream = await response.Content.ReadAsStreamAsync())
            using (var memory = new MemoryStream())
            {
                var buffer = new byte[16384];
                int read;
                while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, cts.Token)) > 0)
                {
                    memory.Write(buffer, 0, read);
                    Interlocked.Add(ref received, read);
                }
                responseCode = (long)response.StatusCode;
                downloadHandler.data = memory.ToArray();
                if (responseCode >= 400)
                {
                    isHttpError = true;
                    error = $"HTTP/1.1 {responseCode} {response.ReasonPhrase}";
                }
            }
        }

        static bool IsLoopback(string host) => host == "localhost" || host.StartsWith("127.");

        void Fail(string message)
        {
            isNetworkError = true;
            error = message;
        }

        /// <summary>
        /// Does nothing, so a running fetch goes on; Unity's Dispose aborts the request and frees
        /// its resources.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

namespace UnityEngine
{
    public class WWW
    {
        readonly Networking.UnityWebRequest request;

        public WWW(string url)
        {
            request = Networking.UnityWebRequest.Get(url);
            request.SendWebRequest();
        }

        public bool isDone => request.isDone;
        public byte[] bytes => request.downloadHandler.data;
    }
}
