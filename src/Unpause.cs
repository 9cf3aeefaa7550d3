/*
 * A single pause switch: it can record the pause in PauseManager, pauses or resumes the race, and
 * shows the pause window or hides the topmost window. Clicking this component resumes the game.
 */
using ObreDor;

using UnityEngine;

public class Unpause : MonoBehaviour
{
    public static void PauseGame(bool pause, bool updateValue = true)
    {
        // Passing false for updateValue changes the race and the windows without touching
        // PauseManager's stored pause value.
        if (updateValue)
        {
            PauseManager.setPause(pause);
        }
        DataModel.RaceManager.PauseRace(pause);
        
        if (pause)
        {
            Windows.Show(Windows.WindowType.GamePause);
        }
        else
        {
            var window = Windows.GetLastWindow();
            if (window != null)
            {
                window.Hide();
            }
        }
    }

    public void OnClick()
    {
        PauseGame(false, true);
    }
}
