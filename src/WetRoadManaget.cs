/*
 * Loops a timer over wetCurve every frame. The reflection camera is turned off while the curve is
 * above 0.9, and the curve value drives the wetness, sky and reflection settings on every
 * material.
 */
using UnityEngine;
using Reign;

public class WetRoadManaget : MonoBehaviour
{
    public ReflectionFx fxCamera;
    public AnimationCurve wetCurve;
    public Material[] mats;

    private float time;

    // Use this for initialization
    void Start()
    {


    }

    void Update()
    {
        time += Time.deltaTime;

        // The timer wraps to zero at the last key's time, so a last key at 10 s gives a 10 s
        // cycle.
        if (time >= wetCurve.keys[wetCurve.keys.Length - 1].time)
            time = 0;

        float value = wetCurve.Evaluate(time);

        if (value > 0.9f)
        {
            fxCamera.isActive = false;
        }
        else
        {
            fxCamera.isActive = true;
        }

        foreach (var mat in mats)
        {
            // At value 0 wetness is 0.2 and both sky and reflection are 0.5; at value 1 wetness is
            // 1 and both are 0.
            mat.SetFloat("_WetPower", Mathf.Clamp01(0.2f + value));
            mat.SetFloat("_Sky_power", (1 - value) / 2.0f);
            mat.SetFloat("_ReflAmount", (1 - value) / 2.0f);
        }
    }
}
