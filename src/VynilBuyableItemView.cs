/*
 * Shop view for a vinyl decal. It loads the texture named by the item from Resources and applies
 * it to the car.
 */
using UnityEngine;

public class VynilBuyableItemView : BuyableItemView
{
    [SerializeField]
    private VynilBuyableItem buyableItem;

    public override BuyableItem BuyableItem
    {
        get { return buyableItem; }
    }

	public override void Preview (CarResources car, bool force = false)
	{
		string path = "Garage/Vynil/Textures/" + buyableItem.textureName;
		// Resources.Load returns null when nothing exists at the path. The as cast also gives null
		// if the asset is not a Texture2D.
		Texture2D texture = Resources.Load(path) as Texture2D;

        MaterialManager.ChangeVynil(car, texture);
	}
}
