// Stand-in for the Unity engine (host, not rebuilt): Transform and RectTransform (hierarchy, local/world position, rotation, scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        internal Transform() { }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value.normalized; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 position
        {
            get => parentTransform == null ? lp : parentTransform.TransformPoint(lp);
            set => lp = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentTransform == null ? lr : parentTransform.rotation * lr;
            set => lr = (parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value).normalized;
        }
        public Vector3 lossyScale => parentTransform == null ? ls : Vector3.Scale(parentTransform.lossyScale, ls);
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }

        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        public Vector3 TransformPoint(Vector3 p) { var v = lp + lr * Vector3.Scale(ls, p); return parentTransform == null ? v : parentTransform.TransformPoint(v); }
        public Vector3 InverseTransformPoint(Vector3 w) { var v = parentTransform == null ? w : parentTransform.InverseTransformPoint(w); return Div(Quaternion.Inverse(lr) * (v - lp), ls); }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.World ? translation : TransformDirection(translation);
        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = lr * q;
            else rotation = q * rotation;
        }

        public Transform parent { get => parentTransform; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (var t = p; t != null; t = t.parentTransform) if (t == this) return;
            bool was = go.activeInHierarchy;
            Attach(p, worldPositionStays);
            if (was != go.activeInHierarchy) Host.Refresh(go);
        }
        internal void Attach(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            if (parentTransform != null) parentTransform.children.Remove(this); else Host.roots.Remove(go);
            parentTransform = p;
            if (p != null) p.children.Add(this); else if (!go.isAsset) Host.roots.Add(go);
            if (worldPositionStays) { position = wp; rotation = wr; ls = p == null ? ws : Div(ws, p.lossyScale); }
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                Transform found = null;
                foreach (var c in t.children) if (c.go.name == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }
        public void SetSiblingIndex(int index)
        {
            if (parentTransform != null) { var l = parentTransform.children; l.Remove(this); l.Insert(Mathf.Clamp(index, 0, l.Count), this); }
            else if (!go.isAsset) { var l = Host.roots; l.Remove(go); l.Insert(Mathf.Clamp(index, 0, l.Count), go); }
        }
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        // AddComponent<RectTransform> on a plain Transform: the RectTransform takes its place.
        internal RectTransform ToRect()
        {
            if (this is RectTransform rt) return rt;
            var r = new RectTransform { go = go, lp = lp, lr = lr, ls = ls, parentTransform = parentTransform, children = children };
            foreach (var c in children) c.parentTransform = r;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(this)] = r;
            go.components[go.components.IndexOf(this)] = r;
            go.transformRef = r;
            isDestroyed = true;
            return r;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        internal RectTransform() { }
        /// <summary>
        /// Here anchoredPosition is simply the local x and y; in Unity it is measured from the
        /// anchors, so the two agree only when the anchor point lies at the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition { get => new Vector2(lp.x, lp.y); set => lp = new Vector3(value.x, value.y, lp.z); }
        /// <summary>
        /// This stub has no anchors, so the rect is always sizeDelta around the pivot; in Unity,
        /// sizeDelta is the full size only when the anchors coincide.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }
}
