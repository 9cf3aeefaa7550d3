/*
 * Shows the window of the configured type through Windows when clicked.
 */
using ObreDor;
using UnityEngine;

public class ShowWindowOnClick : MonoBehaviour
{
    public Windows.WindowType windowType;
    
    private void OnClick()
    {
        Windows.Show(windowType);
    }
}
