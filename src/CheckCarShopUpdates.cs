/*
 * On Start, and whenever Init is called again, shows the icon only if GarageItemsObserver reports
 * new items of itemType.
 */
using UnityEngine;

public class CheckCarShopUpdates : MonoBehaviour
{
    public GameObject icon;
    public BuyableItemType itemType;

    private void Start()
    {
        Init();
    }

    public void Init()
    {
        bool needShow = GarageItemsObserver.Instance.IsNewItemsFound(itemType);
        icon.SetActive(needShow);
    }
}
