// Stand-in for the splines package (BezierSplineComponent, BaseSpline, BezierSpline): a curve
// through its points (cubic Bezier segments with Catmull-Rom handles), measured by arc length,
// with iterators that walk it by distance forwards or backwards.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BezierSplineComponent : MonoBehaviour
{
    public BezierSpline Spline = new BezierSpline();
}

public abstract class BaseSpline
{
    protected const int Samples = 8;
    // Sampled points along the curve and the arc length up to each; segment i starts at sample i * Samples.
    protected readonly List<Vector3> samples = new List<Vector3>();
    protected readonly List<float> lengths = new List<float>();

    public float Length { get { return lengths.Count == 0 ? 0 : lengths[lengths.Count - 1]; } }

    protected abstract int SegmentCount { get; }
    protected abstract Vector3 Evaluate(int segment, float t);

    /// <summary>Measures the curve again; to be called after its points change.</summary>
    public void Build()
    {
        samples.Clear();
        lengths.Clear();
        for (int s = 0; s < SegmentCount; s++)
            for (int i = s == 0 ? 0 : 1; i <= Samples; i++)
            {
                var p = Evaluate(s, (float)i / Samples);
                lengths.Add(samples.Count == 0 ? 0 : lengths[lengths.Count - 1] + Vector3.Distance(samples[samples.Count - 1], p));
                samples.Add(p);
            }
    }

    int SampleAt(float offset)
    {
        if (samples.Count < 2) return 0;
        int i = lengths.BinarySearch(Mathf.Clamp(offset, 0, Length));
        if (i < 0) i = ~i - 1;
        return Math.Min(Math.Max(i, 0), samples.Count - 2);
    }

    public Vector3 GetPosition(float offset)
    {
        if (samples.Count == 0) return Vector3.zero;
        if (samples.Count == 1) return samples[0];
        int i = SampleAt(offset);
        var span = lengths[i + 1] - lengths[i];
        return Vector3.Lerp(samples[i], samples[i + 1], span <= 0 ? 0 : (Mathf.Clamp(offset, 0, Length) - lengths[i]) / span);
    }

    /// <summary>The direction of the curve at the offset, normalized.</summary>
    public Vector3 GetForwardVector(float offset)
    {
        if (samples.Count < 2) return Vector3.forward;
        int i = SampleAt(offset);
        return (samples[i + 1] - samples[i]).normalized;
    }

    /// <summary>The index of the segment (between two points) that holds the offset.</summary>
    public int FindSegment(float offset) { return samples.Count < 2 ? 0 : SampleAt(offset) / Samples; }

    public SplineIterator GetIterator() { return new SplineIterator(this, false); }
    public SplineIterator GetReverseIterator() { return new SplineIterator(this, true); }

    /// <summary>
    /// Walks the curve by distance. Offsets are measured from the curve's start in both directions;
    /// a reverse iterator walks towards the start. Positions are in the space of the transform set.
    /// </summary>
    public class SplineIterator
    {
        readonly BaseSpline spline;
        readonly bool reverse;
        Transform space;
        float offset;

        internal SplineIterator(BaseSpline spline, bool reverse) { this.spline = spline; this.reverse = reverse; }

        public void SetTransform(Transform t) { space = t; }
        public void SetOffset(float value) { offset = value; }
        public float GetOffset() { return offset; }

        /// <summary>Moves on by the distance; true once the end of the curve is passed.</summary>
        public bool Iterate(float distance)
        {
            offset += reverse ? -distance : distance;
            return reverse ? offset < 0 : offset > spline.Length;
        }

        public Vector3 GetPosition()
        {
            var p = spline.GetPosition(offset);
            return space == null ? p : space.TransformPoint(p);
        }

        public Vector3 GetTangent()
        {
            var d = spline.GetForwardVector(offset);
            if (reverse) d = -d;
            return space == null ? d : space.rotation * d;
        }
    }
}

[Serializable]
public class BezierSpline : BaseSpline
{
    [Serializable]
    public class SplinePoint
    {
        public Vector3 m_point;
        public SplinePoint() { }
        public SplinePoint(Vector3 point) { m_point = point; }
    }

    public List<SplinePoint> m_points = new List<SplinePoint>();

    public int GetPointCount() { return m_points.Count; }

    protected override int SegmentCount { get { return Math.Max(0, m_points.Count - 1); } }

    protected override Vector3 Evaluate(int s, float t)
    {
        Vector3 p0 = m_points[s].m_point, p1 = m_points[s + 1].m_point;
        var before = s > 0 ? m_points[s - 1].m_point : p0;
        var after = s + 2 < m_points.Count ? m_points[s + 2].m_point : p1;
        var c0 = p0 + (p1 - before) / 6;
        var c1 = p1 - (after - p0) / 6;
        float u = 1 - t;
        return p0 * (u * u * u) + c0 * (3 * u * u * t) + c1 * (3 * u * t * t) + p1 * (t * t * t);
    }

    /// <summary>
    /// Adds the other curve's points turned by yaw degrees and moved by offset. With skipJoint the
    /// other curve's first point is left out where it falls on this curve's last.
    /// </summary>
    public void AppendSpline(BezierSpline other, Vector3 offset, bool skipJoint, float yaw)
    {
        var turn = Quaternion.Euler(0, yaw, 0);
        foreach (var point in other.m_points)
        {
            var p = turn * point.m_point + offset;
            if (skipJoint && m_points.Count > 0 && Vector3.Distance(m_points[m_points.Count - 1].m_point, p) < 0.01f) continue;
            m_points.Add(new SplinePoint(p));
        }
    }

    /// <summary>Removes the points that lie before z (keeping the last of them) and returns the length removed.</summary>
    public float RemovePointsBeforeZ(float z)
    {
        int first = m_points.FindIndex(p => p.m_point.z >= z) - 1;
        if (first <= 0) return 0;
        Build();
        var removed = lengths[first * Samples];
        m_points.RemoveRange(0, first);
        return removed;
    }
}
