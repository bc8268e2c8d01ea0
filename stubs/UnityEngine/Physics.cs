// Stand-in for UnityEngine's physics (Unity engine): colliders as world axis-aligned bounds, rigidbodies moved by
// velocity and gravity, Raycast/Overlap queries, and trigger/collision enter/exit events from overlapping bounds.
// No collision response, but a falling body comes to rest on a solid collider it lands on.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public virtual Bounds bounds => Box(Vector3.zero, Vector3.zero);
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        // world AABB of a local box (center, size) under this transform's rotation and scale
        protected Bounds Box(Vector3 center, Vector3 size)
        {
            Vector3 e = Vector3.Scale(size, transform.lossyScale) * 0.5f;
            Matrix4x4 r = Matrix4x4.Rotate(transform.rotation);
            var ext = new Vector3();
            for (int i = 0; i < 3; i++) ext[i] = Math.Abs(r[i, 0] * e.x) + Math.Abs(r[i, 1] * e.y) + Math.Abs(r[i, 2] * e.z);
            return new Bounds(transform.TransformPoint(center), ext * 2);
        }

        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        public override Bounds bounds => Box(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        /// <summary>
        /// Unlike Unity, where a sphere's bounds are a cube of side 2·radius times its largest
        /// scale axis whatever the rotation, this box turns with the rotation and scales axis by
        /// axis: radius 0.5 turned 45° about y gives x and z extents of about 0.71.
        /// </summary>
        public override Bounds bounds => Box(center, Vector3.one * radius * 2);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2;
        public override Bounds bounds => Box(center, new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2));
    }

    // A mesh has no vertices here: the host gives its local box.
    public class MeshCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        public override Bounds bounds => Box(center, size);
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2;
        public override Bounds bounds => Box(center, new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2));
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true, freezeRotation;
        public Vector3 velocity;
        bool kinematic;

        // A kinematic body is moved by the game only: it keeps no velocity of its own.
        public bool isKinematic { get => kinematic; set { kinematic = value; if (value) velocity = Vector3.zero; } }
        public float mass = 1;

        /// <summary>
        /// Velocity changes at once here, with Force and Acceleration scaled by Time.fixedDeltaTime
        /// at the call, whereas Unity adds the force to the body during its next physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                default: velocity += force * Time.fixedDeltaTime; break;
            }
        }
    }

    public class Joint : Component { public Vector3 anchor; }
    public class SpringJoint : Joint { public float maxDistance; }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider ? collider.transform : null;
        public Rigidbody rigidbody => collider ? collider.attachedRigidbody : null;
    }

    public struct LayerMask
    {
        // The layers of the game's scene (Unity's built-in ones plus the user layers the code names).
        // Interactions.cs excludes layers 9 and 15 from its pick ray: the interaction volumes and the player.
        static readonly string[] names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Raft", "Interactions", "Shark", "Spikes", "WallTorch", "Pickable", "", "Player",
        };

        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };

        public static int NameToLayer(string name) => string.IsNullOrEmpty(name) ? -1 : Array.IndexOf(names, name);

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = ~0;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        // pairs of colliders whose bounds overlapped at the last fixed step
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static List<Collider> Live(int layerMask)
        {
            var list = new List<Collider>();
            foreach (var g in Engine.objects)
                if (g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                    foreach (var c in g.components) if (c is Collider col && col.Live) list.Add(col);
            return list;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) =>
            Raycast(origin, direction, out _, maxDistance, layerMask);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);

        // Nearest collider whose bounds the ray enters within maxDistance (a ray starting inside a collider, or on its surface, skips it).
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (var c in Live(layerMask))
            {
                Bounds b = c.bounds;
                float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
                int axis = 0;
                for (int i = 0; i < 3 && tmin <= tmax; i++)
                {
                    if (Math.Abs(d[i]) < 1e-8f)
                    {
                        if (origin[i] < b.min[i] || origin[i] > b.max[i]) tmax = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (b.min[i] - origin[i]) / d[i], t2 = (b.max[i] - origin[i]) / d[i];
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > tmin) { tmin = t1; axis = i; }
                    tmax = Math.Min(tmax, t2);
                }
                if (tmin > tmax || tmin <= 0 || tmin > best) continue;
                best = tmin;
                found = true;
                var n = new Vector3();
                // The normal is the axis-aligned face of the bounds that the ray enters, where
                // Unity gives the surface normal of the collider's own shape.
                n[axis] = -Math.Sign(d[axis]);
                hitInfo = new RaycastHit { collider = c, point = origin + d * tmin, normal = n, distance = tmin };
            }
            return found;
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents) => OverlapBox(center, halfExtents, Quaternion.identity);

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation)
        {
            Matrix4x4 r = Matrix4x4.Rotate(orientation);
            var ext = new Vector3();
            for (int i = 0; i < 3; i++)
                ext[i] = Math.Abs(r[i, 0] * halfExtents.x) + Math.Abs(r[i, 1] * halfExtents.y) + Math.Abs(r[i, 2] * halfExtents.z);
            var box = new Bounds(center, ext * 2);
            // Only the world bounds are tested, so a collider whose shape misses the box but whose
            // bounds reach it is returned, unlike Unity, which tests the collider's shape.
            return Live(AllLayers).FindAll(c => c.bounds.Intersects(box)).ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Live(AllLayers).FindAll(c => Touches(c.bounds, position, radius)).ToArray();

        public static bool CheckSphere(Vector3 position, float radius, int layerMask) =>
            Live(layerMask).Exists(c => Touches(c.bounds, position, radius));

        /// <summary>
        /// Tests the sphere against the bounds box, not the collider's shape as Unity does, so
        /// OverlapSphere and CheckSphere can report a corner of the bounds that the real shape
        /// leaves empty.
        /// </summary>
        static bool Touches(Bounds b, Vector3 p, float r) => (Vector3.Max(b.min, Vector3.Min(p, b.max)) - p).sqrMagnitude <= r * r;

        // One fixed step: move rigidbodies, then raise enter/exit events for pairs that started or stopped overlapping.
        // As in Unity, a trigger pair needs a rigidbody or a CharacterController; a collision pair a non-kinematic rigidbody.
        internal static void Step(float dt)
        {
            foreach (var g in Engine.objects.ToArray())
            {
                var rb = g.GetComponent<Rigidbody>();
                if (rb is null || rb.isKinematic || !g.activeInHierarchy) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                Vector3 move = rb.velocity * dt;
                var own = g.GetComponent<Collider>();
                if (move.y < 0 && own is not null && own.Live) move.y = Land(rb, own.bounds, move.y);
                g.transform.position += move;
            }

            var cols = Live(AllLayers);
            var bounds = cols.ConvertAll(c => c.bounds);
            var bodies = cols.ConvertAll(c => c.attachedRigidbody);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    bool trigger = cols[i].isTrigger || cols[j].isTrigger;
                    if (ra is not null && ReferenceEquals(ra, rb)) continue;
                    if (trigger ? ra is null && rb is null && !(cols[i] is CharacterController) && !(cols[j] is CharacterController)
                        : (ra is null || ra.isKinematic) && (rb is null || rb.isKinematic)) continue;
                    if (!bounds[i].Intersects(bounds[j])) continue;
                    var pair = contacts.Contains((cols[j], cols[i])) ? (cols[j], cols[i]) : (cols[i], cols[j]);
                    now.Add(pair);
                    if (!contacts.Contains(pair)) Raise(cols[i], cols[j], trigger, "Enter");
                }
            foreach (var (a, b) in contacts)
                if (!now.Contains((a, b)) && a.Live && b.Live) Raise(a, b, a.isTrigger || b.isTrigger, "Exit");
            contacts.Clear();
            contacts.UnionWith(now);
        }

        // A falling body comes to rest on the top of the first solid collider below it that this step's drop reaches
        // (or that a tilting raft has just lifted a little over its bottom).
        static float Land(Rigidbody rb, Bounds b, float drop)
        {
            float rest = drop;
            foreach (var c in Live(AllLayers))
            {
                if (c.isTrigger || ReferenceEquals(c.attachedRigidbody, rb)) continue;
                Bounds o = c.bounds;
                if (b.min.y < o.max.y - 0.05f || b.min.y + drop > o.max.y || b.min.x > o.max.x || b.max.x < o.min.x || b.min.z > o.max.z || b.max.z < o.min.z) continue;
                rest = Math.Max(rest, o.max.y - b.min.y);
                rb.velocity = Vector3.zero;
            }
            return rest;
        }

        static void Raise(Collider a, Collider b, bool trigger, string phase)
        {
            Tell(a, b, trigger, phase);
            Tell(b, a, trigger, phase);
        }

        // Tells the scripts on `self`'s object (and on its rigidbody's object) about `other`.
        static void Tell(Collider self, Collider other, bool trigger, string phase)
        {
            object arg = trigger ? other : new Collision { collider = other, rigidbody = other.attachedRigidbody };
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody rb = self.attachedRigidbody;
            if (rb && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (var g in targets)
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed && g.activeInHierarchy) Engine.Send(mb, message, arg);
        }
    }
}
