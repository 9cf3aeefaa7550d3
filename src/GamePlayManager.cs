using Constants;
using UnityEngine;

/// <summary>
/// Runs the race scene: feeds the car's driving into the race (distance, time on speed, fuel,
/// health), ends it when the car is wrecked or out of fuel, and puts the car back on the road.
/// </summary>
public class GamePlayManager : MonoBehaviour
{
    public enum EnvironmentSitation
    {
        DAY,
        SUN_RAIN,
    }

    public static GamePlayManager instance;

    public EnvironmentSitation environment;
    public PlayerControl player;
    public FuelBonus fuelCanPrefab;
    public GameObject[] playerLights;

    private void Awake()
    {
        instance = this;
    }

    private static Race CurrentRace
    {
        get { return DataModel.RaceManager.CurrentRace; }
    }

    /// <summary>
    /// Called each frame with the car's speed: adds the distance driven and, above SPEED_OVER_N,
    /// the time on speed.
    /// </summary>
    public void SetDistance(float speed)
    {
        var race = CurrentRace;
        race.AddDistance(speed * Time.deltaTime * Default.DISTANCE_MULTIPLIER);
        if (speed > Default.SPEED_OVER_N)
        {
            race.AddTimeOnSpeed(Time.deltaTime * Default.TIME_OVER_N_MULTIPLIER);
        }
    }

    public void DecHealth(float value)
    {
        CurrentRace.Health -= value;
    }

    public void AddFuel(float value)
    {
        CurrentRace.Fuel += value;
    }

    /// <summary>
    /// Kills the race once and stops the car; the revive is offered next.
    /// </summary>
    public void GameOver()
    {
        if (IsGameOver())
        {
            return;
        }
        CurrentRace.Kill();
        player.control.motorInput = 0;
        if (ReviveManager.Instance != null)
        {
            ReviveManager.Instance.OfferRevive();
        }
    }

    public bool IsGameOver()
    {
        var race = CurrentRace;
        return race == null || race.Status == RaceState.Killed || race.IsFinished;
    }

    /// <summary>
    /// Revives through the race (which charges a gold revive) and puts the car back to driving.
    /// </summary>
    public ReviveStatus ReviveCar(ReviveReason reason)
    {
        var status = CurrentRace.Revive(reason);
        if (status != ReviveStatus.Success)
        {
            return status;
        }
        GameAnalyticsEvents.ReportRevive(reason);
        ExtremeRevive(0);
        if (ReviveManager.Instance != null)
        {
            ReviveManager.Instance.HideRevive();
        }
        return status;
    }

    /// <summary>
    /// Puts a car that left the road or turned round back on the lane, facing along the road at
    /// the distance it has driven.
    /// </summary>
    public void ExtremeRevive(int lane)
    {
        var track = RoadTileLoader.instance.splineTracks[lane];
        var iterator = track.Spline.GetIterator();
        iterator.SetTransform(track.transform);
        iterator.SetOffset(player.control.carDistance);
        var car = player.control.transform;
        car.position = iterator.GetPosition();
        car.rotation = Quaternion.LookRotation(iterator.GetTangent(), Vector3.up);
    }

    public void SpawnFuelCan(Vector3 position, Vector3 direction)
    {
        var can = (FuelBonus)Instantiate(fuelCanPrefab);
        can.transform.position = position;
        can.transform.rotation = Quaternion.LookRotation(direction, Vector3.up);
    }

    public void DisablePlayerLights()
    {
        foreach (var light in playerLights)
        {
            light.SetActive(false);
        }
    }
}
