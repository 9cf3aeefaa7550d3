/*
 * Drives the car shop through its scene. OpenShop boots a game, sets the gold and clicks the
 * garage button, and each test then clicks types, list cells and Buy and checks the gold, the
 * inventory and the car on show. The shown car is GarageCarController's currentCar, a preview that
 * can differ from DataModel.Inventory.CurrentCar until something is bought or installed. Some
 * tests end by starting a race from the start menu, or by booting again on the same data folder,
 * to see that a purchase carried over.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The car shop's jobs, through the carShop scene as the start builds it.</summary>
public class ShopTests
{
    /// <summary>
    /// These helpers read the current singletons on every use, so they reflect the scene after each
    /// click.
    /// </summary>
    static int Gold { get { return DataModel.PlayerInfo.Gold; } }
    static CarBuyableItemView Shown { get { return GarageCarController.Instance.currentCar; } }
    static bool Badge(string path) { return GameHost.Find(path + "/New").activeSelf; }

    static TestGame OpenShop(int gold = 500)
    {
        var game = new TestGame().Boot();
        DataModel.PlayerInfo.Gold = gold;
        game.Run("click UI/Garage", "frames 1");
        return game;
    }

    [Fact]
    public void TheShopShowsTheCurrentCarWithItsItemsAndBadgesForNewItems()
    {
        var game = new TestGame().Boot();
        // A fresh boot shows the garage badge. It is gone once every type has been opened and the
        // shop has been left.
        Assert.True(Badge("UI/Garage"));
        // The colour is written straight into the current car's slot before the shop opens, so the
        // shop must draw it: the body's red channel reads 0.9.
        DataModel.Inventory.CurrentCar.Slots[(int)BuyableItemType.Color] = "ColorRed";

        game.Run("click UI/Garage", "frames 1");
        Assert.Equal("carShop", Application.loadedLevelName);
        Assert.Equal("CarCorvette", Shown.Id);
        Assert.Equal("Corvette", TestGame.Label("UI/TopText/Label"));
        Assert.Equal(0.9f, Shown.carResources.bodyMaterial.color.r, 2);
        Assert.True(Badge("UI/Types/Car") && Badge("UI/Types/Color"));

        // Opening each type and clicking one of its cells clears the Car, Color and Disk badges
        // after Back.
        game.Run("click UI/Types/Car", "click UI/List/Cells/CarMustang", "click UI/Types/Color", "click UI/List/Cells/ColorBlue",
            "click UI/Types/Disk", "click UI/List/Cells/DiskChrome", "click UI/Types/Vynil", "click UI/List/Cells/VynilStripes",
            "click UI/Types/Upgrade", "click UI/List/Cells/UpgradeTurbo", "click UI/Back", "frames 1");
        Assert.False(Badge("UI/Types/Car") || Badge("UI/Types/Color") || Badge("UI/Types/Disk"));
        game.Run("click UI/Back", "frames 1");
        Assert.False(Badge("UI/Garage"));
    }

    [Fact]
    public void ChoosingAnItemPreviewsItAndTheBuyButtonOffersIt()
    {
        var game = OpenShop();

        game.Run("click UI/Types/Color", "seconds 1");
        Assert.True(GameHost.Find("UI/List").activeSelf);
        // Opening colours lists ColorRed as the only active cell and previews it at once, with
        // price 300 and a single property, Bonus +5%.
        Assert.Equal(new[] { "ColorRed" }, GameHost.Find("UI/List/Cells").GetComponentsInChildren<ScrollItemView>(false).Select(c => c.name));
        Assert.Equal(0.9f, Shown.carResources.bodyMaterial.color.r, 2);
        Assert.Equal("300", TestGame.Label("UI/Buy/Price"));
        Assert.Equal("Bonus", TestGame.Label("UI/Buy/Property0"));
        Assert.Equal("+5%", TestGame.Label("UI/Buy/Value0"));
        Assert.False(GameHost.Find("UI/Buy/Property1").activeSelf);
        // Opening the type also marks the item as watched in GarageItemsObserver.
        Assert.True(GarageItemsObserver.Instance.GetItem("ColorRed").watched);

        game.Run("click UI/Types/Disk", "frames 1");
        Assert.Equal("DiskChrome(Clone)", Shown.carResources.carVisuals.MeshFL.name);
        game.Run("click UI/Types/Vynil", "click UI/List/Cells/VynilStripes");
        Assert.Equal("Stripes", Shown.carResources.bodyMaterial.mainTexture.name);
        game.Run("click UI/Types/Car", "click UI/List/Cells/CarMustang");
        Assert.Equal("CarMustang", Shown.Id);
        Assert.Equal("3000", TestGame.Label("UI/Buy/Price"));
        // Previewing the Mustang changes the shown car and the price to 3000 but leaves the
        // inventory's current car as the Corvette.
        Assert.Equal("CarCorvette", DataModel.Inventory.CurrentCar.id);
    }

    [Fact]
    public void BuyingTakesTheGoldOwnsAndFitsTheItemAndKeepsTheCar()
    {
        var game = OpenShop(1000);

        // Buy spends 300 of 1000 on the preselected red and fits it on the current car, and the
        // shown car stays the same object as the current car. A second Buy on an installed item
        // charges nothing.
        game.Run("click UI/Types/Color", "click UI/Buy");

        Assert.Equal(700, Gold);
        Assert.Equal("ColorRed", DataModel.Inventory.CurrentCar.GetIdInSlot(BuyableItemType.Color));
        Assert.Contains("ColorRed", DataModel.Inventory.CurrentCar.boughtItemsId);
        Assert.Same(Shown.CarBuyableItem, DataModel.Inventory.CurrentCar);
        Assert.Equal("Installed", TestGame.Label("UI/Buy/Price"));
        game.Run("click UI/Buy");
        Assert.Equal(700, Gold);
    }

    [Fact]
    public void APartIsBoughtOnlyForAnOwnedCarAndRecordedOnTheCarShown()
    {
        var game = OpenShop(3500);
        game.Run("click UI/Buy", "click UI/Types/Car", "click UI/List/Cells/CarMustang", "click UI/Types/Color", "click UI/Buy");
        // None of these clicks charge anything. Gold stays at 3500 and the Mustang stays unowned,
        // so a colour is not sold while an unowned car is shown.
        Assert.Equal(3500, Gold);
        Assert.Equal("CarCorvette", DataModel.Inventory.CurrentCar.id);
        Assert.False(DataModel.Inventory.IsCarInInventory("CarMustang"));

        game.Run("click UI/Types/Car", "click UI/List/Cells/CarMustang", "click UI/Buy", "click UI/List/Cells/CarCorvette", "click UI/Types/Color", "click UI/Buy", "click UI/Buy");
        // 3500 - 3000 - 300 = 200, so exactly one car and one colour were charged. The colour
        // lands on the Corvette, the car shown at that point.
        Assert.Equal(200, Gold);
        Assert.Equal("ColorRed", DataModel.Inventory.GetCar("CarCorvette").GetIdInSlot(BuyableItemType.Color));
        Assert.Equal("CarCorvette", DataModel.Inventory.CurrentCar.id);
    }

    [Fact]
    public void WithoutTheGoldOrTheLevelNothingIsCharged()
    {
        var game = OpenShop(1000);

        game.Run("click UI/Types/Disk", "click UI/List/Cells/DiskSport", "click UI/Buy", "frames 1");
        Assert.Equal("OkWindow(Clone)", ObreDor.Windows.GetLastWindow().name);
        // Buying DiskSport opens an OkWindow instead, and the disk slot stays empty.
        Assert.Equal("", DataModel.Inventory.CurrentCar.GetIdInSlot(BuyableItemType.Disk));

        // Escape closes that window. The Mustang at 3000 against 1000 gold then opens
        // NotEnoughMoney and changes nothing.
        game.Run("keydown Escape", "keyup Escape", "frames 1", "click UI/Types/Car", "click UI/List/Cells/CarMustang", "click UI/Buy", "frames 1");
        Assert.Equal("NotEnoughMoney(Clone)", ObreDor.Windows.GetLastWindow().name);
        Assert.False(DataModel.Inventory.IsCarInInventory("CarMustang"));
        Assert.Equal(1000, Gold);
    }

    [Fact]
    public void AnOwnedCarIsChosenWithoutChargeAndAnUpgradeMultipliesTheCombos()
    {
        var game = OpenShop(6000);

        game.Run("click UI/Types/Car", "click UI/List/Cells/CarMustang", "click UI/Buy");
        Assert.Equal(3000, Gold);
        Assert.Equal("CarMustang", DataModel.Inventory.CurrentCar.id);
        game.Run("click UI/List/Cells/CarCorvette");
        // Buying the Mustang makes it current at once. The owned Corvette then shows Install
        // rather than a price, and Buy switches back to it for free.
        Assert.Equal("Install", TestGame.Label("UI/Buy/Price"));
        game.Run("click UI/Buy");
        Assert.Equal(3000, Gold);
        Assert.Equal("CarCorvette", DataModel.Inventory.CurrentCar.id);

        game.Run("click UI/Types/Upgrade", "click UI/List/Cells/UpgradeTurbo", "click UI/Buy");
        // The turbo costs 2500, taking gold from 3000 to 500, and doubles goldBonus. A race
        // started afterwards carries the 2 in its raceCombos.
        Assert.Equal(500, Gold);
        Assert.Equal(2f, DataModel.PlayerInfo.raceCombos.goldBonus);
        game.Run("load StartMenu", "click UI/Start", "frames 1");
        Assert.Equal(2f, Race.raceCombos.goldBonus);
    }

    [Fact]
    public void FittedItemsBonusesReachTheNextRace()
    {
        var game = OpenShop(5000);
        // Disk, vynil and colour are each bought and fitted on the current car.
        game.Run("click UI/Types/Disk", "click UI/Buy", "click UI/Types/Vynil", "click UI/Buy", "click UI/Types/Color", "click UI/Buy");

        game.Run("load StartMenu", "click UI/Start", "frames 1");

        Assert.Equal(120f, TestGame.Race.StartingFuel, 3);
        Assert.Equal(120f, TestGame.Race.StartingHealth, 3);
        Assert.Equal(1.15f, TestGame.Race.car.CarBonus, 3);
        game.Run("seconds 2");
        // Points with bonus stay at Points x 1.15. For example, 100 points give 115.
        Assert.Equal((float)TestGame.Race.Points * 1.15f, (float)TestGame.Race.PointsWithBonus, 2);
    }

    [Fact]
    public void BackClosesTheWindowThenUndoesThePreviewThenLeaves()
    {
        var game = OpenShop();
        game.Run("click UI/Types/Vynil", "click UI/Back", "frames 1");
        // Back after opening vynils takes the preview off again, leaving the body with no texture.
        Assert.Null(Shown.carResources.bodyMaterial.mainTexture);
        game.Run("click UI/Types/Car", "click UI/List/Cells/CarMustang", "click UI/Buy", "frames 1");

        // The first Escape closes the NotEnoughMoney window and keeps the Mustang preview. The
        // second Escape reverts the preview to the Corvette and closes the list, and only after
        // that does Back leave for StartMenu.
        game.Run("keydown Escape", "keyup Escape", "frames 1");
        Assert.Null(ObreDor.Windows.GetLastWindow());
        Assert.Equal("CarMustang", Shown.Id);
        game.Run("keydown Escape", "keyup Escape", "frames 1");
        Assert.Equal("CarCorvette", Shown.Id);
        Assert.False(GameHost.Find("UI/List").activeSelf);
        game.Run("click UI/Back");
        Assert.Equal("StartMenu", Application.loadedLevelName);
    }

    [Fact]
    public void PinchingZoomsTheCameraAndHidesTheHudThenShowsItAgain()
    {
        var game = OpenShop();
        var orbit = GameHost.Find("Main Camera").GetComponent<cameraOrbitGarage>();

        // The two fingers spread from 100,100 and 120,120 to 50,50 and 300,300. The camera eases
        // from 23 to 15, so it is partway after 0.6 seconds and at 15 after 1.4, with the type
        // buttons hidden and the logo shown.
        game.Run("pinch 100 100 120 120 50 50 300 300", "seconds 0.6");
        Assert.InRange(orbit.distance, 15.1f, 22.9f);
        game.Run("seconds 0.8");
        Assert.Equal(15f, orbit.distance);
        Assert.False(GameHost.Find("UI/Types").activeSelf);
        Assert.True(GameHost.Find("UI/Logo").activeSelf);

        // The G key undoes the zoom: distance returns to 23 within 1.4 seconds, and the HUD and
        // logo swap back.
        game.Run("keydown G", "seconds 1.4");
        Assert.Equal(23f, orbit.distance);
        Assert.True(GameHost.Find("UI/Types").activeSelf && GameHost.Find("UI/Back").activeSelf);
        Assert.False(GameHost.Find("UI/Logo").activeSelf);
    }

    [Fact]
    public void WhatWasBoughtAndFittedIsThereAfterARestart()
    {
        var game = OpenShop(1000);
        game.Run("click UI/Types/Disk", "click UI/Buy");

        // Booting again on the same DataPath acts as a restart. 1000 less 400 for the chrome disk
        // leaves 600, and the disk is still fitted and owned.
        game.Boot();

        Assert.Equal(600, Gold);
        Assert.Equal("DiskChrome", DataModel.Inventory.CurrentCar.GetIdInSlot(BuyableItemType.Disk));
        Assert.True(DataModel.Inventory.IsItemInInventory("DiskChrome"));
    }
}
