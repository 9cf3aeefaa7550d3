using UnityEngine;

/// <summary>
/// Offers the revive when the race is killed, else shows the finish window.
/// </summary>
public class ReviveManager : MonoBehaviour
{
    public static ReviveManager Instance { get; private set; }

    public void HideAndShowFinishWindow() { throw new System.NotImplementedException(); }
}
