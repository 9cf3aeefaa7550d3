/*
 * Opens a fixed promotional web page in the browser when clicked.
 */
using UnityEngine;

public class ButtonFreeStuff : MonoBehaviour
{
    private void OnClick()
    {
        Application.OpenURL("http://promo.example/freestuff");
    }
}
