using UnityEngine;

/// <summary>
/// The root of a window opened by ObreDor.Windows.
/// </summary>
public class Window : MonoBehaviour
{
    public void Hide()
    {
        Hide(0);
    }

    /// <summary>
    /// Leaves the stack at once and closes after the delay.
    /// </summary>
    public void Hide(float delay)
    {
        ObreDor.Windows.Remove(this);
        Destroy(gameObject, delay);
    }
}
