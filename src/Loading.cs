using UnityEngine;

/// <summary>
/// Scene changes of the menus and races; remembers the scene last asked for.
/// </summary>
public static class Loading
{
    public static string sceneName;

    public static void LoadScene(string name)
    {
        sceneName = name;
        Application.LoadLevel(name);
    }

    public static void LoadLast()
    {
        LoadScene(sceneName);
    }
}
