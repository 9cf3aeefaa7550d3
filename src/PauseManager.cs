using UnityEngine;

/// <summary>
/// The game's pause: a paused game stops its clock.
/// </summary>
public static class PauseManager
{
    public static bool isPaused { get; private set; }

    /// <summary>
    /// With force the clock is set even when the state does not change.
    /// </summary>
    public static void setPause(bool pause, bool force = false)
    {
        if (isPaused == pause && !force)
        {
            return;
        }
        isPaused = pause;
        Time.timeScale = pause ? 0 : 1;
    }

    /// <summary>
    /// Returns the new state.
    /// </summary>
    public static bool togglePause()
    {
        setPause(!isPaused);
        return isPaused;
    }
}
