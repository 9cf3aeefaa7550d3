/*
 * Ends the current race through the race manager when clicked.
 */
using UnityEngine;

public class ExitRaceButton : MonoBehaviour {

	void OnClick () {
		DataModel.RaceManager.ExitRace();
	}
	
}
