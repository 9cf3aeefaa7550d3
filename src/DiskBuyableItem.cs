/*
 * Wheel disk item. It holds the disk model and a fuel multiplier, and CarBuyableItem reads that
 * multiplier from the car's Disk slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DiskBuyableItem : PartBuyableItem
{
	public Transform disk;
    /// <summary>
    /// 1 leaves fuel unchanged. 1.2 adds 20% of the car's base fuel.
    /// </summary>
    public float fuelBonus = 1;

    public DiskBuyableItem ()
	{
		itemType = BuyableItemType.Disk;
	}
    public override void MarkAsBought()
    {
        GameAnalyticsEvents.Buy(this);
    }

    public override List<ItemProperty> GetProperties()
    {
        return new List<ItemProperty>
        {
            new ItemProperty("FuelKey", fuelBonus.PlusPercent()),
            new ItemProperty("BonusKey", itemBonus.PlusPercent())
        };
    }
}
