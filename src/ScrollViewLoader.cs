using UnityEngine;

/// <summary>
/// The shop's list of items of one type.
/// </summary>
public class ScrollViewLoader : MonoBehaviour
{
    public void LoadItems(BuyableItemType type) { throw new System.NotImplementedException(); }

    public ScrollItemView CenterScrollItemView() { throw new System.NotImplementedException(); }

    public void Unload() { throw new System.NotImplementedException(); }
}
