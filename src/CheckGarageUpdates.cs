/*
 * On Start, shows the icon only when GarageItemsObserver's CheckUpdates returns true.
 */
using UnityEngine;

public class CheckGarageUpdates : MonoBehaviour
{
    public GameObject icon;

    private void Start()
    {
        var needShow = GarageItemsObserver.Instance.CheckUpdates();
        icon.SetActive(needShow);
    }
}
