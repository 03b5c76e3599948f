// Stand-in for the Unity engine (host, not rebuilt): assets (ScriptableObject, TextAsset, Sprite, Texture2D, AudioClip), Resources and inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public class ScriptableObject : Object { }

    public class TextAsset : Object
    {
        readonly byte[] data;
        /// <summary>
        /// The only constructor here takes raw bytes and is internal, so game code cannot create a
        /// TextAsset; Unity also has a public constructor that takes the text as a string.
        /// </summary>
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => Encoding.UTF8.GetString(data);
        public override string ToString() => text;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
            => new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        internal static Sprite Blank(string name) { var t = new Texture2D(100, 100) { name = name }; return Create(t, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f)); }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0 };
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static readonly string[] textExts = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".yaml" };
        static readonly string[] imageExts = { ".png", ".jpg", ".jpeg" };

        /// <summary>Folder of data files: env GAME_RESOURCES_PATH, else Resources beside the program.</summary>
        public static string RootPath => Environment.GetEnvironmentVariable("GAME_RESOURCES_PATH") is string s && s != "" ? s : Path.Combine(AppContext.BaseDirectory, "Resources");
        static string Norm(string p) => (p ?? "").Replace('\\', '/').Trim('/');

        /// <summary>Serves asset (a prefab built by the host, a sprite...) under path.</summary>
        public static void Register(string path, Object asset) => registered[Norm(path)] = asset;
        internal static void Reset() { registered.Clear(); cache.Clear(); }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type systemTypeInstance)
        {
            path = Norm(path);
            if (registered.TryGetValue(path, out var o) && Match(o, systemTypeInstance) is Object r) return r;
            var full = Path.Combine(RootPath, path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (var f in Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full)).OrderBy(f => f, StringComparer.Ordinal))
                if (FromFile(f, systemTypeInstance) is Object a) return a;
            return null;
        }
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            path = Norm(path);
            var found = new List<(string key, Object obj)>();
            foreach (var kv in registered)
                if ((path == "" || kv.Key.StartsWith(path + "/")) && Match(kv.Value, systemTypeInstance) is Object r) found.Add((kv.Key.Substring(path == "" ? 0 : path.Length + 1), r));
            var dir = Path.Combine(RootPath, path);
            if (Directory.Exists(dir))
                foreach (var f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                {
                    var key = Path.GetRelativePath(dir, f).Replace('\\', '/');
                    key = key.Substring(0, key.Length - Path.GetExtension(key).Length);
                    if (found.Any(x => x.key == key)) continue;
                    if (FromFile(f, systemTypeInstance) is Object a) found.Add((key, a));
                }
            return found.OrderBy(x => x.key, StringComparer.Ordinal).Select(x => x.obj).ToArray();
        }

        static Object Match(Object o, Type t)
        {
            if (o == null) return null;
            if (t.IsInstanceOfType(o)) return o;
            if (o is GameObject g && (typeof(Component).IsAssignableFrom(t) || t.IsInterface)) return g.GetComponent(t);
            return null;
        }

        static Object FromFile(string file, Type type)
        {
            var ext = Path.GetExtension(file).ToLowerInvariant();
            var name = Path.GetFileNameWithoutExtension(file);
            if (imageExts.Contains(ext))
            {
                // Any image file loads here as a blank 100 by 100 sprite named after the file, and
                // its pixels and real size are never read, unlike Unity, which gives the imported
                // image's own size.
                if (type.IsAssignableFrom(typeof(Sprite))) return Cached(file + "|sprite", () => Sprite.Blank(name));
                // As with sprites, an image asked for as a texture is always 100 by 100 here,
                // whatever the file holds; Unity gives the image's real width and height.
                if (type.IsAssignableFrom(typeof(Texture2D))) return Cached(file + "|texture", () => new Texture2D(100, 100) { name = name });
                return null;
            }
            if (!textExts.Contains(ext)) return null;
            if (ext == ".json" && type != typeof(TextAsset))
            {
                var so = Cached(file + "|asset", () => LoadScriptable(file, name));
                if (so != null) return type.IsInstanceOfType(so) ? so : null;
            }
            if (type.IsAssignableFrom(typeof(TextAsset))) return Cached(file + "|text", () => new TextAsset(File.ReadAllBytes(file)) { name = name });
            return null;
        }
        static Object Cached(string key, Func<Object> make)
        {
            if (cache.TryGetValue(key, out var o)) return o;
            return cache[key] = make();
        }
        static Object LoadScriptable(string file, string name)
        {
            JsonObject node;
            try { node = JsonNode.Parse(File.ReadAllText(file)) as JsonObject; } catch (Exception) { return null; }
            var type = node?["m_Script"] is JsonValue v && v.TryGetValue(out string script) ? TypeByName(script) : null;
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type)) return null;
            return NewAsset(type, so => JsonUtility.Fill(so, node), name);
        }
        internal static ScriptableObject NewAsset(Type type, Action<ScriptableObject> fill, string name = "")
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = name;
            fill?.Invoke(so);
            Host.assets.Add(so);
            Host.CallMessage(so, "Awake");
            Host.CallMessage(so, "OnEnable");
            return so;
        }
        internal static Type TypeByName(string name)
        {
            lock (types)
            {
                if (types.TryGetValue(name, out var t)) return t;
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] all;
                    try { all = asm.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                    t = all.FirstOrDefault(x => x.FullName == name) ?? all.FirstOrDefault(x => x.Name == name);
                    if (t != null) break;
                }
                return types[name] = t;
            }
        }
    }

    // ---- inspector attributes (no effect outside the editor, except SerializeField and RequireComponent) ----
    public abstract class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : PropertyAttribute { public readonly float height; public SpaceAttribute() { height = 8; } public SpaceAttribute(float height) { this.height = height; } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        /// <summary>
        /// Only the one-type constructor exists here, so m_Type1 and m_Type2 stay null; Unity also
        /// has constructors that take two or three component types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
