/*
 * Singleton set in Awake that keeps one wait window and one OK dialog reference, hiding the
 * previous one before showing a new one; showing a dialog also hides the wait window.
 */
using UnityEngine;
using ObreDor;

public class GUIWaiter : MonoBehaviour {
  
  private Window waitWindow;
  private Window errorWindow;

  public static GUIWaiter Instance { get; private set; }

  private void Awake() {
    Instance = this;
  }


  public void ShowLoading() {
    CloseLoading();
    waitWindow = Windows.Show(Windows.WindowType.WaitWindow);
  }

  public void CloseLoading() {
    if (waitWindow != null)
      waitWindow.Hide();
  }

  public void ShowDialog() {
    CloseLoading();
    CloseDialog();
    errorWindow = Windows.Show(Windows.WindowType.OkWindow);
  }

  public void CloseDialog() {
    if (errorWindow != null) {
      errorWindow.Hide();
    }
  }
}
