/*
 * Vinyl decal item. It names a texture to load and carries a health multiplier, which
 * CarBuyableItem reads from the car's Vynil slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class VynilBuyableItem : PartBuyableItem
{
    public string textureName;
    /// <summary>
    /// 1 leaves health unchanged. 1.25 adds 25% of the car's base health.
    /// </summary>
    public float healthBonus = 1;

    public VynilBuyableItem()
    {
        itemType = BuyableItemType.Vynil;
    }
    
    public override void MarkAsBought()
    {
        GameAnalyticsEvents.Buy(this);
    }

    public override List<ItemProperty> GetProperties()
    {
        return new List<ItemProperty>
        {
            new ItemProperty("HealthKey", healthBonus.PlusPercent()),
            new ItemProperty("BonusKey", itemBonus.PlusPercent())
        };
    }
}
