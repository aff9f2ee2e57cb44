// Stand-in for Unity's downloads (WWW, UnityWebRequest, AssetBundle): only the members the game's
// scripts call. file:// URLs and bare local paths are read at once; http(s) goes through
// HttpClient and is done when its task completes (coroutines poll isDone). A bundle holds no art:
// LoadAsset<GameObject>(name) gives a blank placeholder prefab of that name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    internal sealed class Fetch
    {
        static readonly HttpClient s_http = new HttpClient();
        volatile bool m_done;
        public byte[] data = new byte[0];
        public string error;
        public long code;
        public readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        public bool done { get { return m_done; } }

        public Fetch(string url, byte[] body)
        {
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                var msg = new HttpRequestMessage(body != null ? HttpMethod.Post : HttpMethod.Get, url);
                if (body != null)
                {
                    msg.Content = new ByteArrayContent(body);
                    msg.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                s_http.SendAsync(msg).ContinueWith(t => Receive(t));
                return;
            }
            bool fileUrl = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase);
            var path = (fileUrl ? Uri.UnescapeDataString(url.Substring(7)) : url).Replace('\\', '/');
            while (path.StartsWith("//")) path = path.Substring(1);
            if (File.Exists(path)) { data = File.ReadAllBytes(path); code = 200; }
            else error = "Couldn't open file " + path;
            m_done = true;
        }

        void Receive(System.Threading.Tasks.Task<HttpResponseMessage> t)
        {
            try
            {
                var r = t.Result;
                code = (int)r.StatusCode;
                data = r.Content.ReadAsByteArrayAsync().Result;
                foreach (var h in r.Headers) headers[h.Key] = string.Join(", ", h.Value);
                foreach (var h in r.Content.Headers) headers[h.Key] = string.Join(", ", h.Value);
                if (code >= 400) error = code + " " + r.ReasonPhrase;
            }
            catch (Exception e) { error = (e.InnerException ?? e).Message; }
            m_done = true;
        }
    }

    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Fetch m_fetch;
        readonly string m_url;
        AssetBundle m_bundle;
        public WWW(string url) : this(url, (byte[])null) { }
        /// <summary>Posts the bytes.</summary>
        public WWW(string url, byte[] postData) { m_url = url; m_fetch = new Fetch(url, postData); }
        /// <summary>
        /// The version argument is ignored and nothing is cached: each call starts a new download,
        /// whereas Unity keeps a bundle cache keyed by URL and version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public bool isDone { get { return m_fetch.done; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { return isDone ? m_fetch.error : null; } }
        public byte[] bytes { get { return isDone ? m_fetch.data : new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
        public Dictionary<string, string> responseHeaders { get { return isDone ? new Dictionary<string, string>(m_fetch.headers) : new Dictionary<string, string>(); } }
        /// <summary>The decoded image; an empty 8x8 texture when the download failed or is no image.</summary>
        public Texture2D texture { get { return Texture2D.Decode(error == null ? bytes : null); } }
        /// <summary>No audio: a named, empty clip.</summary>
        public AudioClip GetAudioClipCompressed() { return new AudioClip { name = Path.GetFileNameWithoutExtension(m_url) }; }
        public AssetBundle assetBundle
        {
            get
            {
                if (!isDone || error != null) return null;
                return m_bundle ?? (m_bundle = new AssetBundle { name = Path.GetFileName(m_url) });
            }
        }
        /// <summary>
        /// The body is empty here, so the download runs on to the end; Unity's Dispose aborts an
        /// unfinished download and frees its data.
        /// </summary>
        public void Dispose() { }
    }

    public sealed class WWWForm { }

    public sealed class AssetBundle : Object
    {
        readonly Dictionary<string, GameObject> m_loaded = new Dictionary<string, GameObject>();
        public T LoadAsset<T>(string name) where T : Object
        {
            // A type that a GameObject cannot be assigned to gives null in this stub, whatever the
            // name; Unity loads assets of any type the bundle holds.
            if (m_destroyed || !typeof(T).IsAssignableFrom(typeof(GameObject))) return null;
            GameObject go;
            if (!m_loaded.TryGetValue(name, out go) || go == null) m_loaded[name] = go = GameObject.CreateAsset(name);
            return go as T;
        }
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (var go in m_loaded.Values) DestroyImmediate(go);
            m_loaded.Clear();
            m_destroyed = true;
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal Fetch m_fetch;
        public byte[] data { get { return m_fetch != null && m_fetch.done ? m_fetch.data : null; } }
        public string text { get { var d = data; return d != null ? System.Text.Encoding.UTF8.GetString(d) : null; } }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequest m_request;
        public override bool isDone { get { return m_request.isDone; } }
    }

    public sealed class UnityWebRequest : IDisposable
    {
        Fetch m_fetch;
        string m_url;
        public static UnityWebRequest Get(string url) { return new UnityWebRequest { m_url = url, downloadHandler = new DownloadHandler() }; }

        public DownloadHandler downloadHandler { get; private set; }
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            m_fetch = new Fetch(m_url, null);
            downloadHandler.m_fetch = m_fetch;
            return new UnityWebRequestAsyncOperation { m_request = this };
        }
        public bool isDone { get { return m_fetch != null && m_fetch.done; } }
        public bool isHttpError { get { return isDone && m_fetch.code >= 400; } }
        public bool isNetworkError { get { return isDone && m_fetch.error != null && m_fetch.code == 0; } }
        public string error
        {
            get
            {
                if (!isDone || m_fetch.error == null) return null;
                return isHttpError ? "HTTP/1.1 " + m_fetch.error : m_fetch.error;
            }
        }
        /// <summary>
        /// The body is empty in this stub, so an unfinished request keeps running; Unity's Dispose
        /// aborts the request and frees its native resources.
        /// </summary>
        public void Dispose() { }
    }
}
