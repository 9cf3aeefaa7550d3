using UnityEngine;

/// <summary>
/// Runs the race scene: distance, fuel and health of the race, game over and revives.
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

    public void SetDistance(float speed) { throw new System.NotImplementedException(); }

    public void DecHealth(float value) { throw new System.NotImplementedException(); }

    public void AddFuel(float value) { throw new System.NotImplementedException(); }

    public void GameOver() { throw new System.NotImplementedException(); }

    public bool IsGameOver() { throw new System.NotImplementedException(); }

    public ReviveStatus ReviveCar(ReviveReason reason) { throw new System.NotImplementedException(); }

    public void ExtremeRevive(int lane) { throw new System.NotImplementedException(); }

    public void SpawnFuelCan(Vector3 position, Vector3 direction) { throw new System.NotImplementedException(); }

    public void DisablePlayerLights() { throw new System.NotImplementedException(); }
}
