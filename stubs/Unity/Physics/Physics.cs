// Stand-in for the Unity engine: Physics queries (rays, sphere and capsule casts, overlaps) against the scene's active colliders.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Queries see the enabled colliders of active scene objects on the layers of layerMask. Triggers are hit unless
    /// QueryTriggerInteraction.Ignore (the global setting hits them). A cast does not report a collider it starts inside.
    /// </summary>
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        /// <summary>The nearest hit along the ray; direction need not be of length 1.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Nearest(Shape.Sphere(origin, 0f), direction, maxDistance, layerMask, queryTriggerInteraction, out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        /// <summary>Every collider along the ray, one hit each, in no order; as many as results holds.</summary>
        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance)
        {
            return Fill(CastAll(Shape.Sphere(ray.origin, 0f), ray.direction, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal), results);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            Vector3 line = end - start;
            return Raycast(start, line, out hitInfo, line.magnitude, layerMask);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance,
            int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return Nearest(Shape.Sphere(origin, radius), direction, maxDistance, layerMask, queryTriggerInteraction, out hitInfo);
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return SphereCast(ray.origin, radius, ray.direction, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
        }

        /// <summary>Sweeps the capsule whose cap centres are point1 and point2.</summary>
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo,
            float maxDistance, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Nearest(Shape.Capsule(point1, point2, radius), direction, maxDistance, layerMask, queryTriggerInteraction, out hitInfo);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Overlap(Shape.Sphere(position, radius), AllLayers, QueryTriggerInteraction.UseGlobal).ToArray();
        }

        /// <summary>Fills results with the overlapping colliders, as many as it holds, and returns how many.</summary>
        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers)
        {
            return Fill(Overlap(Shape.Sphere(position, radius), layerMask, QueryTriggerInteraction.UseGlobal), results);
        }

        public static int OverlapCapsuleNonAlloc(Vector3 point0, Vector3 point1, float radius, Collider[] results, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Fill(Overlap(Shape.Capsule(point0, point1, radius), layerMask, queryTriggerInteraction), results);
        }

        private static bool Nearest(Shape shape, Vector3 direction, float maxDistance, int layerMask,
            QueryTriggerInteraction queryTriggerInteraction, out RaycastHit hitInfo)
        {
            hitInfo = default;
            foreach (RaycastHit hit in CastAll(shape, direction, maxDistance, layerMask, queryTriggerInteraction))
            {
                if (hitInfo.collider == null || hit.distance < hitInfo.distance)
                {
                    hitInfo = hit;
                }
            }

            return hitInfo.collider != null;
        }

        private static List<RaycastHit> CastAll(Shape shape, Vector3 direction, float maxDistance, int layerMask,
            QueryTriggerInteraction queryTriggerInteraction)
        {
            var hits = new List<RaycastHit>();
            Vector3 unit = direction.normalized;
            if (unit == Vector3.zero)
            {
                return hits;
            }

            foreach (Collider collider in PhysicsWorld.Colliders())
            {
                if (Selected(collider, layerMask, queryTriggerInteraction)
                    && Shape.Cast(shape, unit, maxDistance, collider.shape, out float distance, out Vector3 point, out Vector3 normal))
                {
                    hits.Add(new RaycastHit(collider, distance, point, normal));
                }
            }

            return hits;
        }

        private static List<Collider> Overlap(Shape shape, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            var found = new List<Collider>();
            foreach (Collider collider in PhysicsWorld.Colliders())
            {
                if (Selected(collider, layerMask, queryTriggerInteraction) && Shape.Overlaps(shape, collider.shape))
                {
                    found.Add(collider);
                }
            }

            return found;
        }

        private static bool Selected(Collider collider, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            // UseGlobal always counts as hitting triggers here, because this stub has no
            // Physics.queriesHitTriggers; in Unity, UseGlobal follows that settable property,
            // which is true by default.
            return (layerMask & (1 << collider.gameObject.layer)) != 0
                && !(collider.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore);
        }

        private static int Fill<T>(List<T> found, T[] results)
        {
            int count = System.Math.Min(found.Count, results.Length);
            found.CopyTo(0, results, 0, count);
            return count;
        }
    }
}
