/*
 * Builds Resources paths of the form Garage/<directory>/<id> and loads garage prefabs from them as
 * item, upgrade or car views, plus a separate car LOD object. The directory comes from an explicit
 * string, from a BuyableItemType name, or from the id's prefix. Unload frees unused assets and
 * then forces a garbage collection.
 */
using System;
using System.Linq;
using UnityEngine;

public class AssetsLoader
{
    public static void Unload()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    public static UpgradeBuyableItemView LoadUpgrade(string id)
    {
        var filename = GetFileName(id, BuyableItemType.Upgrade.ToString());
        return LoadResource<UpgradeBuyableItemView>(filename);
    }

    public static BuyableItemView Load(string id)
    {
        return Load(id, GetItemDirectory(id));
    }

    public static BuyableItemView Load(string id, BuyableItemType type)
    {
        return Load(id, type.ToString());
    }

    public static BuyableItemView Load(string id, string directory)
    {
        var filename = GetFileName(id, directory);
        return LoadResource<BuyableItemView>(filename);
    }

    public static CarBuyableItemView LoadCar(string id)
    {
        var filename = GetFileName(id, BuyableItemType.Car.ToString());
        return LoadResource<CarBuyableItemView>(filename);
    }

    public static GameObject LoadCarLod(string id)
    {
        // The LOD prefab sits beside the car prefab with a "_LOD" suffix, so id X loads
        // Garage/Car/X_LOD.
        var filename = GetFileName(id, BuyableItemType.Car.ToString()) + "_LOD";
        return LoadResource<GameObject>(filename);
    }

    public static T LoadResource<T>(string fileName) where T : UnityEngine.Object
    {
        return Resources.Load<T>(fileName);
    }

    public static string GetFileName(string id, string directory)
    {
        return "Garage/" + directory + "/" + id;
    }

    public static string GetItemDirectory(string id)
    {
        var itemTypeNames = Enum.GetNames(typeof(BuyableItemType));
        // Picks the first BuyableItemType name, in declaration order, that the id starts with, and
        // returns null when none matches.
        return itemTypeNames.FirstOrDefault(id.StartsWith);
    }
}
