/*
 * 2D geometry helpers on Unity vectors. They cover a segment-versus-circle hit test, built on the
 * squared distance from a point to a segment, and rotation of a point about a pivot. Squared
 * distances avoid a square root, so the hit test compares against the radius squared.
 */
using UnityEngine;

public class MathUtil
{
    public MathUtil()
    {
    }

    public static bool IsCollidedLineAndCircle(Vector2 lineStart, Vector2 lineEnd, Vector2 centerOfCircle, float radius)
    {
        float distanceSquared = SquaredDistanceBetweenLineSegmentAndPoint(lineStart, lineEnd, centerOfCircle);
        // The comparison is strict, so a circle whose edge just touches the segment does not count
        // as a hit.
        if (distanceSquared < radius * radius)
        {
            return true;
        }
        return false;
    }

    public static float SquaredDistanceBetweenLineSegmentAndPoint(Vector2 lineStart, Vector2 lineEnd, Vector2 point)
    {
        Vector2 lineVector = lineEnd - lineStart;
        Vector2 pointVector = lineStart - point;

        float dotProduct = Vector2.Dot(lineVector, pointVector);
        // pointVector points from the point to lineStart. A positive dot means the point projects
        // before lineStart, so lineStart is the nearest point.
        if (dotProduct > 0)
        {
            return Vector2.Dot(pointVector, pointVector);
        }
        Vector2 aterLineEndPointVector = point - lineEnd;
        // A positive dot here means the point projects past lineEnd, so lineEnd is the nearest
        // point.
        if (Vector2.Dot(lineVector, aterLineEndPointVector) > 0)
        {
            return Vector2.Dot(aterLineEndPointVector, aterLineEndPointVector);
        }
        // Perpendicular component after removing the projection. A zero-length segment would
        // divide by zero, so it falls back to the squared distance from its single point.
        float lineLengthSquared = Vector2.Dot(lineVector, lineVector);
        if (lineLengthSquared == 0f)
        {
            return Vector2.Dot(pointVector, pointVector);
        }
        // Example: segment (0,0)-(4,0) and point (2,3). Both end checks fail, the projection
        // factor is 0/16, v is (0,-3), and the result is 9.
        Vector2 v = pointVector - lineVector * (dotProduct / lineLengthSquared);

        return Vector2.Dot(v, v);
    }

    /// <summary>
    /// degree turns counterclockwise in degrees when y points up. Rotating (1,0) about the origin
    /// by 90 gives about (0,1); the result is not exact because of float cosine error.
    /// </summary>
    public static Vector2 RotatePointAroundAPoint(Vector2 rotate, Vector2 pivot, float degree)
    {
        Vector2 P = pivot;
        Vector2 rP = Vector2.zero;
        rotate -= P;
        rP.x = rotate.x * Mathf.Cos(degree * Mathf.Deg2Rad) - rotate.y * Mathf.Sin(degree * Mathf.Deg2Rad);
        rP.y = rotate.x * Mathf.Sin(degree * Mathf.Deg2Rad) + rotate.y * Mathf.Cos(degree * Mathf.Deg2Rad);
        rP += P;
        return rP;
    }
}
