using System;
using System.Collections;
using UnityEngine;

public class MonoBehaviourExt : MonoBehaviour
{
    /// <summary>
    /// For StartCoroutine: waits the given seconds of game time, then calls the action.
    /// </summary>
    public IEnumerator WaitAndCall(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
