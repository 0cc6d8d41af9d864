// Stand-in for Unity's physics (UnityEngine): a plain version that works from positions and
// velocities. Every collider is its world axis-aligned box; rigidbodies fall, move and are pushed
// out of solid colliders; collision and trigger messages go to both sides; casts test the boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public enum RigidbodyConstraints { None = 0, FreezeRotation = 112, FreezeAll = 126 }

    public class Collider : Component
    {
        public bool isTrigger;

        internal virtual Vector3 Center => transform.position;
        internal virtual Vector3 Extents => Vector3.zero;
        internal Vector3 Min => Center - Extents;
        internal Vector3 Max => Center + Extents;
        internal bool Live => !destroyed && gameObject.activeInHierarchy;
        // Kept from the last Physics.Live() or Refresh(), so a step looks each up once.
        internal object body;
        internal Vector3 min, max;

        internal void Refresh()
        {
            min = Min;
            max = Max;
        }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body) return body;
                }
                return null;
            }
        }

        /// <summary>What moves this collider: its rigidbody, or itself for a character controller.</summary>
        internal object Body => (object)attachedRigidbody ?? (this as CharacterController);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Vector3 Center => transform.position + transform.rotation * center;
        /// <summary>
        /// Unity scales the box by the transform's scale and turns it with the rotation; here the
        /// extents are size / 2 on world axes, whatever either is.
        /// </summary>
        internal override Vector3 Extents => size / 2f;
    }

    public class CharacterController : Collider
    {
        public float height = 2f;
        public float radius = 0.5f;
        public Vector3 center = Vector3.zero;
        public bool isGrounded { get; private set; }

        internal override Vector3 Center => transform.position + center;
        internal override Vector3 Extents => new Vector3(radius, height / 2f, radius);

        /// <summary>Moves by the motion, pushed out of solid colliders; grounded when pushed up.</summary>
        public void Move(Vector3 motion)
        {
            // Unity's Move returns collision flags and climbs steps and slopes within the
            // controller's limits; this one pushes the box out and returns nothing.
            var contacts = new List<Physics.Contact>();
            Physics.Move(transform, new List<Collider> { this }, motion, 1f, contacts, Physics.Live());
            isGrounded = contacts.Any(c => c.normal.y > 0.5f);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public bool useGravity = true;
        /// <summary>
        /// Nothing in Step reads the constraints, so frozen axes still move and turn, unlike Unity.
        /// </summary>
        public RigidbodyConstraints constraints;
        public float maxAngularVelocity = 7f;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Change(force, mode);

        /// <summary>
        /// Unity turns torque into spin through the body's inertia tensor; this stub divides by
        /// mass as it does for a linear force.
        /// </summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) =>
            angularVelocity += Change(transform.rotation * torque, mode);

        /// <summary>Pushes away from the position, falling off to nothing at the radius.</summary>
        public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier = 0f)
        {
            Vector3 away = transform.position - (position - Vector3.up * upwardsModifier);
            float falloff = Mathf.Clamp01(1f - away.magnitude / radius);
            AddForce(away.normalized * force * falloff);
        }

        Vector3 Change(Vector3 v, ForceMode mode) =>
            mode == ForceMode.Force ? v / mass * Time.deltaTime
            : mode == ForceMode.Acceleration ? v * Time.deltaTime
            : mode == ForceMode.Impulse ? v / mass : v;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
        public ContactPoint[] contacts;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        internal static List<Collider> colliders = new List<Collider>();
        internal static List<Rigidbody> bodies = new List<Rigidbody>();
        static Dictionary<(Collider, Collider), Contact> touching = new Dictionary<(Collider, Collider), Contact>();
        static HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();
        static readonly int[] axes = { 1, 0, 2 };

        internal struct Contact
        {
            public Collider self, other;
            public Vector3 normal, point;
        }

        static bool Overlaps(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax) =>
            aMin.x < bMax.x - 1e-5f && bMin.x < aMax.x - 1e-5f && aMin.y < bMax.y - 1e-5f
            && bMin.y < aMax.y - 1e-5f && aMin.z < bMax.z - 1e-5f && bMin.z < aMax.z - 1e-5f;

        /// <summary>The move that takes c out of o along the axis, up or down it.</summary>
        static Vector3 Out(Collider c, Collider o, int i, bool up)
        {
            Vector3 v = Vector3.zero;
            v[i] = up ? o.max[i] - c.min[i] : o.min[i] - c.max[i];
            return v;
        }

        /// <summary>The live colliders, each with its body and box looked up.</summary>
        internal static List<Collider> Live()
        {
            List<Collider> live = colliders.Where(c => c.Live).ToList();
            live.ForEach(c =>
            {
                c.body = c.Body;
                c.Refresh();
            });
            return live;
        }

        /// <summary>Moves axis by axis (y, x, z), each time pushing out of what that move entered; then
        /// out of what it still overlaps the shortest way. Velocity into a collider is lost.</summary>
        internal static Vector3 Move(Transform t, List<Collider> own, Vector3 velocity, float dt, List<Contact> contacts, List<Collider> live)
        {
            object body = own[0].Body;
            own.ForEach(c => c.Refresh());
            Vector3 reach = Vector3.Max(velocity, -velocity) * dt + Vector3.one;
            Vector3 lo = own.Select(c => c.min).Aggregate(Vector3.Min) - reach, hi = own.Select(c => c.max).Aggregate(Vector3.Max) + reach;
            List<Collider> solids = live.Where(c => !c.isTrigger && !own.Contains(c) && (body == null || c.body != body) && Overlaps(lo, hi, c.min, c.max)).ToList();
            foreach (int axis in axes.Concat(new[] { -1 }))
            {
                Vector3 step = Vector3.zero;
                if (axis >= 0)
                {
                    step[axis] = velocity[axis] * dt;
                    t.position += step;
                    own.ForEach(c => c.Refresh());
                }
                foreach (Collider c in own)
                {
                    // An axis's pass pushes back only what its move caused; the last pass, the rest.
                    foreach (Collider o in solids.Where(o => Overlaps(c.min, c.max, o.min, o.max) && (axis < 0 || !Overlaps(c.min - step, c.max - step, o.min, o.max))))
                    {
                        Vector3 cMin = c.min, cMax = c.max, oMin = o.min, oMax = o.max;
                        // Back against the axis's move; in the last pass, the shortest way out that
                        // enters no other solid (else the shortest).
                        IEnumerable<Vector3> ways = axis >= 0 ? new[] { Out(c, o, axis, step[axis] < 0f) }
                            : Enumerable.Range(0, 6).Select(i => Out(c, o, i % 3, i < 3)).OrderBy(v => v.magnitude);
                        Vector3 push = ways.FirstOrDefault(v => !solids.Any(s => s != o && Overlaps(cMin + v, cMax + v, s.min, s.max)), ways.First());
                        Vector3 normal = push.normalized;
                        Vector3 point = (Vector3.Max(cMin, oMin) + Vector3.Min(cMax, oMax)) / 2f;
                        t.position += push;
                        own.ForEach(x => x.Refresh());
                        float into = Vector3.Dot(velocity, normal);
                        if (into < 0f) velocity -= normal * into;
                        contacts.Add(new Contact { self = c, other = o, normal = normal, point = point });
                    }
                }
            }
            return velocity;
        }

        /// <summary>One physics step: bodies move, then collision and trigger messages.</summary>
        internal static void Step()
        {
            float dt = Time.deltaTime;
            colliders.RemoveAll(c => c.destroyed);
            bodies.RemoveAll(b => b.destroyed);
            var contacts = new List<Contact>();
            List<Collider> live = Live();
            foreach (Rigidbody body in bodies.Where(b => b.gameObject.activeInHierarchy).ToList())
            {
                if (body.useGravity) body.velocity += gravity * dt;
                body.angularVelocity = Vector3.ClampMagnitude(body.angularVelocity, body.maxAngularVelocity);
                float turn = body.angularVelocity.magnitude * Mathf.Rad2Deg * dt;
                if (turn > 0f) body.transform.rotation = Quaternion.AngleAxis(turn, body.angularVelocity) * body.transform.rotation;
                List<Collider> own = body.GetComponentsInChildren<Collider>().Where(c => !c.isTrigger && c.attachedRigidbody == body).ToList();
                if (own.Count == 0) body.transform.position += body.velocity * dt;
                else body.velocity = Move(body.transform, own, body.velocity, dt, contacts, live);
                foreach (Collider c in body.GetComponentsInChildren<Collider>()) c.Refresh();
            }

            var now = new Dictionary<(Collider, Collider), Contact>();
            foreach (Contact c in contacts)
            {
                if (!now.ContainsKey((c.other, c.self))) now[(c.self, c.other)] = c;
            }
            foreach (var pair in touching.Where(p => !now.ContainsKey(p.Key) && p.Key.Item1.Live && p.Key.Item2.Live))
            {
                SendCollision("OnCollisionExit", pair.Value);
            }
            foreach (var pair in now)
            {
                if (!touching.ContainsKey(pair.Key)) SendCollision("OnCollisionEnter", pair.Value);
                SendCollision("OnCollisionStay", pair.Value);
            }
            touching = now;

            var inside = new HashSet<(Collider, Collider)>();
            foreach (Collider trigger in live.Where(c => c.isTrigger))
            {
                foreach (Collider other in live)
                {
                    if (other != trigger && (trigger.body != null || other.body != null) && (trigger.body == null || trigger.body != other.body)
                        && Overlaps(trigger.min, trigger.max, other.min, other.max) && !inside.Contains((other, trigger)))
                    {
                        inside.Add((trigger, other));
                    }
                }
            }
            foreach (var pair in overlapping.Where(p => !inside.Contains(p) && p.Item1.Live && p.Item2.Live))
            {
                SendTrigger("OnTriggerExit", pair);
            }
            // Unity also sends OnTriggerStay every step while a pair overlaps; this stub sends
            // only enter and exit.
            foreach (var pair in inside.Where(p => !overlapping.Contains(p)))
            {
                SendTrigger("OnTriggerEnter", pair);
            }
            overlapping = inside;
        }

        static void SendTrigger(string message, (Collider a, Collider b) pair)
        {
            if (pair.a.Live && pair.b.Live) Host.SendToObject(pair.a.gameObject, message, pair.b);
            if (pair.a.Live && pair.b.Live) Host.SendToObject(pair.b.gameObject, message, pair.a);
        }

        static void SendCollision(string message, Contact c)
        {
            Host.SendToObject(c.self.gameObject, message, new Collision { collider = c.other, contacts = new[] { new ContactPoint { point = c.point, normal = c.normal } } });
            Host.SendToObject(c.other.gameObject, message, new Collision { collider = c.self, contacts = new[] { new ContactPoint { point = c.point, normal = -c.normal } } });
        }

        /// <summary>Where the ray enters the box, or null.</summary>
        static float? Enter(Vector3 origin, Vector3 direction, Vector3 min, Vector3 max)
        {
            float near = 0f, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(direction[i]) < 1e-8f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i]) return null;
                    continue;
                }
                float t1 = (min[i] - origin[i]) / direction[i], t2 = (max[i] - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : (float?)null;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in colliders.Where(c => c.Live))
            {
                // A ray starting inside a box hits it here at distance 0; Unity's raycasts miss a
                // collider that contains the ray's origin.
                float? t = Enter(ray.origin, ray.direction, c.Min, c.Max);
                if (t.HasValue && t.Value <= maxDistance)
                {
                    hits.Add(new RaycastHit { collider = c, point = ray.origin + ray.direction * t.Value });
                }
            }
            return hits.ToArray();
        }

        /// <summary>The box swept along the direction (its turn aside), as the box it covers.</summary>
        public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance)
        {
            Vector3 end = center + direction.normalized * maxDistance;
            Vector3 min = Vector3.Min(center, end) - halfExtents, max = Vector3.Max(center, end) + halfExtents;
            return colliders.Where(c => c.Live && Overlaps(min, max, c.Min, c.Max))
                .Select(c => new RaycastHit { collider = c, point = Vector3.Max(c.Min, Vector3.Min(c.Max, center)) }).ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            colliders.Where(c => c.Live && Vector3.Distance(Vector3.Max(c.Min, Vector3.Min(c.Max, position)), position) <= radius).ToArray();
    }
}
