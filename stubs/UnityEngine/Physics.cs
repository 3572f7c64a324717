// Stand-in for UnityEngine's physics: axis-aligned boxes, gravity, contacts; not Unity's engine.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
    }

    /// <summary>A box aligned with the world axes: transform.position + center, of the given size
    /// (rotation and scale are ignored).</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 velocity;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject;
        public Transform transform;
    }

    public static class Physics
    {
        const float Epsilon = 1e-3f;
        const float Gravity = 9.81f;

        /// <summary>A collider taking part in this step, with its world box and its Rigidbody.</summary>
        sealed class Body
        {
            public Collider collider;
            public Rigidbody rigidbody;
            public Vector3 min, max;
        }

        readonly struct Pair
        {
            public readonly Collider a, b;
            public Pair(Collider a, Collider b) { this.a = a; this.b = b; }
        }

        sealed class PairComparer : IEqualityComparer<Pair>
        {
            public bool Equals(Pair p, Pair q) =>
                (ReferenceEquals(p.a, q.a) && ReferenceEquals(p.b, q.b)) ||
                (ReferenceEquals(p.a, q.b) && ReferenceEquals(p.b, q.a));
            public int GetHashCode(Pair p) => RuntimeHelpers.GetHashCode(p.a) ^ RuntimeHelpers.GetHashCode(p.b);
        }

        // Contacts in the order they started.
        static readonly List<Pair> contacts = new List<Pair>();

        internal static void Simulate(float dt)
        {
            var rigidbodies = new List<Rigidbody>();
            List<Body> bodies = Gather(rigidbodies);

            // Gravity: a falling body moves; one that meets a collider below rests on its top.
            foreach (Rigidbody rb in rigidbodies)
                if (!rb.isKinematic && rb.useGravity) Step(rb, bodies, dt);

            // Contacts, from the boxes after the gravity step.
            var current = new List<Pair>();
            var currentSet = new HashSet<Pair>(new PairComparer());
            for (int i = 0; i < bodies.Count; i++)
                for (int j = i + 1; j < bodies.Count; j++)
                {
                    Body p = bodies[i], q = bodies[j];
                    if (!Meets(p, q) || !Touch(p, q)) continue;
                    var pair = new Pair(p.collider, q.collider);
                    current.Add(pair);
                    currentSet.Add(pair);
                }

            var previousSet = new HashSet<Pair>(contacts, new PairComparer());
            var ended = new List<Pair>();
            foreach (Pair pair in contacts)
                if (!currentSet.Contains(pair) && Live(pair.a) && Live(pair.b)) ended.Add(pair);
            var started = new List<Pair>();
            foreach (Pair pair in current)
                if (!previousSet.Contains(pair)) started.Add(pair);

            // Keep the old order for the contacts that go on, then the new ones.
            var next = new List<Pair>();
            foreach (Pair pair in contacts) if (currentSet.Contains(pair)) next.Add(pair);
            next.AddRange(started);
            contacts.Clear();
            contacts.AddRange(next);

            foreach (Pair pair in ended) Send(pair, false);
            foreach (Pair pair in started) Send(pair, true);
        }

        static List<Body> Gather(List<Rigidbody> rigidbodies)
        {
            var list = new List<Body>();
            foreach (GameObject go in Engine.Objects)
            {
                if (go == null || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is Rigidbody rb && rb != null) rigidbodies.Add(rb);
                    if (!(c is BoxCollider box) || !Live(box)) continue;
                    var body = new Body { collider = box, rigidbody = AttachedRigidbody(box) };
                    Refresh(body);
                    list.Add(body);
                }
            }
            return list;
        }

        static Rigidbody AttachedRigidbody(Component c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                if (rb != null) return rb;
            }
            return null;
        }

        static bool Live(Collider c) => c != null && c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy;

        static void Refresh(Body body)
        {
            var box = (BoxCollider)body.collider;
            Vector3 centre = box.transform.position + box.center, half = box.size * 0.5f;
            body.min = centre - half;
            body.max = centre + half;
        }

        static bool Touch(Body p, Body q) =>
            p.min.x <= q.max.x + Epsilon && q.min.x <= p.max.x + Epsilon &&
            p.min.y <= q.max.y + Epsilon && q.min.y <= p.max.y + Epsilon &&
            p.min.z <= q.max.z + Epsilon && q.min.z <= p.max.z + Epsilon;

        // Whether two colliders can be in contact at all: different objects, at least one
        // Rigidbody, and not both under the same one.
        static bool Meets(Body p, Body q)
        {
            if (ReferenceEquals(p.collider.gameObject, q.collider.gameObject)) return false;
            if (p.rigidbody == null && q.rigidbody == null) return false;
            return !ReferenceEquals(p.rigidbody, q.rigidbody);
        }

        static void Step(Rigidbody rb, List<Body> bodies, float dt)
        {
            // Its box: the first solid collider on its object, else on an object under it.
            Body own = null;
            foreach (Body b in bodies)
                if (ReferenceEquals(b.rigidbody, rb) && !b.collider.isTrigger &&
                    (own == null || ReferenceEquals(b.collider.gameObject, rb.gameObject) && !ReferenceEquals(own.collider.gameObject, rb.gameObject)))
                    own = b;

            bool touching = false;
            bool resting = false;
            float top = 0;
            if (own != null)
            {
                float middle = (own.min.y + own.max.y) * 0.5f;
                foreach (Body other in bodies)
                {
                    if (other.collider.isTrigger || !Meets(own, other) || !Touch(own, other)) continue;
                    touching = true;
                    if (other.max.y < middle && (!resting || other.max.y > top))
                    {
                        resting = true;
                        top = other.max.y;
                    }
                }
            }

            Transform t = rb.transform;
            if (!touching)
            {
                rb.velocity = new Vector3(rb.velocity.x, rb.velocity.y - Gravity * dt, rb.velocity.z);
                t.position = t.position + rb.velocity * dt;
            }
            else if (resting)
            {
                Vector3 p = t.position;
                t.position = new Vector3(p.x, p.y + (top - own.min.y), p.z);
                rb.velocity = Vector3.zero;
            }
            // The boxes of this body and of anything under it have moved.
            foreach (Body b in bodies) Refresh(b);
        }

        static void Send(Pair pair, bool enter)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            string method = trigger ? (enter ? "OnTriggerEnter" : "OnTriggerExit")
                                    : (enter ? "OnCollisionEnter" : "OnCollisionExit");
            Deliver(pair.a, pair.b, method, trigger);
            Deliver(pair.b, pair.a, method, trigger);
        }

        static void Deliver(Collider to, Collider other, string method, bool trigger)
        {
            GameObject go = to.gameObject;
            if (go == null || !go.activeInHierarchy) return;
            object arg = trigger ? (object)other
                : new Collision { collider = other, gameObject = other.gameObject, transform = other.transform };
            Engine.Message(go, method, arg);
        }
    }
}
