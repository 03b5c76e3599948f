// Stand-in for the Unity engine (host, not rebuilt): GameObject, Component, Behaviour, MonoBehaviour (lifecycle, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformRef;
        internal readonly bool isAsset;
        bool active = true;
        /// <summary>
        /// Any integer is accepted here, unlike Unity, whose setter takes only layers 0 to 31 and
        /// logs an error for others.
        /// </summary>
        public int layer;
        string tagName = "Untagged";

        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // While Host.BuildingAssets is true, the object goes into Host.assets instead of the
            // scene, never reports activeInHierarchy and gives its MonoBehaviours no lifecycle
            // calls; Unity has no such mode.
            isAsset = Host.BuildingAssets;
            var t = components.Any(c => typeof(RectTransform).IsAssignableFrom(c)) ? new RectTransform() : new Transform();
            t.go = this;
            transformRef = t;
            this.components.Add(t);
            if (isAsset) Host.assets.Add(this); else Host.roots.Add(this);
            foreach (var c in components) if (!typeof(Transform).IsAssignableFrom(c)) AddComponent(c);
        }
        internal GameObject(string name, GameObject copyOf, object unused)
        {
            this.name = name;
            isAsset = Host.BuildingAssets;
            if (isAsset) Host.assets.Add(this);
            active = copyOf.active; layer = copyOf.layer; tagName = copyOf.tagName;
        }

        public Transform transform => transformRef;
        /// <summary>
        /// Any string is stored as the tag here, unlike Unity, which rejects a tag not defined in
        /// the project's tag list.
        /// </summary>
        public string tag { get => tagName; set => tagName = value; }
        public bool CompareTag(string tag) => tagName == tag;
        public bool activeSelf => active;
        internal bool ActiveChain => active && (transformRef.parentTransform == null || transformRef.parentTransform.go.ActiveChain);
        public bool activeInHierarchy => !isDestroyed && !isAsset && ActiveChain;
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (!isAsset) Host.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return type == typeof(RectTransform) ? transformRef.ToRect() : transformRef;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (need != null && GetComponent(need) == null) AddComponent(need);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb && !isAsset)
            {
                Host.behaviours.Add(mb);
                mb.Sync();
            }
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>(bool includeInactive) => Collect(typeof(T), includeInactive, false).Cast<T>().ToArray();
        IEnumerable<object> Collect(Type type, bool includeInactive, bool first)
        {
            if (!includeInactive && !ActiveChain) yield break;
            foreach (var c in components.ToArray()) if (type.IsInstanceOfType(c)) { yield return c; if (first) yield break; }
            foreach (var ch in transformRef.children.ToArray())
                foreach (var c in ch.go.Collect(type, includeInactive, first)) { yield return c; if (first) yield break; }
        }
        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            for (var t = transformRef; t != null; t = t.parentTransform)
                if (includeInactive || t.go.ActiveChain) { var c = t.go.GetComponent(type); if (c != null) return c; }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transformRef;
        public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string tag) => go.CompareTag(tag);
        internal virtual void OnCloned() { }

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set { if (isEnabled == value) return; isEnabled = value; if (this is MonoBehaviour mb) mb.Sync(); }
        }
        public bool isActiveAndEnabled => isEnabled && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;
        internal void ResetLife() { awoken = live = started = false; }

        // Brings Awake/OnEnable/OnDisable in line with the object's active state and enabled flag.
        internal void Sync()
        {
            if (isDestroyed || go == null || go.isAsset) return;
            if (go.activeInHierarchy && !awoken)
            {
                awoken = true;
                Host.CallMessage(this, "Awake");
                if (isDestroyed) return;
            }
            bool want = go.activeInHierarchy && enabled && awoken;
            if (want && !live)
            {
                live = true;
                Host.CallMessage(this, "OnEnable");
                if (!started) Host.pendingStarts.Add(this);
            }
            else if (!want && live)
            {
                live = false;
                Host.CallMessage(this, "OnDisable");
            }
            if (!go.activeInHierarchy) Host.StopCoroutines(this, null);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (go == null || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Host.StartRoutine(this, routine);
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) Host.StopRoutine(routine); }
        public void StopAllCoroutines() => Host.StopCoroutines(this, null);
    }
}
