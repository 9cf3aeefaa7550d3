/*
 * Shop view that previews a wheel disk by handing its transform to MaterialManager. The force flag
 * is not used.
 */
using UnityEngine;

public class DiskBuyableItemView : BuyableItemView
{
    [SerializeField]
    private DiskBuyableItem buyableItem;

    public override BuyableItem BuyableItem
    {
        get { return buyableItem; }
    }

    public override void Preview(CarResources car, bool force = false)
	{
        MaterialManager.ChangeDisk(car, buyableItem.disk);
	}
}
