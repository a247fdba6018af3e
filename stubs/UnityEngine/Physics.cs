// Stand-in for the engine (UnityEngine): colliders, rigidbodies and physics queries. A plain physics world
// (PhysicsWorld): each fixed step moves the rigidbodies by their velocity and stops them on the top of a
// solid box collider below (the ground), and sends OnTriggerEnter/Stay/Exit where colliders' bounds
// overlap (two capsules or spheres: their upright circles; on layers the layer collision matrix lets
// meet); rays hit solid box colliders (axis-aligned); capsule casts and overlaps meet colliders by
// their bounds. Sphere checks answer "no hit".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum QueryTriggerInteraction { Ignore = 1 }
    public enum RigidbodyInterpolation { Interpolate = 1 }
    public enum CollisionDetectionMode { Continuous = 1 }

    [Flags]
    public enum RigidbodyConstraints
    {
        FreezeRotation = 112
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float separation { get; internal set; }
    }

    public struct ContactPoint2D
    {
        public Vector2 normal { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
    }

    public class Collision2D
    {
        public ContactPoint2D[] contacts { get; internal set; } = new ContactPoint2D[0];
    }

    public class Collider : Component
    {
        bool m_enabled = true;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public bool isTrigger { get; set; }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)));
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public override Bounds bounds { get { Vector3 s = transform.lossyScale; float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); return new Bounds(transform.TransformPoint(center), Vector3.one * 2f * r); } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
                return new Bounds(transform.TransformPoint(center), new Vector3(2f * r, Mathf.Max(2f * r, height * Mathf.Abs(s.y)), 2f * r));
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    /// <summary>Holds its settings and velocities; forces change the velocity, MovePosition/MoveRotation move the transform; each fixed step moves a body that is not kinematic by its velocity (PhysicsWorld).</summary>
    public class Rigidbody : Component
    {
        bool m_sleeping;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool freezeRotation { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            m_sleeping = false;
            float dt = Time.fixedDeltaTime;
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (dt / mass); break;
                case ForceMode.Acceleration: velocity += force * dt; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }
        /// <summary>
        /// The position is ignored, so this only adds velocity; Unity's AddForceAtPosition also
        /// gives torque about the centre of mass when the position is off it.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force, ForceMode.Force); }

        /// <summary>
        /// Moves the transform at once here; in Unity MovePosition moves the body during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

        /// <summary>
        /// Never true in this stub, as nothing sets m_sleeping; Unity puts bodies to sleep when
        /// they come to rest.
        /// </summary>
        public bool IsSleeping() { return m_sleeping; }
        public void WakeUp() { m_sleeping = false; }
    }

    /// <summary>
    /// Nothing steps 2D bodies here, so velocity and gravityScale never move one; Unity's 2D
    /// physics does.
    /// </summary>
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public void MovePosition(Vector2 position) { transform.position = new Vector3(position.x, position.y, transform.position.z); }
    }

    /// <summary>
    /// Its force is never applied in this stub; in Unity it is added to the attached rigidbody
    /// every physics step.
    /// </summary>
    public class ConstantForce : Behaviour
    {
        public Vector3 force { get; set; }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        /// <summary>
        /// Does nothing in this stub; in Unity the two colliders then stop colliding and sending
        /// each other trigger messages.
        /// </summary>
        public static void IgnoreCollision(Collider collider1, Collider collider2) { }

        // The layer collision matrix (the project's physics settings): colliders of an ignored layer pair never pair.
        internal static readonly uint[] s_ignoredLayers = new uint[32];
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { s_ignoredLayers[layer1] |= 1u << layer2; s_ignoredLayers[layer2] |= 1u << layer1; }
            else { s_ignoredLayers[layer1] &= ~(1u << layer2); s_ignoredLayers[layer2] &= ~(1u << layer1); }
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return (s_ignoredLayers[layer1] & (1u << layer2)) != 0; }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { RaycastHit h; return PhysicsWorld.Raycast(origin, direction, out h, maxDistance, layerMask); }
        /// <summary>
        /// With no mask given every layer is hit here; Unity's default mask leaves out the Ignore
        /// Raycast layer.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return PhysicsWorld.Raycast(origin, direction, out hitInfo, maxDistance, ~0); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return PhysicsWorld.Raycast(origin, direction, out hitInfo, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction) { return PhysicsWorld.Raycast(origin, direction, out hitInfo, maxDistance, layerMask); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return PhysicsWorld.Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask); }

        /// <summary>
        /// The radius is ignored: this is a thin ray against box colliders, where Unity sweeps a
        /// sphere against every collider shape.
        /// </summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return PhysicsWorld.Raycast(origin, direction, out hitInfo, maxDistance, layerMask); }

        public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance, int layerMask) { return PhysicsWorld.Sweep(point1, point2, radius, direction, maxDistance, layerMask).ToArray(); }
        public static int CapsuleCastNonAlloc(Vector3 point1, Vector3 point2, float radius, Vector3 direction, RaycastHit[] results, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = PhysicsWorld.Sweep(point1, point2, radius, direction, maxDistance, layerMask);
            int n = Math.Min(hits.Count, results.Length);
            hits.CopyTo(0, results, 0, n);
            return n;
        }
        public static int OverlapCapsuleNonAlloc(Vector3 point0, Vector3 point1, float radius, Collider[] results, int layerMask)
        {
            List<RaycastHit> hits = PhysicsWorld.Sweep(point0, point1, radius, Vector3.zero, 0f, layerMask);
            int n = Math.Min(hits.Count, results.Length);
            for (int i = 0; i < n; i++) results[i] = hits[i].collider;
            return n;
        }
        public static bool CheckSphere(Vector3 position, float radius, int layerMask) { return false; }
    }

    /// <summary>
    /// The plain physics world of the stand-in, run by the engine loop once per fixed step: bodies move
    /// by their velocity (plus gravity when they use it) and land on solid boxes below them; trigger
    /// messages go to both objects (and to their bodies' objects) of each overlapping pair in which one
    /// collider is a trigger and one has a body, unless the layer matrix ignores their layers' pair, as
    /// the engine sends them.
    /// </summary>
    internal static class PhysicsWorld
    {
        static HashSet<long> s_pairs = new HashSet<long>();
        static readonly Dictionary<long, KeyValuePair<Collider, Collider>> s_pairColliders = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        static bool Live(Component c) { return c != null && !c.m_destroyed && c.gameObject.activeInHierarchy && (!(c is Collider) || ((Collider)c).enabled); }

        internal static void Reset() { s_pairs.Clear(); s_pairColliders.Clear(); Array.Clear(Physics.s_ignoredLayers, 0, 32); }

        internal static void Step(float dt)
        {
            List<Collider> colliders = new List<Collider>();
            List<Rigidbody> bodies = new List<Rigidbody>();
            foreach (Component c in Engine.s_components.ToArray())
            {
                if (!Live(c)) continue;
                if (c is Collider) colliders.Add((Collider)c);
                else if (c is Rigidbody) bodies.Add((Rigidbody)c);
            }
            // Only position changes here: drag, angularVelocity, angularDrag and the constraints
            // are never applied, while Unity slows bodies by their drag and turns them by their
            // angular velocity.
            foreach (Rigidbody b in bodies)
            {
                if (b.isKinematic) continue;
                Vector3 v = b.velocity;
                if (b.useGravity) v += Physics.gravity * dt;
                Vector3 from = b.transform.position, to = from + v * dt;
                float ground;
                // Landing on a box top is the only contact here; bodies pass through boxes
                // sideways and get no OnCollisionEnter, unlike Unity.
                if (v.y <= 0f && Ground(colliders, from, out ground) && to.y < ground) { to.y = ground; v.y = 0f; }
                b.velocity = v;
                if (to != from) b.transform.position = to;
            }
            HashSet<long> now = new HashSet<long>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], c = colliders[j];
                    if (!(a.isTrigger || c.isTrigger) || a.gameObject == c.gameObject || Physics.GetIgnoreLayerCollision(a.gameObject.layer, c.gameObject.layer)) continue;
                    Rigidbody ra = a.attachedRigidbody, rc = c.attachedRigidbody;
                    if ((ra == null && rc == null) || (ra != null && ra == rc) || !a.bounds.Intersects(c.bounds) || !RoundsMeet(a, c)) continue;
                    long key = ((long)a.GetInstanceID() << 32) ^ (uint)c.GetInstanceID();
                    now.Add(key);
                    s_pairColliders[key] = new KeyValuePair<Collider, Collider>(a, c);
                    Send(a, c, s_pairs.Contains(key) ? "OnTriggerStay" : "OnTriggerEnter");
                }
            foreach (long key in s_pairs)
                if (!now.Contains(key))
                {
                    KeyValuePair<Collider, Collider> p = s_pairColliders[key];
                    s_pairColliders.Remove(key);
                    if (Live(p.Key) && Live(p.Value)) Send(p.Key, p.Value, "OnTriggerExit");
                }
            s_pairs = now;
        }

        // Capsules and spheres stand upright here: two of them meet where their circles across meet, not where
        // their boxes' corners do.
        static bool RoundsMeet(Collider a, Collider c)
        {
            if (a is BoxCollider || c is BoxCollider) return true;
            Bounds p = a.bounds, q = c.bounds;
            return new Vector2(p.center.x - q.center.x, p.center.z - q.center.z).magnitude <= (p.max.x - p.min.x + q.max.x - q.min.x) * 0.5f;
        }

        static void Send(Collider a, Collider c, string message)
        {
            To(a, c, message);
            To(c, a, message);
        }

        static void To(Collider self, Collider other, string message)
        {
            Engine.SendMessage(self.gameObject, message, other, SendMessageOptions.DontRequireReceiver, false);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject && Live(self) && Live(other))
                Engine.SendMessage(body.gameObject, message, other, SendMessageOptions.DontRequireReceiver, false);
        }

        // The top of the highest solid box under the point (within a step's reach above it).
        static bool Ground(List<Collider> colliders, Vector3 p, out float top)
        {
            top = float.MinValue;
            foreach (Collider c in colliders)
            {
                if (!(c is BoxCollider) || c.isTrigger) continue;
                Bounds b = c.bounds;
                if (p.x < b.min.x || p.x > b.max.x || p.z < b.min.z || p.z > b.max.z || b.max.y > p.y + 0.5f) continue;
                top = Mathf.Max(top, b.max.y);
            }
            return top > float.MinValue;
        }

        /// <summary>The colliders in the layer mask whose bounds meet the capsule's bounds swept along the direction.</summary>
        internal static List<RaycastHit> Sweep(Vector3 a, Vector3 b, float radius, Vector3 direction, float distance, int layerMask)
        {
            Bounds swept = new Bounds(a, Vector3.zero);
            swept.Encapsulate(b);
            swept.Encapsulate(a + direction.normalized * distance);
            swept.Encapsulate(b + direction.normalized * distance);
            swept.Expand(2f * radius);
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Component c in Engine.s_components.ToArray())
            {
                Collider collider = c as Collider;
                if (collider == null || !Live(collider) || (layerMask & (1 << collider.gameObject.layer)) == 0 || !collider.bounds.Intersects(swept)) continue;
                Vector3 point = collider.bounds.center;
                // Point is the collider's bounds centre and distance runs from a to it, not the
                // travel along the cast that Unity reports.
                hits.Add(new RaycastHit { point = point, normal = -direction.normalized, distance = Vector3.Distance(a, point), collider = collider });
            }
            return hits;
        }

        /// <summary>The nearest solid, enabled box collider in the layer mask that the ray meets within maxDistance.</summary>
        internal static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit();
            Vector3 d = direction.normalized;
            if (d == Vector3.zero) return false;
            float best = maxDistance;
            bool found = false;
            foreach (Component c in Engine.s_components.ToArray())
            {
                BoxCollider box = c as BoxCollider;
                if (box == null || box.isTrigger || !Live(box) || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
                Bounds b = box.bounds;
                float enter = 0f, exit = best;
                int axis = -1;
                bool miss = false;
                for (int k = 0; k < 3 && !miss; k++)
                {
                    float o = origin[k], dk = d[k], lo = b.min[k], hi = b.max[k];
                    if (Mathf.Abs(dk) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float t0 = (lo - o) / dk, t1 = (hi - o) / dk;
                    if (t0 > t1) { float t = t0; t0 = t1; t1 = t; }
                    if (t0 > enter) { enter = t0; axis = k; }
                    exit = Mathf.Min(exit, t1);
                    miss = enter > exit;
                }
                if (miss || enter > best) continue;
                Vector3 normal = Vector3.zero;
                if (axis >= 0) normal[axis] = d[axis] > 0 ? -1f : 1f;
                else normal = -d;
                best = enter;
                found = true;
                hit = new RaycastHit { point = origin + d * enter, normal = normal, distance = enter, collider = box };
            }
            return found;
        }
    }
}
