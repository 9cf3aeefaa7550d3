/*
 * Adds car compatibility to items fitted onto cars.
 */
using System;
using System.Linq;

public abstract class PartBuyableItem : BuyableItem
{
	public string[] carIds;
	public bool universal;

	public override bool CanBeUsed (string carId)
	{
		// When universal is true, carIds is never read.
		return universal || carIds.Contains (carId);
	}
}
