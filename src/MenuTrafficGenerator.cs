/*
 * Spawns decorative traffic cars onto road spline tracks and keeps a list of them while they are
 * alive. Start builds one TrafficTrack per spline supplied by RoadTileLoader and sorts them into
 * forward and reversed lists. Update then spawns a forward car about every 3 seconds and a
 * reversed car about every 4, picking a random track and a random prefab from the "Traffic" pool.
 * Each spawned FakeMobCar is configured through PlaceMobOnTrack and comes back through DespawnEnd,
 * which removes it from carList and returns it to the pool.
 */
using System.Collections.Generic;

using UnityEngine;

public class MenuTrafficGenerator : MonoBehaviour
{
	public static MenuTrafficGenerator instance;
	public SpawnPool pool;

	public List<FakeMobCar> carList;

	public FakeMobCar lastFrontMobCar;
	public FakeMobCar lastMobCar;

	List<BezierSplineComponent> splineTracks;
	public List<TrafficTrack> trafficTracks;
	List<TrafficTrack> fwd_trafficTracks;
	List<TrafficTrack> rev_trafficTracks;

	public bool isActive = true;
	public float backDistance = 200;
	public float fwdDistance = 50;

	private FakeMobCar lastSpawnedCar;
	private RoadTileLoader tileLoader;
	private PlayerControl car;
	
	private float fwdtimer;
	private float bktimer;
	
	#region Private methods
	void Awake ()
	{
		// Only the first instance is kept as the static instance; a later one removes its own
		// component, so FakeMobCar always reports to the first.
		if (instance==null) {
			instance = this;
		} else {
			Destroy(this);
			return;
		}
	}

	// Use this for initialization
	void Start ()
	{
		tileLoader=RoadTileLoader.instance;
		splineTracks= tileLoader.splineTracks;
		trafficTracks = new List<TrafficTrack>();
		fwd_trafficTracks = new List<TrafficTrack>();
		rev_trafficTracks = new List<TrafficTrack>();
		
		// Speeds are matched by index, so tileLoader.tracksSpeed needs at least as many entries as
		// splineTracks.
		for (int i = 0; i < splineTracks.Count; i++) {
			var track = splineTracks[i];
			trafficTracks.Add(new TrafficTrack(track,tileLoader.tracksSpeed[i]));
		}
		
		foreach (var track in trafficTracks) {
			if (track.isReversed) {
				rev_trafficTracks.Add(track);
			} else {
				fwd_trafficTracks.Add(track);
			}
			
		}
		
		// The pool named "Traffic" must exist by the time Start runs, or this lookup fails.
		pool = PoolManager.Pools ["Traffic"];
		carList = new List<FakeMobCar> ();
	}

	[ContextMenu("Spawn Fwd")]
	public void spawnMobForward(){
		if (fwd_trafficTracks.Count < 1) {
			return;
		}
		int i = GameSystem.RandomRange(0, fwd_trafficTracks.Count);
		SpawnMob(backDistance, fwd_trafficTracks[i]);
	}
	
	[ContextMenu("Spawn Back")]
	public void spawnMobBackward(){
		if (rev_trafficTracks.Count < 1) {
			return;
		}
		// Uses a separate overload with a named key and an extra argument, unlike the forward
		// spawn.
		int i = GameSystem.RandomRange(0, rev_trafficTracks.Count, "backMobs", 1);
		SpawnMob(fwdDistance, rev_trafficTracks[i]);
	}
	
	void Update ()
	{
		if (!isActive) {
			return;
		}
		fwdtimer += Time.deltaTime;
		bktimer += Time.deltaTime;
		// While no forward car has been recorded, a spawn is tried every frame without waiting for
		// the timer; the same holds for reversed cars below.
		if (lastMobCar == null) {
			spawnMobForward ();
		} else {
			if(fwdtimer > 3f)
			{
				spawnMobForward ();
				fwdtimer = 0f;
			}
		}
		if (lastFrontMobCar == null) {
			spawnMobBackward ();
		} else {
			if(bktimer > 4f)
			{
				spawnMobBackward ();
				
				bktimer = 0f;
			}
		}
	}

	
	private void SpawnMob (float offset, TrafficTrack track)
	{
		// Every prefab registered in the pool is a candidate, so each one must carry a FakeMobCar
		// component or the placement below fails.
		var prefabs = new List<string>();
		foreach (var prefab in pool.prefabs.Keys)
		{
			prefabs.Add (prefab);
		}

		int i = GameSystem.RandomRange(0, prefabs.Count);
		var spawned = pool.Spawn (pool.prefabs [prefabs[i]]);

		
		if (spawned == null) {
			return;
		}
		FakeMobCar mob = spawned.gameObject.GetComponent<FakeMobCar> ();
		carList.Add (mob);
		PlaceMobOnTrack (track, mob, offset);
	}

	/// <summary>
	/// Records the car as the latest forward or reversed spawn, then configures it. The absolute
	/// track speed is used because direction comes from the reverse iterator, not from the sign.
	/// Visuals and init come before reposition so the car is live and lit correctly when it is
	/// first moved.
	/// </summary>
	private void PlaceMobOnTrack (TrafficTrack track, FakeMobCar mob, float offset)
	{
		if (track.isReversed) {
			lastFrontMobCar = mob;
		}else{
			lastMobCar = mob;
		}
		mob.m_speed = Mathf.Abs(track.trackSpeed);
		mob.setupVisuals (GamePlayManager.instance.environment,track.isReversed);
		mob.myTrack = track;
		mob.init();
		mob.isFake = true;
		mob.reposition(track.spline, offset, track.isReversed);
		
	}

	public void DespawnEnd (FakeMobCar mob)
	{
		carList.Remove (mob);
		pool.Despawn (mob.transform);
		
	}
	#endregion
}
