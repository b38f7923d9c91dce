using UnityEngine;

namespace Plugins.SystemExt
{
    public static class DebugDrawHelper
    {
        /// <summary>
        /// Draws a cross of the given size lying on the surface at position, and the surface
        /// normal from its centre.
        /// </summary>
        public static void DrawCrossNormal(Vector3 position, Vector3 normal, float size, Color color, float duration)
        {
            var axis = Mathf.Abs(normal.y) < 0.99f ? Vector3.up : Vector3.right;
            var tangent = Vector3.Cross(normal, axis).normalized * (size * 0.5f);
            var bitangent = Vector3.Cross(normal, tangent).normalized * (size * 0.5f);

            Debug.DrawLine(position - tangent, position + tangent, color, duration);
            Debug.DrawLine(position - bitangent, position + bitangent, color, duration);
            Debug.DrawLine(position, position + normal.normalized * size, color, duration);
        }
    }
}
