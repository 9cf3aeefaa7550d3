/*
 * Collects the player's name, gold and number of bought cars into a dictionary and serializes it
 * to a JSON string.
 */
using Facebook.MiniJSON;
using System.Collections.Generic;
using UnityEngine;

public class PersonalizationManager {
	PlayerInfo playerInfo = null;
	public bool haveCloudInformation = false;
	public PersonalizationManager (PlayerInfo playerInfo) {
		// A null argument is replaced with a fresh PlayerInfo, so the getters below always have an
		// object to read.
		if(playerInfo == null) {
			playerInfo = new PlayerInfo();
		}
		this.playerInfo = playerInfo;
	}

	public string UserInformation {
		get {
			return Json.Serialize(UserDictionary);
		}
	}

	public Dictionary<string, object> UserDictionary {
		get {
			var data = new Dictionary<string, object>();
			data.Add("userName", playerInfo.PlayerName);
			data.Add("cash", playerInfo.Gold);
			data.Add("cars", DataModel.Inventory.boughtCars.Count);
			return data;
		}
	}
	
}
