// Stand-in for DOTween's path plugin: a Linear or Catmull-Rom path through the start point and the waypoints, walked at even speed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum PathType { Linear, CatmullRom }
    /// <summary>
    /// Only two of DOTween's four path modes; DOPath here accepts the mode and ignores it.
    /// </summary>
    public enum PathMode { Full3D, TopDown2D }
}

namespace DG.Tweening.Core
{
    internal sealed class Path
    {
        readonly List<Vector3> points = new List<Vector3>();
        readonly List<float> lengths = new List<float>();
        readonly float[] waypointLengths;

        // Waypoint 0 is the start point; the caller's waypoints follow as 1..n.
        internal Path(Vector3 start, Vector3[] waypoints, PathType type, int resolution)
        {
            var wps = new List<Vector3> { start };
            if (waypoints != null) wps.AddRange(waypoints);
            waypointLengths = new float[wps.Count];
            int steps = type == PathType.CatmullRom ? Math.Max(1, resolution) : 1;
            points.Add(start);
            lengths.Add(0f);
            for (int i = 0; i + 1 < wps.Count; i++)
            {
                Vector3 p0 = wps[Math.Max(i - 1, 0)], p1 = wps[i], p2 = wps[i + 1], p3 = wps[Math.Min(i + 2, wps.Count - 1)];
                for (int s = 1; s <= steps; s++)
                {
                    float t = (float)s / steps;
                    Vector3 p = type == PathType.CatmullRom ? CatmullRom(p0, p1, p2, p3, t) : p1 + (p2 - p1) * t;
                    lengths.Add(lengths[lengths.Count - 1] + Vector3.Distance(points[points.Count - 1], p));
                    points.Add(p);
                }
                waypointLengths[i + 1] = lengths[lengths.Count - 1];
            }
        }

        static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t, t3 = t2 * t;
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }

        // The point at fraction f of the path length and the index of the last waypoint passed.
        internal Vector3 At(float f, out int waypoint)
        {
            float total = lengths[lengths.Count - 1];
            float d = Mathf.Clamp01(f) * total;
            waypoint = 0;
            if (f >= 1f) waypoint = waypointLengths.Length - 1;
            else
                for (int i = 1; i < waypointLengths.Length; i++)
                    if (waypointLengths[i] <= d && total > 0f) waypoint = i;
            if (f >= 1f || total <= 0f) return f >= 1f ? points[points.Count - 1] : points[0];
            int k = 1;
            while (k < lengths.Count - 1 && lengths[k] < d) k++;
            float seg = lengths[k] - lengths[k - 1];
            return seg <= 0f ? points[k] : points[k - 1] + (points[k] - points[k - 1]) * ((d - lengths[k - 1]) / seg);
        }
    }
}
