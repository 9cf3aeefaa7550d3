/*
 * Checks how game objects become string-keyed dictionaries and back, the form the local and cloud
 * saves take. Save builds the dictionary and Load reads one. Several tests pass the dictionary
 * through MiniJSON Serialize and Deserialize so that Load must cope with the types JSON returns,
 * such as long for whole numbers. The constructor boots a game so the data model and the item
 * catalogue exist before each test.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules the local and cloud saves rest on.</summary>
public class SerializationTests
{
    public SerializationTests()
    {
        // xUnit creates a new instance for each test, so each test gets its own boot and its own
        // data folder.
        new TestGame().Boot();
    }

    [Fact]
    public void NestedSerializableValuesRoundTrip()
    {
        var info = new PlayerInfo();
        info.raceCombos.Multiply(BoosterType.Money);

        var data = info.Save();
        var loaded = new PlayerInfo();
        loaded.Load(data);

        // A nested object is saved as its own dictionary. The money booster doubles goldBonus to 2
        // and leaves fuelBonus at 1.
        Assert.IsType<Dictionary<string, object>>(data["raceCombos"]);
        Assert.Equal(2f, loaded.raceCombos.goldBonus);
        Assert.Equal(1f, loaded.raceCombos.fuelBonus);
    }

    [Fact]
    public void ListsOfItemsRoundTripAsTheirOwnType()
    {
        var car = (CarBuyableItem)DataModel.Inventory.CurrentCar.Clone();
        car.Slots[(int)BuyableItemType.Disk] = "DiskChrome";
        car.price.gold = 700;
        var stats = new RaceManager();
        stats.bestStats[0].coins = 11;

        var loadedCar = new CarBuyableItem();
        loadedCar.Load(car.Save());
        var loadedStats = new RaceManager();
        // The stats go through a JSON string so that Load sees what MiniJSON returns, not what
        // Save put in.
        loadedStats.Load(Facebook.MiniJSON.Json.Deserialize(Facebook.MiniJSON.Json.Serialize(stats.Save())) as Dictionary<string, object>);

        Assert.Equal("DiskChrome", loadedCar.GetIdInSlot(BuyableItemType.Disk));
        Assert.Equal(10, loadedCar.Slots.Count);
        Assert.Equal(700, loadedCar.price.gold);
        Assert.Equal(11, (int)loadedStats.bestStats[0].coins);
    }

    [Fact]
    public void ObscuredValuesAreSavedAsPlainNumbers()
    {
        var stats = new BestStats { distance = 3.25f, coins = 42 };

        var data = stats.Save();
        var loaded = new BestStats();
        loaded.Load(Facebook.MiniJSON.Json.Deserialize(Facebook.MiniJSON.Json.Serialize(data)) as Dictionary<string, object>);

        // The saved dictionary holds the obscured fields as a plain int 42 and float 3.25, so the
        // JSON carries readable numbers.
        Assert.Equal(42, data["coins"]);
        Assert.Equal(3.25f, data["distance"]);
        Assert.Equal(3.25f, (float)loaded.distance);
        Assert.Equal(42, (int)loaded.coins);
    }

    [Fact]
    public void EnumsAreSavedAsNumbersAndReadFromNumbersOrNames()
    {
        var combos = new CarBuyableItem { id = "CarX" };

        var data = combos.Save();
        // 4L stands in for a number as JSON returns it, and the test expects it to map to Vynil.
        // The string "Disk" is read by name.
        data["itemType"] = 4L;
        var fromNumber = new CarBuyableItem();
        fromNumber.Load(data);
        data["itemType"] = "Disk";
        var fromName = new CarBuyableItem();
        fromName.Load(data);

        Assert.Equal(BuyableItemType.Vynil, fromNumber.itemType);
        Assert.Equal(BuyableItemType.Disk, fromName.itemType);
    }

    [Fact]
    public void MissingKeysKeepTheirDefaultsAndUnknownKeysAreIgnored()
    {
        var country = new Country();
        // status success alone makes the country valid. lat is an extra key that must not break
        // the load, and city stays null because it is never given.
        country.Load(new Dictionary<string, object> { { "status", "success" }, { "lat", 1.5 } });

        Assert.True(country.IsValid);
        Assert.Null(country.city);
    }

    [Fact]
    public void LocalSaveIsTheDictionaryAsJsonUnderItsKey()
    {
        // Setting Gold writes the local save at once, with no explicit save call. The save is JSON
        // under playerInfo, where the number comes back as long.
        DataModel.PlayerInfo.Gold = 610;

        var saved = Facebook.MiniJSON.Json.Deserialize(PlayerPrefs.GetString("playerInfo")) as Dictionary<string, object>;

        Assert.Equal(610L, saved["gold"]);
    }
}
