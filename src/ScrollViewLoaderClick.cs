/*
 * On click, loads items of itemType into the scroll view and then calls Show on showBuyable.
 */
using UnityEngine;

public class ScrollViewLoaderClick : MonoBehaviour
{
    public ScrollViewLoader scrollViewLoader;
    public BuyableItemType itemType;
    public TestShow showBuyable;

    private void OnClick()
    {
        scrollViewLoader.LoadItems(itemType);
        showBuyable.Show();
    }
}
