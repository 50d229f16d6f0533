// Stand-in for the Unity engine (not the real engine): plain physics on world axis-aligned boxes
// (colliders, rigidbodies, raycasts, contacts and triggers), with layers from a fixed table.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>
        /// Layer names come from this fixed table, unlike Unity, which reads them from the
        /// project's layer settings.
        /// </summary>
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
            { "Car", 8 }, { "Collectible", 9 }, { "BoostZone", 10 }, { "Ground", 11 }
        };

        int mask;

        public int value { get { return mask; } set { mask = value; } }

        public static implicit operator int(LayerMask m) { return m.mask; }

        public static implicit operator LayerMask(int value) { return new LayerMask { mask = value }; }

        public static int NameToLayer(string name) { return name != null && layers.TryGetValue(name, out int layer) ? layer : -1; }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // The world axis-aligned box this collider occupies.
        public abstract Bounds bounds { get; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb) return rb;
                }
                return null;
            }
        }

        /// <summary>
        /// Tests the collider's world axis-aligned box, so a rotated box collider is hit wherever
        /// its enclosing box is, unlike Unity, which tests the shape itself.
        /// </summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Bounds b = bounds;
            if (!b.IntersectRay(ray, out float d) || d < 0f || d > maxDistance) return false;
            Vector3 p = ray.GetPoint(d);
            hitInfo = new RaycastHit { point = p, normal = Physics.FaceNormal(b, p), distance = d, collider = this };
            return true;
        }

        // Live on an active object and enabled.
        internal bool Working { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                    b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(corner, size)));
                }
                return b;
            }
        }
    }

    // The capsule stays upright, as the character controller's does; its box is what is tested.
    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
                float h = Math.Max(height * Math.Abs(s.y), 2f * r);
                return new Bounds(transform.TransformPoint(center), new Vector3(2f * r, h, 2f * r));
            }
        }

        // It stops at what it moves into: pushed back no further than the move went in, so a collider
        // that it already stood in does not lift it out.
        public void Move(Vector3 motion)
        {
            // Returns nothing and sends no OnControllerColliderHit, unlike Unity's Move, which
            // returns collision flags, handles steps and slopes and sends that message.
            transform.position += motion;
            foreach (Collider other in Physics.Colliders())
            {
                if (other.isTrigger || other.gameObject == gameObject || Physics.Ignored(this, other)) continue;
                Vector3? push = Physics.PushOut(bounds, other.bounds);
                if (!push.HasValue) continue;
                Vector3 back = push.Value.normalized;
                transform.position += back * Math.Min(push.Value.magnitude, Math.Max(0f, -Vector3.Dot(motion, back)));
            }
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        internal Vector3 force;

        public void AddForce(Vector3 force) { this.force += force; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }

        // The other side's rigidbody object, else its collider's object (as in Unity 4).
        public GameObject gameObject { get { return rigidbody ? rigidbody.gameObject : collider.gameObject; } }
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        static List<(Collider trigger, Collider other)> touching = new List<(Collider, Collider)>();

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
            ignored.Add((collider1, collider2));
            ignored.Add((collider2, collider1));
        }

        internal static bool Ignored(Collider a, Collider b) { return ignored.Contains((a, b)); }

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            return Raycast(origin, direction, out RaycastHit hit, distance, layerMask);
        }

        // Nearest hit among the enabled colliders whose layer is in the mask; triggers count.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            var ray = new Ray(origin, direction);
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.Raycast(ray, out RaycastHit hit, distance) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        internal static Collider[] Colliders()
        {
            return Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Working).ToArray();
        }

        // The shortest axis move that takes box a out of box b, or null when they do not touch.
        internal static Vector3? PushOut(Bounds a, Bounds b)
        {
            if (!a.Intersects(b)) return null;
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            Vector3 best = Vector3.zero;
            float least = float.MaxValue;
            for (int axis = 0; axis < 3; axis++)
            {
                float down = Axis(amax, axis) - Axis(bmin, axis), up = Axis(bmax, axis) - Axis(amin, axis);
                float depth = Math.Min(down, up);
                if (depth >= least) continue;
                least = depth;
                best = AxisVector(axis, down < up ? -down : up);
            }
            return best;
        }

        static float Axis(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

        static Vector3 AxisVector(int axis, float value) { return new Vector3(axis == 0 ? value : 0f, axis == 1 ? value : 0f, axis == 2 ? value : 0f); }

        internal static Vector3 FaceNormal(Bounds b, Vector3 p)
        {
            Vector3 n = Vector3.zero;
            float least = float.MaxValue;
            for (int axis = 0; axis < 3; axis++)
            {
                float toMin = Math.Abs(Axis(p, axis) - Axis(b.min, axis)), toMax = Math.Abs(Axis(b.max, axis) - Axis(p, axis));
                if (Math.Min(toMin, toMax) >= least) continue;
                least = Math.Min(toMin, toMax);
                n = AxisVector(axis, toMin < toMax ? -1f : 1f);
            }
            return n;
        }

        internal static void Step(float dt)
        {
            Collider[] colliders = Colliders();
            var contacts = new List<(Rigidbody body, Collider mine, Collider other, Vector3 velocity)>();
            foreach (GameObject go in Engine.Live())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Rigidbody rb in go.components.OfType<Rigidbody>().ToArray())
                {
                    if (rb.destroyed || rb.isKinematic) continue;
                    rb.velocity += (rb.useGravity ? gravity * dt : Vector3.zero) + rb.force / rb.mass * dt;
                    rb.force = Vector3.zero;
                    rb.velocity *= Mathf.Clamp01(1f - rb.drag * dt);
                    rb.transform.position += rb.velocity * dt;
                    foreach (Collider mine in colliders.Where(c => !c.isTrigger && c.attachedRigidbody == rb))
                        foreach (Collider other in colliders)
                        {
                            Rigidbody orb = other.attachedRigidbody;
                            // Only static colliders and kinematic bodies block a moving body here,
                            // so two non-kinematic rigidbodies pass through each other, unlike
                            // Unity.
                            if (other.isTrigger || orb == rb || (orb && !orb.isKinematic) || Ignored(mine, other)) continue;
                            Vector3? push = PushOut(mine.bounds, other.bounds);
                            if (!push.HasValue) continue;
                            contacts.Add((rb, mine, other, rb.velocity));
                            rb.transform.position += push.Value;
                            Vector3 n = push.Value.normalized;
                            float into = Vector3.Dot(rb.velocity, n);
                            if (n != Vector3.zero && into < 0f) rb.velocity -= n * into;
                        }
                }
            }
            // Only OnCollisionStay is sent, on every step a contact lasts, unlike Unity, which
            // also sends OnCollisionEnter and OnCollisionExit.
            foreach (var c in contacts)
            {
                Rigidbody orb = c.other.attachedRigidbody;
                var toOther = new Collision { collider = c.mine, rigidbody = c.body, relativeVelocity = c.velocity };
                var toBody = new Collision { collider = c.other, rigidbody = orb, relativeVelocity = c.velocity };
                Engine.SendToObject(c.other.gameObject, "OnCollisionStay", toOther);
                if (orb && orb.gameObject != c.other.gameObject) Engine.SendToObject(orb.gameObject, "OnCollisionStay", toOther);
                Engine.SendToObject(c.mine.gameObject, "OnCollisionStay", toBody);
                if (c.body.gameObject != c.mine.gameObject) Engine.SendToObject(c.body.gameObject, "OnCollisionStay", toBody);
            }
            Triggers();
        }

        // Pairs of a trigger and a collider of a rigidbody or a character controller whose boxes
        // overlap: enter when a pair starts, exit when it ends.
        static void Triggers()
        {
            Collider[] colliders = Colliders();
            var now = new List<(Collider trigger, Collider other)>();
            foreach (Collider t in colliders.Where(c => c.isTrigger))
                foreach (Collider o in colliders)
                {
                    // A pair counts only when the other collider has a rigidbody or is a character
                    // controller, whereas Unity also counts a rigidbody on the trigger's side.
                    if (o == t || (!o.attachedRigidbody && !(o is CharacterController)) || Ignored(t, o)) continue;
                    if (t.transform.Root() == o.transform.Root() || now.Contains((o, t))) continue;
                    if (t.bounds.Intersects(o.bounds)) now.Add((t, o));
                }
            List<(Collider trigger, Collider other)> before = touching;
            touching = now;
            // Only enter and exit are sent, while Unity also sends OnTriggerStay for as long as a
            // pair overlaps.
            foreach (var p in before)
                if (!now.Contains(p)) SendPair(p.trigger, p.other, "OnTriggerExit");
            foreach (var p in now)
                if (!before.Contains(p)) SendPair(p.trigger, p.other, "OnTriggerEnter");
        }

        static void SendPair(Collider trigger, Collider other, string message)
        {
            Engine.SendToObject(trigger.gameObject, message, other);
            Engine.SendToObject(other.gameObject, message, trigger);
            Rigidbody rb = other.attachedRigidbody;
            if (rb && rb.gameObject != other.gameObject) Engine.SendToObject(rb.gameObject, message, trigger);
        }
    }
}
