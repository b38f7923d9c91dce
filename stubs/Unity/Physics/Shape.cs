// Stand-in for the Unity engine: the geometry under the physics queries (sphere, capsule and oriented box in world space).
using System;

namespace UnityEngine
{
    /// <summary>
    /// A convex shape as a core (a point, a segment or an oriented box) swollen by a radius: a sphere, a capsule, a box.
    /// Distances are signed (negative when the shapes overlap); casts find the first touch along a direction.
    /// </summary>
    internal struct Shape
    {
        // Closer than this counts as touching, deeper as overlapping.
        private const float Touch = 1e-4f;

        private const int Point = 0;
        private const int Segment = 1;
        private const int Box = 2;
        private const float Golden = 0.618034f;

        // A gap this small is a touch for a cast.
        private const float Hit = 1e-5f;

        private int m_Kind;
        private Vector3 m_A;
        private Vector3 m_B;
        private Quaternion m_Rotation;
        private Vector3 m_Half;
        private float m_Radius;

        internal static Shape Sphere(Vector3 center, float radius)
        {
            return new Shape { m_Kind = Point, m_A = center, m_B = center, m_Radius = radius };
        }

        internal static Shape Capsule(Vector3 point0, Vector3 point1, float radius)
        {
            return new Shape { m_Kind = Segment, m_A = point0, m_B = point1, m_Radius = radius };
        }

        internal static Shape OrientedBox(Vector3 center, Quaternion rotation, Vector3 halfExtents)
        {
            return new Shape { m_Kind = Box, m_A = center, m_B = center, m_Rotation = rotation, m_Half = halfExtents };
        }

        private Vector3 Center => (m_A + m_B) * 0.5f;

        private float BoundingRadius => m_Radius + (m_Kind == Box ? m_Half.magnitude : (m_B - m_A).magnitude * 0.5f);

        private Shape Moved(Vector3 offset)
        {
            Shape moved = this;
            moved.m_A += offset;
            moved.m_B += offset;
            return moved;
        }

        internal static bool Overlaps(Shape x, Shape y)
        {
            return Near(x, y) && Distance(x, y) < -Touch;
        }

        // The signed distance between the surfaces.
        private static float Distance(Shape x, Shape y)
        {
            return CoreDistance(x, y, out _, out _) - x.m_Radius - y.m_Radius;
        }

        /// <summary>
        /// Moves x along direction (unit) up to maxDistance and finds where it first touches y: the distance travelled, the
        /// contact point on y and y's surface normal there. A shape that starts inside y finds nothing, as in Unity; one
        /// that starts touching y hits it at distance 0 when moving into it.
        /// </summary>
        internal static bool Cast(Shape x, Vector3 direction, float maxDistance, Shape y, out float distance, out Vector3 point, out Vector3 normal)
        {
            distance = 0f;
            point = Vector3.zero;
            normal = Vector3.zero;

            // The stretch of the path on which the bounding spheres meet.
            Vector3 relative = x.Center - y.Center;
            float reach = x.BoundingRadius + y.BoundingRadius + Touch;
            float b = Vector3.Dot(relative, direction);
            float discriminant = b * b - (relative.sqrMagnitude - reach * reach);
            if (discriminant < 0f)
            {
                return false;
            }

            float root = MathF.Sqrt(discriminant);
            float lo = Math.Max(0f, -b - root);
            float hi = Math.Min(maxDistance, -b + root);
            if (lo > hi)
            {
                return false;
            }

            // A ray that starts inside or on y, or a shape that starts inside it, does not see it.
            float start = Distance(x, y);
            if (start < -Touch || (start <= Touch && x.m_Kind == Point && x.m_Radius == 0f))
            {
                return false;
            }

            if (start <= Touch)
            {
                // Touching already: a hit at once when moving in, nothing when moving along or away.
                float step = Math.Min(maxDistance, 1e-3f);
                if (!(Distance(x.Moved(direction * step), y) < start - 1e-6f))
                {
                    return false;
                }

                lo = 0f;
                hi = 0f;
            }
            else
            {
                // Step by the gap, which never passes the first touch; a path that only grazes y steps slowly and is
                // settled by a search instead (the gap along the path is convex).
                float gap = Distance(x.Moved(direction * lo), y);
                if (gap > Hit && Distance(x.Moved(direction * Math.Min(lo + 1e-3f, hi)), y) >= gap)
                {
                    // Not closing here, so (the gap being convex) never.
                    return false;
                }

                for (int i = 0; gap > Hit; i++)
                {
                    if (i == 16)
                    {
                        if (!Search(x, direction, y, ref lo, ref hi))
                        {
                            return false;
                        }

                        break;
                    }

                    lo += gap;
                    if (lo > hi)
                    {
                        return false;
                    }

                    gap = Distance(x.Moved(direction * lo), y);
                }

                hi = gap > Hit ? hi : lo;
            }

            distance = hi;
            CoreDistance(x.Moved(direction * hi), y, out Vector3 onX, out Vector3 onY);
            if (x.m_Radius + y.m_Radius > Touch && (onX - onY).sqrMagnitude > 1e-12f)
            {
                normal = (onX - onY).normalized;
                point = onY + normal * y.m_Radius;
            }
            else
            {
                normal = y.m_Kind == Box ? y.FaceNormal(onY) : -direction;
                point = onY;
            }

            return true;
        }

