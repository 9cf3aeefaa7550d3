/*
 * Handles a car in the garage: it previews the car, writes an item's id into the car's slot for
 * that item's type, and on revert previews again whatever the slot now holds.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarBuyableItemView : BuyableItemView
{
	[SerializeField]
	private CarBuyableItem car;
	public CarResources carResources;

	public override BuyableItem BuyableItem
	{
		get { return car; }
	}

	public CarBuyableItem CarBuyableItem
	{
		get { return car; }
		set { car = value; }
	}

	public override void Preview(CarResources carResource, bool force = false)
	{
		// The inventory's car with this Id is preferred; if none exists, the serialized car is
		// previewed instead.
		CarBuyableItem item = DataModel.Inventory.GetCar(Id);

		if (item == null)
			item = CarBuyableItem;

		GarageCarController.Instance.PreviewCar(this, item);
	}

	public void Apply(BuyableItem item)
	{
		List<string> slots = car.Slots;
		// The item type, cast to int, is the slot index, so each type has one slot.
		slots[(int)item.itemType] = item.id;
		car.ResetStats();
	}

	public void Revert(BuyableItem item)
	{
		List<string> slots =  car.Slots;
		int idx = (int)item.itemType;
		
		string currentId = slots[idx];

		// Nothing to revert when the slot already holds this item's id.
		if (currentId == item.id)
			return;

		BuyableItemView prev = GarageManager.Instance.GetItem(currentId);

		if (prev == null)
		{
			// Nothing is fitted in this slot: the car is shown afresh, without the preview.
			GarageCarController.Instance.PreviewCar(GarageManager.Instance.GetCar(Id), car);
			return;
		}

		// Previews the view found for the id currently in the slot.
		prev.Preview(carResources, false);
	}
}
