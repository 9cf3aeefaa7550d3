/// <summary>
/// Shop item types; the value is the item's slot index on a car and the name its Resources folder.
/// </summary>
public enum BuyableItemType
{
    Car,
    Color,
    Disk,
    Upgrade,
    Vynil,
}
