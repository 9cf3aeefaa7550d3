/// <summary>
/// Which shop items the player has opened and seen, for the new-item badges.
/// </summary>
public class GarageItemsObserver
{
    public static GarageItemsObserver Instance { get { throw new System.NotImplementedException(); } }

    public GarageItem GetItem(string id) { throw new System.NotImplementedException(); }

    public bool IsNewItemsFound(BuyableItemType type) { throw new System.NotImplementedException(); }

    public bool CheckUpdates() { throw new System.NotImplementedException(); }
}
