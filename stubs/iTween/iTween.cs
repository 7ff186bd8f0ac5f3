// Stand-in for iTween's CRSpline path helper (iTween is not available here).
using UnityEngine;

/// <summary>
/// Holds iTween's Catmull-Rom spline; the rest of iTween is not used.
/// </summary>
public static class iTween
{
    /// <summary>
    /// A Catmull-Rom spline through pts[1] .. pts[pts.Length - 2]; the first and last points only
    /// shape its ends, so callers add them (at least four points in all).
    /// </summary>
    public class CRSpline
    {
        public Vector3[] pts;

        public CRSpline(params Vector3[] pts)
        {
            this.pts = (Vector3[])pts.Clone();
        }

        /// <summary>
        /// The point at t (0 start .. 1 end), each section taking an equal share of t.
        /// </summary>
        public Vector3 Interp(float t)
        {
            int sections = pts.Length - 3;
            int current = Mathf.Min(Mathf.FloorToInt(t * sections), sections - 1);
            float u = t * sections - current;
            Vector3 a = pts[current];
            Vector3 b = pts[current + 1];
            Vector3 c = pts[current + 2];
            Vector3 d = pts[current + 3];
            return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u)
                + (2f * a - 5f * b + 4f * c - d) * (u * u)
                + (-a + c) * u
                + 2f * b);
        }
    }
}
