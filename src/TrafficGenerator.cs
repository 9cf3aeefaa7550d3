/*
 * Builds one TrafficTrack per shared spline, taking its speed from the tile loader, and splits the
 * tracks into forward and oncoming lists by sign. Each frame it spawns a forward car when the
 * player is faster than 30 and the last forward car is close enough, and an oncoming car when the
 * last one has moved far enough. Each car comes from the "Traffic" pool and is placed
 * spawnInterval ahead of the player's carDistance. storeValues and restoreValues snapshot and
 * reload every car around spline rebuilds.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// A negative speed marks the track as reversed; cars starts with room for 16.
/// </summary>
[Serializable]
public class TrafficTrack
{
	public List<MobCar> cars;
	public BezierSplineComponent spline;
	public float trackSpeed = 30.0f;
	public bool isReversed = false;

	public TrafficTrack(BezierSplineComponent spline, float speed = 30)
	{
		this.spline = spline;
		this.isReversed = speed < 0;
		this.trackSpeed = speed;
		cars = new List<MobCar>(16);
	}
}

public class TrafficGenerator : MonoBehaviour
{
	public SpawnPool pool;

	public static TrafficGenerator instance;


	List<TrafficTrack> fwd_trafficTracks;
	List<TrafficTrack> rev_trafficTracks;
	public List<TrafficTrack> trafficTracks;

	public MobCar lastFrontMobCar;
	public MobCar lastMobCar;
	MobCar lastSpawnedCar;

	public List<MobCar> carList;

	public bool isActive = true;
	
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

	PlayerControl car;

	List<BezierSplineComponent> splineTracks;

	void Start()
	{
		car = PlayerControl.instance;
		tileLoader = RoadTileLoader.instance;
		splineTracks = tileLoader.splineTracks;
		trafficTracks = new List<TrafficTrack>();
		fwd_trafficTracks = new List<TrafficTrack>();
		rev_trafficTracks = new List<TrafficTrack>();


		for (int i = 0; i < splineTracks.Count; i++)
		{
			BezierSplineComponent track = splineTracks[i];

			trafficTracks.Add(new TrafficTrack(track, tileLoader.tracksSpeed[i]));
		}

		foreach (TrafficTrack track in trafficTracks)
		{
			if (track.isReversed)
				rev_trafficTracks.Add(track);
			else
				fwd_trafficTracks.Add(track);
		}
		pool = PoolManager.Pools["Traffic"];
		carList = new List<MobCar>();

	}

	public float spawnInterval = 200;
	public float spawnOffset = 50f;

	RoadTileLoader tileLoader;

	[ContextMenu("Spawn Fwd")]
	public void spawnMobForward()
	{
		if (fwd_trafficTracks.Count < 1)
		{
			return;
		}
		// When no forward tracks exist, this returns before any spawn.
		int rnd = GameSystem.RandomRange(0, fwd_trafficTracks.Count);
		SpawnMob(car.carDistance + spawnInterval, fwd_trafficTracks[rnd]);
	}

	[ContextMenu("Spawn Back")]
	public void spawnMobBackward()
	{
		if (rev_trafficTracks.Count < 1)
		{
			return;
		}
		int rnd = GameSystem.RandomRange(0, rev_trafficTracks.Count, "backMobs", 1);
		SpawnMob(car.carDistance + spawnInterval, rev_trafficTracks[rnd]);
	}


	void Update()
	{
		if (PlayerControl.instance == null)
		{
			return;
		}
		if (!isActive)
			return;


		car.rigidbodySpeed = car.rigidbody.velocity.magnitude;
		if (car.rigidbodySpeed > 30)
		{
			if (lastMobCar == null)
			{
				spawnMobForward();
			}
			else
			{
				// Example: with carDistance 1000, spawnInterval 200 and spawnOffset 80, a new car
				// spawns once the last forward car's offset is below 1120.
				if (lastMobCar.getOffset() < car.carDistance + spawnInterval - spawnOffset)
				{
					spawnMobForward();
				}
			}
		}


		if (lastFrontMobCar == null)
		{
			spawnMobBackward();
		}
		else
		{
			// The last oncoming car's travel plus how much closer the player is to its start
			// point. Example: started at 1200, travelled 30, player at 1050 gives 30 + 200 - 150 =
			// 80.
			float mobDistance = lastFrontMobCar.distance + (spawnInterval - (lastFrontMobCar.startedOffset - car.carDistance));
			
			if (mobDistance > spawnOffset) {
				spawnMobBackward();
			}
		}
	}


	/// <summary>
	/// Picks a random prefab from the pool and then re-rolls spawnOffset for the next gap. A ticket
	/// above 90 gives 20 to 40, and any other ticket gives 70 to 90. For races over 20, the gap
	/// shrinks by a third of the distance, with a floor of 25.
	/// </summary>
	void SpawnMob(float offset, TrafficTrack track)
	{
		List<string> keys = new List<string>();

		foreach (string i in pool.prefabs.Keys)
		{
			keys.Add(i);
		}
		int rndMob = GameSystem.RandomRange(0, keys.Count);

		Transform t = pool.Spawn(pool.prefabs[keys[rndMob]]);

		// A null spawn leaves spawnOffset and the last-car references unchanged.
		if (t == null)
		{
			return;
		}

		MobCar mob = t.gameObject.GetComponent<MobCar>();
		carList.Add(mob);

		int ticket = GameSystem.RandomRange(0, 100);
		if (ticket > 90)
		{
			spawnOffset = GameSystem.RandomRange(20, 40);
		}
		else {
			spawnOffset = GameSystem.RandomRange(70, 90);

		}

		float dist = DataModel.RaceManager.CurrentRace.Distance;
		if (dist > 20)
		{
			// Example: distance 30 turns 80 into 70; distance 180 turns it into 20, which is
			// raised to 25.
			spawnOffset = Mathf.Max(25, spawnOffset - dist / 3);
		}

		PlaceMobOnTrack(track, mob, offset);
	}

	/// <summary>
	/// Forward cars move at half the track speed (30 gives 15). init must run before reposition,
	/// which returns early when the car has no target.
	/// </summary>
	void PlaceMobOnTrack(TrafficTrack track, MobCar mob, float offset)
	{
		if (track.isReversed)
			lastFrontMobCar = mob;
		else
			lastMobCar = mob;

		mob.m_speed = Mathf.Abs(track.trackSpeed);
		
		if (!track.isReversed) {
			mob.m_speed = Mathf.Abs(track.trackSpeed) / 2;
			
		}
		mob.setupVisuals(GamePlayManager.instance.environment, track.isReversed);
		mob.myTrack = track;
		mob.init();
		mob.reposition(track.spline, offset, track.isReversed);
	}
	
	public void DespawnEnd(MobCar mob) {
		mob.myTrack.cars.Remove(mob);
		carList.Remove(mob);
		pool.Despawn(mob.transform);
	}
	
	public void storeValues() {
		foreach (MobCar car in instance.carList) {
			car.StoreData();
		}
	}
	
	public void restoreValues() {
		foreach (MobCar car in instance.carList) {
			car.RestoreData();
		}
	}
	
	/// <summary>
	/// Shifts each stored offset by delta before restoring. A car whose shifted offset drops to 0
	/// or below is removed instead; example: 40 with delta -50 gives -10.
	/// </summary>
	public void restoreValues(float delta) {
		
		List<MobCar> removeList = new List<MobCar>();
		
		foreach (MobCar car in instance.carList) {
			float offset = car.storedOffset + delta;
			
			
			if (offset <= 0) {
				removeList.Add(car);
				car.myTrack.cars.Remove(car);
			} else {
				car.storedOffset = offset;
				car.RestoreData();
			}
		}
		
		foreach (MobCar car in removeList) {
			// The target is destroyed and the car despawned only while the pool still counts it as
			// spawned; it leaves carList in either case.
			if (pool.IsSpawned(car.transform)) {
				Destroy(car.target.gameObject);
				instance.pool.Despawn(car.transform);
			}
			instance.carList.Remove(car);
		}
	}
}
