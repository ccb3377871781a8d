// Stand-in for the Unity engine, not the engine itself: plain box physics with no gravity and no
// pushing apart. Velocity moves a Rigidbody each fixed step; overlapping boxes send the contact messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public RigidbodyConstraints constraints;

        internal void Move()
        {
            var step = velocity * Time.fixedDeltaTime;
            var frozen = (int)constraints;
            // Only the three position flags are read, so the rotation flags have no effect in this
            // stub, which never turns a body, while Unity applies them to angular motion.
            transform.position += new Vector3((frozen & 2) != 0 ? 0 : step.x, (frozen & 4) != 0 ? 0 : step.y, (frozen & 8) != 0 ? 0 : step.z);
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody body) return body;
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        /// <summary>
        /// The box is always centred on its transform and its size ignores the transform's scale,
        /// unlike Unity, whose BoxCollider also has a center and is scaled by the object.
        /// </summary>
        public Vector3 size = Vector3.one;

        Vector3 Axis(int i) => transform.rotation * (i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward);

        /// <summary>Half the box's extent along a direction.</summary>
        float Reach(Vector3 direction) =>
            Enumerable.Range(0, 3).Sum(i => Mathf.Abs(Vector3.Dot(Axis(i), direction)) * size[i] / 2);

        /// <summary>Separating-axis test of two rotated boxes; touching counts.</summary>
        internal bool Overlaps(BoxCollider other)
        {
            var axes = new List<Vector3>();
            for (int i = 0; i < 3; i++)
            {
                axes.Add(Axis(i));
                axes.Add(other.Axis(i));
                for (int j = 0; j < 3; j++) axes.Add(Vector3.Cross(Axis(i), other.Axis(j)));
            }
            var between = other.transform.position - transform.position;
            return axes.All(n => n.sqrMagnitude < 1e-4f || Mathf.Abs(Vector3.Dot(between, n)) <= Reach(n) + other.Reach(n));
        }

        /// <summary>Distance along the ray to the box, or null.</summary>
        internal float? Hit(Ray ray)
        {
            var back = Quaternion.Inverse(transform.rotation);
            Vector3 origin = back * (ray.origin - transform.position), direction = back * ray.direction;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float half = size[i] / 2;
                if (Mathf.Abs(direction[i]) < 1e-6f)
                {
                    if (Mathf.Abs(origin[i]) > half) return null;
                    continue;
                }
                float a = (-half - origin[i]) / direction[i], b = (half - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            // A ray that starts inside the box hits it at distance 0 here, while Unity's Raycast
            // does not report a collider that contains the ray's origin.
            return near <= far && far >= 0 ? Math.Max(near, 0) : (float?)null;
        }
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();

        static List<T> Live<T>() => Object.FindObjectsOfType<T>().ToList();

        /// <summary>The nearest box the ray hits, triggers included.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            float nearest = float.PositiveInfinity;
            foreach (var box in Live<BoxCollider>())
                if (box.Hit(ray) is float d && d < nearest)
                {
                    nearest = d;
                    hit = new RaycastHit { collider = box, distance = d };
                }
            return hit.collider != null;
        }

        /// <summary>Moves the bodies, then sends Enter, Stay and Exit for the boxes that touch, where one of
        /// the two has a Rigidbody and they do not share it. A contact with a destroyed or inactive object ends
        /// without an Exit.</summary>
        internal static void Step()
        {
            Live<Rigidbody>().ForEach(body => body.Move());
            var boxes = Live<BoxCollider>();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var pair = (boxes[i], boxes[j]);
                    Rigidbody a = boxes[i].attachedRigidbody, b = boxes[j].attachedRigidbody;
                    if (a == b || !boxes[i].Overlaps(boxes[j])) continue;
                    now.Add(pair);
                    Send(pair, contacts.Contains(pair) ? "Stay" : "Enter");
                }
            foreach (var pair in contacts.Where(p => !now.Contains(p)).ToList())
                if (pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy) Send(pair, "Exit");
            contacts = now;
        }

        static void Send((BoxCollider, BoxCollider) pair, string phase)
        {
            var trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
            Send(pair.Item1, pair.Item2, (trigger ? "OnTrigger" : "OnCollision") + phase, trigger);
            Send(pair.Item2, pair.Item1, (trigger ? "OnTrigger" : "OnCollision") + phase, trigger);
        }

        /// <summary>To the collider's object and to its Rigidbody's object.</summary>
        static void Send(Collider self, Collider other, string message, bool trigger)
        {
            object argument = trigger ? other : new Collision { gameObject = other.gameObject };
            var targets = new List<GameObject> { self.gameObject };
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (var m in targets.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList()) m.Send(message, argument);
        }
    }
}
