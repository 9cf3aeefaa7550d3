/*
 * Shop view for a paint item. Its item can be set from the inspector or at runtime through
 * SetBuyableItem, and Preview applies the material for the current scene to the car.
 */
using UnityEngine;

public class ColorBuyableItemView : BuyableItemView
{
    [SerializeField]
    private ColorBuyableItem buyableItem;
    
    public void SetBuyableItem(ColorBuyableItem item)
    {
        buyableItem = item;
    }
    
    public override BuyableItem BuyableItem
	{
	    get { return buyableItem; }
	}

	public override void Preview(CarResources car, bool force = false)
	{
	    Material m = buyableItem.MaterialForScene();
        // force is passed through unchanged to MaterialManager.
        MaterialManager.ChangeColorAnimating(car, m, force);
	}
}
