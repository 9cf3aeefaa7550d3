/*
 * Static hooks for gameplay and purchase analytics events. Nearly every body is empty, so those
 * calls do nothing. Only the final distance and final points reports pass their totals on,
 * forwarding them to SocialPlayer.
 */
using UnityEngine;

public class GameAnalyticsEvents
{
	public static void BuyTrassa(string level)
	{
	}

	public static void BoughtBooster(BoosterType booster)
	{

	}

	public static void ShowVip()
	{
		
	}

	public static void BuyVip()
	{
	}

	public static void Buy(UpgradeBuyableItem item)
	{

	}
	public static void Buy(CarBuyableItem item)
	{

	}
	public static void Buy(ColorBuyableItem item)
	{

	}
	public static void Buy(DiskBuyableItem item)
	{

	}
	public static void Buy(VynilBuyableItem item)
	{

	}

	public static void ReportDistance(int delta)
	{
	}

	/// <summary>
	/// Forwards the run's total, unlike ReportDistance, which takes a delta and does nothing with
	/// it.
	/// </summary>
	public static void ReportFinalDistance(int count)
	{
		SocialPlayer.ReportDistance(count);
	}

	public static void ReportFinalPoints(int count)
	{
		SocialPlayer.ReportScore(count);
	}

	public static void ReportPoints(int delta)
	{

	}

	public static void ReportCarCollide()
	{
	}

	public static void ReportCollideTotal()
	{
	}

	public static void ReportCarCrash()
	{
	}

	public static void ReportFuelBonus()
	{
	}

	public static void ReportCombo(int comboLevel)
	{
	}

	public static void ReportNearMiss()
	{
	}

	public static void ReportRevive(ReviveReason reason)
	{
	}

	public static void ReportOfferWall(int count)
	{
	}

	public static void ReportCheater()
	{
	}

	public static void SendMail()
	{
	}


}
