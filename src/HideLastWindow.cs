/*
 * Hides whichever window Windows reports as the last one, after the configured delay, either on
 * click or on a tap from the optional TBTap. When no window is open, nothing happens. The tap
 * handler is attached only while the component is enabled.
 */
using UnityEngine;
using ObreDor;

public class HideLastWindow : MonoBehaviour
{
    public TBTap tbTap;
    
    public float delay;
    
    public void Hide()
    {
		var lastWindow = Windows.GetLastWindow();
		if (lastWindow != null)
		{
			lastWindow.Hide(delay);
		}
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
