using UnityEngine;

/// <summary>
/// Logs the name of anything entering this trigger.
/// </summary>
public class triggerCatch : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

		
	void OnTriggerEnter(Collider other){
		Debug.LogWarning("trig! "+other.gameObject.name);

	}
	
}
