using UnityEngine;

/// <summary>
/// The car shown in the shop.
/// </summary>
public class GarageCarController : MonoBehaviour
{
    public static GarageCarController Instance { get; private set; }

    public CarBuyableItemView currentCar;

    public void PreviewCar(CarBuyableItemView view, CarBuyableItem item) { throw new System.NotImplementedException(); }

    public void RevertBack() { throw new System.NotImplementedException(); }
}
