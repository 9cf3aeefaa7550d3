using UnityEngine;

/// <summary>
/// Buys or fits the item chosen in the shop.
/// </summary>
public class BuyButton : MonoBehaviour
{
    public static BuyButton Instance { get; private set; }

    public void Init(BuyableItem item) { throw new System.NotImplementedException(); }
}
