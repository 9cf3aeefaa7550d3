using UnityEngine;

public class RateMeController : MonoBehaviour
{
    public static RateMeController Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Opens the game's page in the store.
    /// </summary>
    public void OpenURL()
    {
        Application.OpenURL("market://details?id=" + Constants.Android.APP_ID);
    }
}
