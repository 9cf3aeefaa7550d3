/*
 * Control scheme button: clicking highlights it, dims the others and saves the control type.
 */
using Holoville.HOTween;
using UnityEngine;

public class SetControllOnClick : MonoBehaviour {
	public Constants.ControllType type;
	public UITexture me;
	public UITexture[] others;
	
	void Start(){
		// Marks the currently active control type when the menu opens.
		if (type == Constants.Default.controllType) {
			OnClick ();
		}
	}

	void OnClick () {
		foreach (UITexture texture in others) {
			HOTween.To (texture, 0.5f, new TweenParms ().Prop ("alpha", 0.5f));
		}
		HOTween.To (me, 0.5f, new TweenParms ().Prop ("alpha", 1));
		Constants.Default.controllType = type;
		// Saved under the "control" key as an int.
		PlayerPrefs.SetInt ("control", (int)type);
	}

}
