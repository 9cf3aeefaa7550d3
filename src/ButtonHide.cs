/*
 * Handles a back click in three tiers: close the topmost open window, otherwise undo the preview
 * shown by testShow, otherwise load the StartMenu scene. Each tier runs only when the one before
 * it returned false, so one click does exactly one of these.
 */
using UnityEngine;

public class ButtonHide : MonoBehaviour
{
    public TestShow testShow;
    public ScrollViewLoader scrollView;

    public CheckCarShopUpdates[] carShopUpdates;
    void OnClick()
    {
        if (HideWindow()) {
            return;
        }
        if (RevertCar()) {
            return;
        }
        GoToScene();
    }

    // returns true if we currently showing some windows and close last one
    bool HideWindow() {
      if (ObreDor.Windows.GetCountCreated() <= 0) {
        return false;
      }
      var lastWindow = ObreDor.Windows.GetLastWindow();
      lastWindow.Hide();
      return true;
    }


    // returns true of we revert back
    private bool RevertCar() {
      if (!testShow.isShowing) {
        return false;
      }


      foreach (var checkCar in carShopUpdates) {
        checkCar.Init();
      }
        testShow.Hide();
         GarageTopText.RevertView();
        var current = scrollView.CenterScrollItemView();
         // With no centred item, the preview still counts as reverted, so the scene is not left.
         if (current == null || current.item == null) {
            return true;
         }
        var ChoosedItem = current.item.BuyableItem;
        // A previewed car is reverted as a whole; any other item type is reverted on the current
        // car only.
        if (ChoosedItem.itemType == BuyableItemType.Car) {
            GarageCarController.Instance.RevertBack();
        } else {
            GarageCarController.Instance.currentCar.Revert(ChoosedItem);
         
        }
        // These unloads run only when a centred item was found; the early return above skips them.
        scrollView.Unload();
      AssetsLoader.Unload();
      return true;
    }

    //  вызывает загрузку сцены StartMenu
    void GoToScene()
    {
        Loading.LoadScene("StartMenu");
    }
}
