/*
 * Holds the object at its starting local position each frame, but pins its world height to yCoord
 * plus offset.
 */
using UnityEngine;

public class GarageShadowBob : MonoBehaviourExt {
	
	public float yCoord;

	public float offset = 0.1f;

	Vector3 earth;
	Vector3 initialPos;

    void Start() {
		initialPos = transform.localPosition;
    }

    void Update() {
		transform.localPosition = initialPos;
        earth = transform.position;
        earth.y = yCoord + offset;
        transform.position = earth;
    }
}
