/*
 * Starts a purchase, through MoneyManager, of the product whose id is stored in key.
 */
using UnityEngine;

public class CoinsBuyButton : MonoBehaviour
{
    public string key;

    public UILabel costLabel;
    
    public void OnClick()
    {
        MoneyManager.Instance.Purchase(key);
    }
}
