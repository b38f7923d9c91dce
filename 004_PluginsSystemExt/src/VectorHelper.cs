using UnityEngine;

namespace Plugins.SystemExt
{
    public static class VectorHelper
    {
        public static Vector3 CreateY(this float y)
        {
            return new Vector3(0f, y, 0f);
        }

        public static Vector3 CreateXZ(float x, float z)
        {
            return new Vector3(x, 0f, z);
        }

        /// <summary>
        /// Drops the height, keeping the position on the XZ plane.
        /// </summary>
        public static Vector3 TruncateY(this Vector3 vector)
        {
            return new Vector3(vector.x, 0f, vector.z);
        }

        /// <summary>
        /// Reads the vector as Euler angles in degrees.
        /// </summary>
        public static Quaternion ToQ(this Vector3 eulerAngles)
        {
            return Quaternion.Euler(eulerAngles);
        }
    }
}
