// Stand-in for the Unity engine: the physics step (Rigidbody motion, trigger and collision messages) and sweeps.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class PhysicsWorld
    {
        // The gap a Rigidbody keeps to what it stops against.
        private const float Skin = 1e-3f;

        private static HashSet<(Collider, Collider)> s_Triggers = new HashSet<(Collider, Collider)>();
        private static HashSet<(Collider, Collider)> s_Contacts = new HashSet<(Collider, Collider)>();

        /// <summary>The colliders the physics sees now.</summary>
        internal static List<Collider> Colliders()
        {
            var colliders = new List<Collider>();
            foreach (Component component in Scene.Components())
            {
                if (component is Collider collider && collider.isLive)
                {
                    colliders.Add(collider);
                }
            }

            return colliders;
        }

        /// <summary>The nearest solid collider, not on the controller's own GameObject, that its capsule meets moving along direction.</summary>
        internal static bool Sweep(CharacterController controller, Vector3 direction, float distance, out RaycastHit hit)
        {
            hit = default;
            foreach (Collider other in Colliders())
            {
                if (!other.isTrigger && other.gameObject != controller.gameObject)
                {
                    Nearer(controller, other, direction, distance, ref hit);
                }
            }

            return hit.collider != null;
        }

        // Whether moving meets other along direction sooner than hit; hit is then that meeting.
        private static bool Nearer(Collider moving, Collider other, Vector3 direction, float distance, ref RaycastHit hit)
        {
            if (Shape.Cast(moving.shape, direction, distance, other.shape, out float travelled, out Vector3 point, out Vector3 normal)
                && (hit.collider == null || travelled < hit.distance))
            {
                hit = new RaycastHit(other, travelled, point, normal);
                return true;
            }

            return false;
        }

        /// <summary>
        /// One physics step: non-kinematic Rigidbodies move under gravity and their forces, stopping and sliding at solid
        /// colliders; then OnCollisionEnter for contacts that began (a stop, or an overlap the transform moved it into),
        /// and OnTriggerEnter/Stay/Exit for trigger overlaps where one side has a Rigidbody or is a CharacterController.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            var contacts = new HashSet<(Collider, Collider)>();
            foreach (Component component in Scene.Components())
            {
                if (component is Rigidbody body && !body.isKinematic && !body.destroyed && body.gameObject.activeInHierarchy && body.gameObject.isLive)
                {
                    Move(body, deltaTime, contacts);
                }
            }

            // Only OnCollisionEnter is sent here. This stub never sends OnCollisionStay or
            // OnCollisionExit, which Unity sends while a contact lasts and when it ends.
            foreach ((Collider, Collider) pair in contacts)
            {
                if (!s_Contacts.Contains(pair))
                {
                    Send(pair.Item1, pair.Item2, "OnCollisionEnter", new Collision(pair.Item2));
                    Send(pair.Item2, pair.Item1, "OnCollisionEnter", new Collision(pair.Item1));
                }
            }

            s_Contacts = contacts;
            StepTriggers();
        }

        private static void Move(Rigidbody body, float deltaTime, HashSet<(Collider, Collider)> contacts)
        {
            var own = new List<Collider>();
            var others = new List<Collider>();
            foreach (Collider collider in Colliders())
            {
                if (collider.attachedRigidbody == body)
                {
                    if (!collider.isTrigger)
                    {
                        own.Add(collider);
                    }
                }
                else if (!collider.isTrigger)
                {
                    // Other non-trigger colliders act as fixed walls, non-kinematic Rigidbodies
                    // included. The body stops against them and slides along without friction and
                    // pushes nothing. Unity's solver would give both bodies an impulse and apply
                    // the material's friction.
                    others.Add(collider);
                }
            }

            Vector3 velocity = body.Integrate(deltaTime);
            Vector3 motion = velocity * deltaTime;
            for (int i = 0; i < 4 && motion.sqrMagnitude > 1e-12f; i++)
            {
                float length = motion.magnitude;
                Vector3 direction = motion / length;
                RaycastHit hit = default;
                Collider hitter = null;
                foreach (Collider mine in own)
                {
                    foreach (Collider other in others)
                    {
                        if (Nearer(mine, other, direction, length + Skin, ref hit))
                        {
                            hitter = mine;
                        }
                    }
                }

                if (hit.collider == null || hit.distance - Skin >= length)
                {
                    body.transform.position += motion;
                    break;
                }

                float travel = System.Math.Max(0f, hit.distance - Skin);
                body.transform.position += direction * travel;
                contacts.Add(Pair(hitter, hit.collider));
                velocity -= hit.normal * System.Math.Min(0f, Vector3.Dot(velocity, hit.normal));
                motion = direction * (length - travel);
                motion -= hit.normal * System.Math.Min(0f, Vector3.Dot(motion, hit.normal));
            }

            body.velocity = velocity;

            // A body put inside another collider by its transform is in contact too.
            foreach (Collider mine in own)
            {
                foreach (Collider other in others)
                {
                    // An overlap is only recorded as a contact and the body stays where it is.
                    // Unity pushes a Rigidbody out of a collider it penetrates.
                    if (Shape.Overlaps(mine.shape, other.shape))
                    {
                        contacts.Add(Pair(mine, other));
                    }
                }
            }
        }

        private static void StepTriggers()
        {
            List<Collider> colliders = Colliders();
            var overlaps = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    Rigidbody bodyA = a.attachedRigidbody;
                    Rigidbody bodyB = b.attachedRigidbody;
                    bool dynamic = bodyA != null || bodyB != null || a is CharacterController || b is CharacterController;
                    if ((a.isTrigger || b.isTrigger) && dynamic && (bodyA == null || bodyA != bodyB)
                        && Shape.Overlaps(a.shape, b.shape))
                    {
                        overlaps.Add(Pair(a, b));
                    }
                }
            }

            foreach ((Collider, Collider) pair in overlaps)
            {
                string message = s_Triggers.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
                Send(pair.Item1, pair.Item2, message, pair.Item2);
                Send(pair.Item2, pair.Item1, message, pair.Item1);
            }

            foreach ((Collider, Collider) pair in s_Triggers)
            {
                // A side that was disabled, deactivated or destroyed just drops out, as in Unity.
                if (!overlaps.Contains(pair) && pair.Item1.isLive && pair.Item2.isLive)
                {
                    Send(pair.Item1, pair.Item2, "OnTriggerExit", pair.Item2);
                    Send(pair.Item2, pair.Item1, "OnTriggerExit", pair.Item1);
                }
            }

            s_Triggers = overlaps;
        }

        // To the collider's GameObject, and to its Rigidbody's when that is another one.
        private static void Send<T>(Collider to, Collider other, string message, T argument)
        {
            if (!to.isLive || !other.isLive)
            {
                return;
            }

            Messages.SendToObject(to.gameObject, message, argument);
            Rigidbody body = to.attachedRigidbody;
            if (body != null && body.gameObject != to.gameObject)
            {
                Messages.SendToObject(body.gameObject, message, argument);
            }
        }

        private static (Collider, Collider) Pair(Collider a, Collider b)
        {
            return a.id < b.id ? (a, b) : (b, a);
        }

        internal static void Reset()
        {
            s_Triggers = new HashSet<(Collider, Collider)>();
            s_Contacts = new HashSet<(Collider, Collider)>();
            Physics.gravity = new Vector3(0f, -9.81f, 0f);
        }
    }
}
