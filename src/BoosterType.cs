/// <summary>
/// Four kinds of booster: fuel, health, money and scores.
/// </summary>
public enum BoosterType
{
    Fuel,
    Health,
    Money,
    Scores,
}
