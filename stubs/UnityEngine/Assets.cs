// Part of the Unity engine stand-in: assets (Texture, Texture2D, Sprite, Material, Shader, Font, TextAsset, AudioClip, AnimationClip, Mesh), blank placeholders.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; }
        public float mipMapBias { get; set; }
    }

    public partial class Texture2D : Texture
    {
        Color[] pixels;
        public TextureFormat format { get; private set; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width; this.height = height; this.format = format;
            pixels = new Color[Math.Max(0, width * height)];
        }
        /// <summary>
        /// Unity hands back one shared built-in texture; this stub builds a new 4x4 one on every
        /// read, so writes to it never reach later reads.
        /// </summary>
        public static Texture2D whiteTexture { get { Texture2D t = new Texture2D(4, 4); for (int i = 0; i < t.pixels.Length; i++) t.pixels[i] = Color.white; return t; } }
        public static Texture2D blackTexture { get { return new Texture2D(4, 4); } }
        /// <summary>
        /// Out-of-range coordinates are always clamped, whatever wrapMode says, where Unity repeats
        /// them under Repeat: on a 4-wide texture x = -3 gives 0 and x = 9 gives 3.
        /// </summary>
        int Index(int x, int y) { x = Mathf.Clamp(x, 0, width - 1); y = Mathf.Clamp(y, 0, height - 1); return y * width + x; }
        public Color GetPixel(int x, int y) { return pixels.Length == 0 ? Color.clear : pixels[Index(x, y)]; }
        /// <summary>
        /// No filtering, unlike Unity: the truncated products pick one pixel, and u = 1 gives x =
        /// width, which Index clamps to the last column.
        /// </summary>
        public Color GetPixelBilinear(float u, float v) { return GetPixel((int)(u * width), (int)(v * height)); }
        public void SetPixel(int x, int y, Color color) { if (pixels.Length > 0) pixels[Index(x, y)] = color; }
        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public void SetPixels(Color[] colors) { if (colors.Length == pixels.Length) pixels = (Color[])colors.Clone(); }
        public Color32[] GetPixels32() { Color32[] r = new Color32[pixels.Length]; for (int i = 0; i < r.Length; i++) r[i] = pixels[i]; return r; }
        public void SetPixels32(Color32[] colors) { if (colors.Length == pixels.Length) for (int i = 0; i < colors.Length; i++) pixels[i] = colors[i]; }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public bool Resize(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; return true; }
        // No image decoding here: the texture keeps its size and pixels; the bytes are only checked to be there.
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
        /// <summary>
        /// Unity returns the encoded image bytes; both encoders here return an empty array.
        /// </summary>
        public byte[] EncodeToPNG() { return new byte[0]; }
        public byte[] EncodeToJPG() { return new byte[0]; }
    }

    public partial class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public static RenderTexture active { get; set; }
    }

    public partial class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
    }

    public partial class Shader : Object
    {
        /// <summary>
        /// Unity returns null for a shader name it cannot find; this stub returns a new Shader for
        /// any name.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public partial class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; foreach (var p in source.props) props[p.Key] = p.Value; }
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return props.ContainsKey("_MainTex_ST") ? (Vector2)props["_MainTex_ST"] : Vector2.one; } set { props["_MainTex_ST"] = value; } }
        T Get<T>(string n, T d) { object v; return props.TryGetValue(n, out v) && v is T ? (T)v : d; }
        public bool HasProperty(string n) { return props.ContainsKey(n); }
        public void SetColor(string n, Color c) { props[n] = c; }
        public Color GetColor(string n) { return Get(n, Color.white); }
        public void SetFloat(string n, float f) { props[n] = f; }
        public float GetFloat(string n) { return Get(n, 0f); }
        public void SetInt(string n, int i) { props[n] = i; }
        public int GetInt(string n) { return Get(n, 0); }
        public void SetTexture(string n, Texture t) { props[n] = t; }
        public Texture GetTexture(string n) { return Get<Texture>(n, null); }
        public void SetTextureOffset(string n, Vector2 o) { props[n + "_Offset"] = o; }
        public Vector2 GetTextureOffset(string n) { return Get(n + "_Offset", Vector2.zero); }
        public void SetVector(string n, Vector4 v) { props[n] = v; }
        public Vector4 GetVector(string n) { return Get(n, Vector4.zero); }
    }

    public partial class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public Material material { get; set; }
    }

    public partial class TextAsset : Object
    {
        internal byte[] data = new byte[0];
        public TextAsset() { }
        internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
        public string text
        {
            get
            {
                // Skip a UTF-8 byte order mark, as Unity does.
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public partial class AudioClip : Object
    {
        public float length { get; internal set; }
        public int samples { get; internal set; }
        public int channels { get; internal set; } = 1;
        public int frequency { get; internal set; } = 44100;
        public bool isReadyToPlay { get { return true; } }
    }

    public partial class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
    }

    public partial class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Color32[] colors32 { get; set; } = new Color32[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }
        /// <summary>
        /// Unity's Clear drops all vertex data; this one leaves colors, colors32 and bounds as they
        /// were, and RecalculateBounds never derives bounds from the vertices.
        /// </summary>
        public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
    }

    public partial class PhysicMaterial : Object { }
}
