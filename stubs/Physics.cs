// A stand-in for the Unity engine: plain 2D physics, the 3D raycast and the orthographic camera.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType { get; set; }
        public float mass { get; set; } = 1;
        public Vector2 velocity { get; set; }

        /// <summary>
        /// Unity ignores forces on kinematic bodies; this stub adds the force to the velocity
        /// whatever the body type, and Step then moves kinematic bodies by that velocity.
        /// </summary>
        public void AddForce(Vector2 force)
        {
            velocity += force / mass * Time.deltaTime;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        public override Bounds bounds => new Bounds(transform.position, size);
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }
    }

    public static class Physics2D
    {
        private const float gravity = -9.81f, touching = 0.01f, slack = 0.0001f;
        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask)
        {
            var area = new Bounds((pointA + pointB) * 0.5f, new Vector2(System.Math.Abs(pointA.x - pointB.x), System.Math.Abs(pointA.y - pointB.y)));
            return Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && Apart(c.bounds, area, 0) < 0 && Apart(c.bounds, area, 1) < 0).ToArray();
        }

        internal static Collider2D ColliderAt(Vector2 point)
        {
            var spot = new Bounds(point, new Vector3());
            return Colliders().LastOrDefault(c => Apart(c.bounds, spot, 0) <= 0 && Apart(c.bounds, spot, 1) <= 0);
        }

        // Dynamic bodies fall and move along y, then x, stopping against solid colliders;
        // kinematic ones move by their velocity only. Then pairs that start to touch are told.
        internal static void Step()
        {
            float dt = Time.deltaTime;
            var solid = Colliders().Where(c => !c.isTrigger).ToList();
            var box = solid.Select(c => c.bounds).ToArray();
            foreach (var body in Player.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
            {
                int own = solid.FindIndex(c => ReferenceEquals(c.gameObject, body.gameObject));
                if (body.bodyType == RigidbodyType2D.Kinematic)
                {
                    body.transform.position += (Vector3)(body.velocity * dt);
                    if (own >= 0)
                        box[own] = solid[own].bounds;
                }
                if (body.bodyType != RigidbodyType2D.Dynamic)
                    continue;
                var velocity = body.velocity + new Vector2(0, gravity * dt);
                if (Move(body.transform, solid, box, own, 1, velocity.y * dt))
                    velocity.y = 0;
                if (Move(body.transform, solid, box, own, 0, velocity.x * dt))
                    velocity.x = 0;
                body.velocity = velocity;
            }

            var dynamic = solid.Select(c => c.GetComponent<Rigidbody2D>()?.bodyType == RigidbodyType2D.Dynamic).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var started = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < solid.Count; i++)
            {
                for (int j = i + 1; j < solid.Count; j++)
                {
                    var pair = (solid[i], solid[j]);
                    if (!(dynamic[i] || dynamic[j]) || Apart(box[i], box[j], 0) > touching || Apart(box[i], box[j], 1) > touching
                        || ReferenceEquals(solid[i].gameObject, solid[j].gameObject))
                        continue;
                    now.Add(pair);
                    if (!contacts.Contains(pair))
                        started.Add(pair);
                }
            }
            contacts = now;
            foreach (var (a, b) in started)
            {
                Player.SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject));
                Player.SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject));
            }
        }

        private static IEnumerable<Collider2D> Colliders()
        {
            return Player.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled);
        }

        // The gap between two boxes along an axis; below 0 they overlap on it.
        private static float Apart(Bounds a, Bounds b, int axis) => System.Math.Max(a.min[axis] - b.max[axis], b.min[axis] - a.max[axis]);

        // Moves a body along an axis up to the first solid collider in its way.
        private static bool Move(Transform body, List<Collider2D> solid, Bounds[] box, int own, int axis, float distance)
        {
            float allowed = distance;
            for (int i = 0; own >= 0 && i < solid.Count; i++)
            {
                if (i == own || Apart(box[own], box[i], 1 - axis) >= -slack)
                    continue;
                if (distance < 0 && box[own].min[axis] >= box[i].max[axis] - slack)
                    allowed = System.Math.Max(allowed, box[i].max[axis] - box[own].min[axis]);
                if (distance > 0 && box[own].max[axis] <= box[i].min[axis] + slack)
                    allowed = System.Math.Min(allowed, box[i].min[axis] - box[own].max[axis]);
            }
            body.position += axis == 0 ? new Vector3(allowed, 0, 0) : new Vector3(0, allowed, 0);
            if (own >= 0)
                box[own] = solid[own].bounds;
            return allowed != distance;
        }
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = new Vector3(1, 1, 1);
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        // The nearest box whose x-y bounds hold the ray's origin.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit
            {
                collider = Player.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider>())
                    .Where(c => System.Math.Abs(c.transform.position.x - ray.origin.x) <= c.size.x / 2 && System.Math.Abs(c.transform.position.y - ray.origin.y) <= c.size.y / 2)
                    .OrderBy(c => System.Math.Abs(c.transform.position.z - ray.origin.z)).FirstOrDefault()
            };
            return hitInfo.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;

        /// <summary>
        /// Unity's Camera.main takes the first enabled camera tagged MainCamera; this stub does not
        /// check enabled.
        /// </summary>
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        private Vector3 view => new Vector3(orthographicSize * 2 * Screen.width / Screen.height, orthographicSize * 2, 1);

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return transform.position + new Vector3((position.x - 0.5f) * view.x, (position.y - 0.5f) * view.y, position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            return new Vector3(offset.x / view.x + 0.5f, offset.y / view.y + 0.5f, offset.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 viewport = WorldToViewportPoint(position);
            return new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, viewport.z);
        }

        public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(position));
    }
}
