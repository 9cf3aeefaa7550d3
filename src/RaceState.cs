/// <summary>
/// Where a race stands; values change only while Playing or Killed. Playing comes first, as a new
/// race is Playing while its constructor fills fuel and health.
/// </summary>
public enum RaceState
{
    Playing,
    Lobby,
    Paused,
    Killed,
    Aborted,
    Finished,
}
