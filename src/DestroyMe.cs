/*
 * Destroys its own GameObject time seconds after Start, through a coroutine started by name.
 */
using UnityEngine;
using System.Collections;

public class DestroyMe : MonoBehaviour {
	public float time = 1;
	// Use this for initialization
	void Start () {
		StartCoroutine("Destroing");
	}
	IEnumerator Destroing () {
		yield return new WaitForSeconds(time);
		Destroy(gameObject);
	}
}
