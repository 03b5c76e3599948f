// Stand-in for the Unity engine (host, not rebuilt): JsonUtility with Unity's field rules (also fills ScriptableObject data files).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    /// <summary>
    /// Unity's JsonUtility also has a public FromJsonOverwrite, which this stub leaves out; here
    /// the internal Fill does that overwrite work for the host.
    /// </summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
            => obj == null ? "" : Write(obj).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            var o = New(type);
            Fill(o, (JsonObject)JsonNode.Parse(json));
            return o;
        }

        // Unity's serialized fields: public or [SerializeField], not static/const/readonly/[NonSerialized]; base class fields first.
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] Fields(Type t)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(t, out var r)) return r;
                var chain = new List<Type>();
                for (var k = t; k != null && k != typeof(object) && k != typeof(Object) && k != typeof(MonoBehaviour) && k != typeof(ScriptableObject) && k != typeof(ValueType); k = k.BaseType) chain.Insert(0, k);
                return fieldCache[t] = chain.SelectMany(k => k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(f => !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType)).ToArray();
            }
        }
        static bool Plain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal);
        static bool Composite(Type t) => !t.IsAbstract && !t.IsGenericTypeDefinition && !typeof(Delegate).IsAssignableFrom(t)
            && (t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System")) || t.IsValueType && t.Namespace == "UnityEngine");
        static Type ElementOf(Type t) => t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        static bool Serializable(Type t)
        {
            var e = ElementOf(t);
            if (e != null) return ElementOf(e) == null && Serializable(e);
            return Plain(t) || typeof(Object).IsAssignableFrom(t) || Composite(t);
        }

        static JsonNode Write(object o)
        {
            var obj = new JsonObject();
            foreach (var f in Fields(o.GetType())) obj[f.Name] = WriteValue(f.GetValue(o), f.FieldType);
            return obj;
        }
        static JsonNode WriteValue(object v, Type t)
        {
            if (t.IsEnum) return JsonValue.Create(Convert.ToInt64(v));
            if (t == typeof(string)) return JsonValue.Create((string)v ?? "");
            if (t == typeof(bool)) return JsonValue.Create((bool)v);
            if (t == typeof(float)) return JsonValue.Create((float)v);
            if (t == typeof(double)) return JsonValue.Create((double)v);
            if (t == typeof(char)) return JsonValue.Create((int)(char)v);
            if (Plain(t)) return JsonValue.Create(Convert.ToDecimal(v));
            if (typeof(Object).IsAssignableFrom(t)) return new JsonObject { ["instanceID"] = v is Object uo && uo ? uo.GetInstanceID() : 0 };
            var e = ElementOf(t);
            if (e != null)
            {
                var a = new JsonArray();
                if (v != null) foreach (var x in (IEnumerable)v) a.Add(WriteValue(x, e));
                return a;
            }
            return Write(v ?? New(t));
        }

        /// <summary>Sets target's serialized fields from node; keys missing in node leave fields as they are.</summary>
        internal static void Fill(object target, JsonObject node)
        {
            foreach (var f in Fields(target.GetType()))
                if (node.TryGetPropertyValue(f.Name, out var n))
                    f.SetValue(target, ReadValue(n, f.FieldType, f.GetValue(target)));
        }
        static object ReadValue(JsonNode n, Type t, object current)
        {
            if (t == typeof(string)) return n == null ? "" : n is JsonValue sv && sv.TryGetValue(out string s) ? s : n.ToJsonString();
            if (t.IsEnum)
            {
                if (n is JsonValue ev && ev.TryGetValue(out string en)) return Enum.Parse(t, en);
                return Enum.ToObject(t, n == null ? 0L : Convert.ToInt64(Number(n)));
            }
            if (t == typeof(bool)) return n != null && (n.GetValueKind() == JsonValueKind.True || n.GetValueKind() == JsonValueKind.Number && Number(n) != 0);
            if (Plain(t)) return Convert.ChangeType(n == null ? 0 : t == typeof(float) || t == typeof(double) ? Number(n) : Math.Round(Number(n)), t);
            // An object reference is read only from a string, which is taken as a Resources path
            // and loaded through Resources.Load. Any other node gives null, including the
            // instanceID object that WriteValue writes, so references do not round-trip here.
            // Unity's JsonUtility has no such path lookup.
            if (typeof(Object).IsAssignableFrom(t))
                return n is JsonValue rv && rv.TryGetValue(out string path) ? Resources.Load(path, t) : null;
            var e = ElementOf(t);
            if (e != null)
            {
                var items = (n as JsonArray)?.Select(x => ReadValue(x, e, null)).ToArray() ?? new object[0];
                if (t.IsArray) { var a = Array.CreateInstance(e, items.Length); for (int i = 0; i < items.Length; i++) a.SetValue(items[i], i); return a; }
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in items) l.Add(x);
                return l;
            }
            var o = current ?? New(t);
            if (n is JsonObject jo) Fill(o, jo);
            return o;
        }
        // As Unity: the parameterless constructor when there is one, else a blank instance.
        static object New(Type t) => t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        static double Number(JsonNode n) => n.GetValueKind() == JsonValueKind.String ? double.Parse(n.GetValue<string>(), System.Globalization.CultureInfo.InvariantCulture) : n.GetValue<double>();
    }
}
