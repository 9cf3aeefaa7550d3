/*
 * Paint item for a car, holding one full material and two LOD materials. MaterialForScene picks
 * which one to use for the current scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ColorBuyableItem : PartBuyableItem
{
	public Material mat;
	public Material lodMat;
	public Material dayLodMat;

	public ColorBuyableItem ()
	{
		itemType = BuyableItemType.Color;
	}

	/// <summary>
	/// Chains to the default constructor so itemType is still set to Color.
	/// </summary>
	public ColorBuyableItem (Material material) : this()
	{
		mat = material;
	}

	public override void MarkAsBought ()
	{
		GameAnalyticsEvents.Buy (this);
	}

	public Material MaterialForScene()
	{
		if (Constants.Scenes.IsInCarShop ())
			return mat;
		else if (Constants.Scenes.IsNightScene ())
			return lodMat;
		else
		{
			// In daytime scenes outside the shop, falls back to the full material when no day LOD
			// material is set.
			return dayLodMat == null ? mat : dayLodMat;
		}
	}

    public override List<ItemProperty> GetProperties()
    {
        return new List<ItemProperty>
        {
            new ItemProperty("BonusKey", itemBonus.PlusPercent())
        };
    }
}
