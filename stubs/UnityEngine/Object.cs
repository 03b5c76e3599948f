// Stand-in for the Unity engine (host, not rebuilt): Object (null-on-destroy, Instantiate as a deep copy, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        int instanceId = ++lastId;
        string objectName = "";
        internal bool isDestroyed;

        public virtual string name { get => objectName; set => objectName = value; }
        public int GetInstanceID() => instanceId;
        public override int GetHashCode() => instanceId;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && isDestroyed;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool Alive(Object o) => o is not null && !o.isDestroyed;
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        internal Object ShallowCopy() { var c = (Object)MemberwiseClone(); c.instanceId = ++lastId; c.isDestroyed = false; return c; }

        // ---- Instantiate ----
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null, null);
        /// <summary>
        /// Unity also offers Instantiate overloads with a position and rotation, or with an
        /// instantiateInWorldSpace flag. These two are the only public entry points here, so
        /// Clone's worldStays, position and rotation always get false and null.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, null);

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var map0 = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                var copy = original.ShallowCopy();
                map0[original] = copy;
                FixFields(copy, map0);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so) { Host.assets.Add(so); Host.CallMessage(so, "Awake"); Host.CallMessage(so, "OnEnable"); }
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var newRoot = CopyTree(srcGo, map);
            foreach (var pair in map.ToArray())
                if (pair.Value is Component c) FixFields(c, map);
            foreach (var pair in map)
                if (pair.Value is MonoBehaviour mb) mb.ResetLife();
                else if (pair.Value is Component c2) c2.OnCloned();
            newRoot.name = srcGo.name + "(Clone)";
            var t = newRoot.transform;
            t.parentTransform = null;
            Vector3 pos = position ?? (worldStays || parent == null ? srcGo.transform.position : srcGo.transform.localPosition);
            Quaternion rot = rotation ?? (worldStays || parent == null ? srcGo.transform.rotation : srcGo.transform.localRotation);
            t.localScale = parent == null || !worldStays ? srcGo.transform.localScale : srcGo.transform.lossyScale;
            if (!newRoot.isAsset) Host.roots.Add(newRoot);
            if (parent != null) t.Attach(parent, false);
            if (worldStays || parent == null) { t.position = pos; t.rotation = rot; }
            else { t.localPosition = pos; t.localRotation = rot; }
            if (!newRoot.isAsset)
            {
                foreach (var v in map.Values) if (v is MonoBehaviour mb) Host.behaviours.Add(mb);
                Host.Refresh(newRoot);
            }
            return original is GameObject ? newRoot : (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src, null);
            map[src] = go;
            foreach (var c in src.components)
            {
                var cc = (Component)c.ShallowCopy();
                cc.go = go;
                go.components.Add(cc);
                map[c] = cc;
                if (cc is Transform tr) { go.transformRef = tr; tr.children = new List<Transform>(); }
            }
            foreach (var child in src.transform.children)
            {
                var cg = CopyTree(child.gameObject, map);
                cg.transform.parentTransform = go.transform;
                go.transform.children.Add(cg.transform);
            }
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        internal static FieldInfo[] AllFields(Type t)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(t, out var f)) return f;
                var list = new List<FieldInfo>();
                for (var k = t; k != null && k != typeof(Object) && k != typeof(object); k = k.BaseType)
                    list.AddRange(k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                return fieldCache[t] = list.ToArray();
            }
        }

        // Points references into the copied hierarchy at the copies; arrays, lists and [Serializable] data are copied.
        static void FixFields(object target, Dictionary<object, object> map)
        {
            foreach (var f in AllFields(target.GetType()))
            {
                if (f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string) || f.Name == "children" && target is Transform) continue;
                if (f.FieldType.IsValueType) continue;
                var v = f.GetValue(target);
                var nv = Remap(v, map);
                if (!ReferenceEquals(v, nv)) f.SetValue(target, nv);
            }
        }
        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v is Delegate) return v;
            if (map.TryGetValue(v, out var m)) return m;
            if (v is Object) return v;
            var t = v.GetType();
            if (t.IsArray)
            {
                var a = (Array)((Array)v).Clone();
                map[v] = a;
                if (!t.GetElementType().IsPrimitive)
                    for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var src = (IList)v;
                var l = (IList)Activator.CreateInstance(t, src.Count);
                map[v] = l;
                foreach (var e in src) l.Add(Remap(e, map));
                return l;
            }
            if (!t.IsValueType && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace != "System" && !t.FullName.StartsWith("System."))
            {
                var c = memberwise.Invoke(v, null);
                map[v] = c;
                FixFields(c, map);
                return c;
            }
            return v;
        }

        // ---- Destroy ----
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            Host.pendingDestroys.Add((obj, Time.timeAsDouble + Math.Max(0, t)));
        }
        public static void DestroyImmediate(Object obj) => Host.DestroyNow(obj, true);
        /// <summary>
        /// Does nothing here; in Unity this keeps the target's root GameObject alive across scene
        /// loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }
}
