// Stand-in for the FingerGestures package: the pinch events, and the per-object finger down, up,
// tap and press components that raise their events when the host touches their object.
using System;
using UnityEngine;

public static class FingerGestures
{
    public delegate void PinchEventHandler(Vector2 fingerPos1, Vector2 fingerPos2);
    public static event PinchEventHandler OnPinchBegin;
    public static event PinchEventHandler OnPinchEnd;

    /// <summary>The host's pinch: two fingers from one pair of points to another.</summary>
    public static void Pinch(Vector2 begin1, Vector2 begin2, Vector2 end1, Vector2 end2)
    {
        if (OnPinchBegin != null) OnPinchBegin(begin1, begin2);
        if (OnPinchEnd != null) OnPinchEnd(end1, end2);
    }
}

public class TBFingerDown : MonoBehaviour
{
    public event Action<TBFingerDown> OnFingerDown;
    public void FingerDown() { if (OnFingerDown != null) OnFingerDown(this); }
}

public class TBFingerUp : MonoBehaviour
{
    public event Action<TBFingerUp> OnFingerUp;
    public void FingerUp() { if (OnFingerUp != null) OnFingerUp(this); }
}

public class TBTap : MonoBehaviour
{
    public event Action<TBTap> OnTap;
    public void Tap() { if (OnTap != null) OnTap(this); }
}

public class TBPress : MonoBehaviour
{
    public event Action<TBPress> OnPress;
    public void Press() { if (OnPress != null) OnPress(this); }
}
