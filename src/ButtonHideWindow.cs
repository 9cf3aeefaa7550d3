/*
 * Hides the assigned window after the configured delay, either on click or on a tap from the
 * optional TBTap. The tap handler is attached only while the component is enabled, and each attach
 * is paired with a detach in OnDisable.
 */
using ObreDor;
using UnityEngine;

public class ButtonHideWindow : MonoBehaviour
{
    public Window window;
    public TBTap tbTap;

    public float delay;

    public void Hide()
    {
        window.Hide(delay);
    }

    private void OnEnable()
    {
        if (tbTap != null)
        {
            tbTap.OnTap += OnTap;
        }
    }

    private void OnDisable()
    {
        if (tbTap != null)
        {
            tbTap.OnTap -= OnTap;
        }
    }

    private void OnTap(TBTap sender)
    {
        Hide();
    }
    private void OnClick()
    {
        Hide();
    }
}
