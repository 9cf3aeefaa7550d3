/*
 * When Escape is released, hides the topmost open window at once. If no window is open, it sends
 * OnClick to the back button object, as if that button had been pressed.
 */
using ObreDor;
using UnityEngine;

public class CarShopBackButton : MonoBehaviour
{
    [SerializeField]
    private GameObject backButton;

    private void Update()
    {
        var keyUp = Input.GetKeyUp(KeyCode.Escape);
        if (!keyUp)
        {
            return;
        }
        var window = Windows.GetLastWindow();
        if (window != null)
        {
            window.Hide(0);
        }
        else
        {
            backButton.SendMessage("OnClick");
        }
    }
}
