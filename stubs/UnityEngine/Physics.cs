// Stand-in for the Unity engine's physics: colliders, rigidbodies, Physics.Raycast, trigger messages, and
// the navigation agent that walks its object straight to its destination.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only holds these flags: the physics step here never moves a body or applies gravity, as
    /// Unity does for a non-kinematic rigidbody.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
    }

    public class Collider : Component
    {
        private static int s_NextId;
        [NonSerialized] internal readonly int m_Id = ++s_NextId;
        internal bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                {
                    Rigidbody r = t.m_GameObject.GetComponent<Rigidbody>();
                    if (r != null)
                        return r;
                }
                return null;
            }
        }

        internal bool Live { get { return m_Enabled && !m_Destroyed && m_GameObject.activeInHierarchy; } }

        internal static float MaxScale(Transform t)
        {
            Vector3 s = t.lossyScale;
            return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }

        // A sphere that holds the whole collider.
        internal virtual void Bounds(out Vector3 centre, out float radius) { centre = transform.position; radius = 0f; }

        // The nearest point of the collider to p (p itself when inside).
        internal virtual Vector3 ClosestPoint(Vector3 p) { return transform.position; }

        internal virtual bool Raycast(Ray ray, out float distance) { distance = 0f; return false; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override void Bounds(out Vector3 c, out float r)
        {
            c = transform.TransformPoint(center);
            r = radius * MaxScale(transform);
        }

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 c; float r;
            Bounds(out c, out r);
            Vector3 d = p - c;
            return d.magnitude <= r ? p : c + d.normalized * r;
        }

        internal override bool Raycast(Ray ray, out float distance)
        {
            Vector3 c; float r;
            Bounds(out c, out r);
            return Physics.RaySphere(ray, c, r, out distance);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        internal void Segment(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = transform.lossyScale;
            float[] scale = { Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z) };
            float along = scale[direction];
            float across = direction == 0 ? Math.Max(scale[1], scale[2]) : direction == 1 ? Math.Max(scale[0], scale[2]) : Math.Max(scale[0], scale[1]);
            r = radius * across;
            float half = Math.Max(0f, height * along / 2f - r);
            Vector3 axis = direction == 0 ? transform.right : direction == 1 ? transform.up : transform.forward;
            Vector3 c = transform.TransformPoint(center);
            a = c - axis * half;
            b = c + axis * half;
        }

        internal override void Bounds(out Vector3 c, out float r)
        {
            Vector3 a, b; float rad;
            Segment(out a, out b, out rad);
            c = (a + b) / 2f;
            r = (b - a).magnitude / 2f + rad;
        }

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 a, b; float r;
            Segment(out a, out b, out r);
            Vector3 q = Physics.ClosestOnSegment(p, a, b);
            Vector3 d = p - q;
            return d.magnitude <= r ? p : q + d.normalized * r;
        }

        internal override bool Raycast(Ray ray, out float distance)
        {
            Vector3 a, b; float r;
            Segment(out a, out b, out r);
            // Sample the ray against spheres along the axis: exact enough for taps on units.
            distance = float.MaxValue;
            bool hit = false;
            for (int i = 0; i <= 8; i++)
            {
                float d;
                if (Physics.RaySphere(ray, Vector3.Lerp(a, b, i / 8f), r, out d) && d < distance)
                {
                    distance = d;
                    hit = true;
                }
            }
            return hit;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override void Bounds(out Vector3 c, out float r)
        {
            c = transform.TransformPoint(center);
            r = Vector3.Scale(size, transform.lossyScale).magnitude / 2f;
        }

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 local = transform.InverseTransformPoint(p) - center;
            Vector3 h = size / 2f;
            Vector3 clamped = new Vector3(Mathf.Clamp(local.x, -h.x, h.x), Mathf.Clamp(local.y, -h.y, h.y), Mathf.Clamp(local.z, -h.z, h.z));
            return transform.TransformPoint(clamped + center);
        }

        internal override bool Raycast(Ray ray, out float distance)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 far = transform.InverseTransformPoint(ray.origin + ray.direction) - center;
            Vector3 d = far - o;
            Vector3 h = size / 2f;
            float tmin = float.MinValue, tmax = float.MaxValue;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { h.x, h.y, h.z };
            distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f)
                {
                    if (os[i] < -hs[i] || os[i] > hs[i])
                        return false;
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            // An origin inside the box passes this test and gives a hit at distance 0; Unity does
            // not detect a collider the ray starts inside.
            if (tmax < Math.Max(tmin, 0f))
                return false;
            // The parameter is in world units because the direction was mapped from a unit world step.
            distance = Math.Max(tmin, 0f);
            return true;
        }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal Vector3 m_Point;
        internal float m_Distance;

        public Collider collider { get { return m_Collider; } }
        public Vector3 point { get { return m_Point; } }
        public float distance { get { return m_Distance; } }
        public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        private static readonly List<Collider> s_Colliders = new List<Collider>();
        private static Dictionary<long, (Collider, Collider)> s_Touching = new Dictionary<long, (Collider, Collider)>();
        private static readonly List<NavMeshAgent> s_Agents = new List<NavMeshAgent>();

        internal static void Reset()
        {
            s_Colliders.Clear();
            s_Touching.Clear();
            s_Agents.Clear();
        }

        internal static void Register(Collider c)
        {
            if (!s_Colliders.Contains(c))
                s_Colliders.Add(c);
        }

        internal static void Unregister(Collider c) { s_Colliders.Remove(c); }

        internal static void RegisterAgent(NavMeshAgent a)
        {
            if (!s_Agents.Contains(a))
                s_Agents.Add(a);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        // The nearest hit among the enabled colliders of active objects on the masked layers.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (Collider c in s_Colliders.ToList())
            {
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                float d;
                if (c.Raycast(ray, out d) && d <= maxDistance && d < best)
                {
                    best = d;
                    hitInfo.m_Collider = c;
                    hitInfo.m_Distance = d;
                    hitInfo.m_Point = ray.GetPoint(d);
                }
            }
            return hitInfo.m_Collider != null;
        }

        internal static bool RaySphere(Ray ray, Vector3 c, float r, out float distance)
        {
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction);
            float cc = oc.sqrMagnitude - r * r;
            float disc = b * b - cc;
            distance = 0f;
            if (disc < 0f)
                return false;
            float sq = (float)Math.Sqrt(disc);
            float t = -b - sq;
            if (t < 0f)
                t = -b + sq;
            if (t < 0f)
                return false;
            // A ray that starts inside the sphere reports a hit at distance 0, so a raycast from
            // inside a sphere or capsule hits it; Unity's raycasts do not detect a collider the
            // ray starts inside.
            distance = cc <= 0f ? 0f : t;
            return true;
        }

        internal static Vector3 ClosestOnSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float len = ab.sqrMagnitude;
            if (len < 1e-10f)
                return a;
            return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len);
        }

        // A collider's shape in the world for one step: a segment (a point for a sphere) with a radius,
        // or, for a box, only its bounding sphere.
        private struct Shape
        {
            public Collider Collider;
            public Rigidbody Body;
            public Vector3 A, B, Centre;
            public float Radius, Bound;
            public bool Box, Sphere;
        }

        private static Shape ShapeOf(Collider c)
        {
            Shape s = new Shape { Collider = c, Body = c.attachedRigidbody };
            c.Bounds(out s.Centre, out s.Bound);
            if (c is CapsuleCollider)
                ((CapsuleCollider)c).Segment(out s.A, out s.B, out s.Radius);
            else if (c is SphereCollider)
            {
                s.A = s.B = s.Centre;
                s.Radius = s.Bound;
                s.Sphere = true;
            }
            else
                s.Box = true;
            return s;
        }

        private static bool Overlap(ref Shape a, ref Shape b)
        {
            float reach = a.Bound + b.Bound;
            if ((a.Centre - b.Centre).sqrMagnitude > reach * reach)
                return false;
            if (a.Sphere && b.Sphere)
                return true;
            if (a.Sphere && !b.Box || b.Sphere && !a.Box)
            {
                Vector3 p = a.Sphere ? a.Centre : b.Centre;
                Vector3 q = a.Sphere ? ClosestOnSegment(p, b.A, b.B) : ClosestOnSegment(p, a.A, a.B);
                float rr = a.Radius + b.Radius;
                return (p - q).sqrMagnitude <= rr * rr;
            }
            if (!a.Box && !b.Box)
            {
                // Distance between the two segments, by alternating closest points.
                Vector3 pa = a.Centre, pb = b.Centre;
                for (int i = 0; i < 4; i++)
                {
                    pb = ClosestOnSegment(pa, b.A, b.B);
                    pa = ClosestOnSegment(pb, a.A, a.B);
                }
                float r = a.Radius + b.Radius;
                return (pa - pb).sqrMagnitude <= r * r;
            }
            // A pair involving a box counts as touching only if four rounds of alternating closest
            // points come within 1e-4 of each other; Unity tests box contacts against the exact
            // shapes.
            Vector3 qa = a.Centre, qb = b.Centre;
            for (int i = 0; i < 4; i++)
            {
                qb = b.Collider.ClosestPoint(qa);
                qa = a.Collider.ClosestPoint(qb);
                if ((qa - qb).sqrMagnitude < 1e-8f)
                    return true;
            }
            return false;
        }

        private static Dictionary<long, (Collider, Collider)> s_Now = new Dictionary<long, (Collider, Collider)>();
        private static readonly List<Shape> s_Shapes = new List<Shape>();

        // One physics step: agents walk, then trigger enter and exit messages are sent to both objects.
        internal static void Simulate(float dt)
        {
            for (int i = s_Agents.Count - 1; i >= 0; i--)
                if (s_Agents[i].m_Destroyed)
                    s_Agents.RemoveAt(i);
            foreach (NavMeshAgent agent in s_Agents.ToArray())
                agent.Move(dt);
            s_Shapes.Clear();
            foreach (Collider c in s_Colliders)
                if (c.Live)
                    s_Shapes.Add(ShapeOf(c));
            Shape[] shapes = s_Shapes.ToArray();
            Dictionary<long, (Collider, Collider)> now = s_Now;
            now.Clear();
            for (int i = 0; i < shapes.Length; i++)
            {
                bool ti = shapes[i].Collider.isTrigger;
                Rigidbody bi = shapes[i].Body;
                for (int j = i + 1; j < shapes.Length; j++)
                {
                    if (!ti && !shapes[j].Collider.isTrigger || ReferenceEquals(bi, shapes[j].Body))
                        continue;
                    if (Overlap(ref shapes[i], ref shapes[j]))
                    {
                        Collider a = shapes[i].Collider, b = shapes[j].Collider;
                        now[a.m_Id < b.m_Id ? (long)a.m_Id << 32 | (uint)b.m_Id : (long)b.m_Id << 32 | (uint)a.m_Id] = (a, b);
                    }
                }
            }
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            List<(Collider, Collider)> exited = new List<(Collider, Collider)>();
            foreach (KeyValuePair<long, (Collider, Collider)> p in now)
                if (!s_Touching.ContainsKey(p.Key))
                    entered.Add(p.Value);
            foreach (KeyValuePair<long, (Collider, Collider)> p in s_Touching)
                if (!now.ContainsKey(p.Key) && p.Value.Item1.Live && p.Value.Item2.Live)
                    exited.Add(p.Value);
            s_Now = s_Touching;
            s_Touching = now;
            // Only enter and exit messages are sent; Unity also sends OnTriggerStay each step for
            // every touching pair, and collision messages for non-trigger contacts.
            foreach ((Collider, Collider) p in entered)
                SendPair(p, "OnTriggerEnter");
            foreach ((Collider, Collider) p in exited)
                SendPair(p, "OnTriggerExit");
        }

        private static void SendPair((Collider, Collider) p, string message)
        {
            Send(p.Item1, p.Item2, message);
            Send(p.Item2, p.Item1, message);
        }

        private static void Send(Collider to, Collider other, string message)
        {
            if (to.m_Destroyed || other.m_Destroyed)
                return;
            foreach (Component c in to.gameObject.m_Components.ToList())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed)
                    continue;
                Action<Collider> a = Messages.GetColliderAction(mb, message);
                if (a == null)
                    continue;
                try
                {
                    a(other);
                }
                catch (Exception e)
                {
                    Debug.LogException(e, mb);
                }
            }
        }
    }

    public class NavMeshAgent : Behaviour
    {
        private Vector3 m_Destination;
        private bool m_HasPath;
        private bool m_Stopped;

        public float speed { get; set; } = 3.5f;

        public bool SetDestination(Vector3 target)
        {
            if (!enabled || !gameObject.activeInHierarchy)
                return false;
            Physics.RegisterAgent(this);
            m_Destination = target;
            m_HasPath = true;
            m_Stopped = false;
            return true;
        }

        public void Stop() { m_Stopped = true; }
        public void Resume() { m_Stopped = false; }

        // Walks straight toward the destination at its speed over the ground, facing the way.
        internal void Move(float dt)
        {
            if (!m_HasPath || m_Stopped || !enabled || !gameObject.activeInHierarchy)
                return;
            Vector3 pos = transform.position;
            Vector3 target = new Vector3(m_Destination.x, pos.y, m_Destination.z);
            Vector3 dir = target - pos;
            if (dir.magnitude <= 1e-3f)
            {
                m_HasPath = false;
                return;
            }
            transform.position = Vector3.MoveTowards(pos, target, speed * dt);
            transform.rotation = Quaternion.LookRotation(dir);
        }
    }

    /// <summary>
    /// Has no effect here, since agents walk straight through; Unity's agents avoid or route around
    /// obstacles.
    /// </summary>
    public class NavMeshObstacle : Behaviour
    {
    }
}
