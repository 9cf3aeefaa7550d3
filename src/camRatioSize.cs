using UnityEngine;

public class camRatioSize : MonoBehaviour {
	public Camera _camera;
	// Use this for initialization
	void Start () {
		// Width scales with the camera aspect; the extra 0.01 covers a thin seam at the edges.
		Vector3 vector = transform.localScale;
		vector.x *= _camera.aspect;
		vector.x+=0.01f;
		transform.localScale = vector;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
