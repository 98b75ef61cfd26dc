// Stand-in for Unity's asset types (ScriptableObject, Sprite, Texture2D, RenderTexture, Material, Shader, AudioClip, Font, Mesh, TextAsset, RuntimeAnimatorController): blank objects that keep their values.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            MonoBehaviourLikeCall(so, "Awake");
            MonoBehaviourLikeCall(so, "OnEnable");
            return so;
        }

        public static ScriptableObject CreateInstance(string className)
        {
            Type t = AssetLoader.ResolveType(className);
            return t == null ? null : CreateInstance(t);
        }

        static void MonoBehaviourLikeCall(ScriptableObject so, string name)
        {
            System.Reflection.MethodInfo m = Lifecycle.FindMethod(so.GetType(), name, 0);
            if (m != null && m.DeclaringType != typeof(ScriptableObject))
            {
                try
                {
                    m.Invoke(so, null);
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
        }

        public void SetDirty()
        {
        }
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        R16 = 9,
        DXT1 = 10,
        DXT5 = 12,
        RGBA4444 = 13,
        BGRA32 = 14,
        ETC_RGB4 = 34,
        ETC2_RGBA8 = 47,
        ASTC_RGBA_4x4 = 54
    }

    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear
    }

    public enum TextureWrapMode
    {
        Repeat,
        Clamp,
        Mirror,
        MirrorOnce
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        Default = 7
    }

    public class Texture : Object
    {
        [SerializeField] internal int m_Width = 2;
        [SerializeField] internal int m_Height = 2;

        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
        public float mipMapBias { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        byte[] encoded;

        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
        /// <summary>
        /// Always true in this stub, unlike Unity, where a texture made non-readable by Apply or
        /// LoadImage reports false.
        /// </summary>
        public bool isReadable { get { return true; } }
        /// <summary>
        /// Fixed at 1 here, whatever the mipChain argument; Unity counts the texture's actual mip
        /// levels.
        /// </summary>
        public int mipmapCount { get { return 1; } }

        internal Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
            format = textureFormat;
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
            : this(width, height, textureFormat, mipChain)
        {
        }

        /// <summary>
        /// A new 4x4 texture on each call here; Unity returns one shared white or black texture.
        /// </summary>
        public static Texture2D whiteTexture { get { return new Texture2D(4, 4); } }
        public static Texture2D blackTexture { get { return new Texture2D(4, 4); } }

        // Reads the size from PNG or JPEG data; other data fails as in Unity.
        public bool LoadImage(byte[] data)
        {
            return LoadImage(data, false);
        }

        /// <summary>
        /// Only the width and height are read here and markNonReadable is ignored; Unity decodes
        /// the pixels too.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            int w;
            int h;
            if (!ImageSize(data, out w, out h))
            {
                m_Width = 8;
                m_Height = 8;
                return false;
            }
            m_Width = w;
            m_Height = h;
            encoded = data;
            return true;
        }

        public void LoadRawTextureData(byte[] data)
        {
        }

        internal static bool ImageSize(byte[] d, out int w, out int h)
        {
            w = 0;
            h = 0;
            if (d == null || d.Length < 24)
            {
                return false;
            }
            if (d[0] == 0x89 && d[1] == 0x50 && d[2] == 0x4E && d[3] == 0x47)
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return w > 0 && h > 0;
            }
            if (d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF)
                    {
                        i++;
                        continue;
                    }
                    byte marker = d[i + 1];
                    int len = (d[i + 2] << 8) | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        return w > 0 && h > 0;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }

        /// <summary>
        /// Both Apply overloads are empty here; in Unity, Apply uploads the pixels and
        /// makeNoLongerReadable frees the CPU copy.
        /// </summary>
        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false)
        {
        }

        public bool Resize(int width, int height)
        {
            m_Width = width;
            m_Height = height;
            return true;
        }

        /// <summary>
        /// Copies nothing here, unlike Unity, which reads pixels from the active render target.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
        }

        /// <summary>
        /// Always white here, whatever was set, loaded or read; Unity returns the stored pixel.
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            return Color.white;
        }

        /// <summary>
        /// Ignored in this stub, as is SetPixels; Unity writes the colour into the texture.
        /// </summary>
        public void SetPixel(int x, int y, Color color)
        {
        }

        public Color[] GetPixels()
        {
            Color[] c = new Color[Math.Max(0, m_Width * m_Height)];
            for (int i = 0; i < c.Length; i++)
            {
                c[i] = Color.white;
            }
            return c;
        }

        public void SetPixels(Color[] colors)
        {
        }

        // A minimal valid PNG header carrying the texture's size (no pixel data is kept).
        public byte[] EncodeToPNG()
        {
            if (encoded != null && encoded.Length > 8 && encoded[0] == 0x89)
            {
                return encoded;
            }
            List<byte> b = new List<byte> { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52 };
            b.AddRange(BigEndian(m_Width));
            b.AddRange(BigEndian(m_Height));
            b.AddRange(new byte[] { 8, 6, 0, 0, 0, 0, 0, 0, 0 });
            return b.ToArray();
        }

        /// <summary>
        /// Gives the PNG bytes and ignores any quality, unlike Unity, which encodes a JPEG.
        /// </summary>
        public byte[] EncodeToJPG()
        {
            return EncodeToPNG();
        }

        public byte[] EncodeToJPG(int quality)
        {
            return EncodeToPNG();
        }

        static byte[] BigEndian(int v)
        {
            return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public bool useMipMap { get; set; }
        public int antiAliasing { get; set; } = 1;

        internal RenderTexture()
        {
        }

        public RenderTexture(int width, int height, int depth)
        {
            m_Width = width;
            m_Height = height;
            this.depth = depth;
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth)
        {
            this.format = format;
        }

        public bool Create()
        {
            return true;
        }

        public void Release()
        {
        }

        /// <summary>
        /// Always true here, even before Create or after Release, when Unity reports false.
        /// </summary>
        public bool IsCreated()
        {
            return true;
        }

        public void DiscardContents()
        {
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
        {
            return new RenderTexture(width, height, depthBuffer);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }

    public enum SpriteMeshType
    {
        FullRect,
        Tight
    }

    public sealed class Sprite : Object
    {
        [SerializeField] internal Texture2D m_Texture;
        [SerializeField] internal Rect m_Rect = new Rect(0, 0, 2, 2);
        [SerializeField] internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        [SerializeField] internal float m_PixelsPerUnit = 100f;

        public Sprite()
        {
        }

        public Texture2D texture
        {
            get
            {
                if (m_Texture == null)
                {
                    m_Texture = new Texture2D((int)m_Rect.width, (int)m_Rect.height);
                }
                return m_Texture;
            }
        }

        public Rect rect { get { return m_Rect; } }
        public Rect textureRect { get { return m_Rect; } }
        public Vector2 pivot { get { return m_Pivot; } }
        public float pixelsPerUnit { get { return m_PixelsPerUnit; } }
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0)); } }
        /// <summary>
        /// Always zero here: the border argument of Sprite.Create is ignored, while Unity keeps it.
        /// </summary>
        public Vector4 border { get { return Vector4.zero; } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite s = new Sprite();
            s.m_Texture = texture;
            s.m_Rect = rect;
            s.m_Pivot = pivot;
            s.m_PixelsPerUnit = pixelsPerUnit;
            s.name = texture == null ? "" : texture.name;
            return s;
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType = SpriteMeshType.Tight)
        {
            return Create(texture, rect, pivot, pixelsPerUnit);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
        {
            return Create(texture, rect, pivot, pixelsPerUnit);
        }
    }

    public sealed class Shader : Object
    {
        internal Shader()
        {
        }

        /// <summary>
        /// Any name gives a new shader here, unlike Unity, which returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }

        public static int PropertyToID(string name)
        {
            return name.GetHashCode();
        }
    }

    // Keeps the colours, floats and textures set on it by property name.
    public class Material : Object
    {
        [SerializeField] internal Shader m_Shader;
        readonly Dictionary<string, object> props = new Dictionary<string, object>();

        internal Material()
        {
        }

        public Material(Shader shader)
        {
            m_Shader = shader;
        }

        public Material(Material source)
        {
            if (source != null)
            {
                m_Shader = source.m_Shader;
                foreach (KeyValuePair<string, object> kv in source.props)
                {
                    props[kv.Key] = kv.Value;
                }
                name = source.name;
                renderQueue = source.renderQueue;
            }
        }

        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
        public int renderQueue { get; set; } = 2000;

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetVector("_MainTex_ST_offset"); } set { SetVector("_MainTex_ST_offset", value); } }
        public Vector2 mainTextureScale { get { return GetVector("_MainTex_ST_scale"); } set { SetVector("_MainTex_ST_scale", value); } }

        T Get<T>(string n, T def)
        {
            object v;
            return props.TryGetValue(n, out v) && v is T ? (T)v : def;
        }

        /// <summary>
        /// Always true here, unlike Unity, which answers false for a property the shader lacks.
        /// </summary>
        public bool HasProperty(string n) { return true; }
        public void SetColor(string n, Color value) { props[n] = value; }
        public Color GetColor(string n) { return Get(n, Color.white); }
        public void SetFloat(string n, float value) { props[n] = value; }
        public float GetFloat(string n) { return Get(n, 0f); }
        public void SetInt(string n, int value) { props[n] = (float)value; }
        public int GetInt(string n) { return (int)Get(n, 0f); }
        public void SetTexture(string n, Texture value) { props[n] = value; }
        public Texture GetTexture(string n) { return Get<Texture>(n, null); }
        public void SetVector(string n, Vector4 value) { props[n] = value; }
        public Vector4 GetVector(string n) { return Get(n, Vector4.zero); }
        public void SetTextureOffset(string n, Vector2 value) { props[n + "_offset"] = (Vector4)value; }
        public void SetTextureScale(string n, Vector2 value) { props[n + "_scale"] = (Vector4)value; }
        public void EnableKeyword(string keyword) { props["kw:" + keyword] = true; }
        public void DisableKeyword(string keyword) { props.Remove("kw:" + keyword); }
        public bool IsKeywordEnabled(string keyword) { return props.ContainsKey("kw:" + keyword); }
        public void CopyPropertiesFromMaterial(Material mat) { foreach (KeyValuePair<string, object> kv in mat.props) props[kv.Key] = kv.Value; }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; set; }
        public int samples { get; set; }
        public int channels { get; set; } = 1;
        public int frequency { get; set; } = 44100;
        public bool LoadAudioData() { return true; }
    }

    public sealed class Font : Object
    {
        public Material material { get; set; }
        public int fontSize { get; set; }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Bounds bounds { get; set; }
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
        /// <summary>
        /// Only vertices and triangles are cleared here; Unity's Clear also drops uv, colours and
        /// other vertex data.
        /// </summary>
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; }
    }

    public class TextAsset : Object
    {
        [SerializeField] internal string m_Text = "";

        public TextAsset()
        {
        }

        public TextAsset(string text)
        {
            m_Text = text ?? "";
        }

        public string text { get { return m_Text; } }
        /// <summary>
        /// The text re-encoded as UTF-8, unlike Unity, which gives the asset's raw file bytes.
        /// </summary>
        public byte[] bytes { get { return Encoding.UTF8.GetBytes(m_Text); } }
        public override string ToString() { return m_Text; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public bool legacy { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public class PhysicMaterial : Object
    {
    }
}
