// Stand-in for the Unity engine's 2D physics: colliders as axis-aligned boxes, Physics2D.Raycast and
// OverlapCircle on layer masks, trigger contacts, and simple falling bodies (Rigidbody2D) that land
// on solid colliders. Not a physics engine: no rotation, friction or bouncing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        static long count;
        [NonSerialized] internal readonly long id = ++count;
        public bool isTrigger;
        public Vector2 offset;

        internal virtual Vector2 LocalSize => Vector2.zero;

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 center = transform.position + Vector3.Scale(scale, offset) + Vector3.Scale(scale, LocalCenter);
                return new Bounds(center, new Vector3(Math.Abs(LocalSize.x * scale.x), Math.Abs(LocalSize.y * scale.y), 0));
            }
        }

        internal virtual Vector2 LocalCenter => Vector2.zero;

        /// <summary>Turning a collider off ends its contacts at once.</summary>
        public override bool enabled
        {
            get => base.enabled;
            set
            {
                base.enabled = value;
                if (!value) Physics2D.contacts.RemoveWhere(pair => pair.Item1 == this || pair.Item2 == this);
            }
        }

        internal bool Live => enabled && !destroyed && gameObject.inScene && gameObject.activeInHierarchy;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 LocalSize => size;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// This stub treats a circle collider as its bounding square for overlaps, landings and
        /// raycasts; in Unity it is a true circle, so bodies near its corners would not touch.
        /// </summary>
        internal override Vector2 LocalSize => new Vector2(radius * 2, radius * 2);
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        /// <summary>
        /// Only the first and last points count here, and the edge becomes the box they span; Unity
        /// collides along every segment of the polyline.
        /// </summary>
        internal override Vector2 LocalSize => new Vector2(Math.Abs(points[^1].x - points[0].x), Math.Abs(points[^1].y - points[0].y));
        internal override Vector2 LocalCenter => (points[0] + points[^1]) / 2;
    }

    public enum RigidbodyConstraints2D
    {
        None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7
    }

    /// <summary>A body that falls with gravity and moves by its velocity; it stops where it meets a
    /// solid (non-trigger) collider, and both objects get OnCollisionEnter2D.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public float gravityScale = 1;
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;

        /// <summary>A force acts as a push over one 0.02 s physics step.</summary>
        public void AddForce(Vector2 force) => velocity += force * (0.02f / mass);

        internal void Simulate(float dt, HashSet<(Collider2D, Collider2D)> touching)
        {
            // A kinematic body does not move at all in this stub; in Unity a kinematic Rigidbody2D
            // ignores gravity and forces but still moves by its velocity.
            if (isKinematic) return;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) velocity.x = 0;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) velocity.y = 0;
            else velocity.y += Physics2D.gravity * gravityScale * dt;
            MoveAxis(new Vector2(velocity.x * dt, 0), touching);
            MoveAxis(new Vector2(0, velocity.y * dt), touching);
        }

        void MoveAxis(Vector2 delta, HashSet<(Collider2D, Collider2D)> touching)
        {
            if (delta == Vector2.zero) return;
            transform.position += (Vector3)delta;
            foreach (Collider2D own in GetComponents<Collider2D>())
            {
                if (own.isTrigger || !own.Live) continue;
                foreach (Collider2D other in Physics2D.LiveColliders())
                {
                    if (other.isTrigger || IsOwn(other.transform) || !Physics2D.Overlap(own.bounds, other.bounds)) continue;
                    Bounds a = own.bounds, b = other.bounds;
                    if (delta.x > 0) transform.position -= new Vector3(a.max.x - b.min.x, 0);
                    else if (delta.x < 0) transform.position += new Vector3(b.max.x - a.min.x, 0);
                    else if (delta.y > 0) transform.position -= new Vector3(0, a.max.y - b.min.y);
                    else transform.position += new Vector3(0, b.max.y - a.min.y);
                    if (delta.y < 0) velocity = Vector2.zero;
                    else if (delta.y > 0) velocity.y = 0;
                    else velocity.x = 0;
                    touching.Add((own, other));
                }
            }
        }

        bool IsOwn(Transform t) => t == transform || (t.parent != null && IsOwn(t.parent));
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        /// <summary>The layer of a name; a name not yet known takes the next free layer.</summary>
        public static int NameToLayer(string layerName)
        {
            // An unknown name is appended here and gets a layer, so a misspelt name still yields a
            // mask bit; in Unity NameToLayer returns -1 for it and GetMask sets no bit.
            if (!names.Contains(layerName)) names.Add(layerName);
            return names.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) mask |= 1 << NameToLayer(n);
            return mask;
        }
    }

    public static class Physics2D
    {
        internal const float gravity = -9.81f;
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        internal static readonly HashSet<(Collider2D, Collider2D)> collisions = new HashSet<(Collider2D, Collider2D)>();

        internal static List<Collider2D> LiveColliders()
        {
            var list = new List<Collider2D>();
            foreach (GameObject o in Engine.objects)
                foreach (Collider2D c in o.GetComponents<Collider2D>())
                    if (c.Live) list.Add(c);
            return list;
        }

        internal static bool Overlap(Bounds a, Bounds b) =>
            a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y;

        /// <summary>The nearest collider on the layers of the mask along the ray; a collider the ray
        /// starts in is hit at distance 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var best = new RaycastHit2D { distance = float.PositiveInfinity };
            Vector2 dir = direction.normalized;
            foreach (Collider2D c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                float enter = 0, exit = distance;
                if (!Slab(origin.x, dir.x, b.min.x, b.max.x, ref enter, ref exit) ||
                    !Slab(origin.y, dir.y, b.min.y, b.max.y, ref enter, ref exit) || enter >= best.distance) continue;
                best = new RaycastHit2D { collider = c, distance = enter };
            }
            return best.collider == null ? new RaycastHit2D() : best;
        }

        static bool Slab(float origin, float dir, float min, float max, ref float enter, ref float exit)
        {
            if (Math.Abs(dir) < 1e-9f) return origin >= min && origin <= max;
            float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }

        /// <summary>The first collider on the layers of the mask within radius of the point, or null.</summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (Collider2D c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                float dx = Math.Max(b.min.x - point.x, Math.Max(0, point.x - b.max.x));
                float dy = Math.Max(b.min.y - point.y, Math.Max(0, point.y - b.max.y));
                if (dx * dx + dy * dy <= radius * radius) return c;
            }
            return null;
        }

        /// <summary>Moves the bodies, then sends OnCollisionEnter2D for new landings and
        /// OnTriggerEnter2D / OnTriggerExit2D where a trigger starts or stops overlapping.</summary>
        internal static void Simulate(float dt)
        {
            var touching = new HashSet<(Collider2D, Collider2D)>();
            foreach (GameObject o in Engine.objects.ToArray())
            {
                Rigidbody2D body = o.GetComponent<Rigidbody2D>();
                if (body != null && o.activeInHierarchy && !o.destroyed && dt > 0) body.Simulate(dt, touching);
            }
            var landed = new List<(Collider2D, Collider2D)>();
            foreach (var pair in touching)
                if (!collisions.Contains(pair)) landed.Add(pair);
            if (dt > 0)
            {
                collisions.Clear();
                collisions.UnionWith(touching);
            }
            // Solid contacts get only the enter message here; Unity also sends OnCollisionStay2D
            // and OnCollisionExit2D.
            foreach (var (own, other) in landed)
            {
                Engine.SendToAll(own.gameObject, "OnCollisionEnter2D", new Collision2D { collider = other });
                Engine.SendToAll(other.gameObject, "OnCollisionEnter2D", new Collision2D { collider = own });
            }

            List<Collider2D> live = LiveColliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    // Trigger pairs are found here with no Rigidbody2D needed, while Unity sends
                    // trigger messages only when one of the two objects has a Rigidbody2D.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a.bounds, b.bounds))
                        now.Add(a.id < b.id ? (a, b) : (b, a));
                }
            var entered = new List<(Collider2D, Collider2D)>();
            var exited = new List<(Collider2D, Collider2D)>();
            foreach (var pair in now) if (!contacts.Contains(pair)) entered.Add(pair);
            foreach (var pair in contacts) if (!now.Contains(pair)) exited.Add(pair);
            contacts.Clear();
            contacts.UnionWith(now);
            foreach (var (a, b) in entered) Contact(a, b, "OnTriggerEnter2D");
            foreach (var (a, b) in exited) Contact(a, b, "OnTriggerExit2D");
        }

        static void Contact(Collider2D a, Collider2D b, string message)
        {
            if (a.destroyed || b.destroyed) return;
            Engine.SendToAll(a.gameObject, message, b);
            Engine.SendToAll(b.gameObject, message, a);
        }
    }
}
