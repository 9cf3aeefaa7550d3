/*
 * Holds a shadow at a fixed world height below its parent, facing down and lined up with the
 * parent's forward (or backward when forward is false), and fades its black colour as the height
 * rises.
 */
using UnityEngine;

public class ShadowBob : MonoBehaviourExt 
{
	public float yCoord;
	public float offset = 0.1f;

	Vector3 earth;

	Vector3 initialPos;
	public bool forward = true;
	
	void Start()
	{
		initialPos = transform.localPosition;
		color = Color.black;
	}

	Color color;

	void Update()
	{
		// Going back to the initial local position each frame gives the parent's current height
		// before the Y is pinned.
		transform.localPosition = initialPos;
		earth = transform.position;
		float pos = earth.y;
		earth.y = yCoord + offset;
		transform.position =  earth;
		
		if (forward)
		{
			transform.rotation =  Quaternion.LookRotation (-Vector3.up, transform.parent.forward);
		}
		else {
			transform.rotation =  Quaternion.LookRotation (-Vector3.up, -transform.parent.forward);
		}
		if (pos > 0.1f)
		{
			// Example: height 1.5 gives alpha 0.5; at 3 or more, the alpha is 0 or below.
			color.a = 1 - pos/3;
		}
		else {
			color.a = 1;
		}

		if (renderer != null)
			renderer.material.color = color;
	}
}
