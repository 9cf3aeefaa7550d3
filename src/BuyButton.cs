using ObreDor;
using UnityEngine;

/// <summary>
/// Buys the chosen item, or fits it (or chooses the car) when it is owned, and keeps the shown
/// car as the player's car. Shows the item's price and its properties.
/// </summary>
public class BuyButton : MonoBehaviour
{
    public static BuyButton Instance { get; private set; }

    public UILabel priceLabel;
    public ItemPropertyView[] properties;

    private BuyableItem item;

    private void Awake()
    {
        Instance = this;
    }

    public void Init(BuyableItem item)
    {
        this.item = item;
        var inventory = DataModel.Inventory;
        if (!inventory.IsInInventory(item))
        {
            priceLabel.text = item.price.gold.ToString();
        }
        else
        {
            priceLabel.text = inventory.IsInstalled(item) ? "Installed" : "Install";
        }
        var rows = item.GetProperties();
        for (int i = 0; i < properties.Length; i++)
        {
            properties[i].SetActive(i < rows.Count);
            if (i < rows.Count)
            {
                properties[i].Init(Localization.Get(rows[i].caption), Localization.Get(rows[i].value));
            }
        }
    }

    private void OnClick()
    {
        if (item == null)
        {
            return;
        }
        var inventory = DataModel.Inventory;
        var car = GarageCarController.Instance.currentCar;
        if (item.itemType != BuyableItemType.Car)
        {
            // A part is bought for the car shown, which must be owned; it becomes the current car
            // so that the purchase is recorded on it.
            if (!inventory.IsCarInInventory(car.Id))
            {
                return;
            }
            inventory.SaveCarProperties();
        }
        var result = inventory.Purchase(item);
        if (result == PurchaseResult.NotEnoughGold)
        {
            Windows.Show(Windows.WindowType.NotEnoughMoney);
            return;
        }
        if (result != PurchaseResult.Success && result != PurchaseResult.AlreadyInInventory)
        {
            Windows.Show(Windows.WindowType.OkWindow);
            return;
        }
        if (item.itemType != BuyableItemType.Car)
        {
            car.Apply(item);
        }
        inventory.SaveCarProperties();
        inventory.MarkAsChanged();
        Init(item);
    }
}
