/*
 * On Start, pushes each unsaved best result to the server under its map id, and each reply sets
 * that stat's saved flag; SaveLocal runs before any reply arrives.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class HighScoresBestSenders : MonoBehaviour
{
	void Start ()
	{
		bool shouldSave = false;
		var bests = DataModel.RaceManager.bestStats;
		var ui = DataModel.PersonalizationManager.UserInformation;

		for (int i = 0; i < bests.Count; ++i) {
			var stat = bests [i];
			if (stat.saved)
				continue;

			var map = RaceManager.MapForResult (i);
			var score = (float)stat.points;
			GameServerClient.PushHighscore (map, (ObscuredInt)(int)score, ui, res => { stat.saved = res; });
			shouldSave = true;
		}

		if (shouldSave)
			DataModel.RaceManager.SaveLocal ();
	}
}
