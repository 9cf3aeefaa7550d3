using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The shop's items by id, loaded through AssetsLoader once each. Reached in races too, for the
/// stats of fitted items.
/// </summary>
public class GarageManager
{
    private static GarageManager instance;

    public static GarageManager Instance
    {
        get { return instance ?? (instance = new GarageManager()); }
    }

    private readonly Dictionary<string, BuyableItemView> items = new Dictionary<string, BuyableItemView>();

    /// <summary>
    /// Null when no item has this id.
    /// </summary>
    public BuyableItemView GetItem(string id)
    {
        BuyableItemView item;
        if (!items.TryGetValue(id, out item) || item == null)
        {
            var directory = AssetsLoader.GetItemDirectory(id);
            item = directory == null ? null : AssetsLoader.Load(id, directory);
            items[id] = item;
        }
        return item;
    }

    public CarBuyableItemView GetCar(string id)
    {
        return GetItem(id) as CarBuyableItemView;
    }

    /// <summary>
    /// Every item of a type, in the order of their ids.
    /// </summary>
    public List<BuyableItemView> GetItems(BuyableItemType type)
    {
        return Resources.LoadAll("Garage/" + type).OfType<GameObject>()
            .Select(asset => GetItem(asset.GetComponent<BuyableItemView>().Id)).ToList();
    }
}
