/*
 * Camera option button: clicking highlights it, dims the others and saves the camera type.
 */
using Holoville.HOTween;
using UnityEngine;

public class SetCameraOnClick : MonoBehaviour {
	public UITexture me;
	public UITexture[] others;
	public Constants.CameraType type = Constants.CameraType.NEAR;
	
	void Start(){
		// Highlights the button matching the saved setting when the menu opens.
		if (type == Constants.Default.GameCameraSettings) {
			OnClick();
		}
	}

	void OnClick () {
		foreach (UITexture texture in others) {
			HOTween.To (texture, 0.5f, new TweenParms ().Prop ("alpha", 0.5f));
		}
		HOTween.To (me, 0.5f, new TweenParms ().Prop ("alpha", 1));
		Constants.Default.GameCameraSettings = type;
		// Stored as an int so the choice survives app restarts.
		PlayerPrefs.SetInt ("GameCameraSettings", (int)type);
	}
	

}
