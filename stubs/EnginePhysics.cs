// Plain stand-in of the engine (UnityEngine, UnityEngine.AI, Unity.AI.Navigation): colliders as
// boxes and spheres, rigidbodies moved by their velocity, and a nav mesh agent that walks straight
// to its destination. The player loop in EngineLoop.cs sends the enter and stay messages.
using System;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Vector3 center { get; set; }
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody r) return r;
                return null;
            }
        }

        internal abstract Vector3 Extents { get; }

        /// <summary>
        /// Compared as axis-aligned boxes with unrotated extents, so a sphere acts as a cube; Unity
        /// tests the true shapes.
        /// </summary>
        internal bool Overlaps(Collider o)
        {
            Vector3 a = transform.position + transform.rotation * center, b = o.transform.position + o.transform.rotation * o.center;
            Vector3 e = Extents + o.Extents;
            return Math.Abs(a.x - b.x) <= e.x && Math.Abs(a.y - b.y) <= e.y && Math.Abs(a.z - b.z) <= e.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 Extents => size / 2;
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        internal override Vector3 Extents => Vector3.one * radius;
    }

    public abstract class Collider2D : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        internal abstract Vector2 Extents { get; }

        internal bool Overlaps(Collider2D o)
        {
            Vector3 a = transform.position, b = o.transform.position;
            return Math.Abs(a.x + offset.x - b.x - o.offset.x) <= Extents.x + o.Extents.x
                && Math.Abs(a.y + offset.y - b.y - o.offset.y) <= Extents.y + o.Extents.y;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override Vector2 Extents => new Vector2(radius, radius);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }

        /// <summary>
        /// Velocity alone moves the body: no gravity, drag or collision response, unlike Unity,
        /// where a Rigidbody falls by default.
        /// </summary>
        internal override void Tick(float dt) => transform.position += velocity * dt;
    }

    public class Collision
    {
        internal Collision(Collider other)
        {
            collider = other;
        }

        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        bool hasPath;
        Vector3 destination;

        public float speed { get; set; } = 3.5f;
        public Vector3 velocity { get; set; }
        public bool pathPending => false;
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, destination) : 0;

        /// <summary>
        /// Always true here; Unity returns false when the path can't be requested, as with the
        /// agent off the nav mesh.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        public void ResetPath()
        {
            hasPath = false;
            velocity = Vector3.zero;
        }

        // Walks straight toward the destination at speed; with no path, a set velocity carries it.
        internal override void Tick(float dt)
        {
            if (!enabled) return;
            if (!hasPath)
            {
                transform.position += velocity * dt;
                return;
            }
            Vector3 to = destination - transform.position;
            if (to.magnitude <= speed * dt)
            {
                transform.position = destination;
                velocity = Vector3.zero;
            }
            else
            {
                velocity = to.normalized * speed;
                transform.position += velocity * dt;
            }
        }
    }
}

namespace Unity.AI.Navigation
{
    public class NavMeshSurface : UnityEngine.Behaviour
    {
        // How many times the nav mesh was built, for the host to show.
        public int builds { get; private set; }

        public void BuildNavMesh() => builds++;
    }
}
