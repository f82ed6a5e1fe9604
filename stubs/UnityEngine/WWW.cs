// Part of the Unity engine stand-in: WWW and WWWForm (real HTTP, fetched when constructed, done from the next frame), AssetBundle (a zip of named files).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;

namespace UnityEngine
{
    public sealed partial class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        readonly List<KeyValuePair<string, KeyValuePair<string, byte[]>>> files = new List<KeyValuePair<string, KeyValuePair<string, byte[]>>>();
        readonly string boundary = "----UnityStandIn" + Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        /// <summary>
        /// The encoding argument is ignored, so the value is always escaped as UTF-8. Unity encodes
        /// it with the given encoding.
        /// </summary>
        public void AddField(string fieldName, string value, Encoding e) { AddField(fieldName, value); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, "file.dat", null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
        /// <summary>
        /// mimeType is ignored: every file part is sent as application/octet-stream, where Unity
        /// uses the given type.
        /// </summary>
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            files.Add(new KeyValuePair<string, KeyValuePair<string, byte[]>>(fieldName, new KeyValuePair<string, byte[]>(fileName ?? "file.dat", contents ?? new byte[0])));
        }
        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string> { { "Content-Type", files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=\"" + boundary + "\"" } };
            }
        }
        public byte[] data
        {
            get
            {
                if (files.Count == 0)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (var f in fields)
                    {
                        if (sb.Length > 0) sb.Append('&');
                        sb.Append(WWW.EscapeURL(f.Key)).Append('=').Append(WWW.EscapeURL(f.Value));
                    }
                    return Encoding.UTF8.GetBytes(sb.ToString());
                }
                MemoryStream ms = new MemoryStream();
                Action<string> put = s => { byte[] b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); };
                foreach (var f in fields)
                    put("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\nContent-Type: text/plain; charset=\"utf-8\"\r\n\r\n" + f.Value + "\r\n");
                foreach (var f in files)
                {
                    put("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"; filename=\"" + f.Value.Key + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
                    ms.Write(f.Value.Value, 0, f.Value.Value.Length);
                    put("\r\n");
                }
                put("--" + boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }

    public sealed partial class WWW : IDisposable
    {
        byte[] body = new byte[0];
        public string url { get; private set; }
        public string error { get; private set; }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
        // Fetched at once, but done only from the next frame on: in Unity a request never ends in the frame that makes it.
        readonly int madeInFrame = Time.frameCount;
        public bool isDone { get { return Time.frameCount > madeInFrame; } }
        /// <summary>
        /// Always 1, even before isDone turns true. Unity reports partial progress while
        /// downloading or uploading.
        /// </summary>
        public float progress { get { return 1f; } }
        public float uploadProgress { get { return 1f; } }
        public int bytesDownloaded { get { return body.Length; } }
        public byte[] bytes { get { return body; } }
        public string text { get { return Encoding.UTF8.GetString(body); } }
        public Texture2D texture { get { Texture2D t = new Texture2D(4, 4); t.LoadImage(body); return t; } }
        public Texture2D textureNonReadable { get { return texture; } }
        /// <summary>
        /// Gives an empty clip named after the URL on every call. The downloaded bytes are not
        /// decoded into audio, as they are in Unity.
        /// </summary>
        public AudioClip audioClip { get { return new AudioClip { name = url }; } }
        public AudioClip GetAudioClip(bool threeD) { return audioClip; }
        public AudioClip GetAudioClip(bool threeD, bool stream) { return audioClip; }
        public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(body); }
        AssetBundle bundle;
        public AssetBundle assetBundle { get { if (bundle == null && error == null) bundle = AssetBundle.FromZip(url, body); return bundle; } }
        public ThreadPriority threadPriority { get; set; }

        public WWW(string url) { Fetch(url, null, null); }
        public WWW(string url, WWWForm form) { Fetch(url, form.data, form.headers); }
        public WWW(string url, byte[] postData) { Fetch(url, postData, null); }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) { Fetch(url, postData, headers); }
        public WWW(string url, byte[] postData, Hashtable headers)
        {
            Dictionary<string, string> h = new Dictionary<string, string>();
            if (headers != null) foreach (DictionaryEntry e in headers) h[e.Key.ToString()] = e.Value == null ? "" : e.Value.ToString();
            Fetch(url, postData, h);
        }
        /// <summary>
        /// version and crc are ignored and nothing is cached. Each call downloads again, unlike
        /// Unity, which reuses a cached bundle of the same version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }
        /// <summary>
        /// Empty here. Unity's Dispose aborts a running request and frees its data.
        /// </summary>
        public void Dispose() { }

        public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
        /// <summary>
        /// The encoding argument is ignored: WebUtility.UrlEncode always escapes as UTF-8.
        /// </summary>
        public static string EscapeURL(string s, Encoding e) { return s == null ? null : WebUtility.UrlEncode(s); }
        public static string UnEscapeURL(string s) { return s == null ? null : WebUtility.UrlDecode(s); }
        public static string UnEscapeURL(string s, Encoding e) { return UnEscapeURL(s); }

        // UNITY_HOST_REDIRECT=host[:port]: every http(s) URL goes to that host instead (as plain http).
        internal static string Redirect(string url, out string originalHost)
        {
            originalHost = null;
            string target = Environment.GetEnvironmentVariable("UNITY_HOST_REDIRECT");
            if (string.IsNullOrEmpty(target)) return url;
            int scheme = url.IndexOf("://", StringComparison.Ordinal);
            if (scheme < 0) return url;
            string s = url.Substring(0, scheme).ToLowerInvariant();
            if (s != "http" && s != "https") return url;
            int start = scheme + 3, end = url.IndexOfAny(new[] { '/', '?', '#' }, start);
            if (end < 0) end = url.Length;
            originalHost = url.Substring(start, end - start);
            return "http://" + target + url.Substring(end);
        }

        void Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    body = File.ReadAllBytes(new Uri(url).LocalPath);
                    return;
                }
                string host;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Redirect(url, out host));
                request.Timeout = 30000;
                request.UserAgent = "UnityPlayer/4.6.0f1 (stand-in)";
                request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                if (headers != null)
                    foreach (var h in headers)
                    {
                        if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) request.ContentType = h.Value;
                        else if (h.Key.Equals("User-Agent", StringComparison.OrdinalIgnoreCase)) request.UserAgent = h.Value;
                        else request.Headers[h.Key] = h.Value;
                    }
                if (postData != null)
                {
                    request.Method = "POST";
                    if (request.ContentType == null) request.ContentType = "application/x-www-form-urlencoded";
                    request.ContentLength = postData.Length;
                    using (Stream s = request.GetRequestStream()) s.Write(postData, 0, postData.Length);
                }
                HttpWebResponse response;
                try { response = (HttpWebResponse)request.GetResponse(); }
                catch (WebException e)
                {
                    response = e.Response as HttpWebResponse;
                    if (response == null) { error = e.Message; return; }
                    error = (int)response.StatusCode + " " + response.StatusDescription;
                }
                using (response)
                {
                    responseHeaders["STATUS"] = "HTTP/1.1 " + (int)response.StatusCode + " " + response.StatusDescription;
                    foreach (string k in response.Headers.AllKeys) responseHeaders[k.ToUpperInvariant()] = response.Headers[k];
                    using (Stream s = response.GetResponseStream())
                    using (MemoryStream ms = new MemoryStream()) { s.CopyTo(ms); body = ms.ToArray(); }
                }
            }
            catch (Exception e) { error = e.Message; }
        }
    }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public partial class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    // An asset bundle stands in as a zip archive of named files: a file "name.ext" is the asset "name"
    // (a TextAsset holding its bytes; a blank placeholder when another asset type is asked).
    public sealed partial class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>();
        internal static AssetBundle FromZip(string name, byte[] data)
        {
            if (data == null || data.Length < 4 || data[0] != 'P' || data[1] != 'K') return null;
            AssetBundle b = new AssetBundle { name = name };
            using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
                foreach (ZipArchiveEntry e in zip.Entries)
                {
                    if (e.Name.Length == 0) continue;
                    using (Stream s = e.Open()) using (MemoryStream ms = new MemoryStream()) { s.CopyTo(ms); b.entries[Path.GetFileNameWithoutExtension(e.Name)] = ms.ToArray(); }
                }
            return b;
        }
        public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return FromZip("memory", binary); }
        public static AssetBundle CreateFromFile(string path) { return File.Exists(path) ? FromZip(path, File.ReadAllBytes(path)) : null; }
        /// <summary>
        /// Always null in this stub. Unity returns the main asset the bundle was built with.
        /// </summary>
        public Object mainAsset { get { return null; } }
        public bool Contains(string name) { return entries.ContainsKey(name); }
        public Object Load(string name) { return Load(name, typeof(Object)); }
        public Object Load(string name, Type type)
        {
            byte[] data;
            if (!entries.TryGetValue(name, out data)) return null;
            if (type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(name, data);
            return SceneFile.Placeholder(type, name);
        }
        public T LoadAsset<T>(string name) where T : Object { return Load(name, typeof(T)) as T; }
        public Object LoadAsset(string name, Type type) { return Load(name, type); }
        public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest { asset = Load(name, type), done = true }; }
        public Object[] LoadAll() { return LoadAll(typeof(Object)); }
        public Object[] LoadAll(Type type)
        {
            List<Object> list = new List<Object>();
            foreach (string k in entries.Keys) { Object o = Load(k, type); if (o != null) list.Add(o); }
            return list.ToArray();
        }
        /// <summary>
        /// Clears the names so later Load calls give null, whatever the flag. Objects already
        /// loaded stay usable. With true, Unity also destroys them.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { entries.Clear(); }
    }
}
