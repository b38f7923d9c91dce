// Stand-in for the Unity engine: what the physics reports (RaycastHit, Collision) and the trigger choice of a query.
namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1
    }

    public struct RaycastHit
    {
        internal RaycastHit(Collider collider, float distance, Vector3 point, Vector3 normal)
        {
            this.collider = collider;
            this.distance = distance;
            this.point = point;
            this.normal = normal;
        }

        /// <summary>Null for a default (empty) hit.</summary>
        public Collider collider { get; }

        public Vector3 point { get; set; }

        public Vector3 normal { get; set; }

        public float distance { get; set; }
    }

    /// <summary>What OnCollisionEnter receives: the other side of the contact.</summary>
    public class Collision
    {
        internal Collision(Collider collider)
        {
            this.collider = collider;
        }

        public Collider collider { get; }

        /// <summary>The other side's Rigidbody's GameObject, or its collider's when it has none.</summary>
        public GameObject gameObject
        {
            get
            {
                Rigidbody body = collider.attachedRigidbody;
                return body != null ? body.gameObject : collider.gameObject;
            }
        }
    }
}
