// The car shop ("carShop"), with blank placeholder art: the shown car, the item-type buttons with
// their badges, the list of items with the buy button, the back button and the orbiting camera.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Creates the shop's objects in code and wires their references; later lines read components
    /// that earlier lines add, so the order of the steps matters.
    /// </summary>
    static void CarShop()
    {
        var ui = Node("UI");
        var gold = Add<MoneyObserver>("Gold", ui.transform);
        gold.goldLabel = Label("Label", gold.transform);
        gold.gameObject.AddComponent<Showable>();
        var coins = Add<CoinsBuyButton>("Coins", ui.transform);
        coins.key = "coins_pack_1";
        var top = Add<GarageTopText>("TopText", ui.transform);
        // carLabel is filled by its name through SetSerialized rather than as a public field.
        SetSerialized(top, "carLabel", Label("Label", top.transform));

        var list = Add<TestShow>("List", ui.transform);
        var loader = list.gameObject.AddComponent<ScrollViewLoader>();
        loader.grid = Node("Cells", list.transform).transform;
        // The cell prefab is made once; ScrollViewLoader clones it for each item and writes
        // cell.label.text, so the label must be set here.
        loader.cellPrefab = Prefab(() =>
        {
            var cell = Node("Cell").AddComponent<ScrollItemView>();
            cell.label = Label("Label", cell.transform);
            return cell.gameObject;
        }).GetComponent<ScrollItemView>();
        var buy = Add<BuyButton>("Buy", ui.transform);
        buy.priceLabel = Label("Price", buy.transform);
        // Three property rows: BuyButton.Init hides those past the item's property count, so at
        // most three properties show.
        buy.properties = Enumerable.Range(0, 3).Select(i => new ItemPropertyView
        {
            name = Label("Property" + i, buy.transform), val = Label("Value" + i, buy.transform)
        }).ToArray();
        list.gameObject.SetActive(false);

        var types = Node("Types", ui.transform);
        types.AddComponent<Showable>();
        // One type button for each BuyableItemType value, each carrying its badge with a "New"
        // icon; the badges are collected for the back button.
        var badges = Enum.GetValues(typeof(BuyableItemType)).Cast<BuyableItemType>().Select(type =>
        {
            var button = Add<ScrollViewLoaderClick>(type.ToString(), types.transform);
            button.itemType = type;
            button.scrollViewLoader = loader;
            button.showBuyable = list;
            var badge = button.gameObject.AddComponent<CheckCarShopUpdates>();
            badge.itemType = type;
            badge.icon = Node("New", button.transform);
            return badge;
        }).ToArray();

        var back = Add<ButtonHide>("Back", ui.transform);
        back.testShow = list;
        back.scrollView = loader;
        back.carShopUpdates = badges;
        back.gameObject.AddComponent<Showable>();
        SetSerialized(ui.AddComponent<CarShopBackButton>(), "backButton", back.gameObject);
        var logo = Add<Showable>("Logo", ui.transform);
        logo.gameObject.SetActive(false);

        var spot = Add<GarageCarController>("Garage");
        Add<GarageShadowBob>("Shadow", spot.transform).yCoord = 0;

        var camera = Node("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // The orbit target is the garage spot, under which GarageCarController places the shown
        // car at local zero.
        camera.AddComponent<cameraOrbitGarage>().target = spot.transform;
        var zoom = camera.AddComponent<GUI_CameraStateSwitcher>();
        // These Showables were added by earlier steps; moving those steps below this line would
        // leave nulls here. The logo is kept apart as LogoTexture.
        zoom.GuiElements = new[] { types.GetComponent<Showable>(), gold.GetComponent<Showable>(), back.GetComponent<Showable>() };
        zoom.LogoTexture = logo;
    }
}
