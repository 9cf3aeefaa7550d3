/*
 * When Escape is released, acts on the current race's status. While the race is paused or in the
 * lobby, it triggers the pause button as if it had been pressed. After the player is killed, it
 * goes on to the finish window through ReviveManager. In any other status the key is ignored.
 */
using UnityEngine;

public class GameBackButton : MonoBehaviour
{
    [SerializeField]
    private PauseFingerDown backButton; 

    private void Update()
    {
        var keyUp = Input.GetKeyUp(KeyCode.Escape);
        if (!keyUp)
        {
            return;
        }
        var raceState = DataModel.RaceManager.CurrentRace.Status;
        if (raceState == RaceState.Paused || raceState == RaceState.Lobby)
        {
            // No finger data is needed, so null is passed as the finger argument.
            backButton.OnFingerDown(null);
        }
        else if (raceState == RaceState.Killed)
        {
            ReviveManager.Instance.HideAndShowFinishWindow();
        }
    }
}
