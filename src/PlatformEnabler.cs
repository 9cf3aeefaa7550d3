/*
 * When running on the chosen platform, sets this object active or inactive according to on; on
 * other platforms it is left unchanged.
 */
using UnityEngine;

public class PlatformEnabler : MonoBehaviour
{
    public RuntimePlatform platform;
    public bool on;
    
    private void Start () 
	{
        if (Application.platform == platform)
        {
            gameObject.SetActive(on);
        }
	}
}
