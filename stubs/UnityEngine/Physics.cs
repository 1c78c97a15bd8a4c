// Stand-in for UnityEngine's physics, only as far as the scripts call it: colliders have box or sphere
// bounds; Raycast (which, as in Unity, misses a collider it starts inside), OverlapBox and OverlapSphere
// answer from those bounds; trigger and collision Enter/Stay/Exit messages are sent when two colliders'
// bounds start, go on or stop overlapping in a fixed step (one of them with a Rigidbody); a Rigidbody moves
// by its velocity and gravity. The only collision response: a moving ball does not sink into a box without
// a body (Separate).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
    [System.Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
        FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class PhysicMaterial : Object { }

    public abstract class Collider : Component
    {
        bool enabledFlag = true;
        public bool enabled { get => enabledFlag; set => enabledFlag = value; }
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal bool Live => !destroyed && enabledFlag && gameObject.activeInHierarchy;
        internal abstract Bounds WorldBounds();
        internal virtual bool IsSphere(out Vector3 center, out float radius) { center = default; radius = 0; return false; }

        internal static Bounds BoxBounds(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 h = size * 0.5f;
            var b = new Bounds(t.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(t.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
            return b;
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            if (!Physics.Intersect(this, ray, maxDistance, out float d)) return false;
            hitInfo = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d) };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        /// <summary>
        /// The bounds are axis-aligned around the eight transformed corners, so a rotated box
        /// reaches further here than Unity's oriented box, in every query and contact.
        /// </summary>
        internal override Bounds WorldBounds() => BoxBounds(transform, center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Bounds WorldBounds()
        {
            IsSphere(out var c, out var r);
            return new Bounds(c, Vector3.one * r * 2f);
        }
        internal override bool IsSphere(out Vector3 c, out float r)
        {
            Vector3 s = transform.lossyScale;
            c = transform.TransformPoint(center);
            r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            return true;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        internal override Bounds WorldBounds()
        {
            // The capsule is treated as the box around it (its length along direction, at least
            // one diameter), unlike Unity's rounded capsule, so its corners touch what Unity would
            // miss.
            Vector3 size = Vector3.one * radius * 2f;
            size[direction] = Mathf.Max(height, radius * 2f);
            return BoxBounds(transform, center, size);
        }
    }

    public class MeshCollider : Collider
    {
        public bool convex;
        /// <summary>
        /// Any mesh is ignored: the collider is a unit cube at the transform, unlike Unity, which
        /// uses the mesh's shape.
        /// </summary>
        internal override Bounds WorldBounds() => BoxBounds(transform, Vector3.zero, Vector3.one);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f, drag;
        public bool useGravity = true, isKinematic, freezeRotation;
        public RigidbodyConstraints constraints;
        bool sleeping;

        /// <summary>
        /// Velocity changes at once, Force and Acceleration scaled by one fixed step; Unity gathers
        /// forces and applies them in the next physics step, so a velocity read right after
        /// differs.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            sleeping = false;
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
        /// Only Force mode is scaled (by step and mass); the other modes add the torque as it is,
        /// and no inertia tensor is used, unlike Unity.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { if (!isKinematic) angularVelocity += torque * (mode == ForceMode.Force ? Time.fixedDeltaTime / mass : 1f); }
        public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddTorque(new Vector3(x, y, z), mode);
        /// <summary>A push away from the blast, falling off linearly to nothing at the radius (0 radius: no falloff).</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 p = transform.position;
            Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
            Vector3 d = p - from;
            float dist = d.magnitude;
            if (explosionRadius > 0f && dist > explosionRadius) return;
            float scale = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            AddForce((dist > 1E-5f ? d / dist : Vector3.up) * explosionForce * scale, mode);
        }
        /// <summary>
        /// Moves the transform at once; in Unity, MovePosition takes effect in the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector3 p) => transform.position = p;
        /// <summary>
        /// A body sleeps here only when Sleep is called; Unity also puts slow bodies to sleep by
        /// itself.
        /// </summary>
        public void Sleep() { sleeping = true; velocity = angularVelocity = Vector3.zero; }
        public void WakeUp() => sleeping = false;
        public bool IsSleeping() => sleeping;

        internal void Integrate(float dt)
        {
            if (isKinematic || sleeping) return;
            if (useGravity) velocity += Physics.gravity * dt;
            if (drag > 0f) velocity *= 1f / (1f + drag * dt);
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0f;
            transform.position += velocity * dt;
            // Rotation stops only under freezeRotation or all three rotation flags; a single
            // FreezeRotationX, Y or Z flag is ignored here, unlike Unity.
            if (!freezeRotation && (constraints & RigidbodyConstraints.FreezeRotation) != RigidbodyConstraints.FreezeRotation && angularVelocity.sqrMagnitude > 0f)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * Mathf.Rad2Deg * dt, angularVelocity) * transform.rotation;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public struct LayerMask
    {
        int mask;
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };
        /// <summary>
        /// Only these built-in names are known: a layer named in the project's settings gives -1
        /// here, where Unity returns its index, and GetMask leaves it out.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string name) => System.Array.IndexOf(names, name);
        public static int GetMask(params string[] layerNames) { int m = 0; foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> All(int layerMask, QueryTriggerInteraction q)
            => Engine.LiveObjects().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.GetComponents<Collider>()).Where(c => c.Live && (q != QueryTriggerInteraction.Ignore || !c.isTrigger));

        internal static bool Intersect(Collider c, Ray ray, float maxDistance, out float distance)
        {
            distance = 0f;
            if (c.IsSphere(out var center, out var r))
            {
                Vector3 oc = ray.origin - center;
                float b = Vector3.Dot(oc, ray.direction), cc = oc.sqrMagnitude - r * r;
                float disc = b * b - cc;
                if (disc < 0f) return false;
                float t = -b - Mathf.Sqrt(disc);
                if (t < 0f) t = -b + Mathf.Sqrt(disc);
                if (t < 0f || t > maxDistance) return false;
                distance = cc <= 0f ? 0f : t;
                return true;
            }
            Bounds bb = c.WorldBounds();
            float tmin = 0f, tmax = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], lo = bb.min[i], hi = bb.max[i];
                if (Mathf.Abs(d) < 1E-8f) { if (o < lo || o > hi) return false; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) (t1, t2) = (t2, t1);
                tmin = Mathf.Max(tmin, t1); tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            distance = tmin;
            return true;
        }

        // As in Unity, a ray does not hit a collider it starts inside.
        static bool Inside(Collider c, Vector3 p) => c.IsSphere(out var center, out var r) ? (p - center).sqrMagnitude < r * r : c.WorldBounds().Contains(p);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            var ray = new Ray(origin, direction);
            float best = float.MaxValue;
            foreach (var c in All(layerMask, q))
            {
                if (Inside(c, origin) || !Intersect(c, ray, maxDistance, out float d) || d >= best) continue;
                best = d;
                Vector3 p = ray.GetPoint(d);
                hitInfo = new RaycastHit { collider = c, distance = d, point = p };
            }
            return best < float.MaxValue;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => Raycast(origin, direction, out _, maxDistance, layerMask);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => All(layerMask, q).Where(c => c.IsSphere(out var cc, out var r) ? (cc - position).magnitude <= r + radius
                : (c.WorldBounds().ClosestPoint(position) - position).magnitude <= radius).ToArray();
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var box = new Bounds(center, Vector3.zero);
            for (int i = 0; i < 8; i++)
                box.Encapsulate(center + orientation * new Vector3((i & 1) == 0 ? -halfExtents.x : halfExtents.x, (i & 2) == 0 ? -halfExtents.y : halfExtents.y, (i & 4) == 0 ? -halfExtents.z : halfExtents.z));
            return All(layerMask, q).Where(c => Overlap(c, box)).ToArray();
        }
        static bool Overlap(Collider c, Bounds box)
            => c.IsSphere(out var cc, out var r) ? (box.ClosestPoint(cc) - cc).magnitude <= r : c.WorldBounds().Intersects(box);
        static bool Overlap(Collider a, Collider b)
        {
            if (a.IsSphere(out var ca, out var ra) && b.IsSphere(out var cb, out var rb)) return (ca - cb).magnitude <= ra + rb;
            if (a.IsSphere(out ca, out ra)) return Overlap(a, b.WorldBounds()) && (b.WorldBounds().ClosestPoint(ca) - ca).magnitude <= ra;
            return Overlap(b, a.WorldBounds());
        }

        /// <summary>One fixed step: rigidbodies move, then contact messages for bounds that began, kept or ended overlapping.</summary>
        internal static void Simulate(float dt)
        {
            var live = Engine.LiveObjects().Where(g => g.activeInHierarchy).ToArray();
            foreach (var rb in live.SelectMany(g => g.GetComponents<Rigidbody>()).ToArray()) if (!rb.destroyed) rb.Integrate(dt);
            var colliders = live.SelectMany(g => g.GetComponents<Collider>()).Where(c => c.Live).ToArray();
            Separate(colliders);
            // Every collider with a Rigidbody counts as moving, kinematic or not, so a kinematic
            // body touching a non-trigger collider without a body gets OnCollision messages here,
            // which Unity does not send.
            var moving = colliders.Where(c => c.attachedRigidbody != null).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in moving)
                foreach (var b in colliders)
                {
                    if (a == b || a.attachedRigidbody == b.attachedRigidbody) continue;
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    if (now.Contains(key) || !Overlap(a, b)) continue;
                    now.Add(key);
                }
            foreach (var pair in now) Send(pair, contacts.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in contacts) if (!now.Contains(pair)) Send(pair, "Exit");
            contacts = now;
        }

        // The one collision response: a moving ball (a SphereCollider with a non-kinematic Rigidbody) that
        // sinks into a box without a body of its own (neither a trigger) is put back on the box's surface,
        // just touching, and loses its speed into it: it rests on, rolls along and slides down what it lands
        // on, without bounce or friction. Nothing else pushes anything.
        static void Separate(Collider[] colliders)
        {
            foreach (var ball in colliders.OfType<SphereCollider>())
            {
                var rb = ball.attachedRigidbody;
                if (ball.isTrigger || rb == null || rb.isKinematic) continue;
                foreach (var box in colliders.OfType<BoxCollider>())
                {
                    if (box.isTrigger || box.attachedRigidbody != null || !ball.IsSphere(out var c, out var r)) continue;
                    Transform t = box.transform;
                    Vector3 local = t.InverseTransformPoint(c) - box.center, h = box.size * 0.5f, q = local;
                    for (int i = 0; i < 3; i++) q[i] = Mathf.Clamp(local[i], -h[i], h[i]);
                    Vector3 surface = t.TransformPoint(box.center + q), n = c - surface;
                    float depth = r - n.magnitude;
                    if (depth <= 0f) continue;
                    if (n.sqrMagnitude > 1E-10f) n = n.normalized;
                    else
                    {
                        // The centre is inside: out through the nearest face.
                        int axis = 0;
                        for (int i = 1; i < 3; i++) if (h[i] - Mathf.Abs(local[i]) < h[axis] - Mathf.Abs(local[axis])) axis = i;
                        q[axis] = local[axis] < 0f ? -h[axis] : h[axis];
                        Vector3 face = Vector3.zero;
                        face[axis] = local[axis] < 0f ? -1f : 1f;
                        n = t.TransformDirection(face).normalized;
                        depth = Vector3.Dot(t.TransformPoint(box.center + q) - c, n) + r;
                    }
                    rb.transform.position += n * (depth - 1E-3f);
                    float into = Vector3.Dot(rb.velocity, n);
                    if (into < 0f) rb.velocity -= n * into;
                }
            }
        }

        static void Send((Collider a, Collider b) pair, string phase)
        {
            var (a, b) = pair;
            if (phase == "Exit" && (a.destroyed || b.destroyed)) return;
            bool trigger = a.isTrigger || b.isTrigger;
            Deliver(a, b, trigger, phase);
            if (!a.destroyed && !b.destroyed) Deliver(b, a, trigger, phase);
        }

        static void Deliver(Collider self, Collider other, bool trigger, string phase)
        {
            object arg = other;
            if (!trigger)
            {
                // The one contact point is the point of the other's bounds nearest this collider's
                // transform position, not a contact computed as in Unity.
                Vector3 p = other.WorldBounds().ClosestPoint(self.transform.position);
                arg = new Collision
                {
                    collider = other,
                    contacts = new[] { new ContactPoint { point = p } }
                };
            }
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            var targets = new List<GameObject> { self.gameObject };
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (var go in targets)
                foreach (var mb in go.GetComponents<MonoBehaviour>())
                    if (mb.isActiveAndEnabled || phase != "Stay") Engine.Call(mb, message, arg);
        }
        internal static void Reset() => contacts.Clear();
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public float fraction { get; internal set; }
    }

    public class Collider2D : Component { }

    public static class Physics2D
    {
        /// <summary>
        /// Always returns an empty hit with no collider, unlike Unity, which casts against 2D
        /// colliders.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = Physics.DefaultRaycastLayers) => default;
    }
}