        // Narrows lo..hi to the first touch on it; false when the path never comes within Hit.
        private static bool Search(Shape x, Vector3 direction, Shape y, ref float lo, ref float hi)
        {
            float closest = Least(s => Distance(x.Moved(direction * s), y), lo, hi, out float least);
            if (least > Hit)
            {
                return false;
            }

            hi = closest;
            for (int i = 0; i < 40 && hi - lo > 1e-6f; i++)
            {
                float middle = (lo + hi) * 0.5f;
                if (Distance(x.Moved(direction * middle), y) <= Hit)
                {
                    hi = middle;
                }
                else
                {
                    lo = middle;
                }
            }

            return true;
        }

        // Where the least of f (convex on a..c) lies, by golden sections, and that least value.
        private static float Least(Func<float, float> f, float a, float c, out float least)
        {
            float left = c - Golden * (c - a);
            float right = a + Golden * (c - a);
            float leftGap = f(left);
            float rightGap = f(right);
            for (int i = 0; i < 48 && c - a > 1e-6f; i++)
            {
                if (leftGap <= rightGap)
                {
                    c = right;
                    right = left;
                    rightGap = leftGap;
                    left = c - Golden * (c - a);
                    leftGap = f(left);
                }
                else
                {
                    a = left;
                    left = right;
                    leftGap = rightGap;
                    right = a + Golden * (c - a);
                    rightGap = f(right);
                }
            }

            least = Math.Min(leftGap, rightGap);
            return leftGap <= rightGap ? left : right;
        }

        // Whether the bounding spheres meet.
        private static bool Near(Shape x, Shape y)
        {
            float reach = x.BoundingRadius + y.BoundingRadius;
            return (x.Center - y.Center).sqrMagnitude <= reach * reach;
        }

        // The signed distance between the cores and their closest points (inside a box: the way out through the nearest face).
        private static float CoreDistance(Shape x, Shape y, out Vector3 onX, out Vector3 onY)
        {
            if (x.m_Kind == Point)
            {
                onX = x.m_A;
                return y.PointDistance(x.m_A, out onY);
            }

            if (y.m_Kind == Point || (y.m_Kind == Segment && x.m_Kind == Box))
            {
                return CoreDistance(y, x, out onY, out onX);
            }

            if (x.m_Kind == Segment)
            {
                return SegmentDistance(x.m_A, x.m_B, y, out onX, out onY);
            }

            // Two boxes: their closest points (or a crossing, when they overlap) lie on an edge of one of them.
            float best = float.MaxValue;
            onX = x.m_A;
            onY = y.m_A;
            for (int pass = 0; pass < 2; pass++)
            {
                Shape edges = pass == 0 ? x : y;
                Shape other = pass == 0 ? y : x;
                for (int i = 0; i < 12; i++)
                {
                    edges.Edge(i, out Vector3 from, out Vector3 to);
                    float gap = SegmentDistance(from, to, other, out Vector3 onEdge, out Vector3 onOther);
                    if (gap < best)
                    {
                        best = gap;
                        onX = pass == 0 ? onEdge : onOther;
                        onY = pass == 0 ? onOther : onEdge;
                    }
                }
            }

            return best;
        }

