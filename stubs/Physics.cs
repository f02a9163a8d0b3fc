// Stand-in for the Unity engine, written from the game's calls (not Unity's code): plain physics with
// axis-aligned spheres and boxes, no gravity, no rotation or scale.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;
        internal Vector3 Center => transform.position + center;

        // signed distance from the surface to p, and the outward normal at the nearest surface point
        internal abstract float Distance(Vector3 p, out Vector3 normal);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override float Distance(Vector3 p, out Vector3 normal)
        {
            Vector3 d = p - Center;
            normal = d.magnitude > 1e-6f ? d.normalized : Vector3.up;
            return d.magnitude - radius;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override float Distance(Vector3 p, out Vector3 normal)
        {
            Vector3 d = p - Center;
            float[] q = { MathF.Abs(d.x) - size.x / 2, MathF.Abs(d.y) - size.y / 2, MathF.Abs(d.z) - size.z / 2 };
            if (q.Max() > 0)
            {
                Vector3 outside = new Vector3(Mathf.Sign(d.x) * MathF.Max(q[0], 0), Mathf.Sign(d.y) * MathF.Max(q[1], 0), Mathf.Sign(d.z) * MathF.Max(q[2], 0));
                normal = outside.normalized;
                return outside.magnitude;
            }
            int axis = Array.IndexOf(q, q.Max()); // inside: the nearest face
            normal = new Vector3(axis == 0 ? Mathf.Sign(d.x) : 0, axis == 1 ? Mathf.Sign(d.y) : 0, axis == 2 ? Mathf.Sign(d.z) : 0);
            return q[axis];
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public bool isKinematic;
        [NonSerialized]
        public Vector3 velocity;

        public void AddForce(Vector3 force) => velocity += force / mass * Time.deltaTime;
    }

    /// <summary>
    /// Unity's Collision also carries contacts, relative velocity and the collider; this one holds
    /// only the other GameObject.
    /// </summary>
    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point, normal;
        public float distance;
    }

    public static class Physics
    {
        const float Epsilon = 1e-4f;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // how far a must move along n to leave b; negative while apart
        static float Depth(Collider a, Collider b, out Vector3 n)
        {
            if (a is SphereCollider s) return s.radius - b.Distance(a.Center, out n);
            if (b is SphereCollider t)
            {
                float depth = t.radius - a.Distance(b.Center, out n);
                n = -n;
                return depth;
            }
            BoxCollider x = (BoxCollider)a, y = (BoxCollider)b;
            Vector3 d = a.Center - b.Center, h = (x.size + y.size) / 2;
            float[] o = { h.x - MathF.Abs(d.x), h.y - MathF.Abs(d.y), h.z - MathF.Abs(d.z) };
            int axis = Array.IndexOf(o, o.Min());
            n = new Vector3(axis == 0 ? Mathf.Sign(d.x) : 0, axis == 1 ? Mathf.Sign(d.y) : 0, axis == 2 ? Mathf.Sign(d.z) : 0);
            return o[axis];
        }

        internal static void Step()
        {
            var colliders = Engine.Live<Collider>().ToList();
            var bodies = Engine.Live<Rigidbody>().Where(r => !r.isKinematic).ToList();
            foreach (var rb in bodies)
            {
                rb.transform.position += rb.velocity * Time.deltaTime;
                rb.velocity *= MathF.Max(0, 1 - rb.drag * Time.deltaTime);
            }
            foreach (var rb in bodies)
            {
                foreach (var a in colliders.Where(c => c.gameObject == rb.gameObject && !c.isTrigger))
                {
                    foreach (var b in colliders.Where(c => c.gameObject != rb.gameObject && !c.isTrigger))
                    {
                        float depth = Depth(a, b, out Vector3 n);
                        // Only the position is pushed out and the velocity into b is kept, unlike
                        // Unity's solver, which stops motion into a contact.
                        if (depth > Epsilon) rb.transform.position += n * depth;
                    }
                }
            }

            // a pair raises messages only when one of its objects has a Rigidbody
            var now = new HashSet<(Collider, Collider)>();
            var hasBody = colliders.Select(c => (bool)c.GetComponent<Rigidbody>()).ToList();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // colliders touch; a trigger must overlap
                    if (a.gameObject != b.gameObject && (hasBody[i] || hasBody[j])
                        && Depth(a, b, out _) > (a.isTrigger || b.isTrigger ? Epsilon : -Epsilon))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach (var (a, b) in now.Concat(touching.Except(now)).ToList())
            {
                if (a.isTrigger || b.isTrigger)
                {
                    string message = !now.Contains((a, b)) ? "OnTriggerExit" : touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                    Engine.SendToObject(a.gameObject, message, b);
                    Engine.SendToObject(b.gameObject, message, a);
                }
                else if (!touching.Contains((a, b)))
                {
                    // Only OnCollisionEnter is sent; Unity also sends OnCollisionStay and
                    // OnCollisionExit, which never come from this stub.
                    Engine.SendToObject(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                    Engine.SendToObject(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
                }
            }
            touching = now;
        }

        static IEnumerable<Collider> Query(int mask, QueryTriggerInteraction q) =>
            Engine.Live<Collider>().Where(c => (mask & (1 << c.gameObject.layer)) != 0 && !(c.isTrigger && q == QueryTriggerInteraction.Ignore));

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
            Query(layerMask, q).Where(c => c.Distance(position, out _) <= radius).ToArray();

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            hit = Cast(ray.origin, 0, ray.direction, maxDistance, layerMask, q).OrderBy(h => h.distance).FirstOrDefault();
            return hit.collider;
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance) =>
            Cast(origin, radius, direction.normalized, maxDistance, -1, QueryTriggerInteraction.UseGlobal).ToArray();

        // sweeps a sphere along the direction, stepping by each collider's distance until it touches
        static IEnumerable<RaycastHit> Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, int mask, QueryTriggerInteraction q)
        {
            foreach (var c in Query(mask, q))
            {
                // With radius 0, a ray starting inside a collider hits it at distance 0, unlike
                // Unity's Raycast, which skips colliders its origin is inside.
                if (c.Distance(origin, out _) < radius - Epsilon)
                {
                    yield return new RaycastHit { collider = c, point = origin, normal = -direction };
                    continue;
                }
                for (float t = 0; t <= maxDistance; )
                {
                    Vector3 p = origin + direction * t;
                    float gap = c.Distance(p, out Vector3 n) - radius;
                    if (gap <= Epsilon)
                    {
                        yield return new RaycastHit { collider = c, point = p - n * radius, normal = n, distance = t };
                        break;
                    }
                    t += gap;
                }
            }
        }
    }
}
