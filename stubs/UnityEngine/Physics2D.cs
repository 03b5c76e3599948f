// Stand-in for the Unity engine (host, not rebuilt): 2D colliders, rigidbodies, queries and trigger/collision messages.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public Vector2 velocity;
        public float gravityScale = 1f;
        public bool simulated = true;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null)
                        return rb;
                }
                return null;
            }
        }

        internal virtual Shape2D Shape() { return default(Shape2D); }

        internal Shape2D Box(Vector2 size)
        {
            Vector3 s = transform.lossyScale;
            Vector2 ax = ((Vector2)transform.right).normalized;
            if (ax == Vector2.zero)
                ax = Vector2.right;
            Vector2 o = new Vector2(offset.x * s.x, offset.y * s.y);
            var sh = new Shape2D();
            sh.ax = ax;
            sh.c = (Vector2)transform.position + ax * o.x + new Vector2(-ax.y, ax.x) * o.y;
            sh.h = new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) * 0.5f;
            return sh;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Shape2D Shape() { return Box(size); }
    }

    /// <summary>World-space shape: a box (centre c, half extents h along axes ax and its normal).</summary>
    internal struct Shape2D
    {
        public Vector2 c, h, ax;

        Vector2 ay { get { return new Vector2(-ax.y, ax.x); } }
        Vector2 Local(Vector2 p) { p -= c; return new Vector2(Vector2.Dot(p, ax), Vector2.Dot(p, ay)); }
        float Extent(Vector2 n) { return h.x * Mathf.Abs(Vector2.Dot(ax, n)) + h.y * Mathf.Abs(Vector2.Dot(ay, n)); }

        public Vector2 Min { get { return c - new Vector2(Extent(Vector2.right), Extent(Vector2.up)); } }
        public Vector2 Max { get { return c + new Vector2(Extent(Vector2.right), Extent(Vector2.up)); } }

        public bool Contains(Vector2 p)
        {
            p = Local(p);
            return Mathf.Abs(p.x) <= h.x && Mathf.Abs(p.y) <= h.y;
        }

        public bool Overlaps(Shape2D o)
        {
            Vector2 d = o.c - c;
            foreach (var n in new[] { ax, ay, o.ax, o.ay })
                if (Mathf.Abs(Vector2.Dot(d, n)) > Extent(n) + o.Extent(n))
                    return false;
            return true;
        }

        /// <summary>Distance along a unit direction at which the ray enters, 0 when it starts inside; -1 for a miss.</summary>
        public float Ray(Vector2 origin, Vector2 dir, float max, out Vector2 normal)
        {
            normal = -dir;
            if (Contains(origin))
                return 0;
            Vector2 o = Local(origin), d = new Vector2(Vector2.Dot(dir, ax), Vector2.Dot(dir, ay));
            float tmin = 0, tmax = max;
            Vector2 nl = Vector2.zero;
            for (int i = 0; i < 2; i++)
            {
                float oi = i == 0 ? o.x : o.y, di = i == 0 ? d.x : d.y, hi = i == 0 ? h.x : h.y;
                if (Mathf.Abs(di) < 1e-8f)
                {
                    if (Mathf.Abs(oi) > hi)
                        return -1;
                    continue;
                }
                float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
                float side = -Mathf.Sign(di);
                if (t1 > t2) { float tt = t1; t1 = t2; t2 = tt; }
                if (t1 > tmin) { tmin = t1; nl = i == 0 ? new Vector2(side, 0) : new Vector2(0, side); }
                tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax)
                    return -1;
            }
            normal = ax * nl.x + ay * nl.y;
            return tmin;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public float fraction { get; internal set; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
    }

    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = -1;
        /// <summary>The project's 2D gravity: zero in this top-down game.</summary>
        public static Vector2 gravity = Vector2.zero;
        public static bool queriesHitTriggers = true;
        public static bool queriesStartInColliders = true;

        static bool Live(Collider2D c)
        {
            if (c == null || !c.enabled || !c.gameObject.activeInHierarchy)
                return false;
            var rb = c.attachedRigidbody;
            return rb == null || rb.simulated;
        }

        static List<Collider2D> Colliders(int layerMask)
        {
            var list = new List<Collider2D>();
            foreach (var c in Host.FindAll<Collider2D>())
                if (Live(c) && (layerMask & (1 << c.gameObject.layer)) != 0 && (queriesHitTriggers || !c.isTrigger))
                    list.Add(c);
            return list;
        }

        static Shape2D Query(Vector2 point, Vector2 size, float angle)
        {
            float a = angle * Mathf.Deg2Rad;
            return new Shape2D { c = point, h = size * 0.5f, ax = new Vector2(Mathf.Cos(a), Mathf.Sin(a)) };
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            return Colliders(layerMask).FindAll(c => c.Shape().Contains(point)).ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var all = RaycastAll(origin, direction, distance, layerMask);
            return all.Length > 0 ? all[0] : default(RaycastHit2D);
        }

        /// <summary>Every collider the ray meets, nearest first; one it starts inside is met at distance 0.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            Vector2 dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var c in Colliders(layerMask))
            {
                var sh = c.Shape();
                if (!queriesStartInColliders && sh.Contains(origin))
                    continue;
                Vector2 n;
                float t = sh.Ray(origin, dir, distance, out n);
                if (t >= 0)
                    hits.Add(new RaycastHit2D { collider = c, point = origin + dir * t, normal = n, distance = t, fraction = float.IsInfinity(distance) ? 0 : t / Mathf.Max(distance, 1e-6f) });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            // Unity's BoxCast is continuous, but this stub sweeps in fixed steps. The hit distance
            // can therefore lie up to one step past the true touch. The point is the box's centre
            // at that step rather than the contact point. The normal is always opposite the
            // direction rather than the surface normal. An infinite distance stops at 10000.
            return Cast(Query(origin, size, angle), Mathf.Min(size.x, size.y), direction, distance, layerMask);
        }

        /// <summary>
        /// Sweeps the shape along the direction in steps of half its smallest width (a zero direction or
        /// distance is a plain overlap) and returns the first collider it touches, nearest start first.
        /// </summary>
        static RaycastHit2D Cast(Shape2D q, float width, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized, start = q.c;
            if (dir == Vector2.zero || float.IsInfinity(distance))
                distance = dir == Vector2.zero ? 0 : 10000f;
            float step = Mathf.Max(width * 0.5f, 0.01f);
            var cols = Colliders(layerMask);
            var shapes = cols.ConvertAll(c => c.Shape());
            for (float t = 0; ; t = Mathf.Min(t + step, distance))
            {
                q.c = start + dir * t;
                for (int i = 0; i < cols.Count; i++)
                {
                    if (!shapes[i].Overlaps(q))
                        continue;
                    return new RaycastHit2D { collider = cols[i], point = q.c, normal = -dir, distance = t, fraction = distance > 0 ? t / distance : 0 };
                }
                if (t >= distance || t / step > 100000)
                    return default(RaycastHit2D);
            }
        }

        struct Pair : IEquatable<Pair>
        {
            public Collider2D a, b;
            public bool Equals(Pair o) { return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a)); }
            public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b); }
        }

        /// <summary>Pairs in contact after the last step; the value is true for a trigger contact.</summary>
        static Dictionary<Pair, bool> contacts = new Dictionary<Pair, bool>();

        /// <summary>Per layer, the layers its colliders make no contacts with (queries still see them).</summary>
        static readonly int[] ignored = new int[32];

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { ignored[layer1] |= 1 << layer2; ignored[layer2] |= 1 << layer1; }
            else { ignored[layer1] &= ~(1 << layer2); ignored[layer2] &= ~(1 << layer1); }
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return (ignored[layer1] & (1 << layer2)) != 0; }

        internal static void ResetState() { contacts.Clear(); Array.Clear(ignored, 0, ignored.Length); }

        static bool IsAncestor(Transform a, Transform b)
        {
            for (var t = b.parent; t != null; t = t.parent)
                if (t == a)
                    return true;
            return false;
        }

        /// <summary>
        /// One physics step: moves the simulated bodies by their velocity (dynamic ones also by gravity),
        /// then finds the touching collider pairs and sends OnTrigger*2D / OnCollision*2D Enter, Stay and Exit.
        /// Trigger pairs count with or without a body; solid pairs need a dynamic body on one side.
        /// </summary>
        public static bool Simulate(float step)
        {
            // Unity resolves contacts so that solid colliders are pushed apart; this stub only
            // moves bodies by their velocity and reports overlaps, so solid bodies pass through
            // each other.
            foreach (var rb in Host.FindAll<Rigidbody2D>())
            {
                if (rb == null || !rb.simulated || !rb.gameObject.activeInHierarchy || rb.bodyType == RigidbodyType2D.Static)
                    continue;
                if (rb.bodyType == RigidbodyType2D.Dynamic)
                    rb.velocity += gravity * rb.gravityScale * step;
                if (rb.velocity != Vector2.zero)
                    rb.position += rb.velocity * step;
            }

            var cols = Colliders(AllLayers);
            var shapes = cols.ConvertAll(c => c.Shape());
            var bodies = cols.ConvertAll(c => c.attachedRigidbody);
            var order = new List<int>();
            for (int i = 0; i < cols.Count; i++)
                order.Add(i);
            order.Sort((x, y) => shapes[x].Min.x.CompareTo(shapes[y].Min.x));

            var now = new Dictionary<Pair, bool>();
            for (int oi = 0; oi < order.Count; oi++)
            {
                int i = order[oi];
                float maxX = shapes[i].Max.x;
                for (int oj = oi + 1; oj < order.Count && shapes[order[oj]].Min.x <= maxX; oj++)
                {
                    int j = order[oj];
                    Collider2D a = cols[i], b = cols[j];
                    Rigidbody2D ra = bodies[i], rbb = bodies[j];
                    if (a.gameObject == b.gameObject || (ra != null && ra == rbb) || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer))
                        continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // Unity sends no trigger messages between two colliders when neither has a
                    // Rigidbody2D; this stub does, unless one collider's transform is an ancestor
                    // of the other's.
                    if (ra == null && rbb == null && (!trigger || IsAncestor(a.transform, b.transform) || IsAncestor(b.transform, a.transform)))
                        continue;
                    if (!trigger && !(ra != null && ra.bodyType == RigidbodyType2D.Dynamic) && !(rbb != null && rbb.bodyType == RigidbodyType2D.Dynamic))
                        continue;
                    if (shapes[i].Overlaps(shapes[j]))
                        now[new Pair { a = a, b = b }] = trigger;
                }
            }

            var old = contacts;
            contacts = now;
            foreach (var kv in now)
            {
                bool was;
                bool stay = old.TryGetValue(kv.Key, out was) && was == kv.Value;
                if (old.ContainsKey(kv.Key) && !stay)
                    Send(kv.Key, was, "Exit");
                Send(kv.Key, kv.Value, stay ? "Stay" : "Enter");
            }
            foreach (var kv in old)
                if (!now.ContainsKey(kv.Key))
                    Send(kv.Key, kv.Value, "Exit");
            // This stub always returns true, whereas Unity's Simulate returns false when it did
            // not run the step.
            return true;
        }

        static void Send(Pair p, bool trigger, string phase)
        {
            Send(p.a, p.b, trigger, phase);
            Send(p.b, p.a, trigger, phase);
        }

        /// <summary>Tells self's GameObject (and its body's, when that is another one) about the contact with other.</summary>
        static void Send(Collider2D self, Collider2D other, bool trigger, string phase)
        {
            if (self == null)
                return;
            string method = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            object arg = other;
            if (!trigger)
            {
                if (other == null)
                    return;
                var ra = self.attachedRigidbody;
                var rb = other.attachedRigidbody;
                arg = new Collision2D { collider = other, otherCollider = self, relativeVelocity = (rb != null ? rb.velocity : Vector2.zero) - (ra != null ? ra.velocity : Vector2.zero) };
            }
            Host.Send(self.gameObject, method, arg);
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
                Host.Send(body.gameObject, method, arg);
        }
    }
}
