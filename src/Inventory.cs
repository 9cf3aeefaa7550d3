/*
 * Tracks the player's owned cars, owned upgrades and selected car, and answers ownership and
 * installation queries for shop items. Cars are matched by id in boughtCars, upgrades by id in the
 * upgrades list, and other item kinds against the current car's boughtItemsId or Slots. Purchase
 * checks ownership first, then level and price through TryToPurchase, and records the item only on
 * Success. AddCar and AddUpgrade call MarkAsChanged, which flags the data model as changed and
 * saves locally under the "inventory" key.
 */
#pragma warning disable
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Inventory : MonoBehaviour, ISaveable, ISerializable
{
    [SerializeField]
    private CarBuyableItem currentCar;
    public event Action<CarBuyableItem> CarChangedEvent;

    public List<CarBuyableItem> boughtCars;

    public List<string> upgrades = new List<string>();

    public void ResetInventory()
    {
        // CurrentCar is set first, which fires CarChangedEvent, and then boughtCars is rebuilt to
        // hold only that one car.
        var defaultCar = AssetsLoader.LoadCar("CarCorvette");
        var carItem = defaultCar.CarBuyableItem.Clone() as CarBuyableItem;
        CurrentCar = carItem;
        boughtCars = new List<CarBuyableItem>() { CurrentCar };
    }

    public CarBuyableItem CurrentCar
    {
        get { return currentCar; }
        // Raises CarChangedEvent on every assignment, even when the same car is assigned again;
        // nothing is raised if no listener is subscribed.
        private set
        {
            currentCar = value;
            if (CarChangedEvent != null)
            {
                CarChangedEvent(currentCar);
            }

        }
    }

    public CarBuyableItem GetCar(string carID)
    {
        // Returns null when no owned car has this id; if ids repeat, the first match wins.
        return boughtCars.FirstOrDefault(carItem => carItem.id == carID);
    }

    public bool IsGloballyInInventory(string id)
    {
        return IsCarInInventory(id) || IsItemInInventory(id);
    }

    public bool IsItemInInventory(string id)
    {
        // Checks the Slots of every owned car, not just the current one.
        return boughtCars.Any(car => car.Slots.Contains(id));
    }

    public void AddCar(CarBuyableItem car)
    {
        // A car whose id is already owned is ignored, so no save is triggered.
        if (IsCarInInventory(car.id)) return;
        boughtCars.Add(car);
        MarkAsChanged();
    }

	public void AddUpgrade(string id)
    {
        if (IsUpgradeInInventory(id)) return;
        upgrades.Add(id);
        MarkAsChanged();
    }

    public bool IsCarInInventory(string carID)
    {
        return boughtCars.Any(carItem => carItem.id == carID);
    }

    public bool IsUpgradeInInventory(string id)
    {
        return upgrades.Contains(id);
    }

    public bool IsInInventory(BuyableItem item)
    {
        if (item.itemType == BuyableItemType.Car)
        {
            return IsCarInInventory(item.id);
        }
        if (item.itemType == BuyableItemType.Upgrade)
        {
            return IsUpgradeInInventory(item.id);
        }
        // Items that are neither cars nor upgrades count as owned only if the current car's
        // boughtItemsId holds their id.
        return CurrentCar.boughtItemsId.Contains(item.id);
    }
	
	public bool IsInstalled( BuyableItem item )
	{
		if (item.itemType == BuyableItemType.Car) {
			return CurrentCar.id == item.id;
		}
		return CurrentCar.Slots.Contains(item.id);
	}

    public void BuyCar(CarBuyableItem car)
    {
        if (!IsInInventory(car))
        {
            boughtCars.Add(car);
        }
    }

    public void SaveCarProperties()
    {
        // The garage car becomes current and replaces the owned entry with the same id. If no id
        // matches, boughtCars is left unchanged, but stats are still reset.
        CarBuyableItem garageCar = GarageCarController.Instance.currentCar.CarBuyableItem;
        CurrentCar = garageCar;
        for (int i = 0; i < boughtCars.Count; i++)
        {
            if (garageCar.id == boughtCars[i].id)
            {
                boughtCars[i] = garageCar;
                break;
            }
        }
        CurrentCar.ResetStats();
    }

    public PurchaseResult Purchase(BuyableItem item)
    {
        // Every result other than Success returns before anything is recorded, so a failed
        // purchase leaves the inventory untouched.
        if (IsInInventory(item)) return PurchaseResult.AlreadyInInventory;
        var result = TryToPurchase(item);
        if (result != PurchaseResult.Success) return result;
        if (item.itemType == BuyableItemType.Car)
        {
            boughtCars.Add(item as CarBuyableItem);
        }
        else
        {
            // Any non-car item is recorded on the current car's boughtItemsId.
            CurrentCar.boughtItemsId.Add(item.id);
        }
        item.MarkAsBought();
        return result;
    }

    private PurchaseResult TryToPurchase(BuyableItem item)
    {
        // The level is checked before the price, so price.Buy is never reached when MinLevelOk is
        // false.
        if (!item.MinLevelOk)
        {
            return PurchaseResult.LowLevel;
        }
        Price price = item.price;
        return price.Buy();
    }

    #region SaveLoad

    public Dictionary<string, object> Save()
    {
        return this.SimpleSerialize();
    }

    public void Load(Dictionary<string, object> data)
    {
        this.LoadFromDictionary(data);
    }

    public string SaveLocal()
    {
        return this.SaveLocal("inventory");
    }

    public void LoadFromLocal()
    {
        this.LoadFromLocal("inventory");
    }

    #endregion

    public void MarkAsChanged()
    {
        DataModel.dataModelChanged = true;
        SaveLocal();
    }
}
