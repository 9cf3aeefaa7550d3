/*
 * Fills a scroll view with one row per end-of-race statistic of the current race. The rows are
 * built into a list the first time Count is read, and ObjectAtIndex then creates each row from the
 * prefab on request. Enabling the object aborts the race and calls ShowAdsOnCount, and Start fills
 * the points and gold labels.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameFinishScrollDelegate : ScrollViewDelegate
{
	public ScrollItemPropertyView prefab;

	private bool initialized;

	private List<ItemProperty> itemProperties;
	
	public UILabel pointsLabel;
	
	public UILabel goldLabel;
	
	public void OnEnable()
	{
		DataModel.RaceManager.AbortRace();
		ShowFullScreenAds.ShowAdsOnCount();
	}
	
	public void Start()
	{
		Race race = DataModel.RaceManager.CurrentRace;
		// The cast to int drops the fraction, so 152.9 points shows as 152.
		pointsLabel.text = ((int)race.PointsWithBonus).ToString();
		goldLabel.text = race.Gold.ToString();
		SocialPlayer.UpdateOnFinish();
	}
	
	public void Init()
	{
		Race race = DataModel.RaceManager.CurrentRace;
		float prestigeBonus = race.car.CarBonus;
		itemProperties = new List<ItemProperty>
		{
			new ItemProperty(Localization.Get("DistanceStatKey"), race.Distance.ToString("F2"), race.DistanceMoney.ToString()),
			new ItemProperty(Localization.Get("TimeSpeedStatKey"), race.TimeOnSpeed.ToString("F2"), race.TimeOnSpeedMoney.ToString()),
			new ItemProperty(Localization.Get("OncomingLaneStatKey"), race.TimeOnLane.ToString("F2"), race.TimeOnLaneMoney.ToString()),
			new ItemProperty(Localization.Get("NearmissStatKey"), race.nearMissCombos.ToString(),  race.NearMissMoney.ToString()),
			new ItemProperty(Localization.Get("PrestigeStatKey"), prestigeBonus.PlusPercent(), null)
		};
		// A bonus row is added only when its multiplier exceeds 1: a goldBonus of 1.2 adds a row,
		// while 1.0 adds none.
		RaceCombos combos = Race.raceCombos;
		if(combos.goldBonus > 1)
		{
			itemProperties.Add(new ItemProperty(Localization.Get("ExtraGoldKey"), combos.goldBonus.PlusPercent(), null));
		}
		if(combos.pointsBonus > 1)
		{
			itemProperties.Add(new ItemProperty(Localization.Get("ExtraPointsKey"), combos.pointsBonus.PlusPercent(), null));
		}
		initialized = true;
	}
	
	public override int Count
	{
		get
		{
			// ObjectAtIndex reads itemProperties without this check, so Count must be read first.
			if(!initialized)
			{
				Init();
			}
			return itemProperties.Count;
		}
	}
	
	public override GameObject ObjectAtIndex(int index)
	{
		ScrollItemPropertyView newGo = Instantiate(prefab) as ScrollItemPropertyView;
		newGo.Init(itemProperties[index]);
		return newGo.gameObject;
	}
}
