using UnityEngine;

/// <summary>
/// Geometry helpers missing from Mathf: segment against circle, ray against plane and turning a
/// Vector2.
/// </summary>
public static class MathExt
{
    /// <summary>
    /// True when the segment a-b touches or enters the disc of the given radius around center, that
    /// is when the point of the segment closest to center lies within radius. A segment wholly
    /// inside the disc counts too.
    /// </summary>
    public static bool IntersectionLineSegmentCircle(Vector2 a, Vector2 b, Vector2 center, float radius)
    {
        Vector2 ab = b - a;
        float lengthSqr = ab.x * ab.x + ab.y * ab.y;
        // t is the position of the closest point along the segment, 0 at a and 1 at b. A segment of
        // zero length is just the point a.
        float t = 0;
        if (lengthSqr > 0)
        {
            t = ((center.x - a.x) * ab.x + (center.y - a.y) * ab.y) / lengthSqr;
            t = Mathf.Clamp01(t);
        }
        float dx = a.x + ab.x * t - center.x;
        float dy = a.y + ab.y * t - center.y;
        return dx * dx + dy * dy <= radius * radius;
    }

    /// <summary>
    /// Intersects the ray with the plane through planePoint with normal planeNormal. Gives true and
    /// the distance along the ray (ray.GetPoint(distance) is the hit) when the plane lies ahead of
    /// the ray origin; false, with distance 0, when the ray is parallel to the plane or points away
    /// from it. Either side of the plane may be hit.
    /// </summary>
    public static bool IntersectPlane(Vector3 planeNormal, Vector3 planePoint, Ray ray, out float distance)
    {
        distance = 0;
        float denom = Vector3.Dot(planeNormal, ray.direction);
        if (Mathf.Abs(denom) < 1e-6f)
        {
            return false;
        }
        float t = Vector3.Dot(planePoint - ray.origin, planeNormal) / denom;
        if (t < 0)
        {
            return false;
        }
        distance = t;
        return true;
    }

    /// <summary>
    /// The vector turned by degrees about the origin, counterclockwise for positive angles (x toward
    /// y); its length is kept.
    /// </summary>
    public static Vector2 Rotate(this Vector2 v, float degrees)
    {
        float rad = degrees * Mathf.Deg2Rad;
        float cos = Mathf.Cos(rad);
        float sin = Mathf.Sin(rad);
        return new Vector2(v.x * cos - v.y * sin, v.x * sin + v.y * cos);
    }
}
