/*
 * Button-style pedal. The TBPress event sets a flag, and Update turns that flag into brake or
 * steering input once per frame before clearing it. When no press has been seen, throttle and
 * brake pedals send zero every frame.
 */
using UnityEngine;

public class pedalPress : MonoBehaviour
{
    public TBPress tbpress;
    public PedalType pedalType;
    bool isPressed;

    public void OnEnable()
    {
        if (tbpress != null)
        {
            tbpress.OnPress += OnPress;
        }
    }

    public void OnDisable()
    {
        if (tbpress != null)
        {
            tbpress.OnPress -= OnPress;
        }
    }

    /// <summary>
    /// Only sets the flag. Update does the work and resets the flag.
    /// </summary>
    void OnPress(TBPress press)
    {
        isPressed = true;
    }

    public enum PedalType
    {
        THROTTLE,
        BRAKE,
        LEFT,
        RIGHT,
    }

    void Update()
    {
        // Returns before the flag is cleared, so a press stays latched until a player control
        // exists.
        if (PlayerControl.instance == null)
        {
            return;
        }
        if (isPressed)
        {
            if (pedalType == PedalType.BRAKE)
            {
                PlayerControl.SendInputBrakes(PlayerControl.instance.control.brakeMax);
            }
            if (pedalType == PedalType.LEFT)
            {
                // Restarts the turn tween on every frame with a press, because TurnLeft kills the
                // previous tween each time.
                KeysControll.instance.TurnLeft();
            }

        }
        else
        {
            if (pedalType == PedalType.THROTTLE)
            {
                PlayerControl.SendInputGas(0);
            }
            if (pedalType == PedalType.BRAKE)
            {
                PlayerControl.SendInputBrakes(0);
            }
        }
        // Cleared every frame, so the next frame counts as pressed only if OnPress fires again.
        isPressed = false;
    }
}
