// Stand-in for the engine (UnityEngine): UnityWebRequest/DownloadHandler and WWW over real HTTP (HttpClient); the request runs in the background and isDone turns true when it has finished.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>One HTTP GET in the background, with what the engine reports of it.</summary>
    internal sealed class HttpFetch
    {
        static readonly HttpClient s_client = new HttpClient();

        readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
        volatile bool m_done;

        public long responseCode;
        public byte[] data;
        public string error;
        public bool Done { get { return m_done; } }

        public void Start(string url, Dictionary<string, string> headers, Action onDone)
        {
            Task.Run(async () =>
            {
                try
                {
                    using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url))
                    {
                        if (headers != null)
                            foreach (KeyValuePair<string, string> h in headers)
                                if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value))
                                {
                                    if (req.Content == null) req.Content = new ByteArrayContent(new byte[0]);
                                    req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                                }
                        using (HttpResponseMessage res = await s_client.SendAsync(req, m_cancel.Token).ConfigureAwait(false))
                        {
                            responseCode = (long)res.StatusCode;
                            data = await res.Content.ReadAsByteArrayAsync(m_cancel.Token).ConfigureAwait(false);
                        }
                    }
                }
                catch (OperationCanceledException) { error = "Request aborted"; }
                catch (HttpRequestException ex) when (ex.InnerException is SocketException se && se.SocketErrorCode == SocketError.HostNotFound)
                {
                    error = "Cannot resolve destination host";
                }
                catch (Exception ex) { error = ex.Message; }
                m_done = true;
                if (onDone != null) onDone();
            });
        }

        public void Abort() { m_cancel.Cancel(); }
    }

    public class DownloadHandler : IDisposable
    {
        internal HttpFetch m_fetch;

        public byte[] data { get { return m_fetch != null && m_fetch.Done ? m_fetch.data : null; } }
        public string text
        {
            get
            {
                byte[] d = data;
                return d == null ? null : Encoding.UTF8.GetString(d);
            }
        }
        public void Dispose() { }
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        /// <summary>The downloaded bytes as an asset bundle; null when nothing was received.</summary>
        public static AssetBundle GetContent(UnityWebRequest www)
        {
            byte[] d = www.downloadHandler != null ? www.downloadHandler.data : null;
            if (d == null || d.Length == 0 || www.isError) return null;
            return AssetBundle.LoadFromMemory(d);
        }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        readonly Dictionary<string, string> m_headers = new Dictionary<string, string>();
        HttpFetch m_fetch;

        public UnityWebRequest(string url) { this.url = url; }

        public string url { get; set; }
        public DownloadHandler downloadHandler { get; set; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri) { downloadHandler = new DownloadHandler() }; }
        /// <summary>
        /// The version and crc arguments are ignored in this stub. Unity uses the version for asset
        /// bundle caching and the crc to check the downloaded bundle.
        /// </summary>
        public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc) { return new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerAssetBundle() }; }

        public void SetRequestHeader(string name, string value) { m_headers[name] = value; }

        /// <summary>Starts the GET; the operation's isDone turns true when the response (or failure) is in.</summary>
        public UnityWebRequestAsyncOperation Send()
        {
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation();
            m_fetch = new HttpFetch();
            if (downloadHandler != null) downloadHandler.m_fetch = m_fetch;
            m_fetch.Start(url, m_headers, op.Complete);
            return op;
        }

        public bool isDone { get { return m_fetch != null && m_fetch.Done; } }
        /// <summary>
        /// The value goes from 0 straight to 1 when the fetch ends, with no fraction in between.
        /// Unity reports partial progress while the body downloads.
        /// </summary>
        public float downloadProgress { get { return m_fetch == null ? -1f : m_fetch.Done ? 1f : 0f; } }
        public long responseCode { get { return isDone ? m_fetch.responseCode : -1; } }

        /// <summary>A transport failure (no HTTP status), or an empty answer.</summary>
        public string error
        {
            get
            {
                if (!isDone) return null;
                if (m_fetch.error != null) return m_fetch.error;
                if (m_fetch.data == null || (m_fetch.data.Length == 0 && downloadHandler is DownloadHandlerAssetBundle)) return "Received no data in response";
                return null;
            }
        }
        public bool isError { get { return error != null; } }

        public void Abort() { if (m_fetch != null) m_fetch.Abort(); }
        public void Dispose() { Abort(); }
    }
}

namespace UnityEngine
{
    using UnityEngine.Networking;

    /// <summary>The old download object: a GET that is waited on as a yield instruction.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly HttpFetch m_fetch = new HttpFetch();

        public WWW(string url)
        {
            this.url = url;
            m_fetch.Start(url, null, null);
        }

        public string url { get; private set; }
        public bool isDone { get { return m_fetch.Done; } }
        public override bool keepWaiting { get { return !isDone; } }
        /// <summary>
        /// This jumps from 0 to 1 when the fetch ends, unlike Unity's WWW, which reports partial
        /// progress during the download.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error
        {
            get
            {
                if (!isDone) return null;
                if (m_fetch.error != null) return m_fetch.error;
                if (m_fetch.responseCode >= 400) return ((int)m_fetch.responseCode).ToString();
                return null;
            }
        }
        /// <summary>A blank texture: images are not decoded here.</summary>
        public Texture2D textureNonReadable { get { return new Texture2D(0, 0) { name = url }; } }

        public void Dispose() { m_fetch.Abort(); }
    }
}
