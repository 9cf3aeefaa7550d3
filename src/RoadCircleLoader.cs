/*
 * Singleton that, on Start, appends the lane splines of every prefab tile onto the matching shared
 * splineTracks and rebuilds them, forming one continuous set of lanes.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadCircleLoader : MonoBehaviour {

	public static RoadCircleLoader instance;
	
	TrafficGenerator trafficGenerator;
	
	public List<Transform> prefabs;
	public Transform currentTile;
	public List<BezierSplineComponent> splineTracks;
	public List<bool> tracksDirection;
	public MobCar car;
	
	void Awake () {
   		if (instance==null) {
			instance = this;
		} else {
			Destroy(this);
			return;
		}
		// Needs at least one prefab.
		currentTile = prefabs[0];
	}
	
	// Use this for initialization
	void Start ()
	{
		foreach(Transform tile in prefabs) {
			Compound(tile);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Joins the tile's i-th track to the i-th shared track, so splineTracks needs at least as many
	/// entries as the tile has tracks.
	/// </summary>
	void Compound(Transform tile) {
		RoadTile rTile = tile.gameObject.GetComponent<RoadTile>();
		for (int i = 0; i < rTile.tracks.Count; i++) {
			CompoundTracks(splineTracks[i], rTile.tracks[i]);
		}
	}

	void CompoundTracks(BezierSplineComponent first, BezierSplineComponent second) {
		
		// Offset between the two spline objects' positions, passed to AppendSpline together with
		// the tile's yaw.
		Vector3 delta = second.transform.position-first.transform.position;
		
		Debug.LogWarning("second "+second.name + " "+second.transform.position + " "+second.transform.eulerAngles);
		
		first.Spline.AppendSpline(second.Spline, delta, true, second.transform.eulerAngles.y);
				first.Spline.Build();
	}
	
}
