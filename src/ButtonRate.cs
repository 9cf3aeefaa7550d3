/*
 * Asks the shared RateMeController instance to open its rating page on click.
 */
using UnityEngine;

public class ButtonRate : MonoBehaviour
{
    private void OnClick()
    {
        RateMeController.Instance.OpenURL();
    }
}
