/*
 * Starts a race from a button click, reusing the loaded scene when reload is set.
 */
using UnityEngine;

public class StartRaceButton : MonoBehaviour
{
    public string scene;
    public bool reload = false;

    void OnClick()
    {
        if (reload== true) {
            scene = Application.loadedLevelName;
        }
        Loading.sceneName = scene;
        // запускаем гонку
        Race.raceCombos = DataModel.PlayerInfo.raceCombos.Clone();
        // With 4000 gold or more, only the booster window is shown; no race is started and no
        // scene is loaded.
        if (DataModel.PlayerInfo.Gold < 4000)
        {
            DataModel.RaceManager.StartRace();
            Loading.LoadScene(scene);
        }
        else
        {
            ObreDor.Windows.Show(ObreDor.Windows.WindowType.BoosterWindows);
        }
        
    }
}
