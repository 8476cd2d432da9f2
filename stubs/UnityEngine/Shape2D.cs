// Stand-in for Unity's 2D physics, internal part: the world-space shape of a collider (a circle or a polygon) and the
// overlap, segment and push-out tests Physics2D needs. As in Box2D, shapes that only touch count as overlapping.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class Shape2D
    {
        const float Eps = 1e-5f;

        internal bool isCircle;
        internal Vector2 center;
        internal float radius;
        internal Vector2[] points;
        internal Vector2 min;
        internal Vector2 max;

        internal static Shape2D Circle(Vector2 center, float radius)
        {
            return new Shape2D
            {
                isCircle = true, center = center, radius = radius,
                min = new Vector2(center.x - radius, center.y - radius),
                max = new Vector2(center.x + radius, center.y + radius),
            };
        }

        internal static Shape2D Polygon(Vector2[] points)
        {
            var shape = new Shape2D { points = points, min = points[0], max = points[0] };
            foreach (Vector2 p in points)
            {
                shape.min = new Vector2(Math.Min(shape.min.x, p.x), Math.Min(shape.min.y, p.y));
                shape.max = new Vector2(Math.Max(shape.max.x, p.x), Math.Max(shape.max.y, p.y));
            }
            shape.center = (shape.min + shape.max) * 0.5f;
            return shape;
        }

        bool BoxesTouch(Vector2 otherMin, Vector2 otherMax)
        {
            return min.x <= otherMax.x + Eps && otherMin.x <= max.x + Eps &&
                   min.y <= otherMax.y + Eps && otherMin.y <= max.y + Eps;
        }

        internal bool ContainsPoint(Vector2 p)
        {
            if (isCircle) return (p - center).sqrMagnitude <= radius * radius + Eps;
            if (!BoxesTouch(p, p)) return false;
            int n = points.Length;
            bool inside = false;
            for (int i = 0, j = n - 1; i < n; j = i++)
            {
                Vector2 a = points[j], b = points[i];
                if (DistanceSqToSegment(p, a, b) <= Eps * Eps) return true;
                if ((a.y > p.y) != (b.y > p.y) && p.x < a.x + (b.x - a.x) * (p.y - a.y) / (b.y - a.y)) inside = !inside;
            }
            return inside;
        }

        internal bool OverlapsCircle(Vector2 c, float r)
        {
            if (isCircle)
            {
                float reach = radius + r + Eps;
                return (c - center).sqrMagnitude <= reach * reach;
            }
            if (!BoxesTouch(new Vector2(c.x - r, c.y - r), new Vector2(c.x + r, c.y + r))) return false;
            if (ContainsPoint(c)) return true;
            float limit = (r + Eps) * (r + Eps);
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
                if (DistanceSqToSegment(c, points[j], points[i]) <= limit) return true;
            return false;
        }

        internal bool Overlaps(Shape2D other)
        {
            if (!BoxesTouch(other.min, other.max)) return false;
            if (isCircle) return other.OverlapsCircle(center, radius);
            if (other.isCircle) return OverlapsCircle(other.center, other.radius);
            foreach (Vector2 p in points) if (other.ContainsPoint(p)) return true;
            foreach (Vector2 p in other.points) if (ContainsPoint(p)) return true;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
                for (int k = 0, l = other.points.Length - 1; k < other.points.Length; l = k++)
                {
                    float t;
                    if (SegmentHit(points[j], points[i], other.points[l], other.points[k], out t)) return true;
                }
            return false;
        }

        // The shortest move that takes this shape out of other (both convex: circles, boxes, the tile map's
        // quads), found over the separating axes; false when they only touch or do not meet.
        internal bool Penetration(Shape2D other, out Vector2 push)
        {
            push = Vector2.zero;
            if (!BoxesTouch(other.min, other.max)) return false;
            var axes = new List<Vector2>();
            AddAxes(axes, other);
            other.AddAxes(axes, this);
            if (axes.Count == 0)
            {
                // Two circles: along the line through their centers (straight up when they share one).
                Vector2 d = center - other.center;
                axes.Add(d.sqrMagnitude > Eps * Eps ? d.normalized : new Vector2(0f, 1f));
            }
            float best = float.MaxValue;
            foreach (Vector2 axis in axes)
            {
                float minA, maxA, minB, maxB;
                Project(axis, out minA, out maxA);
                other.Project(axis, out minB, out maxB);
                float forward = maxB - minA, back = maxA - minB;
                if (forward <= Eps || back <= Eps) return false;
                if (forward < best)
                {
                    best = forward;
                    push = axis * forward;
                }
                if (back < best)
                {
                    best = back;
                    push = axis * -back;
                }
            }
            return true;
        }

        // A polygon's edge normals; a circle's axis toward the other shape's nearest corner.
        void AddAxes(List<Vector2> axes, Shape2D other)
        {
            if (!isCircle)
            {
                for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
                {
                    Vector2 edge = points[i] - points[j];
                    if (edge.sqrMagnitude > Eps * Eps) axes.Add(new Vector2(-edge.y, edge.x).normalized);
                }
                return;
            }
            if (other.isCircle) return;
            Vector2 nearest = other.points[0];
            foreach (Vector2 p in other.points)
                if ((p - center).sqrMagnitude < (nearest - center).sqrMagnitude) nearest = p;
            if ((nearest - center).sqrMagnitude > Eps * Eps) axes.Add((nearest - center).normalized);
        }

        void Project(Vector2 axis, out float lo, out float hi)
        {
            if (isCircle)
            {
                float c = Dot(center, axis);
                lo = c - radius;
                hi = c + radius;
                return;
            }
            lo = hi = Dot(points[0], axis);
            foreach (Vector2 p in points)
            {
                float d = Dot(p, axis);
                lo = Math.Min(lo, d);
                hi = Math.Max(hi, d);
            }
        }

        // Where the segment a->b first meets the shape, as a fraction of its length (0 when a is inside).
        internal bool SegmentEntry(Vector2 a, Vector2 b, out float fraction)
        {
            fraction = 0f;
            if (ContainsPoint(a)) return true;
            Vector2 d = b - a;
            if (d.sqrMagnitude < Eps * Eps) return false;
            if (!BoxesTouch(new Vector2(Math.Min(a.x, b.x), Math.Min(a.y, b.y)), new Vector2(Math.Max(a.x, b.x), Math.Max(a.y, b.y))))
                return false;
            if (isCircle)
            {
                Vector2 f = a - center;
                float qa = d.sqrMagnitude, qb = 2f * (f.x * d.x + f.y * d.y), qc = f.sqrMagnitude - radius * radius;
                float disc = qb * qb - 4f * qa * qc;
                if (disc < 0f) return false;
                float t = (-qb - (float)Math.Sqrt(disc)) / (2f * qa);
                if (t < 0f || t > 1f) return false;
                fraction = t;
                return true;
            }
            bool found = false;
            float best = float.MaxValue;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
            {
                float t;
                if (SegmentHit(a, b, points[j], points[i], out t) && t < best)
                {
                    best = t;
                    found = true;
                }
            }
            if (found) fraction = best;
            return found;
        }

        // Whether segments a->b and c->d meet; t is the fraction along a->b of the first meeting point.
        static bool SegmentHit(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out float t)
        {
            t = 0f;
            Vector2 r = b - a, s = d - c, ac = c - a;
            float denom = Cross(r, s);
            float rr = r.sqrMagnitude;
            if (Math.Abs(denom) < 1e-9f)
            {
                // Parallel: they meet only if collinear and overlapping.
                if (rr < 1e-12f || Math.Abs(Cross(ac, r)) > Eps * (float)Math.Sqrt(rr)) return false;
                float t0 = Dot(ac, r) / rr, t1 = Dot(d - a, r) / rr;
                float lo = Math.Max(0f, Math.Min(t0, t1)), hi = Math.Min(1f, Math.Max(t0, t1));
                if (lo > hi + 1e-6f) return false;
                t = lo;
                return true;
            }
            float tt = Cross(ac, s) / denom, u = Cross(ac, r) / denom;
            if (tt < -1e-6f || tt > 1f + 1e-6f || u < -1e-6f || u > 1f + 1e-6f) return false;
            t = Math.Max(0f, Math.Min(1f, tt));
            return true;
        }

        static float DistanceSqToSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float len = ab.sqrMagnitude;
            float t = len > 0f ? Math.Max(0f, Math.Min(1f, Dot(p - a, ab) / len)) : 0f;
            return (a + ab * t - p).sqrMagnitude;
        }

        static float Cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }
        static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }
    }
}
