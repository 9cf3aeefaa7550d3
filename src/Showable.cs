using UnityEngine;

/// <summary>
/// A part of the screen that is shown or hidden.
/// </summary>
public class Showable : MonoBehaviour
{
    public bool showed
    {
        get { return gameObject.activeSelf; }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
