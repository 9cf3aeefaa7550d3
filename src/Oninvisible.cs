using UnityEngine;

/// <summary>
/// Logs a warning when the renderer leaves every camera's view.
/// </summary>
public class Oninvisible : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    void OnBecameInvisible()
    {
        Debug.LogWarning("Invis");
    }
}
