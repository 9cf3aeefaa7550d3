/*
 * Quits the application when an OnClick message reaches this object.
 */
using UnityEngine;

public class ApplicationQuit : MonoBehaviour
{
    private void OnClick()
    {
        Application.Quit();   
    }
}
