/*
 * Keeps two pooled road tiles from the "Levels" pool end to end. When the player moves far enough
 * into the next tile, it despawns the old tile and spawns a new one at the current tile's
 * endPoint. It then appends the new tile's lane splines onto the shared splineTracks. Traffic cars
 * are snapshotted before that append and restored after it, because Build changes the splines
 * their iterators run on.
 */
using UnityEngine;
using Holoville.HOTween;

public class RoadTileLoader : MonoBehaviour {
	public static RoadTileLoader instance;
	public bool isActive = true;

	public float clearSplinesOffset = 30;
	public System.Collections.Generic.List<Transform> prefabs;
	public RoadTile currentTile;
	public RoadTile nextTile;
	public System.Collections.Generic.List<BezierSplineComponent> splineTracks;
	public System.Collections.Generic.List<float> tracksSpeed;
	TrafficGenerator trafficGenerator;
	Vector3 parentPosition;
	bool on3milesCurve;
	
	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			Destroy(this);
			return;
		}
	}

	private void Start()
	{
		trafficGenerator = TrafficGenerator.instance;
		parentPosition = PoolManager.Pools["Levels"].transform.position;

		// The first two tiles are always prefabs[0]; the second is placed on the first tile's
		// endPoint.
		currentTile = PoolManager.Pools["Levels"].Spawn(prefabs[0]).GetComponent<RoadTile>();
		currentTile.transform.localPosition = Vector3.zero;

		Transform endPoint = currentTile.endPoint.transform;

		Transform spawnObj = prefabs[0];

		nextTile = PoolManager.Pools["Levels"].Spawn(spawnObj).GetComponent<RoadTile>();
		nextTile.transform.position = endPoint.position;
		nextTile.transform.rotation = endPoint.rotation;

		Compound(currentTile);
		Compound(nextTile);
	}

	private void Update()
	{
		if (PlayerControl.instance == null)
		{
			return;
		}
		if (!isActive)
			return;

		Vector3 nextPos = nextTile.transform.position;
		Vector3 finish = nextTile.transform.position + nextTile.transform.forward * 40.0f;
		Vector3 carPos = PlayerControl.instance.transform.position;

		// The swap fires once the player is nearer the point 40 units ahead than the tile's
		// origin, which happens past 20 units along its forward. Example: at 25 units, 625 against
		// 225.
		float distanceSqrt = (nextPos - carPos).sqrMagnitude;
		float distanceSqrtPlus = (finish - carPos).sqrMagnitude;

		if (distanceSqrt > distanceSqrtPlus)
		{
			PoolManager.Pools["Levels"].Despawn(currentTile.transform);
			currentTile = nextTile;

			RoadTile lastTile = currentTile;

			int ticket = GameSystem.RandomRange(0, 100);
			// The integer Random.Range excludes its maximum, so this gives 0 or 1.
			int tileIndex = Random.Range(0, 2);
			// For races longer than 3, the first swap forces prefabs[3], and later swaps pick any
			// prefab when the ticket beats 100 minus the distance. Example: distance 10 needs a
			// ticket above 90.
			if ((int)DataModel.RaceManager.CurrentRace.Distance > 3)
			{
				if (!on3milesCurve)
				{
					on3milesCurve = true;
					tileIndex = 3;
				}
				else if (ticket > 100 - (int)DataModel.RaceManager.CurrentRace.Distance)
				{
					tileIndex = GameSystem.RandomRange(0, prefabs.Count);
				}
			}

			Transform spawnObj = prefabs[tileIndex];

			nextTile = PoolManager.Pools["Levels"].Spawn(spawnObj).GetComponent<RoadTile>();
			nextTile.transform.position = lastTile.endPoint.position;
			nextTile.transform.rotation = lastTile.endPoint.rotation;
			checkFuelSpawn(nextTile.transform.position, nextTile.transform.forward);

			// Snapshots every traffic car, because Build inside Compound changes the splines their
			// iterators follow.
			trafficGenerator.storeValues();
			Compound(nextTile);
			trafficGenerator.restoreValues();
		}
	}

	private void checkFuelSpawn(Vector3 position, Vector3 direction)
	{
		GamePlayManager.instance.SpawnFuelCan(position, direction);
	}

	/// <summary>
	/// Cuts points before the given Z from each traffic spline and rebuilds it. Stored car offsets
	/// are then shifted back by removedOffset, and restoreValues drops any car whose shifted offset
	/// is 0 or less.
	/// </summary>
	void RemovePointsBefore(float position)
	{
		trafficGenerator.storeValues();

		float removedOffset = 0;

		foreach (TrafficTrack track in trafficGenerator.trafficTracks)
		{
			removedOffset = track.spline.Spline.RemovePointsBeforeZ(position);
			track.spline.Spline.Build();
		}
		trafficGenerator.restoreValues(-removedOffset);
	}

	void Compound(RoadTile tile)
	{
		for (int i = 0; i < tile.tracks.Count; i++)
		{
			CompoundTracks(splineTracks[i], tile.tracks[i]);
		}
	}

	void CompoundTracks(BezierSplineComponent first, BezierSplineComponent second)
	{
		Vector3 delta = second.transform.position - first.transform.position;
		first.Spline.AppendSpline(second.Spline, delta, true, second.transform.eulerAngles.y);
		first.Spline.Build();
	}

	/// <summary>
	/// Shifts both tiles, every shared spline point and the player back along Z by the same delta,
	/// leaving the current tile at the parent's Z with relative placement unchanged.
	/// </summary>
	void RepositionWorld()
	{

		Vector3 delta = Vector3.zero;
		delta.z = currentTile.transform.position.z - parentPosition.z;
		currentTile.transform.position -= delta;
		nextTile.transform.position -= delta;

		foreach (BezierSplineComponent track in splineTracks)
		{
			for (int i = 0; i < track.Spline.GetPointCount(); i++)
			{
				track.Spline.m_points[i].m_point -= delta;
			}
			track.Spline.Build();
		}
		PlayerControl.instance.transform.position -= delta;
	}
}
