/*
 * Sets the follow camera's distance and height at startup from the configured camera type.
 */
using UnityEngine;

public class GameCameraSettings : MonoBehaviour {

	public CamSmoothFollow follow;

	// Use this for initialization.
	void Start () {
		// DEFAULT takes the far values and NEAR the near ones; other types keep the follow
		// component's own settings.
		if (Constants.Default.GameCameraSettings == Constants.CameraType.DEFAULT) {
			follow.distance = Constants.Default.cameraFarDistance;
			follow.height = Constants.Default.cameraFarHeight;
		} else if (Constants.Default.GameCameraSettings == Constants.CameraType.NEAR) {
			follow.distance = Constants.Default.cameraNearDistance;
			follow.height = Constants.Default.cameraNearHeight;
		}
	}
}
