/*
 * Turns the device's sideways tilt into steering for the player car when tilt control is selected.
 * Start turns the component off for any other control type and scales multiplier by the saved
 * sensitivity. Each frame Update reads the accelerometer, smooths the value toward the tilt (or
 * toward zero inside the dead zone) and sends it to PlayerControl. Nitro switches between direct
 * tilt and a slowly accumulating tilt.
 */
using UnityEngine;

public class AccControll : MonoBehaviour {
    float iPx, lastiPx;
    public float inertia;
    public float speed = 0.5f;

    public float multiplier = 1.0f;
    public float moveThreshold = 0.1f;
    public float smoothFactor = 3;

    float _multiplier = 1.0f;

    // Use this for initialization
	void Start () {
	    // Disabling here stops Unity from calling Update, but the rest of Start still runs and
	    // sets _multiplier.
	    if (Constants.Default.controllType != Constants.ControllType.TILT) {
		    enabled = false;
	    }
        var v = PlayerPrefs.GetFloat("control_sensitivity", 0.5f);
        v = GameSystem.mapRange(0, 1, 0, 2, v);

        _multiplier = multiplier * v;
	}

    /// <summary>
    /// Sets inertia to 0.08 while nitro is on, or to 0 when it is off, which picks the branch
    /// Update takes.
    /// </summary>
    public void Nitro(bool use) {
        if (use) {
            inertia = 0.08f;
        } else {
            inertia = 0f;
        }
    }
    void Update() {
        if (inertia > 0) {
            // With inertia 0.08, each frame adds 0.0064 times the tilt, so steering builds up
            // slowly instead of following the device directly.
            iPx += inertia * inertia * Input.acceleration.x;
        } else {
            iPx = Input.acceleration.x;
        }
        // Mathf.Lerp clamps t to 1. With smoothFactor 3 at 60 fps, t is about 0.05, so each frame
        // moves about 5% of the way toward the target.
        if (Mathf.Abs(iPx) > moveThreshold) {
            iPx = Mathf.Lerp(lastiPx, iPx, smoothFactor * Time.deltaTime);
        } else {
            iPx = Mathf.Lerp(lastiPx, 0f, smoothFactor * Time.deltaTime);
        }
        if (PlayerControl.instance != null)
        {
            PlayerControl.SendInputSteer(iPx * _multiplier);
        }
        // Stored for the next frame's Lerp. Because iPx is overwritten with the smoothed value,
        // nitro accumulation continues from that smoothed value.
        lastiPx = iPx;
    }
}
