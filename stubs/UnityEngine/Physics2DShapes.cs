// Stand-in of the Unity engine's 2D physics: the geometry (ray and overlap tests on convex pieces with a radius). Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A convex piece of a collider in world space: one point (circle), two (capsule or edge segment) or a
    /// counter-clockwise convex polygon, grown by radius.
    /// </summary>
    internal struct ShapePiece
    {
        public Vector2[] points;
        public float radius;
        public Vector2 min, max;

        public ShapePiece(Vector2[] points, float radius)
        {
            this.points = points;
            this.radius = radius;
            min = max = points[0];
            foreach (Vector2 p in points)
            {
                min = new Vector2(Math.Min(min.x, p.x), Math.Min(min.y, p.y));
                max = new Vector2(Math.Max(max.x, p.x), Math.Max(max.y, p.y));
            }
            min -= new Vector2(radius, radius);
            max += new Vector2(radius, radius);
        }

        /// <summary>Outline segments: none for a point, one for a segment, one per side for a polygon.</summary>
        public int EdgeCount => points.Length < 2 ? 0 : points.Length == 2 ? 1 : points.Length;
        public Vector2 EdgeStart(int i) => points[i];
        public Vector2 EdgeEnd(int i) => points[(i + 1) % points.Length];
    }

    internal static class Physics2DShapes
    {
        internal static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

        /// <summary>Turns v counter-clockwise by degrees.</summary>
        internal static Vector2 Rotate(Vector2 v, float degrees)
        {
            double r = degrees * Mathf.Deg2Rad;
            float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
            return new Vector2(v.x * c - v.y * s, v.x * s + v.y * c);
        }

        internal static Vector2 ClosestOnSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float lengthSquared = ab.sqrMagnitude;
            if (lengthSquared < 1e-12f)
                return a;
            return a + ab * Mathf.Clamp01(Vector2.Dot(p - a, ab) / lengthSquared);
        }

        /// <summary>Adds a polygon outline (any winding, maybe concave) as convex counter-clockwise pieces.</summary>
        internal static void AddPolygon(List<ShapePiece> into, Vector2[] outline, float radius)
        {
            var points = new List<Vector2>();
            foreach (Vector2 p in outline)
                if (points.Count == 0 || (p - points[points.Count - 1]).sqrMagnitude > 1e-12f)
                    points.Add(p);
            if (points.Count > 1 && (points[0] - points[points.Count - 1]).sqrMagnitude <= 1e-12f)
                points.RemoveAt(points.Count - 1);
            if (points.Count == 0)
                return;
            float area = 0f;
            for (int i = 0; i < points.Count; i++)
                area += Cross(points[i], points[(i + 1) % points.Count]);
            if (area < 0f)
                points.Reverse();
            if (points.Count < 3 || IsConvex(points))
            {
                into.Add(new ShapePiece(points.ToArray(), radius));
                return;
            }
            // Ear clipping into triangles.
            while (points.Count > 3)
            {
                int ear = -1;
                for (int i = 0; i < points.Count && ear < 0; i++)
                {
                    Vector2 a = points[(i + points.Count - 1) % points.Count], b = points[i], c = points[(i + 1) % points.Count];
                    if (Cross(b - a, c - b) <= 1e-9f)
                        continue;
                    bool empty = true;
                    foreach (Vector2 p in points)
                        if (p != a && p != b && p != c && Cross(b - a, p - a) >= 0f && Cross(c - b, p - b) >= 0f && Cross(a - c, p - c) >= 0f)
                            empty = false;
                    if (empty)
                        ear = i;
                }
                if (ear < 0)
                    break;
                into.Add(new ShapePiece(new[] { points[(ear + points.Count - 1) % points.Count], points[ear], points[(ear + 1) % points.Count] }, radius));
                points.RemoveAt(ear);
            }
            into.Add(new ShapePiece(points.ToArray(), radius));
        }

        private static bool IsConvex(List<Vector2> points)
        {
            for (int i = 0; i < points.Count; i++)
            {
                Vector2 a = points[i], b = points[(i + 1) % points.Count], c = points[(i + 2) % points.Count];
                if (Cross(b - a, c - b) < -1e-9f)
                    return false;
            }
            return true;
        }

        private static bool InsideConvex(Vector2[] polygon, Vector2 p)
        {
            for (int i = 0; i < polygon.Length; i++)
                if (Cross(polygon[(i + 1) % polygon.Length] - polygon[i], p - polygon[i]) < 0f)
                    return false;
            return true;
        }

        internal static bool Contains(ShapePiece s, Vector2 p)
        {
            if (s.points.Length >= 3 && InsideConvex(s.points, p))
                return true;
            if (s.radius <= 0f)
                return false;
            return (p - ClosestOnOutline(s, p)).sqrMagnitude <= s.radius * s.radius;
        }

        private static Vector2 ClosestOnOutline(ShapePiece s, Vector2 p)
        {
            if (s.points.Length == 1)
                return s.points[0];
            Vector2 best = s.points[0];
            float bestDistance = float.PositiveInfinity;
            for (int i = 0; i < s.EdgeCount; i++)
            {
                Vector2 q = ClosestOnSegment(p, s.EdgeStart(i), s.EdgeEnd(i));
                float d = (q - p).sqrMagnitude;
                if (d < bestDistance)
                {
                    bestDistance = d;
                    best = q;
                }
            }
            return best;
        }

        /// <summary>
        /// Where the ray from o along the unit direction d first enters the piece, if that is nearer than distance
        /// (then distance and normal are updated). o is taken to be outside the piece.
        /// </summary>
        internal static bool Raycast(ShapePiece s, Vector2 o, Vector2 d, ref float distance, ref Vector2 normal)
        {
            if (s.radius > 0f)
            {
                if (s.points.Length == 1)
                    return RayCircle(o, d, s.points[0], s.radius, ref distance, ref normal);
                bool hit = false;
                for (int i = 0; i < s.EdgeCount; i++)
                    hit |= RayCapsule(o, d, s.EdgeStart(i), s.EdgeEnd(i), s.radius, ref distance, ref normal);
                return hit;
            }
            if (s.points.Length >= 3)
                return RayConvex(o, d, s.points, ref distance, ref normal);
            if (s.points.Length == 2)
                return RaySegment(o, d, s.points[0], s.points[1], ref distance, ref normal);
            return false;
        }

        private static bool RayCircle(Vector2 o, Vector2 d, Vector2 center, float radius, ref float distance, ref Vector2 normal)
        {
            Vector2 m = o - center;
            float b = Vector2.Dot(m, d), c = m.sqrMagnitude - radius * radius;
            if (c > 0f && b > 0f)
                return false;
            float discriminant = b * b - c;
            if (discriminant < 0f)
                return false;
            float t = Math.Max(-b - (float)Math.Sqrt(discriminant), 0f);
            if (t >= distance)
                return false;
            distance = t;
            normal = (o + d * t - center).normalized;
            return true;
        }

        private static bool RaySegment(Vector2 o, Vector2 d, Vector2 a, Vector2 b, ref float distance, ref Vector2 normal)
        {
            Vector2 e = b - a;
            float denominator = Cross(d, e);
            if (Math.Abs(denominator) < 1e-12f)
                return false;
            float t = Cross(a - o, e) / denominator, u = Cross(a - o, d) / denominator;
            if (t < 0f || u < 0f || u > 1f || t >= distance)
                return false;
            distance = t;
            Vector2 n = new Vector2(-e.y, e.x).normalized;
            normal = Vector2.Dot(n, d) > 0f ? -n : n;
            return true;
        }

        private static bool RayCapsule(Vector2 o, Vector2 d, Vector2 a, Vector2 b, float radius, ref float distance, ref Vector2 normal)
        {
            bool hit = RayCircle(o, d, a, radius, ref distance, ref normal);
            hit |= RayCircle(o, d, b, radius, ref distance, ref normal);
            Vector2 e = b - a;
            if (e.sqrMagnitude < 1e-12f)
                return hit;
            Vector2 side = new Vector2(-e.y, e.x).normalized * radius;
            hit |= RaySegment(o, d, a + side, b + side, ref distance, ref normal);
            hit |= RaySegment(o, d, a - side, b - side, ref distance, ref normal);
            return hit;
        }

        private static bool RayConvex(Vector2 o, Vector2 d, Vector2[] polygon, ref float distance, ref Vector2 normal)
        {
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            Vector2 enterNormal = Vector2.zero;
            for (int i = 0; i < polygon.Length; i++)
            {
                Vector2 a = polygon[i], e = polygon[(i + 1) % polygon.Length] - a;
                Vector2 n = new Vector2(e.y, -e.x).normalized;
                float numerator = Vector2.Dot(n, a - o), denominator = Vector2.Dot(n, d);
                if (Math.Abs(denominator) < 1e-12f)
                {
                    if (numerator < 0f)
                        return false;
                }
                else if (denominator < 0f)
                {
                    float t = numerator / denominator;
                    if (t > enter)
                    {
                        enter = t;
                        enterNormal = n;
                    }
                }
                else
                    exit = Math.Min(exit, numerator / denominator);
            }
            // A ray that starts inside a polygon piece without radius gives a negative enter, so
            // this stub reports no hit. Unity differs: by default
            // (Physics2D.queriesStartInColliders on), its raycasts do report a collider the ray
            // starts in, with the hit at the ray's start.
            if (enter < 0f || enter > exit || enter >= distance)
                return false;
            distance = enter;
            normal = enterNormal;
            return true;
        }

        /// <summary>
        /// How deep pieces a and b overlap (positive) or how far apart they are (negative), with the unit normal
        /// pointing from a toward b (the way to push b out, or a the other way) and a point where they meet.
        /// </summary>
        internal static float Contact(ShapePiece a, ShapePiece b, out Vector2 normal, out Vector2 point)
        {
            if (CoresOverlap(a, b))
                return Separate(a, b, out normal, out point);
            float best = float.PositiveInfinity;
            Vector2 onA = a.points[0], onB = b.points[0];
            foreach (Vector2 p in a.points)
            {
                Vector2 q = ClosestOnOutline(b, p);
                float d = (q - p).sqrMagnitude;
                if (d < best)
                {
                    best = d;
                    onA = p;
                    onB = q;
                }
            }
            foreach (Vector2 q in b.points)
            {
                Vector2 p = ClosestOnOutline(a, q);
                float d = (q - p).sqrMagnitude;
                if (d < best)
                {
                    best = d;
                    onA = p;
                    onB = q;
                }
            }
            float distance = (float)Math.Sqrt(best);
            normal = distance > 1e-6f ? (onB - onA) / distance : FallbackNormal(a, b);
            point = (onA + normal * a.radius + onB - normal * b.radius) * 0.5f;
            return a.radius + b.radius - distance;
        }

        private static bool CoresOverlap(ShapePiece a, ShapePiece b)
        {
            if (a.points.Length >= 3)
                foreach (Vector2 p in b.points)
                    if (InsideConvex(a.points, p))
                        return true;
            if (b.points.Length >= 3)
                foreach (Vector2 p in a.points)
                    if (InsideConvex(b.points, p))
                        return true;
            for (int i = 0; i < a.EdgeCount; i++)
                for (int j = 0; j < b.EdgeCount; j++)
                    if (SegmentsCross(a.EdgeStart(i), a.EdgeEnd(i), b.EdgeStart(j), b.EdgeEnd(j)))
                        return true;
            return false;
        }

        private static bool SegmentsCross(Vector2 p1, Vector2 p2, Vector2 q1, Vector2 q2)
        {
            float d1 = Cross(p2 - p1, q1 - p1), d2 = Cross(p2 - p1, q2 - p1);
            float d3 = Cross(q2 - q1, p1 - q1), d4 = Cross(q2 - q1, p2 - q1);
            return ((d1 > 0f && d2 < 0f) || (d1 < 0f && d2 > 0f)) && ((d3 > 0f && d4 < 0f) || (d3 < 0f && d4 > 0f));
        }

        // Separating axes for overlapping cores: the axis of least overlap gives the normal and depth.
        private static float Separate(ShapePiece a, ShapePiece b, out Vector2 normal, out Vector2 point)
        {
            float best = float.PositiveInfinity;
            normal = FallbackNormal(a, b);
            for (int k = 0; k < 2; k++)
            {
                ShapePiece s = k == 0 ? a : b;
                for (int i = 0; i < s.EdgeCount; i++)
                {
                    Vector2 e = s.EdgeEnd(i) - s.EdgeStart(i);
                    if (e.sqrMagnitude < 1e-12f)
                        continue;
                    Vector2 axis = new Vector2(e.y, -e.x).normalized;
                    Project(a, axis, out float minA, out float maxA);
                    Project(b, axis, out float minB, out float maxB);
                    float forward = maxA - minB, backward = maxB - minA;
                    if (Math.Min(forward, backward) < best)
                    {
                        best = Math.Min(forward, backward);
                        normal = forward <= backward ? axis : -axis;
                    }
                }
            }
            if (float.IsPositiveInfinity(best))
                best = 0f;
            // The point of a that reaches furthest into b.
            point = a.points[0];
            foreach (Vector2 p in a.points)
                if (Vector2.Dot(p - point, normal) > 0f)
                    point = p;
            return best + a.radius + b.radius;
        }

        private static void Project(ShapePiece s, Vector2 axis, out float min, out float max)
        {
            min = float.PositiveInfinity;
            max = float.NegativeInfinity;
            foreach (Vector2 p in s.points)
            {
                float v = Vector2.Dot(p, axis);
                min = Math.Min(min, v);
                max = Math.Max(max, v);
            }
        }

        private static Vector2 FallbackNormal(ShapePiece a, ShapePiece b)
        {
            Vector2 between = Centroid(b) - Centroid(a);
            return between.sqrMagnitude > 1e-12f ? between.normalized : Vector2.up;
        }

        private static Vector2 Centroid(ShapePiece s)
        {
            Vector2 sum = Vector2.zero;
            foreach (Vector2 p in s.points)
                sum += p;
            return sum / s.points.Length;
        }
    }
}
