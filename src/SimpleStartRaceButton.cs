/*
 * On click, sets up bought combos when a combo manager is assigned, then starts the race and calls
 * Loading.LoadLast.
 */
using UnityEngine;

public class SimpleStartRaceButton : MonoBehaviour 
{
    public RaceComboManager raceComboManager;

	private void OnClick()
	{
        if (raceComboManager != null)
        {
            // Combos are set up before StartRace, so the race begins with them applied.
            raceComboManager.InitBoughtCombos();  
        }
		DataModel.RaceManager.StartRace();
		Loading.LoadLast();
	}
}
