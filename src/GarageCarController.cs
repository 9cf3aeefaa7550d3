using UnityEngine;

/// <summary>
/// The car shown in the shop: the player's current car with its fitted items, or the car being
/// previewed.
/// </summary>
public class GarageCarController : MonoBehaviour
{
    public static GarageCarController Instance { get; private set; }

    public CarBuyableItemView currentCar;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        RevertBack();
        GarageTopText.RevertView();
    }

    /// <summary>
    /// Shows the car of the view with the item's fitted parts; the item is what a purchase buys.
    /// </summary>
    public void PreviewCar(CarBuyableItemView view, CarBuyableItem item)
    {
        if (currentCar != null)
        {
            Destroy(currentCar.gameObject);
        }
        currentCar = (CarBuyableItemView)Instantiate(view);
        currentCar.transform.parent = transform;
        currentCar.transform.localPosition = Vector3.zero;
        // The shown car is painted on a copy of its material, so a preview leaves the shop's entry
        // as it is.
        currentCar.carResources.bodyMaterial = new Material(currentCar.carResources.bodyMaterial);
        // A car not owned is shown as a copy of the shop's entry, which stays as it is.
        currentCar.CarBuyableItem = item == view.CarBuyableItem ? (CarBuyableItem)item.Clone() : item;
        currentCar.CarBuyableItem.Preview(currentCar.carResources);
    }

    /// <summary>
    /// Shows the player's current car again.
    /// </summary>
    public void RevertBack()
    {
        var car = DataModel.Inventory.CurrentCar;
        PreviewCar(GarageManager.Instance.GetCar(car.id), car);
    }
}
