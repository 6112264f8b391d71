// Stand-in for UnityEngine 2D physics (engine): bodies move by their velocity and overlapping colliders get trigger and collision messages; no forces or joints.
#pragma warning disable CA2255 // the stand-ins hook into EngineHost when the assembly loads
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        private bool hasTargetPosition;
        private Vector2 targetPosition;
        private bool hasTargetRotation;
        private float targetRotation;

        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        /// <summary>
        /// Stored only: Step neither pulls bodies down by gravity nor turns them by
        /// angularVelocity, whereas Unity accelerates a dynamic body by world gravity times this
        /// scale and rotates it by its angular velocity.
        /// </summary>
        public float gravityScale { get; set; } = 1f;
        public bool isKinematic { get; set; }

        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { transform.rotation = Quaternion.Euler(0f, 0f, value); }
        }

        // Unity applies both moves in the next physics step.
        public void MovePosition(Vector2 position)
        {
            hasTargetPosition = true;
            targetPosition = position;
        }

        public void MoveRotation(float angle)
        {
            hasTargetRotation = true;
            targetRotation = angle;
        }

        internal void Step(float deltaTime)
        {
            Vector3 p = transform.position;
            if (hasTargetPosition)
            {
                transform.position = new Vector3(targetPosition.x, targetPosition.y, p.z);
                hasTargetPosition = false;
            }
            else if (velocity != Vector2.zero)
            {
                transform.position = new Vector3(p.x + velocity.x * deltaTime, p.y + velocity.y * deltaTime, p.z);
            }
            if (hasTargetRotation)
            {
                rotation = targetRotation;
                hasTargetRotation = false;
            }
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        // The body on this object or the nearest parent, as in Unity.
        internal Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        protected abstract Vector2 HalfSize(Vector3 scale);

        // Axis-aligned box in world space; rotation is ignored.
        internal void GetBox(out Vector2 min, out Vector2 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 p = transform.position;
            Vector2 center = new Vector2(p.x + offset.x * scale.x, p.y + offset.y * scale.y);
            Vector2 half = HalfSize(scale);
            min = center - half;
            max = center + half;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        protected override Vector2 HalfSize(Vector3 scale)
        {
            return new Vector2(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y)) * 0.5f;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        protected override Vector2 HalfSize(Vector3 scale)
        {
            // The circle is tested as a square with sides of twice the scaled radius, so a radius
            // 0.5 circle at scale 2 overlaps anything within its 2 by 2 box, corners included;
            // Unity tests the true circle.
            float r = Mathf.Abs(radius) * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
            return new Vector2(r, r);
        }
    }

    public class HingeJoint2D : Behaviour
    {
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }

        public GameObject gameObject
        {
            get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    // Runs after the FixedUpdate calls of each fixed step.
    internal static class Physics2DWorld
    {
        private struct Pair
        {
            public Collider2D a, b;
            public bool trigger;
        }

        private sealed class PairComparer : IEqualityComparer<Pair>
        {
            public bool Equals(Pair x, Pair y)
            {
                return (ReferenceEquals(x.a, y.a) && ReferenceEquals(x.b, y.b)) || (ReferenceEquals(x.a, y.b) && ReferenceEquals(x.b, y.a));
            }

            public int GetHashCode(Pair p)
            {
                return RuntimeHelpers.GetHashCode(p.a) ^ RuntimeHelpers.GetHashCode(p.b);
            }
        }

        private static HashSet<Pair> contacts = new HashSet<Pair>(new PairComparer());

        [ModuleInitializer]
        internal static void Hook()
        {
            EngineHost.FixedStepped += Step;
            EngineHost.Resetting += () => contacts.Clear();
        }

        private static void Step()
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.Step(Time.fixedDeltaTime);
            }

            List<Collider2D> colliders = new List<Collider2D>();
            List<Rigidbody2D> bodies = new List<Rigidbody2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (c.isActiveAndEnabled)
                {
                    colliders.Add(c);
                    bodies.Add(c.attachedRigidbody);
                }
            }

            HashSet<Pair> current = new HashSet<Pair>(new PairComparer());
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Rigidbody2D bodyA = bodies[i], bodyB = bodies[j];
                    // Only bodies interact, and never two colliders of the same body.
                    if ((bodyA == null && bodyB == null) || (bodyA != null && bodyA == bodyB))
                        continue;
                    Collider2D a = colliders[i], b = colliders[j];
                    // One turned off by an earlier message of this step (a coin taken) touches nothing more.
                    if (!a.isActiveAndEnabled || !b.isActiveAndEnabled)
                        continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // Contacts between solid colliders need a body that is not kinematic.
                    if (!trigger && (bodyA == null || bodyA.isKinematic) && (bodyB == null || bodyB.isKinematic))
                        continue;
                    if (!Overlap(a, b))
                        continue;
                    Pair pair = new Pair { a = a, b = b, trigger = trigger };
                    current.Add(pair);
                    // Only messages are sent: solid colliders that overlap are not pushed apart
                    // and their velocities are left unchanged, whereas Unity resolves the contact
                    // before reporting it.
                    Send(pair, contacts.Contains(pair) ? "Stay2D" : "Enter2D");
                }
            }

            HashSet<Pair> previous = contacts;
            contacts = current;
            foreach (Pair pair in previous)
            {
                if (!current.Contains(pair))
                    Send(pair, "Exit2D");
            }
        }

        private static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 minA, maxA, minB, maxB;
            a.GetBox(out minA, out maxA);
            b.GetBox(out minB, out maxB);
            return minA.x < maxB.x && minB.x < maxA.x && minA.y < maxB.y && minB.y < maxA.y;
        }

        private static void Send(Pair pair, string phase)
        {
            if (pair.trigger)
            {
                Deliver(pair.a, "OnTrigger" + phase, pair.b);
                Deliver(pair.b, "OnTrigger" + phase, pair.a);
            }
            else
            {
                Deliver(pair.a, "OnCollision" + phase, Collision(pair.b));
                Deliver(pair.b, "OnCollision" + phase, Collision(pair.a));
            }
        }

        private static Collision2D Collision(Collider2D other)
        {
            return new Collision2D { collider = other, rigidbody = other ? other.attachedRigidbody : null };
        }

        // To the collider's object and to its body's object when that is another one.
        private static void Deliver(Collider2D receiver, string message, object argument)
        {
            if (!receiver)
                return;
            receiver.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            Rigidbody2D body = receiver.attachedRigidbody;
            if (body != null && body.gameObject != receiver.gameObject)
                body.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
        }
    }
}
