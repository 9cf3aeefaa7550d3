/*
 * On click, loads saved progress from the game server and passes the result into DataModel. The
 * assigned window is closed in both cases; on an error it closes without any data being updated.
 */
using UnityEngine;

public class ButtonRestoreProgress : MonoBehaviour
{
    public Window window;
    public void OnClick()
    {
        GameServerClient.Load(result =>
            {
                if (result.HasError)
                {
                    CloseWindow();
                    return;
                }
                var body = result.value;
                DataModel.UpdateDataModel(body);

                CloseWindow();
            });
    }

    private void CloseWindow()
    {
        // The window is optional, so a button with no window assigned only restores the data.
        if (window != null)
        {
            window.Hide();
        }
    }
}
