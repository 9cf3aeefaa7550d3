/*
 * Describes a purchasable car, its ten equipment slots and the stats derived from what is fitted.
 * Health, Fuel and CarBonus each compute a factor on first read and cache it. A value of -1 marks
 * a factor as not yet computed, and ResetStats sets all three back to that. Slot ids are indexed
 * by casting BuyableItemType to int and resolved through GarageManager or GarageItemsObserver.
 * Clone copies the lists so a copy can be changed without touching the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class CarBuyableItem : BuyableItem, ICloneable
{
    public List<string> buyableItemIds;
    public List<string> boughtItemsId;

    public int baseCarHealth = 100;
    /// <summary>
    /// A value of -1 means not yet computed. Any value of zero or more is returned as is until
    /// ResetStats runs.
    /// </summary>
    float healthBonus = -1f;
    float fuelBonus = -1f;
    float carBonus = -1f;

    public int baseCarFuel = 100;

    [SerializeField]
    private List<string> slots = new List<string>();


    public CarBuyableItem()
    {
        itemType = BuyableItemType.Car;
    }

    /// <summary>
    /// Expects (int)type to be between 0 and 9. Reading through Slots pads the list first, so an
    /// unfilled slot returns an empty string.
    /// </summary>
    public string GetIdInSlot(BuyableItemType type)
    {
        return Slots[(int)type];
    }

    public BuyableItem GetItemInSlot(BuyableItemType type)
    {
        string id = GetIdInSlot(type);
        if (string.IsNullOrEmpty(id))
        {
            return null;
        }
        return GarageManager.Instance.GetItem(id).BuyableItem;
    }

    public float Health
    {
        get
        {
            // For example, a fitted vinyl with healthBonus 1.25 gives a factor of 1 + 0.25, so a
            // baseCarHealth of 100 becomes 125.
            if (healthBonus < 0)
            {
                CountHealthBonus();
            }
            return healthBonus * baseCarHealth;
        }
    }

    void CountHealthBonus()
    {
        healthBonus = 1;
        // Health comes only from the item in the Vynil slot, using its healthBonus.
        BuyableItem disk = GetItemInSlot(BuyableItemType.Vynil);
        if (disk != null)
        {
            VynilBuyableItem item = disk as VynilBuyableItem;
            healthBonus += item.healthBonus - 1;
        }
    }

    /// <summary>
    /// Must be called after slots change, or the cached factors stay stale.
    /// </summary>
    public void ResetStats()
    {
        fuelBonus = -1;
        carBonus = -1;
        healthBonus = -1;
    }


    public float Fuel
    {
        get
        {
            if (fuelBonus < 0)
            {
                CountFuel();
            }
            return fuelBonus * baseCarFuel;
        }
    }

    void CountFuel()
    {
        fuelBonus = 1;
        // Fuel comes only from the item in the Disk slot. For example, fuelBonus 1.2 with a
        // baseCarFuel of 100 gives 120.
        BuyableItem disk = GetItemInSlot(BuyableItemType.Disk);
        if (disk != null)
        {
            DiskBuyableItem item = disk as DiskBuyableItem;
            fuelBonus += item.fuelBonus - 1;
        }
    }


    public float CarBonus
    {
        get
        {
            if (carBonus < 0)
            {
                CountBonus();
            }
            return carBonus;
        }
    }

    void CountBonus()
    {
        carBonus = itemBonus;
        // Reads the slots field directly, so no padding happens here. Empty ids and ids with no
        // garage entry are skipped.
        foreach (var id in slots)
        {
            if (string.IsNullOrEmpty(id))
            {
                continue;
            }
            GarageItem garageItem = GarageItemsObserver.Instance.GetItem(id);
            if (garageItem == null)
            {
                continue;
            }
            // Bonuses add rather than multiply. For example, itemBonus 1.2 with items of 1.1 and
            // 1.05 gives 1.2 + 0.1 + 0.05 = 1.35.
            carBonus += garageItem.bonus - 1;
        }
    }

    public List<string> Slots
    {
        get
        {
            // Lists saved with fewer than ten entries are padded with empty ids. The cache is
            // cleared because the slot list has been replaced.
            if (slots.Count < 10)
            {
                var list = slots.ToList();
                while (list.Count < 10)
                {
                    list.Add(string.Empty);
                }
                slots = list;
                ResetStats();
            }
            return slots;
        }
    }

    public override bool CanBeUsed(string carId)
    {
        return true;
    }

    public override void MarkAsBought()
    {
        GameAnalyticsEvents.Buy(this);
    }

    public override List<ItemProperty> GetProperties()
    {
        return new List<ItemProperty>
        {
            new ItemProperty("FuelKey", baseCarFuel.ToString()),
            new ItemProperty("HealthKey", baseCarHealth.ToString()),
            new ItemProperty("BonusKey", itemBonus.PlusPercent())
        };
    }

    public object Clone()
    {
        // The cached factors are not copied, so the clone starts at -1 and computes its own. slots
        // is copied through Slots, so the copy always has at least ten entries.
        return new CarBuyableItem
        {
            id = id,
            itemBonus = itemBonus,
            baseCarFuel = baseCarFuel,
            baseCarHealth = baseCarHealth,
            boughtItemsId = new List<string>(boughtItemsId),
            buyableItemIds = new List<string>(buyableItemIds),
            itemType = itemType,
            price = price,
            slots = new List<string>(Slots)
        };
    }

    /// <summary>
    /// Preview car with items, that are setted to car in shop
    /// </summary>
    public void Preview(CarResources car)
    {
        // Each fitted item previews with force true. Ids with no view in GarageManager are
        // skipped.
        foreach (string id in Slots)
        {
            if (string.IsNullOrEmpty(id))
                continue;
            BuyableItemView item = GarageManager.Instance.GetItem(id);
            if(item != null)
                item.Preview(car, true);
        }
    }
}
