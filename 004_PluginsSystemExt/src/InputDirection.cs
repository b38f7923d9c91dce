using UnityEngine;

namespace Plugins.SystemExt
{
    /// <summary>
    /// A source of an XZ direction; the result is not normalized.
    /// </summary>
    public abstract class InputDirection : MonoBehaviour
    {
        public abstract Vector3 GetDirection();

        /// <summary>
        /// The direction as seen from lookAtPosition, for sources that aim at a point.
        /// </summary>
        public abstract Vector3 GetDirection(Vector3 lookAtPosition);
    }
}
