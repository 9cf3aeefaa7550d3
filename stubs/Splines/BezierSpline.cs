// Stand-in for the splines package (BezierSplineComponent, BaseSpline, BezierSpline): the members
// the game's scripts call. Their maths come with the race.
using System;
using System.Collections.Generic;
using UnityEngine;

public class BezierSplineComponent : MonoBehaviour
{
    public BezierSpline Spline = new BezierSpline();
}

public class BaseSpline
{
    public class SplineIterator
    {
        public void SetTransform(Transform t) { throw new NotImplementedException(); }
        public void SetOffset(float offset) { throw new NotImplementedException(); }
        public float GetOffset() { throw new NotImplementedException(); }
        public bool Iterate(float distance) { throw new NotImplementedException(); }
        public Vector3 GetPosition() { throw new NotImplementedException(); }
        public Vector3 GetTangent() { throw new NotImplementedException(); }
    }
}

[Serializable]
public class BezierSpline : BaseSpline
{
    [Serializable]
    public class Point
    {
        public Vector3 m_point;
    }

    public List<Point> m_points = new List<Point>();
    public float Length { get { throw new NotImplementedException(); } }
    public int GetPointCount() { return m_points.Count; }
    public void Build() { throw new NotImplementedException(); }
    public SplineIterator GetIterator() { throw new NotImplementedException(); }
    public SplineIterator GetReverseIterator() { throw new NotImplementedException(); }
    public int FindSegment(float offset) { throw new NotImplementedException(); }
    public Vector3 GetForwardVector(float offset) { throw new NotImplementedException(); }
    public void AppendSpline(BezierSpline other, Vector3 offset, bool rebuild, float yaw) { throw new NotImplementedException(); }
    public float RemovePointsBeforeZ(float z) { throw new NotImplementedException(); }
}
