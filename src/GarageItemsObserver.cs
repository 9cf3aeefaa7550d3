using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Which shop items the player has opened (owned, or of a level reached) and seen, for the
/// new-item badges. Seen items are kept in PlayerPrefs. Reached in races too, for item bonuses.
/// </summary>
public class GarageItemsObserver
{
    private static GarageItemsObserver instance;

    /// <summary>
    /// One for the player's inventory: made anew when the data model is.
    /// </summary>
    public static GarageItemsObserver Instance
    {
        get
        {
            if (instance == null || instance.inventory != DataModel.Inventory)
            {
                instance = new GarageItemsObserver { inventory = DataModel.Inventory };
            }
            return instance;
        }
    }

    private Inventory inventory;
    private readonly Dictionary<string, GarageItem> items = new Dictionary<string, GarageItem>();

    /// <summary>
    /// Null when no shop item has this id.
    /// </summary>
    public GarageItem GetItem(string id)
    {
        GarageItem item;
        if (items.TryGetValue(id, out item))
        {
            return item;
        }
        var view = GarageManager.Instance.GetItem(id);
        if (view == null)
        {
            return null;
        }
        var buyable = view.BuyableItem;
        var owned = DataModel.Inventory.IsGloballyInInventory(id) || DataModel.Inventory.IsUpgradeInInventory(id);
        item = new GarageItem(buyable, owned);
        item.opened = owned || buyable.MinLevelOk;
        item.watched = owned || PlayerPrefs.GetInt(WatchedKey(id)) == 1;
        return items[id] = item;
    }

    /// <summary>
    /// Marks an item seen, and keeps that.
    /// </summary>
    public void MarkAsWatched(string id)
    {
        var item = GetItem(id);
        item.MarkAsWatched();
        if (item.watched)
        {
            PlayerPrefs.SetInt(WatchedKey(id), 1);
        }
    }

    public bool IsNewItemsFound(BuyableItemType type)
    {
        return GarageManager.Instance.GetItems(type).Select(view => GetItem(view.Id)).Any(item => item.opened && !item.watched);
    }

    public bool CheckUpdates()
    {
        return Enum.GetValues(typeof(BuyableItemType)).Cast<BuyableItemType>().Any(IsNewItemsFound);
    }

    private static string WatchedKey(string id)
    {
        return "watched_" + id;
    }
}
