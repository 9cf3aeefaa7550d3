using UnityEngine;

/// <summary>
/// A cell of the shop's list, holding its item; clicking it chooses the item.
/// </summary>
public class ScrollItemView : MonoBehaviour
{
    public BuyableItemView item;
    public ScrollViewLoader loader;
    public UILabel label;

    private void OnClick()
    {
        loader.Select(this);
    }
}
