using UnityEngine;

/// <summary>
/// The pool of the race's effects.
/// </summary>
public class LBVfxSpawnPool : MonoBehaviour
{
    public static LBVfxSpawnPool instance;

    public SpawnPool pool;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Returns an effect to the pool; one that the pool did not spawn is put away.
    /// </summary>
    public void Despawn(ParticleSystem effect)
    {
        if (pool != null && pool.IsSpawned(effect.transform))
        {
            pool.Despawn(effect.transform);
        }
        else
        {
            effect.gameObject.SetActive(false);
        }
    }
}
