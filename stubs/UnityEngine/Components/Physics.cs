// Stand-in for Unity's colliders, Rigidbody and Physics (not Unity's code): world-bounds triggers, forces integrated per frame, bounds raycasts.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        protected Collider()
        {
            Physics.Hook();
        }

        // Axis-aligned world bounds from the collider's shape and the transform's world position, rotation and scale.
        public abstract Bounds bounds { get; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // The radius scales by the largest absolute lossyScale axis, as in Unity, but each
                // test in this stub uses the resulting cube rather than the sphere, so the cube's
                // corners also hit and trigger, unlike Unity.
                float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
                return new Bounds(transform.TransformPoint(center), new Vector3(2 * r, 2 * r, 2 * r));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = center + new Vector3(((i & 1) - 0.5f) * size.x, ((i >> 1 & 1) - 0.5f) * size.y, ((i >> 2 & 1) - 0.5f) * size.z);
                    Vector3 w = transform.TransformPoint(corner);
                    min = Vector3.Min(min, w);
                    max = Vector3.Max(max, w);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    // A body that is not kinematic falls (useGravity) and takes the forces added since the last frame.
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1;
        public Vector3 velocity;
        private Vector3 m_Force;

        public Rigidbody()
        {
            Physics.Hook();
        }

        // The torque is not simulated: the force acts on the body as a whole.
        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            m_Force += force;
        }

        /// <summary>
        /// Steps once per rendered frame with Time.deltaTime, unlike Unity, which steps bodies at a
        /// fixed timestep; here nothing stops a body at another collider, and there is no drag.
        /// </summary>
        internal void Integrate(float dt)
        {
            if (!isKinematic && dt > 0)
            {
                velocity += (m_Force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
                transform.position += velocity * dt;
            }
            m_Force = Vector3.zero;
        }
    }

    public struct Ray
    {
        private Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin { get; }

        public Vector3 direction
        {
            get { return m_Direction; }
        }
    }

    /// <summary>
    /// Only the collider is kept, while Unity's RaycastHit also gives point, normal and distance.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        private static bool s_Hooked;
        private static List<Pair> s_Touching = new List<Pair>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        private sealed class Pair
        {
            public Collider A, B;
            public bool Seen;

            public bool Is(Collider a, Collider b)
            {
                return ReferenceEquals(A, a) && ReferenceEquals(B, b) || ReferenceEquals(A, b) && ReferenceEquals(B, a);
            }

            public long Key
            {
                get
                {
                    long a = RuntimeHelpers.GetHashCode(A), b = RuntimeHelpers.GetHashCode(B);
                    return a < b ? a << 32 | (uint)b : b << 32 | (uint)a;
                }
            }
        }

        internal static void Hook()
        {
            if (s_Hooked) return;
            s_Hooked = true;
            Engine.BeforeUpdate += Step;
        }

        private static List<T> Live<T>() where T : Component
        {
            var list = new List<T>();
            foreach (var root in Engine.RootObjects())
            {
                if (root != null && root.activeInHierarchy) list.AddRange(root.GetComponentsInChildren<T>());
            }
            return list;
        }

        private static List<Collider> LiveColliders()
        {
            return Live<Collider>().FindAll(c => c.enabled);
        }

        // One frame: bodies move, then overlapping pairs (one of them a trigger) hear Enter, Stay or Exit.
        private static void Step()
        {
            float dt = Time.deltaTime;
            foreach (var body in Live<Rigidbody>()) body.Integrate(dt);

            var colliders = LiveColliders();
            var boxes = colliders.ConvertAll(c => c.bounds);
            var now = new List<Pair>();
            var order = new int[colliders.Count];
            for (int i = 0; i < order.Length; i++) order[i] = i;
            Array.Sort(order, (p, q) => boxes[p].min.x != boxes[q].min.x ? boxes[p].min.x.CompareTo(boxes[q].min.x) : p.CompareTo(q));
            for (int x = 0; x < order.Length; x++)
            {
                for (int y = x + 1; y < order.Length && boxes[order[y]].min.x <= boxes[order[x]].max.x; y++)
                {
                    int i = Math.Min(order[x], order[y]), j = Math.Max(order[x], order[y]);
                    Collider a = colliders[i], b = colliders[j];
                    // Any overlapping pair that includes a trigger reports in this stub, while
                    // Unity also needs a Rigidbody on one side and applies the layer collision
                    // matrix; here bounding boxes are compared, not shapes.
                    if ((a.isTrigger || b.isTrigger) && !ReferenceEquals(a.gameObject, b.gameObject) && boxes[i].Intersects(boxes[j]))
                    {
                        now.Add(new Pair { A = a, B = b });
                    }
                }
            }
            var before = new Dictionary<long, List<Pair>>();
            foreach (var p in s_Touching)
            {
                if (!before.TryGetValue(p.Key, out var l)) before[p.Key] = l = new List<Pair>();
                l.Add(p);
            }
            foreach (var p in now)
            {
                var old = before.TryGetValue(p.Key, out var l) ? l.Find(q => q.Is(p.A, p.B)) : null;
                if (old != null) old.Seen = true;
                Send(p, old != null ? "OnTriggerStay" : "OnTriggerEnter");
            }
            foreach (var p in s_Touching)
            {
                if (!p.Seen) Send(p, "OnTriggerExit");
            }
            s_Touching = now;
        }

        private static void Send(Pair p, string message)
        {
            Send(p.A, p.B, message);
            Send(p.B, p.A, message);
        }

        // As Unity, every behaviour of the collider's object hears it, enabled or not; an exception is logged.
        private static void Send(Collider self, Collider other, string message)
        {
            if (self == null || !self.gameObject.activeInHierarchy) return;
            foreach (var behaviour in self.GetComponents<MonoBehaviour>())
            {
                var m = Find(behaviour.GetType(), message);
                if (m == null) continue;
                try
                {
                    m.Invoke(behaviour, m.GetParameters().Length == 0 ? null : new object[] { other });
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
            }
        }

        private static MethodInfo Find(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out var found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var ps = m.GetParameters();
                    if (m.Name == name && (ps.Length == 0 || ps.Length == 1 && ps[0].ParameterType == typeof(Collider)))
                    {
                        found = m;
                        break;
                    }
                }
            }
            return s_Methods[(type, name)] = found;
        }

        // Every enabled collider (triggers too) in the layer mask whose world bounds the ray enters within
        // maxDistance; as Unity, not one that the ray starts inside.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in LiveColliders())
            {
                if ((layerMask & 1 << c.gameObject.layer) == 0) continue;
                if (Enter(c.bounds, ray, out float d) && d <= maxDistance)
                {
                    hits.Add(new RaycastHit { collider = c });
                }
            }
            return hits.ToArray();
        }

        private static bool Enter(Bounds b, Ray ray, out float enter)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            Vector3 min = b.min, max = b.max, o = ray.origin, d = ray.direction;
            enter = 0;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (Math.Abs(di) < 1e-8f)
                {
                    if (oi < lo || oi > hi) return false;
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || near <= 0) return false;
            enter = near;
            return true;
        }
    }
}
