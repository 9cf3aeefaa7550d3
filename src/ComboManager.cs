using UnityEngine;

/// <summary>
/// Counts near misses into a combo level.
/// </summary>
public class ComboManager : MonoBehaviour
{
    public static ComboManager getInstance() { throw new System.NotImplementedException(); }

    public void breakNearMissCombo() { throw new System.NotImplementedException(); }
}
