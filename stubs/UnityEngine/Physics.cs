// Stand-in for UnityEngine's physics: axis-aligned boxes, gravity, contacts; not Unity's engine.
using System.Collections.Generic;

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

        // Contacts by collider pair, each pair in the order the colliders are found (creation order).
        static List<(Collider a, Collider b)> contacts = new List<(Collider, Collider)>();

        internal static void Simulate(float dt)
        {
            var rigidbodies = new List<Rigidbody>();
            List<Body> bodies = Gather(rigidbodies);

            // Gravity: a falling body moves; one that meets a collider below rests on its top.
            foreach (Rigidbody rb in rigidbodies)
                if (!rb.isKinematic && rb.useGravity) Step(rb, bodies, dt);

            // Contacts, from the boxes after the gravity step.
            var current = new List<(Collider a, Collider b)>();
            for (int i = 0; i < bodies.Count; i++)
                for (int j = i + 1; j < bodies.Count; j++)
                    if (Meets(bodies[i], bodies[j]) && Touch(bodies[i], bodies[j]))
                        current.Add((bodies[i].collider, bodies[j].collider));
            var previous = contacts;
            contacts = current;
            foreach (var pair in previous)
                if (!current.Contains(pair) && Live(pair.a) && Live(pair.b)) Send(pair, false);
            foreach (var pair in current)
                if (!previous.Contains(pair)) Send(pair, true);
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

        static void Send((Collider a, Collider b) pair, bool enter)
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
            object arg = trigger ? (object)other : new Collision { collider = other };
            Engine.Message(go, method, arg);
        }
    }
}
