using UnityEngine;

namespace Plugins.SystemExt
{
    public static class InputHelper
    {
        /// <summary>
        /// Turns an input direction by the given Euler angles, e.g. a camera's yaw.
        /// </summary>
        public static Vector3 InputRotate(this Vector3 direction, Vector3 eulerAngles)
        {
            return Quaternion.Euler(eulerAngles) * direction;
        }
    }
}
