/*
 * Stores 1 in PlayerPrefs under a key that can be set per button.
 */
using UnityEngine;

public class ButtonShowNever : MonoBehaviour
{
    public string prefsKey = "loginToGP";

    private void OnClick()
    {
        PlayerPrefs.SetInt(prefsKey, 1);
    }
}
