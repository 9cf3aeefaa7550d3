/*
 * On Escape release, hides the topmost window, or opens the exit window when none is open.
 */
using UnityEngine;

public class MainMenuBackButton : MonoBehaviour
{
  void Update() {
    if (Input.GetKeyUp(KeyCode.Escape)) {
      var lastWindow = ObreDor.Windows.GetLastWindow();
      if (lastWindow == null) {
        ObreDor.Windows.Show(ObreDor.Windows.WindowType.ExitWindow);
      } else {
        lastWindow.Hide();
      }
    }
  }
}
