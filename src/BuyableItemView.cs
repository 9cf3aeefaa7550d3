using UnityEngine;

/// <summary>
/// A scene-side view that wraps a shop item and applies it to a car for preview.
/// </summary>
public abstract class BuyableItemView : MonoBehaviourExt
{
	public Texture2D icon;
	public string label;
    /// <summary>
    /// Throws if BuyableItem is null.
    /// </summary>
    public string Id { get { return BuyableItem.id; } }
	public abstract BuyableItem BuyableItem { get; }

    /// <summary>
    /// Put the car in a fancy state for visualization
    /// </summary>
	public abstract void Preview(CarResources car, bool force = false);
}
