/*
 * Lets the player toggle pre-race boosters at a fixed price, charging or refunding gold on each
 * toggle. InitBoughtCombos then applies every selected booster to the shared race bonuses.
 */
using UnityEngine;

public class RaceComboManager : MonoBehaviour {
	public SelectBooster[] boosters;

	int cost;

	public void Start () {
		cost = 4000;
		foreach (var item in boosters) {
			item.OnClicked += BoosterClicked;
			item.SetPrice(cost);
		}
	}
	
	void OnDestroy () {
		foreach (var item in boosters) {
			item.OnClicked -= BoosterClicked;
		}
	}

	public void InitBoughtCombos() {
		foreach (var item in boosters) {
			if(item.State) {
				GameAnalyticsEvents.BoughtBooster(item.type);
				// Each call multiplies the static bonuses again, so calling this twice compounds
				// every selected booster.
				Race.raceCombos.Multiply(item.type);
			}
		}
	}

	void BoosterClicked(SelectBooster booster) {
		var info = DataModel.PlayerInfo;
		// State holds the booster's new state. A selection the player cannot afford is reverted,
		// and a deselection refunds the cost.
		if(booster.State) {
			if(cost > info.Gold) {
				booster.State = false;
			}
			else {
			info.Gold = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)((int)info.Gold - cost);
			}
		}
		else {
			info.Gold = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)((int)info.Gold + cost);
		}
	}
}
