using UnityEngine;

/// <summary>
/// Moves the object by vector units per second in its local space.
/// </summary>
public class movePosition : MonoBehaviour {
	public Vector3 vector;
	// Use this for initialization
	void Start () {
		
	}
	
	void FixedUpdate () {
	
		transform.Translate(vector*Time.deltaTime);
	}
}
