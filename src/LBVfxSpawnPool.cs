using UnityEngine;

/// <summary>
/// The pool of the race's effects.
/// </summary>
public class LBVfxSpawnPool : MonoBehaviour
{
    public static LBVfxSpawnPool instance;

    public void Despawn(ParticleSystem effect) { throw new System.NotImplementedException(); }
}
