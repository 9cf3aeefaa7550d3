/*
 * A pickup that, when a collider on the PlayerBody layer enters its trigger, reports the event,
 * plays a sound, adds fuelValue fuel and destroys itself.
 */
using UnityEngine;

public class FuelBonus : MonoBehaviour {
	public ParticleSystem pickupEffect;
	int playerLayer;
	public float fuelValue = 40;
	// Use this for initialization
	void Start () {
		playerLayer = LayerMask.NameToLayer("PlayerBody");
	}
	
	void OnTriggerEnter (Collider other) {
		if(other.gameObject.layer == playerLayer)
		{
			GameAnalyticsEvents.ReportFuelBonus();
			MasterAudio.PlaySoundAndForget("gain_money", 1, Time.timeScale, 0);
			GamePlayManager.instance.AddFuel(fuelValue);
			// Reparenting moves the effect with the player and out of this object's hierarchy
			// before the object is destroyed.
			pickupEffect.transform.parent = other.transform;
			pickupEffect.gameObject.SetActive(true); 
			pickupEffect.Play();
			Destroy(gameObject);

		}
	}
}
