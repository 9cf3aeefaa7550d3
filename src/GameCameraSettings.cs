using UnityEngine;

public class GameCameraSettings : MonoBehaviour {

	public CamSmoothFollow follow;

	// Use this for initialization.
	void Start () {
		// Any other setting leaves the follow distance and height set in the inspector.
		if (Constants.Default.GameCameraSettings == Constants.CameraType.DEFAULT) {
			follow.distance = 14.3f;
			follow.height = 9.25f;
		} else if (Constants.Default.GameCameraSettings == Constants.CameraType.NEAR) {
			follow.distance = 9.3f;
			follow.height = 5.8f;
		}
	}
}
