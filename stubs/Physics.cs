// Stand-in for the Unity engine: plain physics. Every collider is an axis-aligned box around its
// object's position; gravity and velocity move each Rigidbody, whose own solid box is pushed out of
// the solid boxes of other objects, and touching pairs get their trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        /// <summary>
        /// Moves the body at once; Unity's MovePosition applies the move during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector3 position) => this.position = position;

        /// <summary>An impulse on a body of mass 1 adds to its velocity.</summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        /// <summary>
        /// The box follows the position only; Unity also rotates and scales a BoxCollider with its
        /// transform.
        /// </summary>
        internal Vector3 Min => transform.position + center - size / 2;
        internal Vector3 Max => transform.position + center + size / 2;
        internal Rigidbody Body => gameObject.GetComponentInParent<Rigidbody>();
        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();

        static BoxCollider[] Colliders() => EngineHost.objects.Where(o => o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<BoxCollider>()).Where(c => c.enabled).ToArray();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (BoxCollider box in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                // Because near starts at 0, a ray that begins inside a box hits it at distance 0;
                // Unity's Raycast does not report colliders the ray starts inside.
                float near = 0, far = maxDistance;
                for (int axis = 0; axis < 3 && near <= far; axis++)
                {
                    if (Math.Abs(direction[axis]) < 1e-6f)
                    {
                        near = origin[axis] < box.Min[axis] || origin[axis] > box.Max[axis] ? float.MaxValue : near;
                        continue;
                    }
                    float t1 = (box.Min[axis] - origin[axis]) / direction[axis], t2 = (box.Max[axis] - origin[axis]) / direction[axis];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { collider = box, distance = near };
                }
            }
            return hitInfo.collider != null;
        }

        static bool Touching(BoxCollider a, BoxCollider b, float margin)
        {
            for (int axis = 0; axis < 3; axis++)
            {
                if (a.Min[axis] > b.Max[axis] + margin || b.Min[axis] > a.Max[axis] + margin)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>One fixed step, after FixedUpdate.</summary>
        internal static void Simulate()
        {
            BoxCollider[] colliders = Colliders();
            Rigidbody[] bodies = colliders.Select(c => c.Body).ToArray();
            foreach (Rigidbody body in bodies.Where(b => b != null).Distinct())
            {
                // Every body found gets gravity; this Rigidbody has no useGravity or isKinematic
                // to turn it off, as Unity's has.
                body.velocity += gravity * Time.fixedDeltaTime;
                body.position += body.velocity * Time.fixedDeltaTime;
                BoxCollider own = body.GetComponent<BoxCollider>();
                if (own == null || !own.enabled || own.isTrigger)
                {
                    continue;
                }
                for (int i = 0; i < colliders.Length; i++)
                {
                    if (!colliders[i].isTrigger && bodies[i] != body && Touching(own, colliders[i], -1e-4f))
                    {
                        PushOut(body, own, colliders[i]);
                    }
                }
            }

            HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    if ((bodies[i] != null || bodies[j] != null) && bodies[i] != bodies[j] && Touching(colliders[i], colliders[j], 1e-3f))
                    {
                        touching.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach ((BoxCollider a, BoxCollider b) in touching.Where(p => !contacts.Contains(p)))
            {
                if (a.isTrigger || b.isTrigger)
                {
                    EngineHost.Send(a.gameObject, "OnTriggerEnter", b);
                    EngineHost.Send(b.gameObject, "OnTriggerEnter", a);
                }
                else
                {
                    EngineHost.Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                    EngineHost.Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
                }
            }
            // Only the enter messages and OnTriggerExit are sent; Unity also sends OnCollisionExit
            // and the Stay messages.
            foreach ((BoxCollider a, BoxCollider b) in contacts.Where(p => !touching.Contains(p) && p.Item1.Live && p.Item2.Live))
            {
                if (a.isTrigger || b.isTrigger)
                {
                    EngineHost.Send(a.gameObject, "OnTriggerExit", b);
                    EngineHost.Send(b.gameObject, "OnTriggerExit", a);
                }
            }
            contacts = touching;
        }

        /// <summary>Moves the body out the shortest way and stops its speed that way; landing also stops sliding.</summary>
        static void PushOut(Rigidbody body, BoxCollider own, BoxCollider other)
        {
            int axis = 0;
            float depth = float.MaxValue, sign = 1;
            for (int k = 0; k < 3; k++)
            {
                float up = other.Max[k] - own.Min[k], down = own.Max[k] - other.Min[k];
                if (Math.Min(up, down) < depth)
                {
                    axis = k;
                    depth = Math.Min(up, down);
                    sign = up < down ? 1 : -1;
                }
            }
            Vector3 move = Vector3.zero;
            move[axis] = depth * sign;
            body.position += move;
            if (body.velocity[axis] * sign < 0)
            {
                body.velocity[axis] = 0;
            }
            if (axis == 1 && sign > 0)
            {
                body.velocity.x = 0;
                body.velocity.z = 0;
            }
        }
    }
}
