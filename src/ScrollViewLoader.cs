/*
 * Fills the shop list for one item type with cells cloned from cellPrefab, keeping only the items
 * usable on the shown car, then selects one. Select previews the item on the shown car, updates
 * the top text, marks the item seen and hands the buy button its item.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The shop's list of the items of one type that fit the shown car. The chosen cell is previewed
/// on the car, marked seen and offered by the buy button.
/// </summary>
public class ScrollViewLoader : MonoBehaviour
{
    public Transform grid;
    public ScrollItemView cellPrefab;

    private ScrollItemView centered;

    public void LoadItems(BuyableItemType type)
    {
        Unload();
        var car = GarageCarController.Instance.currentCar.CarBuyableItem;
        var cells = new List<ScrollItemView>();
        ScrollItemView fitted = null;
        foreach (var view in GarageManager.Instance.GetItems(type).Where(view => view.BuyableItem.CanBeUsed(car.id)))
        {
            var cell = (ScrollItemView)Instantiate(cellPrefab);
            cell.gameObject.name = view.Id;
            cell.transform.parent = grid;
            cell.item = view;
            cell.loader = this;
            cell.label.text = view.label;
            cells.Add(cell);
            // A cell counts as fitted when it is the shown car or one of its slot items; when
            // several match, the last one is kept.
            if (view.Id == car.id || car.Slots.Contains(view.Id))
            {
                fitted = cell;
            }
        }
        var first = fitted ?? cells.FirstOrDefault();
        if (first != null)
        {
            Select(first);
        }
    }

    public ScrollItemView CenterScrollItemView()
    {
        return centered;
    }

    public void Select(ScrollItemView cell)
    {
        centered = cell;
        var view = cell.item;
        view.Preview(GarageCarController.Instance.currentCar.carResources);
        GarageTopText.UpdateView(view);
        GarageItemsObserver.Instance.MarkAsWatched(view.Id);
        // For a car, the buy button gets the item of the shown car rather than the list entry.
        var item = view.BuyableItem.itemType == BuyableItemType.Car ? GarageCarController.Instance.currentCar.CarBuyableItem : view.BuyableItem;
        BuyButton.Instance.Init(item);
    }

    public void Unload()
    {
        centered = null;
        // Destroy takes effect at the end of the frame, so cells from a load that follows sit
        // beside the old ones until then.
        foreach (Transform cell in grid)
        {
            Destroy(cell.gameObject);
        }
    }
}
