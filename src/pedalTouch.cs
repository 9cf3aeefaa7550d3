/*
 * Touch steering buttons. A finger down on a LEFT or RIGHT pedal starts a turn through
 * KeysControll, and any finger up recentres. Handlers are attached in OnEnable and removed in
 * OnDisable.
 */
using UnityEngine;

public class pedalTouch : MonoBehaviour
{
    public TBFingerDown tb_down;
    public TBFingerUp tb_up;
    public pedalPress.PedalType pedalType;

    public void OnEnable()
    {
        if (tb_down != null)
        {
            tb_down.OnFingerDown += OnFingerDown;
        }
        if (tb_up != null)
        {
            tb_up.OnFingerUp += OnFingerUp;
        }
    }

    public void OnDisable()
    {
        if (tb_down != null)
        {
            tb_down.OnFingerDown -= OnFingerDown;
        }
        if (tb_up != null)
        {
            tb_up.OnFingerUp -= OnFingerUp;
        }
    }

    void OnFingerDown(TBFingerDown down)
    {
        // Does nothing when no KeysControll has run Start yet.
        if(KeysControll.instance == null)
        {
            return;
        }
        // THROTTLE and BRAKE pedals do nothing on finger down here.
        if (pedalType == pedalPress.PedalType.LEFT)
        {
            KeysControll.instance.TurnLeft();
        }
        if (pedalType == pedalPress.PedalType.RIGHT)
        {
            KeysControll.instance.TurnRight();
        }
    }

    void OnFingerUp(TBFingerUp up)
    {
        // Any finger lift recentres, whatever the pedal type.
        if (KeysControll.instance != null)
        {
            KeysControll.instance.Release();
        }
    }

}
