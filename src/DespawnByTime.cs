/*
 * Stops its particle system and returns it to the effects pool once its timer passes the set
 * number of seconds.
 */
using UnityEngine;

public class DespawnByTime : MonoBehaviour {
    ParticleSystem partice;
    public float time = 3;
    float timer = 0;


	void Start ()
    {
        if (partice == null)
            partice = GetComponent<ParticleSystem>();
	}
	
	void Update () 
    {
        timer += Time.deltaTime;

        if (timer > time)
        {
            // Resetting the timer lets a reused instance count from zero again.
            timer = 0;
			if (partice != null)
			{
				partice.Stop();
			}
            LBVfxSpawnPool.instance.Despawn(partice);
        }
	}
}
