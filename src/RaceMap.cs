/// <summary>
/// One entry per map with best stats; RaceManager.MapForResult names its scene.
/// </summary>
public enum RaceMap
{
    City_DAY,
}
