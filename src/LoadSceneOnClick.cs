using UnityEngine;

/// <summary>
/// Loads the scene chosen in the inspector when clicked.
/// </summary>
public class LoadSceneOnClick : MonoBehaviour
{
    public string scene;

    private void OnClick()
    {
        Loading.LoadScene(scene);
    }
}
