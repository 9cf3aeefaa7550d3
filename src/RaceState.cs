/// <summary>
/// Where a race stands; values change only while Playing or Killed.
/// </summary>
public enum RaceState
{
    Lobby,
    Playing,
    Paused,
    Killed,
    Aborted,
    Finished,
}
