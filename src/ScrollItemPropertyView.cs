using UnityEngine;

/// <summary>
/// One row of a property list: caption, value and the money it earned.
/// </summary>
public class ScrollItemPropertyView : MonoBehaviour
{
    public UILabel captionLabel;
    public UILabel valueLabel;
    public UILabel moneyLabel;

    public void Init(ItemProperty property)
    {
        captionLabel.text = property.caption;
        valueLabel.text = property.value;
        moneyLabel.text = property.money ?? string.Empty;
    }
}
