using UnityEngine;

/// <summary>
/// A cell of the shop's list, holding its item.
/// </summary>
public class ScrollItemView : MonoBehaviour
{
    public BuyableItemView item;
}
