/*
 * Checks ownership and car stat rules directly on the data model, without clicking through the
 * shop. The constructor boots a fresh game, and Item fetches each entry by id from GarageManager's
 * catalogue.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>The rules purchases and car stats rest on.</summary>
public class ShopRulesTests
{
    public ShopRulesTests()
    {
        new TestGame().Boot();
    }

    static BuyableItem Item(string id) { return GarageManager.Instance.GetItem(id).BuyableItem; }

    [Fact]
    public void OwnershipIsPerCarForPartsAndGlobalForCarsAndUpgrades()
    {
        var inventory = DataModel.Inventory;
        // There is gold enough for all three purchases, so each one should go through.
        DataModel.PlayerInfo.Gold = 10000;
        inventory.Purchase(Item("ColorRed"));
        inventory.Purchase(Item("UpgradeTurbo"));
        var second = (CarBuyableItem)Item("CarMustang");
        inventory.Purchase(second);

        Assert.True(inventory.IsInInventory(Item("ColorRed")));
        Assert.True(inventory.IsInInventory(second));
        Assert.True(inventory.IsInInventory(Item("UpgradeTurbo")));
        Assert.False(inventory.IsInInventory(Item("VynilFlames")));
        // The colour was bought while the Corvette was current, so it is not in the Mustang's
        // bought list.
        Assert.DoesNotContain("ColorRed", second.boughtItemsId);
    }

    [Fact]
    public void SlotsArePaddedToTenAndFittedItemsAddTheirBonuses()
    {
        var car = new CarBuyableItem { itemBonus = 1.1f, buyableItemIds = new List<string>(), boughtItemsId = new List<string>() };
        var saved = car.Save();
        // Saved slots with only two entries are padded to 10 on load.
        saved["slots"] = new List<object> { "", "ColorRed" };
        car.Load(saved);

        Assert.Equal(10, car.Slots.Count);
        Assert.Equal(100f, car.Fuel);
        car.Slots[(int)BuyableItemType.Disk] = "DiskChrome";
        car.Slots[(int)BuyableItemType.Vynil] = "VynilStripes";
        Assert.Equal(100f, car.Fuel);
        // Filling Slots leaves Fuel at 100 until ResetStats recomputes the stats. With three items
        // fitted, fuel becomes 120, health 150, and the bonus 1.1 + 0.2 = 1.3.
        car.ResetStats();
        Assert.Equal(120f, car.Fuel, 3);
        Assert.Equal(150f, car.Health, 3);
        Assert.Equal(1.1f + 0.05f + 0.05f + 0.1f, car.CarBonus, 3);
    }
}
