/*
 * Upgrade item. Buying it multiplies the player's race combo for one booster type, records the
 * upgrade in the inventory and refreshes the buy button. It can only be constructed from code
 * inside this class or a subclass.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UpgradeBuyableItem : PartBuyableItem 
{
    public BoosterType booster;
    public string localizationKey;
    /// <summary>
    /// For example, the default 2 doubles the chosen booster's combo when the item is bought.
    /// </summary>
    public float bonus = 2;

    protected UpgradeBuyableItem()
    {
        itemType = BuyableItemType.Upgrade;
    }

    public override void MarkAsBought()
    {
        var playerInfo = DataModel.PlayerInfo;

        // Multiplies the value for this booster in place, then marks the player info as changed.
        playerInfo.raceCombos.Multiply(booster, bonus);

        playerInfo.MarkAsChanged();

        DataModel.Inventory.AddUpgrade(id);

        GameAnalyticsEvents.Buy(this);
        // Refreshes the buy button only if one currently exists.
        if (BuyButton.Instance != null)
            BuyButton.Instance.Init(this);
    }

    public override System.Collections.Generic.List<ItemProperty> GetProperties()
    {
        return new List<ItemProperty>
        {
            new ItemProperty(localizationKey, bonus.PlusPercent()),
            new ItemProperty("AdsKey", "OffKey")
        };
    }
}
