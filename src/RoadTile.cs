/*
 * Marks a tile's start and end points and its per-lane splines.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadTile : MonoBehaviour {
	public Transform startPoint, endPoint;
	public List<BezierSplineComponent> tracks;
}
