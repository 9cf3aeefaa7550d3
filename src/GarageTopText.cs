/*
 * Writes a car view's label into the top label through a static entry point. The instance is
 * registered in Awake and cleared in OnDestroy, so calls work only while one exists.
 */
using UnityEngine;

public class GarageTopText : MonoBehaviour
{
    [SerializeField]
    private UILabel carLabel;

    private static GarageTopText instance;
    
    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public static void UpdateView(BuyableItemView item)
    {
        // Null and non-car views are ignored, so the label keeps the last car shown.
        if (item == null)
        {
            return;
        }
        if (item.BuyableItem.itemType != BuyableItemType.Car)
        {
            return;
        }
        instance.carLabel.text = item.label;
    }

    public static void RevertView()
    {
        // Restores the label by looking up the view for the inventory's current car.
        CarBuyableItem currentCar = DataModel.Inventory.CurrentCar;
        CarBuyableItemView car = GarageManager.Instance.GetCar(currentCar.id);
        UpdateView(car);
    }
}
