// Stand-in for Unity's WWW, WWWForm and AssetBundle: real HTTP through HttpClient, local files, and JSON-file bundles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient http = new HttpClient(new HttpClientHandler
        {
            AutomaticDecompression = System.Net.DecompressionMethods.None,
            UseCookies = false,
            UseProxy = false,
        }) { Timeout = TimeSpan.FromSeconds(60) };
        static readonly string[] contentHeaders = { "content-type", "content-encoding", "content-length", "content-language", "content-md5", "content-disposition", "content-range", "expires", "last-modified", "allow" };

        volatile bool done;
        byte[] data;
        string err;
        Dictionary<string, string> headers = new Dictionary<string, string>();
        AssetBundle bundle;
        bool bundleRead;

        public string url { get; private set; }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url ?? "";
            string lower = this.url.ToLowerInvariant();
            if (lower.StartsWith("http://") || lower.StartsWith("https://"))
            {
                lock (Engine.wwws) Engine.wwws.Add(this);
                var h = headers != null ? new Dictionary<string, string>(headers) : new Dictionary<string, string>();
                Task.Run(() => Fetch(postData, h));
            }
            else ReadFile();
        }

        /// <summary>
        /// The version is ignored and nothing is cached in this stub, while Unity's
        /// LoadFromCacheOrDownload keeps the bundle in its cache and reuses it for the same
        /// version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public bool isDone { get { return done; } }
        /// <summary>
        /// A fixed 0.5 stands for any unfinished request here, while Unity reports how much of the
        /// download has arrived.
        /// </summary>
        public float progress { get { return done ? 1f : 0.5f; } }
        public string error { get { return done ? err : null; } }
        public byte[] bytes { get { return done ? data ?? new byte[0] : new byte[0]; } }
        public string text { get { return done ? Text.Decode(data) : string.Empty; } }
        /// <summary>Header names upper-case as Unity 4 gives them, plus "STATUS" with the status line.</summary>
        public Dictionary<string, string> responseHeaders { get { return done ? headers : new Dictionary<string, string>(); } }

        /// <summary>The stand-in's bundle format: one JSON object from asset name to its text.</summary>
        public AssetBundle assetBundle
        {
            get
            {
                if (!done || bundleRead) return bundle;
                bundleRead = true;
                bundle = AssetBundle.Parse(data, Path.GetFileNameWithoutExtension(url.Split('?')[0]));
                return bundle;
            }
        }

        async Task Fetch(byte[] postData, Dictionary<string, string> reqHeaders)
        {
            try
            {
                using (var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url))
                {
                    if (postData != null) req.Content = new ByteArrayContent(postData);
                    foreach (var h in reqHeaders)
                    {
                        if (contentHeaders.Contains(h.Key.ToLowerInvariant()))
                        {
                            if (req.Content == null) continue;
                            req.Content.Headers.Remove(h.Key);
                            req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                        else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                    using (var resp = await http.SendAsync(req).ConfigureAwait(false))
                    {
                        var hs = new Dictionary<string, string>();
                        hs["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                        foreach (var h in resp.Headers.Concat(resp.Content.Headers)) hs[h.Key.ToUpperInvariant()] = h.Value.LastOrDefault() ?? "";
                        data = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        headers = hs;
                        if ((int)resp.StatusCode >= 400) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    }
                }
            }
            catch (Exception e) { err = Describe(e); }
            finally { done = true; }
        }

        static string Describe(Exception e)
        {
            for (var x = e; x != null; x = x.InnerException)
                if (x is SocketException se)
                {
                    switch (se.SocketErrorCode)
                    {
                        case SocketError.ConnectionRefused: case SocketError.HostUnreachable: case SocketError.NetworkUnreachable:
                        case SocketError.ConnectionReset: case SocketError.AddressNotAvailable:
                            return "couldn't connect to host";
                        case SocketError.HostNotFound: case SocketError.NoData: case SocketError.TryAgain:
                            return "couldn't resolve host name";
                    }
                }
            if (e is TaskCanceledException || e is TimeoutException) return "timed out";
            return e.Message;
        }

        /// <summary>file://path, or jar:file://dataPath!/assets/name (Android's StreamingAssets), read at once.</summary>
        void ReadFile()
        {
            string path = url;
            int bang = path.IndexOf("!/assets/", StringComparison.Ordinal);
            if (path.StartsWith("jar:", StringComparison.OrdinalIgnoreCase) && bang >= 0)
                path = Path.Combine(Engine.AssetsPath, "StreamingAssets", path.Substring(bang + "!/assets/".Length));
            else if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                path = Uri.UnescapeDataString(path.Substring("file://".Length));
            try { data = File.ReadAllBytes(path); }
            catch (Exception) { err = "couldn't open file " + path; }
            done = true;
        }
    }

    /// <summary>Nothing reads a form back (the game posts its own bytes), so fields are not kept.</summary>
    public class WWWForm
    {
        public void AddField(string fieldName, string value) { }
    }

    /// <summary>A bundle is a file holding one JSON object from asset name to text; every asset is a TextAsset.</summary>
    public class AssetBundle : Object
    {
        readonly List<TextAsset> assets = new List<TextAsset>();

        internal static AssetBundle Parse(byte[] data, string name)
        {
            if (data == null || data.Length == 0) return null;
            try
            {
                using (var doc = JsonDocument.Parse(Text.Decode(data)))
                {
                    if (doc.RootElement.ValueKind != JsonValueKind.Object) return null;
                    var b = new AssetBundle { name = name };
                    foreach (var p in doc.RootElement.EnumerateObject())
                        b.assets.Add(new TextAsset(p.Name, p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText()));
                    return b;
                }
            }
            catch (JsonException) { return null; }
        }

        public Object[] LoadAll(Type type) { return assets.Where(type.IsInstanceOfType).Cast<Object>().ToArray(); }
        /// <summary>
        /// The bundle itself is never marked destroyed here, and with false nothing changes at all,
        /// while Unity unloads the bundle in both cases and with true also destroys the objects
        /// loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { if (unloadAllLoadedObjects) foreach (var a in assets) a.isDestroyed = true; }
    }
}