        // The least signed distance from the segment from-to to the core of y (convex along the segment).
        private static float SegmentDistance(Vector3 from, Vector3 to, Shape y, out Vector3 onSegment, out Vector3 onY)
        {
            float best = Least(s => y.PointDistance(Vector3.Lerp(from, to, s), out _), 0f, 1f, out float least);
            if (y.PointDistance(from, out _) < least)
            {
                best = 0f;
            }
            else if (y.PointDistance(to, out _) < least)
            {
                best = 1f;
            }

            onSegment = Vector3.Lerp(from, to, best);
            return y.PointDistance(onSegment, out onY);
        }

        // The signed distance from p to this shape's core, and the closest core point.
        private float PointDistance(Vector3 p, out Vector3 closest)
        {
            if (m_Kind == Point)
            {
                closest = m_A;
                return (p - m_A).magnitude;
            }

            if (m_Kind == Segment)
            {
                Vector3 axis = m_B - m_A;
                float length = axis.sqrMagnitude;
                float t = length > 0f ? Mathf.Clamp01(Vector3.Dot(p - m_A, axis) / length) : 0f;
                closest = m_A + axis * t;
                return (p - closest).magnitude;
            }

            Quaternion inverse = Quaternion.Inverse(m_Rotation);
            Vector3 local = inverse * (p - m_A);
            var clamped = new Vector3(
                Math.Clamp(local.x, -m_Half.x, m_Half.x),
                Math.Clamp(local.y, -m_Half.y, m_Half.y),
                Math.Clamp(local.z, -m_Half.z, m_Half.z));
            if (clamped.x != local.x || clamped.y != local.y || clamped.z != local.z)
            {
                closest = m_A + m_Rotation * clamped;
                return (local - clamped).magnitude;
            }

            // Inside: out through the nearest face.
            float depthX = m_Half.x - Math.Abs(local.x);
            float depthY = m_Half.y - Math.Abs(local.y);
            float depthZ = m_Half.z - Math.Abs(local.z);
            float depth = Math.Min(depthX, Math.Min(depthY, depthZ));
            if (depth == depthX)
            {
                clamped.x = local.x < 0f ? -m_Half.x : m_Half.x;
            }
            else if (depth == depthY)
            {
                clamped.y = local.y < 0f ? -m_Half.y : m_Half.y;
            }
            else
            {
                clamped.z = local.z < 0f ? -m_Half.z : m_Half.z;
            }

            closest = m_A + m_Rotation * clamped;
            return -depth;
        }

        // The outward normal of the box face a surface point lies on.
        private Vector3 FaceNormal(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(m_Rotation) * (p - m_A);
            float x = Math.Abs(local.x) - m_Half.x;
            float y = Math.Abs(local.y) - m_Half.y;
            float z = Math.Abs(local.z) - m_Half.z;
            Vector3 normal = x >= y && x >= z ? new Vector3(Math.Sign(local.x), 0f, 0f)
                : y >= z ? new Vector3(0f, Math.Sign(local.y), 0f)
                : new Vector3(0f, 0f, Math.Sign(local.z));
            return m_Rotation * normal;
        }

        // Edge i of the box: four along each local axis.
        private void Edge(int i, out Vector3 from, out Vector3 to)
        {
            int axis = i / 4;
            float s = (i & 1) == 0 ? -1f : 1f;
            float t = (i & 2) == 0 ? -1f : 1f;
            Vector3 h = m_Half;
            Vector3 a = axis == 0 ? new Vector3(-h.x, s * h.y, t * h.z) : axis == 1 ? new Vector3(s * h.x, -h.y, t * h.z) : new Vector3(s * h.x, t * h.y, -h.z);
            Vector3 b = axis == 0 ? new Vector3(h.x, s * h.y, t * h.z) : axis == 1 ? new Vector3(s * h.x, h.y, t * h.z) : new Vector3(s * h.x, t * h.y, h.z);
            from = m_A + m_Rotation * a;
            to = m_A + m_Rotation * b;
        }
    }
}
