/*
 * Toggles pause when a finger touches the linked touch area, but only while a race is playing or
 * already paused. The handler is attached in OnEnable and removed in OnDisable, so there is
 * exactly one subscription while the component is active.
 */
using UnityEngine;

public class PauseFingerDown : MonoBehaviour
{
    public TBFingerDown tb_down;
    public ParticleSystem Vfx;

    public void OnEnable()
    {
        if (tb_down != null)
        {
            tb_down.OnFingerDown += OnFingerDown;
        }
    }

    public void OnDisable()
    {
        if (tb_down != null)
        {
            tb_down.OnFingerDown -= OnFingerDown;
        }
    }

    public void OnFingerDown(TBFingerDown down)
    {
        var race = DataModel.RaceManager.CurrentRace;

        if (race.Status != RaceState.Playing && race.Status != RaceState.Paused)
        {
            return;
        }
        // togglePause returns the new paused state, which is passed on to PauseGame.
        bool pause = PauseManager.togglePause();
        Unpause.PauseGame(pause, false);

        if (Vfx != null)
        {
            Vfx.Play();
        }
    }
}
