// Stand-in for Unity's assets (textures, sprites, text assets, shaders, materials, meshes, audio
// clips), Resources, PlayerPrefs and JsonUtility: only the members the game's scripts call.
// Images decode with StbImageSharp; shaders and materials keep the values set on them; JSON goes
// through Newtonsoft.Json with Unity's field rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using StbImageSharp;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum RenderTextureFormat { ARGB32 = 0, ARGBHalf = 2, Default = 7, RFloat = 14 }
    public enum FilterMode { Point = 0, Bilinear = 1 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    public class Texture : Object
    {
        internal int m_width, m_height;
        public int width { get { return m_width; } }
        public int height { get { return m_height; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        byte[] m_rgba;
        public Texture2D(int width, int height) { m_width = width; m_height = height; m_rgba = new byte[width * height * 4]; }

        /// <summary>A decoded PNG or JPEG; an empty 8x8 texture when the bytes are no image.</summary>
        internal static Texture2D Decode(byte[] data)
        {
            try
            {
                var img = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
                return new Texture2D(0, 0) { m_width = img.Width, m_height = img.Height, m_rgba = img.Data };
            }
            catch (Exception) { return new Texture2D(8, 8); }
        }
        // No GPU: reading the active render target and uploading are recorded only.
        public Rect readRect { get; private set; }
        public void ReadPixels(Rect source, int destX, int destY) { readRect = source; }
        public int applyCount { get; private set; }
        public void Apply() { applyCount++; }
        /// <summary>The raw RGBA32 pixels: there is no JPEG encoder here.</summary>
        public byte[] EncodeToJPG() { return (byte[])m_rgba.Clone(); }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        /// <summary>
        /// The depth argument is dropped here; in Unity it sets the bits of the depth buffer (0,
        /// 16, 24 or 32).
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { m_width = width; m_height = height; this.format = format; }
        public RenderTextureFormat format { get; private set; }
        /// <summary>
        /// Setting active only stores the texture here; in Unity it also makes it the current
        /// render target, the one Texture2D.ReadPixels reads from.
        /// </summary>
        public static RenderTexture active { get; set; }
        /// <summary>
        /// Release does nothing in this stub; Unity's frees the render texture's hardware
        /// resources, which it creates again when the texture is next used.
        /// </summary>
        public void Release() { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>
        /// The pivot argument is dropped in this stub, so the sprite keeps no pivot; Unity's
        /// Sprite.Create stores it.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    /// <summary>
    /// Mesh and AudioClip hold no data in this stub, unlike Unity's, which carry vertices and audio
    /// samples.
    /// </summary>
    public sealed class Mesh : Object { }
    public sealed class AudioClip : Object { }

    internal sealed class PropertyStore
    {
        internal readonly Dictionary<string, object> m_values = new Dictionary<string, object>();
        internal readonly HashSet<string> m_keywords = new HashSet<string>();
        internal T Get<T>(string name) { object v; return m_values.TryGetValue(name, out v) && v is T ? (T)v : default(T); }
    }

    /// <summary>Keeps the globals and keywords set, with getters, so a test can read what the code computed.</summary>
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
        static readonly PropertyStore s_globals = new PropertyStore();
        public static Shader Find(string name)
        {
            Shader s;
            // Any name gives a shader here, made on first use and reused after; Unity's
            // Shader.Find gives null for a shader it cannot find.
            if (!s_shaders.TryGetValue(name, out s) || s == null) s_shaders[name] = s = new Shader { name = name };
            return s;
        }
        /// <summary>
        /// Always true in this stub; in Unity it is false when the shader cannot run on the current
        /// hardware.
        /// </summary>
        public bool isSupported { get { return true; } }
        public static void SetGlobalFloat(string name, float value) { s_globals.m_values[name] = value; }
        public static void SetGlobalVector(string name, Vector4 value) { s_globals.m_values[name] = value; }
        public static void SetGlobalColor(string name, Color value) { s_globals.m_values[name] = value; }
        public static void SetGlobalMatrix(string name, Matrix4x4 value) { s_globals.m_values[name] = value; }
        public static float GetGlobalFloat(string name) { return s_globals.Get<float>(name); }
        public static Vector4 GetGlobalVector(string name) { return s_globals.Get<Vector4>(name); }
        public static Color GetGlobalColor(string name) { return s_globals.Get<Color>(name); }
        public static Matrix4x4 GetGlobalMatrix(string name) { return s_globals.Get<Matrix4x4>(name); }
        public static void EnableKeyword(string keyword) { s_globals.m_keywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { s_globals.m_keywords.Remove(keyword); }
        public static bool IsKeywordEnabled(string keyword) { return s_globals.m_keywords.Contains(keyword); }
    }

    /// <summary>Keeps the properties and keywords set, with getters.</summary>
    public class Material : Object
    {
        [NonSerialized] readonly PropertyStore m_props = new PropertyStore();
        [NonSerialized] internal bool m_instance;
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        internal Material(Material source) : this(source.shader)
        {
            name = source.name; renderQueue = source.renderQueue; hideFlags = source.hideFlags;
            foreach (var p in source.m_props.m_values) m_props.m_values[p.Key] = p.Value;
            m_props.m_keywords.UnionWith(source.m_props.m_keywords);
        }
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public void SetFloat(string name, float value) { m_props.m_values[name] = value; }
        public void SetVector(string name, Vector4 value) { m_props.m_values[name] = value; }
        public void SetMatrix(string name, Matrix4x4 value) { m_props.m_values[name] = value; }
        public void SetTexture(string name, Texture value) { m_props.m_values[name] = value; }
        public float GetFloat(string name) { return m_props.Get<float>(name); }
        public Vector4 GetVector(string name) { return m_props.Get<Vector4>(name); }
        public Matrix4x4 GetMatrix(string name) { return m_props.Get<Matrix4x4>(name); }
        public Texture GetTexture(string name) { return m_props.Get<Texture>(name); }
        public void EnableKeyword(string keyword) { m_props.m_keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { m_props.m_keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return m_props.m_keywords.Contains(keyword); }
        internal override Object CloneAsset() { return new Material(this); }
    }

    public static class Resources
    {
        static readonly string[] s_extensions = { ".json", ".txt", ".bytes", ".png", ".jpg" };
        /// <summary>A TextAsset or Texture2D from Application.dataPath/Resources; null when absent.</summary>
        public static T Load<T>(string path) where T : Object
        {
            var basePath = Path.Combine(Application.dataPath, "Resources", path);
            foreach (var ext in s_extensions)
            {
                var file = basePath + ext;
                if (!File.Exists(file)) continue;
                Object asset;
                if (ext == ".png" || ext == ".jpg") asset = Texture2D.Decode(File.ReadAllBytes(file));
                else asset = new TextAsset(File.ReadAllText(file));
                if (asset is T) { asset.name = Path.GetFileName(path); return (T)asset; }
            }
            return null;
        }
    }

    /// <summary>An in-memory store: nothing is written to disk.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> s_strings = new Dictionary<string, string>();
        public static string GetString(string key, string defaultValue) { string v; return s_strings.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetString(string key, string value) { s_strings[key] = value; }
    }

    /// <summary>Unity's rules: public and [SerializeField] fields, no properties; a missing nested
    /// [Serializable] class field is filled with a new object.</summary>
    public static class JsonUtility
    {
        sealed class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var list = new List<MemberInfo>();
                foreach (var f in Fields(type)) list.Add(f);
                return list;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }
        static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            foreach (var t in chain)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) && Serializable(f.FieldType))
                        yield return f;
        }
        // What Unity serializes: primitives, strings, enums, its own types, [Serializable] types, and arrays and lists of those.
        static bool Serializable(Type t)
        {
            if (t.IsArray) t = t.GetElementType();
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
            // A [Serializable] generic such as Dictionary<,> or a List<> of lists passes this
            // test, so its fields are written and read here, while Unity serializes neither.
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.Assembly == typeof(Object).Assembly || (t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t));
        }

        /// <summary>
        /// Newtonsoft writes a top-level array or list as a JSON array, while Unity's ToJson
        /// serializes only an object's fields and gives {} for an array.
        /// </summary>
        public static string ToJson(object obj) { return obj == null ? "" : JsonConvert.SerializeObject(obj, s_settings); }
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            // A top-level JSON array is read into T here, while Unity's FromJson accepts only a
            // JSON object and throws an ArgumentException for an array.
            var obj = JsonConvert.DeserializeObject<T>(json, s_settings);
            Fill(obj, 0);
            return obj;
        }

        static void Fill(object obj, int depth)
        {
            if (obj == null || obj is string || obj.GetType().IsPrimitive || obj.GetType().Assembly == typeof(Object).Assembly || depth > 10) return;
            foreach (var f in Fields(obj.GetType()))
            {
                var t = f.FieldType;
                var v = f.GetValue(obj);
                if (v == null && t.IsClass && t != typeof(string) && !t.IsArray && !t.IsGenericType && !t.IsAbstract
                    && t.Assembly != typeof(Object).Assembly && t.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(obj, v = Activator.CreateInstance(t));
                if (v is System.Collections.IList) foreach (var e in (System.Collections.IList)v) Fill(e, depth + 1);
                else if (t.IsClass) Fill(v, depth + 1);
            }
        }
    }
}
