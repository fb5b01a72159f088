using UnityEngine;

/// <summary>
/// Geometry of the scratch card's brush (ScratchMask).
/// </summary>
public static class Matrixf
{
    /// <summary>
    /// The point of the segment from lineStart to lineEnd nearest to point, kept within the ends;
    /// a segment of no length gives its start.
    /// </summary>
    public static Vector2 NearestPointStrict(Vector2 lineStart, Vector2 lineEnd, Vector2 point)
    {
        Vector2 line = lineEnd - lineStart;
        float sqrLength = line.sqrMagnitude;
        if (sqrLength == 0f)
            return lineStart;
        return lineStart + line * Mathf.Clamp01(Vector2.Dot(point - lineStart, line) / sqrLength);
    }

    /// <summary>
    /// 1 at distance 0, falling as a Gaussian to about 0.011 at the radius (three standard
    /// deviations), so a brush has a solid core and a soft edge.
    /// </summary>
    public static float GaussFalloff(float distance, float radius)
    {
        float t = distance / radius;
        return Mathf.Exp(-4.5f * t * t);
    }
}
