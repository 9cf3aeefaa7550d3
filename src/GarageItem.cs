/// <summary>
/// Holds an item's garage state copied from a BuyableItem. The watched and opened flags both start
/// as the owned flag.
/// </summary>
public class GarageItem
{
    public readonly string id;
    public readonly Price price;
    
    public bool watched;
    public bool opened;
    
    public readonly BuyableItemType itemType;
	
    public float bonus;

	public GarageItem(BuyableItem item, bool owned)
    {
        id = item.id;
        price = item.price;
        
        itemType = item.itemType;

        watched = owned;
		opened = owned;

        bonus = item.itemBonus;
    }
    
    /// <summary>
    /// Only an opened item can become watched, and nothing here clears the flag again.
    /// </summary>
    public void MarkAsWatched()
    {
        if (opened && !watched)
        {
            watched = true;
        }
    }
}
